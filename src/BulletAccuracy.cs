/*
 * Holds an inspector-assigned camera object reference; its Start method is empty and does nothing.
 */
using UnityEngine;

[System.Serializable]
public class BulletAccuracy : MonoBehaviour
{
	public GameObject cameraObject;

	public virtual void Start()
	{
	}
}
