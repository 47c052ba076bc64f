/*
 * While the mouse is held on this object, a static flag reports the press, and each press also
 * calls reloadClip on the Raycast component of myRaycaster.
 */
using System;
using UnityEngine;

[Serializable]
public class reloadButton : MonoBehaviour
{
    [NonSerialized]
    public static bool reloadButtonPress;
    public GameObject myRaycaster;

    public virtual void Start()
    {
    }

    public virtual void OnMouseDown()
    {
        reloadButtonPress = true;
        ((Raycast)myRaycaster.GetComponent(typeof(Raycast))).reloadClip();
        UnityEngine.MonoBehaviour.print("mouse down");
    }

    public virtual void OnMouseUp()
    {
        reloadButtonPress = false;
        UnityEngine.MonoBehaviour.print("mouse Up");
    }
}
