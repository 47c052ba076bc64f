using UnityEngine;

[System.Serializable]
public class KicsitMozgatoBasz : MonoBehaviour
{
    public float curX;

    public float curZ;

    public virtual void Start()
    {
        // Keep the start X and Z as the base that the drift snaps back to.
        this.curX = ((Component)this).transform.position.x;
        this.curZ = ((Component)this).transform.position.z;
    }

    public virtual void Update()
    {
        ((Component)this).transform.Translate(
            0.01f * Time.deltaTime, 
            0, 
            0.01f * Time.deltaTime
        );

        // Past the base plus 0.01 on X (0.007 on Z), snap back, giving a small repeating creep.
        if (((Component)this).transform.position.x > this.curX + 0.01f)
        {
            Vector3 position = ((Component)this).transform.position;
            position.x = this.curX;

            ((Component)this).transform.position = position;
        }

        if (((Component)this).transform.position.z > this.curZ + 0.007f)
        {
            Vector3 position2 = ((Component)this).transform.position;
            position2.z = this.curZ;

            ((Component)this).transform.position = position2;
        }
    }
}
