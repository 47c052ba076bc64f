/*
 * Makes an object drift slowly along its local x and z axes. Each world coordinate snaps back to
 * its starting value once it passes a small threshold, so the object jitters in a tiny repeating
 * loop.
 */
using UnityEngine;

[System.Serializable]
public class KicsitMozgatoBasz : MonoBehaviour
{
    public float curX;

    public float curZ;

    public virtual void Start()
    {
        // These world-space values are the points the coordinates wrap back to.
        this.curX = transform.position.x;
        this.curZ = transform.position.z;
    }

    public virtual void Update()
    {
        // Moves 0.01 units per second per axis; for an unrotated object, x wraps after about 1
        // second and z after about 0.7 seconds.
        transform.Translate(
            0.01f * Time.deltaTime, 
            0, 
            0.01f * Time.deltaTime
        );

        if (transform.position.x > this.curX + 0.01f)
        {
            Vector3 position = transform.position;
            position.x = this.curX;

            transform.position = position;
        }

        if (transform.position.z > this.curZ + 0.007f)
        {
            Vector3 position = transform.position;
            position.z = this.curZ;

            transform.position = position;
        }
    }
}
