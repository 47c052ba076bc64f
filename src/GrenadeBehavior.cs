/*
 * A grenade spins in place with gravity off until lobGrenade runs as a coroutine, started from
 * Raycast. It enables gravity and applies a fixed force and torque, then waits two seconds. It
 * calls bomb on the ZombieCreator found on the object named ZombieLine, clears the shared
 * grenadeInScene flag, and destroys itself.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GrenadeBehavior : MonoBehaviour
{
    public GameObject myGrenade;

    public virtual void Start()
    {
        ((Rigidbody)gameObject.GetComponent(typeof(Rigidbody))).useGravity = false;
    }

    public virtual void Update()
    {
        // Half a degree per frame, not scaled by deltaTime, so the spin speed follows the frame
        // rate.
        gameObject.transform.Rotate(new Vector3(0.0f, 0.5f, 0.0f));
    }

    public virtual IEnumerator lobGrenade()
    {
        ((Rigidbody)gameObject.GetComponent(typeof(Rigidbody))).useGravity = true;
        ((Rigidbody)gameObject.GetComponent(typeof(Rigidbody))).AddForce(new Vector3(40f, 150f, -190f));
        ((Rigidbody)gameObject.GetComponent(typeof(Rigidbody))).AddTorque(new Vector3(60f, 150f, -190f));
        yield return new WaitForSeconds(2f);
        ((ZombieCreator)GameObject.Find("ZombieLine").GetComponent(typeof(ZombieCreator))).bomb();
        ZombieCreator.grenadeInScene = false;
        Object.Destroy(gameObject);
    }
}
