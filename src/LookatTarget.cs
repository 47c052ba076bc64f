/*
 * Turns this object every frame so its forward axis points at the assigned target.
 */
using UnityEngine;

[System.Serializable]
public class LookatTarget : MonoBehaviour
{
    public GameObject lookatTarget;

    public virtual void Update()
    {
        transform.LookAt(this.lookatTarget.transform);
    }
}
