/*
 * Runs the game loop around the zombies. On a countdown it spawns zombies at a jittered position
 * and adds them to the shared live count. When a level's quota has spawned and none remain alive,
 * it advances the level and raises speed, runner chance, quota and ammo. It also draws the health
 * bar, ends the game at zero health, adds a grenade when more than four zombies are alive, and
 * fires a bomb on space that sets the insta-kill flag for half a second. Its static fields reach
 * every ZombieBasicBehavior and keep their values across scene loads.
 */
using System;
using UnityEngine;

[Serializable]
public class ZombieCreator : MonoBehaviour
{
    /// <summary>
    /// Seconds until the next spawn; reset to speedUpper after each spawn and to twice that after a
    /// level-up.
    /// </summary>
    public float CD = 1f;
    public GameObject[] createThis;
    public float rndNr;
    public float speedUpper = 1f;
    public float gameTime;
    public GameObject RayCastObject;
    public GameObject[] explodeObjects;
    public GUIText LevelMessageText;
    public GameObject LevelMessage3DText;
    public GameObject flagObject;
    [NonSerialized]
    public static bool levelHold;
    public AudioClip ding;
    public AudioClip exploSound;
    public float zSpeedWatcher;
    [NonSerialized]
    public static float level = 1;
    public GUIText levelText;
    public int zombiesMade;
    /// <summary>
    /// Spawns per level: 10, then 12, 14 and so on.
    /// </summary>
    private int levelZombies = 10;
    [NonSerialized]
    public static float levelRunners;
    [NonSerialized]
    public static float ZombieVelocity = 1f;
    [NonSerialized]
    public static int ZombieInventory;
    [NonSerialized]
    public static bool ZombieInstaKill;
    [NonSerialized]
    public static bool grenadeInScene;
    [NonSerialized]
    public static float health = 100;
    public Texture[] commieFlags;
    public int currentCommieFlag;
    public GUIText healthText;
    public GameObject myGrenade;
    /// <summary>
    /// Seconds before another grenade may appear; it counts down every frame and may go negative.
    /// </summary>
    public float grenadeCountdown;
    public GameObject thecamera;
    public int ZombieInventoryWatcher;

    public virtual void Start()
    {
        grenadeInScene = false;
        LevelMessageText.text = string.Empty;
        levelText.text = "<color=#ffffffff>LEVEL " + level + "</color>";
        ((TextMesh)LevelMessage3DText.GetComponent(typeof(TextMesh))).text = string.Empty;
    }

    public virtual void goPlayAgain()
    {
        UnityEngine.MonoBehaviour.print("goPlayAgain");
        Application.LoadLevel("playAgain");
    }

    public virtual void resetLevel3DText()
    {
        UnityEngine.MonoBehaviour.print("resetText");
        ((TextMesh)LevelMessage3DText.GetComponent(typeof(TextMesh))).text = string.Empty;
        Vector3 position = LevelMessage3DText.transform.position;
        position.z = -40;
        LevelMessage3DText.transform.position = position;
    }

    public virtual void makeGrenade()
    {
        // Only one grenade exists at a time, and new ones appear at least 5 seconds apart.
        if (!grenadeInScene && !(grenadeCountdown > 0))
        {
            UnityEngine.Object.Instantiate(myGrenade, new Vector3(-1.720117f, 2.002704f, 8.595437f), Quaternion.identity);
            grenadeInScene = true;
            grenadeCountdown = 5;
        }
    }

