/*
 * Each frame casts a ray from the mouse through the main camera and moves a marker to the hit
 * point. While the left button is held, the cooldown has expired and no reload button press is
 * active, it does one of three things. It lobs a clicked grenade, shows an out-of-ammo message, or
 * fires. Firing spawns a hit object and an explosion at the marker, takes one round from the clip
 * and starts a 0.1-second cooldown. An empty clip calls reloadClip, which refills from the reserve
 * and sets a one-second cooldown that Update later ends.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class Raycast : MonoBehaviour
{
    public GameObject moveThis;

    public RaycastHit hit;

    public GameObject[] createThis;

    public GameObject explosion;

    public float cooldown;

    public float changeCooldown;

    public int selected;

    public GUIText ammoText;

    public GUIText clipsText;

    public int maxAmmo = 200;

    public int ammo = 50;

    public int clipCapacity = 20;

    public int ammoInClip = 20;

    public AudioClip[] bulletSound;

    public AudioClip reloadSound;

    public bool reloading;

    public float rndNr;

    public GameObject myGrenade;

    public bool grenadeHasBeenLobbed;

    public AudioClip warningBeep;

    public bool warningBeeping;

    public int ammoWatcher;

    public virtual void resetGrenadeHasBeenLobbed()
    {
        grenadeHasBeenLobbed = false;
    }

    public virtual void upgradeAmmo(int input)
    {
        // Adds to the reserve and redraws the counter at once.
        ammo += input;
        updateAmmo();
    }

    public virtual void updateAmmo()
    {
        string str = string.Empty;

        for (int i = 0; i < clipCapacity; i++)
        {
            // Draws one bar per clip slot. For example, with capacity 20 and 3 rounds left, it
            // shows 3 red bars and 17 grey; with 5 rounds, 5 green bars and 15 grey.
            if (i >= ammoInClip)
                    str = str + "<color=#707070ff>|</color>"; 
            else
            {
                if (ammoInClip > 4)
                    str = str + "<color=#00ff00ff>|</color>"; 
                else
                    str = str + "<color=#ff0000ff>|</color>";
            }
        }
        this.ammoText.text = str + " " + ammo.ToString();
    }

    public virtual void Start()
    {
        updateAmmo();
    }

    public virtual void Update()
    {
        // Total rounds held, clip plus reserve.
        ammoWatcher = ammo + ammoInClip;
        
        if (changeCooldown > 0)
            changeCooldown -= Time.deltaTime;
        // A finished reload replaces the reload message with the bar display and allows firing
        // again after a 0.01-second delay.
        if (cooldown <= 0 && reloading)
        {
            reloading = false;
            updateAmmo();
            cooldown = 0.01f;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out this.hit))
        {
            this.moveThis.transform.position = this.hit.point;
            string name = this.hit.transform.gameObject.name;
            
            // The cooldown counts down only while the ray hits a collider, so the fire delay and
            // reloads stall while the cursor points at empty space.
            if (cooldown > 0)
                cooldown -= Time.deltaTime;
            if (Input.GetMouseButton(0) && cooldown <= 0 && !reloadButton.reloadButtonPress)
            {
                // Clicking a grenade takes priority over shooting. iTween moves this object to x =
                // 0 over 3 seconds and then calls resetGrenadeHasBeenLobbed, which blocks a second
                // lob until the move completes.
                if (name.Contains("Pineapple_Grenade") && grenadeHasBeenLobbed == false)
                {
                    ((GrenadeBehavior)this.hit.rigidbody.gameObject.GetComponent(typeof(GrenadeBehavior))).StartCoroutine_Auto(((GrenadeBehavior)this.hit.rigidbody.gameObject.GetComponent(typeof(GrenadeBehavior))).lobGrenade());
                    grenadeHasBeenLobbed = true;
                    var hashtable = new Hash();
                    hashtable.Add("x", 0f);
                    hashtable.Add("time", 3);
                    hashtable.Add("oncomplete", "resetGrenadeHasBeenLobbed");
                    iTween.MoveTo(gameObject, hashtable);
                }
                else if ((ammo + ammoInClip) <= 0)
                {
                    this.ammoText.text = "<color=#ff0000ff>**OUT OF AMMO**</color>";
                    audio.Stop();
                }
                else
                {
                    Object.Instantiate(this.createThis[0], this.moveThis.transform.position, this.moveThis.transform.rotation);
                    Object.Instantiate(this.explosion, this.moveThis.transform.position, this.moveThis.transform.rotation);
                    ammoInClip--;
                    // Returning here skips updateAmmo, so the reload message set by reloadClip is
                    // not overwritten.
                    if (ammoInClip <= 0)
                    {
                        reloadClip();
                        return;
                    }
                    updateAmmo();
                    cooldown = 0.100f;
                    if (ammo > 0)
                    {
                        this.rndNr = Random.Range(0, this.bulletSound.Length);
                        audio.PlayOneShot(this.bulletSound[(int)this.rndNr]);
                    }
                }
            }
        }
    }

    public virtual void reloadClip()
    {
        // With an empty reserve nothing happens, and the clip stays at zero.
        if (ammo > 0)
        {
            audio.PlayOneShot(this.reloadSound);
            this.ammoText.text = "<color=#ff0000ff>!RELOADING!</color>";
            // Example: capacity 20, clip 0, reserve 12 gives needed = 20 and a reserve of -8, so
            // the clip gets 20 - 8 = 12 rounds and the reserve is clamped to 0.
            int needed = clipCapacity - ammoInClip;
            ammo -= needed;
            if (ammo < 0)
            {
                ammoInClip += needed + ammo;
                ammo = 0;
            }
            else
                ammoInClip += needed;
            cooldown = 1;
            reloading = true;
        }
    }
}
