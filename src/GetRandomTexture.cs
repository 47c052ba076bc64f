/*
 * On Awake, gives this renderer's material one texture picked at random from the inspector array.
 */
using UnityEngine;

[System.Serializable]
public class GetRandomTexture : MonoBehaviour
{
    public Texture[] textures;

    public float rndNr;

    public virtual void Awake()
    {
        // Integer Random.Range excludes its upper bound, so the index stays between 0 and Length -
        // 1.
        this.rndNr = Random.Range(0, this.textures.Length);
        renderer.material.mainTexture = this.textures[(int)this.rndNr];
    }

    public virtual void Update()
    {
    }
}
