/*
 * On start, tweens the object's color toward the set r, g and b values over time seconds; Update
 * is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class dimmingLights : MonoBehaviour
{
    public float r = 0.2f;
    public float g = 0.16f;
    public float b = 0.1f;
    public float time = 60f;

    public virtual void Start()
    {
        iTween.ColorTo(gameObject, iTween.Hash("r", r, "g", g, "b", b, "time", time));
    }

    public virtual void Update()
    {
    }
}
