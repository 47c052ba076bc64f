/*
 * A component without behaviour, since both Start and Update are empty.
 */
using UnityEngine;

[System.Serializable]
public class KILLBOX : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
