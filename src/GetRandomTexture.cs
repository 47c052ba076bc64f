using UnityEngine;

[System.Serializable]
public class GetRandomTexture : MonoBehaviour
{
    public Texture[] textures;

    public float rndNr;

    public virtual void Awake()
    {
        // Ceil then minus one turns the value into an index; 3 textures and 0.5 give 2 - 1 = 1.
        this.rndNr = Mathf.Ceil(Random.value * (float)this.textures.Length);
        this.rndNr -= 1f;
        ((Component)this).renderer.material.mainTexture = this.textures[(int)this.rndNr];
    }

    public virtual void Update()
    {
    }
}
