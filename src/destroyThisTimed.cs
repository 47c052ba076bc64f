/*
 * Destroys its own object destroyTime seconds after it starts; Update does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class destroyThisTimed : MonoBehaviour
{
    public float destroyTime = 5;

    public virtual void Start()
    {
        UnityEngine.Object.Destroy(gameObject, destroyTime);
    }

    public virtual void Update()
    {
    }
}
