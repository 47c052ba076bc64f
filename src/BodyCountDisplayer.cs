/*
 * Writes ZombieBasicBehavior's static body count into this object's GUIText once at start, without
 * later refreshing.
 */
using UnityEngine;

[System.Serializable]
public class BodyCountDisplayer : MonoBehaviour
{
	public virtual void Start()
	{
		((GUIText)gameObject.GetComponent(typeof(GUIText))).text = "BODY COUNT: " + ZombieBasicBehavior.BodyCount.ToString();
	}

	public virtual void Update()
	{
	}
}