    public virtual void Update()
    {
        ZombieInventoryWatcher = ZombieInventory;
        // Clamps the live count at zero, so extra decrements cannot leave it negative.
        if (ZombieInventory <= 0)
            ZombieInventory = 0;
        grenadeCountdown -= UnityEngine.Time.deltaTime;
        if (ZombieInventory > 4)
            makeGrenade();
        string text = string.Empty;
        // Ten bars, one per 10 health. With health 55, health/10 is 5.5, so bars 0 to 5 are lit
        // green and bars 6 to 9 are gray; at 40 or below the lit bars turn red.
        for (int i = 0; i < 10; i++)
            if (!(i <= health / 10))
                text = text + "<color=#707070ff>|</color>";
            else if (!(health / 10 <= 4))
                text = text + "<color=#00ff00ff>|</color>";
            else
                text = text + "<color=#ff0000ff>|</color>";
        healthText.text = "HEALTH " + text;
        if (!(health > 0))
        {
            LevelMessageText.text = "INFECTED!";
            // The 2 s move to y 0 works as a timer whose oncomplete callback loads the play-again
            // scene.
            iTween.MoveTo(gameObject, iTween.Hash("y", 0, "time", 2, "oncomplete", "goPlayAgain"));
        }
        else
        {
            CD -= UnityEngine.Time.deltaTime;
            gameTime += UnityEngine.Time.deltaTime;
            zSpeedWatcher = ZombieVelocity;
            // A level ends when its whole quota has spawned and none are left alive.
            if (zombiesMade >= levelZombies && ZombieInventory <= 0)
            {
                UnityEngine.MonoBehaviour.print(ZombieInventory + "< INVENTORY LEVEL ZOMBIES > " + levelZombies + " ZOMBIES MADE >" + zombiesMade);
                level += 1;
                audio.PlayOneShot(ding);
                ZombieVelocity += 0.2f;
                if (!(ZombieVelocity < 2))
                    ZombieVelocity = 2;
                // Adds 0.1 per level until the value reaches 1, then holds at 1.
                if (!(levelRunners >= 1f))
                    levelRunners += 0.1f;
                else
                    levelRunners = 1f;
                levelZombies += 2;
                // Going from 10 to 12 zombies sends the raycaster 36 through the upgradeAmmo
                // message.
                RayCastObject.SendMessage("upgradeAmmo", 3 * levelZombies);
                zombiesMade = 0;
                levelText.text = "<color=#ffffffff>LEVEL " + level + "</color>";
                ((TextMesh)LevelMessage3DText.GetComponent(typeof(TextMesh))).text = "<color=#ffffffff>LEVEL " + level + "</color>";
                iTween.MoveTo(LevelMessage3DText, iTween.Hash("z", 14, "time", 4));
                iTween.MoveTo(gameObject, iTween.Hash("y", 0, "time", 4, "oncomplete", "resetLevel3DText"));
                gameTime = 0;
                levelHold = false;
                // Twice the normal spawn gap gives a pause before the next level's first zombie.
                CD = speedUpper * 2;
                // The same random explosion prefab is placed 15 units to each side.
                rndNr = UnityEngine.Random.Range(0, explodeObjects.Length);
                UnityEngine.Object.Instantiate(explodeObjects[(int)rndNr], new Vector3(transform.position.x + 15, transform.position.y, transform.position.z - 5), transform.rotation);
                UnityEngine.Object.Instantiate(explodeObjects[(int)rndNr], new Vector3(transform.position.x - 15, transform.position.y, transform.position.z - 5), transform.rotation);
                iTween.ShakeRotation(thecamera, new Vector3(1.9f, 0.1f, 0.1f), 0.5f);
                currentCommieFlag++;
                // Stays on the last flag once the list runs out.
                if (currentCommieFlag >= commieFlags.Length)
                    currentCommieFlag = commieFlags.Length - 1;
                flagObject.renderer.material.mainTexture = commieFlags[currentCommieFlag];
            }
            // The live count is already clamped at zero here, so this holds spawning whenever the
            // quota is met.
            if (zombiesMade >= levelZombies && ZombieInventory >= 0)
                levelHold = true;
            if (!(CD >= 0) && !levelHold)
            {
                rndNr = UnityEngine.Random.Range(0, createThis.Length);
                // Spawning a zombie ends any active bomb effect.
                ZombieInstaKill = false;
                // Spawn x is jittered by up to 2 units either side, and the name numbers spawns
                // within the level.
                GameObject zombie = (GameObject)UnityEngine.Object.Instantiate(createThis[(int)rndNr], new Vector3(transform.position.x - 2 + UnityEngine.Random.value * 4, transform.position.y, transform.position.z), transform.rotation);
                zombie.name = "Zombie " + zombiesMade;
                ZombieInventory++;
                CD = speedUpper;
                zombiesMade++;
            }
            if (Input.GetKeyDown("space"))
                bomb();
        }
    }

    public virtual void ZombieInstaKilloff()
    {
        ZombieInstaKill = false;
    }

    public virtual void bomb()
    {
        audio.PlayOneShot(exploSound);
        rndNr = UnityEngine.Random.Range(0, explodeObjects.Length);
        UnityEngine.Object.Instantiate(explodeObjects[(int)rndNr], new Vector3(transform.position.x, transform.position.y, transform.position.z + 10), transform.rotation);
        iTween.ShakeRotation(thecamera, new Vector3(1.9f, 0.1f, 0.1f), 0.2f);
        ZombieInstaKill = true;
        // The 0.5 s move to y 0 serves as the timer that calls ZombieInstaKilloff and ends the
        // bomb effect.
        iTween.MoveTo(gameObject, iTween.Hash("y", 0, "time", 0.5f, "oncomplete", "ZombieInstaKilloff"));
    }
}
