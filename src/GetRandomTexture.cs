using UnityEngine;

[System.Serializable]
public class GetRandomTexture : MonoBehaviour
{
    public Texture[] textures;

    public float rndNr;

    public virtual void Awake()
    {
        // A number from 1 to Length, minus one, is an index; 3 textures give 0, 1 or 2.
        this.rndNr = Random.Range(1, this.textures.Length + 1);
        this.rndNr -= 1f;
        ((Component)this).renderer.material.mainTexture = this.textures[(int)this.rndNr];
    }

    public virtual void Update()
    {
    }
}
