// The host's scenes: builds "defaultScene" and "playAgain", with blank placeholder art that has
// only a name.
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Registers the builder, loads the level and runs the frames that start it.
    /// </summary>
    public static void Open(string level)
    {
        // Application.builder is how the frame step reaches Build, while LoadLevel only records
        // the level name as pending, so nothing is built until a step runs.
        Application.builder = Build;
        Application.LoadLevel(level);
        // The first zero-length step ends by clearing the scene and calling Build for the pending
        // level. The second runs Awake and Start on every script Build added, then their first
        // Update, with deltaTime 0 so no game time passes.
        Engine.Step(0);
        Engine.Step(0);
    }

    /// <summary>
    /// With prefab true the object is kept out of Engine.objects, so it does not run, collide,
    /// render or turn up in Find. Only the copies Instantiate makes from it take part in frames.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, bool prefab = false)
    {
        var o = new GameObject(name, prefab);
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static BoxCollider Box(GameObject o, float x, float y, float z)
    {
        var box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        return box;
    }

    /// <summary>
    /// A null texture leaves the material bare, so the screen dump prints the object with no
    /// texture part.
    /// </summary>
    static Renderer Show(GameObject o, Texture texture = null)
    {
        var r = o.AddComponent<Renderer>();
        r.material.mainTexture = texture;
        return r;
    }

    static GUIText Text(string name) => Make(name).AddComponent<GUIText>();

    static Texture Art(string name) => new Texture { name = name };

    static AudioClip Sound(string name) => new AudioClip { name = name };

    static AudioClip[] Sounds(params string[] names) => System.Array.ConvertAll(names, Sound);

    /// <summary>
    /// Instantiate copies field values, so every clone of this prefab starts with the same
    /// destroyTime as the prefab.
    /// </summary>
    static GameObject Timed(string name, float seconds, string tag = "Untagged")
    {
        var o = Make(name, prefab: true);
        o.tag = tag;
        o.AddComponent<destroyThisTimed>().destroyTime = seconds;
        return o;
    }

    public static void Build(string level)
    {
        // The camera sits at z 16, turned 180 degrees about y, so Turn maps forward (0,0,1) to
        // (0,0,-1) and right (1,0,0) to (-1,0,0). It looks down -z, and world x runs right to left
        // on screen: the Flag at x 4 lands near screen x 512 - 4 / (5 / 384), about 205.
        var camera = Make("Main Camera", 0, 1, 16);
        camera.tag = "MainCamera";
        camera.transform.rotation = new Quaternion { eulerAngles = new Vector3(0, 180, 0) };
        camera.AddComponent<Camera>();
        camera.AddComponent<BulletAccuracy>().cameraObject = camera;
        // The playAgain scene holds only the camera, a count text and the button, and it returns
        // before any game prefab or level object is made.
        if (level == "playAgain")
        {
            var count = Make("bodyCount");
            count.AddComponent<GUIText>();
            count.AddComponent<BodyCountDisplayer>();
            var again = Make("PlayAgainButton", 0, 1, 0);
            again.AddComponent<playAgainButton>();
            Box(again, 2, 1, 0.1f);
            Show(again);
            return;
        }
        // The prefabs are built first so that the live objects below can hold references to them.
        var explosion = Timed("Explosion", 1);
        var bullet = Timed("Bullet", 0.1f, "explo");
        Box(bullet, 0.5f, 0.5f, 0.5f);
        var model = Make("ZombieModel", prefab: true);
        model.AddComponent<Animation>();
        Show(model);
        model.AddComponent<GetRandomTexture>().textures = new[] { Art("skin1"), Art("skin2") };
        var zombie = Make("Zombie", prefab: true);
        zombie.AddComponent<AudioSource>();
        var behavior = zombie.AddComponent<ZombieBasicBehavior>();
        // myBoxCollider is the zombie's own component, so Instantiate points each copy's field at
        // that copy's box. createThis and blood name other objects, so every clone keeps pointing
        // at those same prefabs.
        behavior.myBoxCollider = Box(zombie, 1, 2, 1);
        behavior.createThis = new[] { model };
        behavior.blood = Timed("Blood", 1);
        behavior.hitSounds = Sounds("hit");
        behavior.walkSounds = Sounds("walk");
        behavior.shuffleSounds = Sounds("shuffle");
        behavior.stressSounds = Sounds("stress");
        behavior.moanSounds = Sounds("moan");
        behavior.fallSounds = Sounds("fall");
        var grenade = Make("Pineapple_Grenade", prefab: true);
        grenade.AddComponent<Rigidbody>();
        Box(grenade, 0.5f, 0.5f, 0.5f);
        Show(grenade);
        grenade.AddComponent<GrenadeBehavior>();
        grenade.AddComponent<spinningGranade>();

        var line = Make("ZombieLine", 0, 0, -20);
        var creator = line.AddComponent<ZombieCreator>();
        line.AddComponent<AudioSource>();
        // The Backdrop is a 100 by 100 box whose near face is at z -29.5. A ray from any on-screen
        // point that misses everything nearer still hits it there.
        Box(Make("Backdrop", 0, 0, -30), 100, 100, 1);
        var barrier = Make("barrier", 1.5f, -0.75f, 9);
        barrier.tag = "barrier";
        Box(barrier, 2, 0.5f, 0.5f);
        Make("finishLine", 0, 0, 11);
        var killBox = Make("KillBox", 0, -10, 0);
        Box(killBox, 100, 1, 100);
        killBox.AddComponent<KILLBOX>();
        // This bodyCount text has no BodyCountDisplayer, unlike the one in playAgain.
        Text("bodyCount");
        var ammo = Text("ammo");
        var clips = Text("clips");
        creator.healthText = Text("health");
        creator.levelText = Text("level");
        creator.LevelMessageText = Text("LevelMessage");
        // At z -40 the 3D message lies behind the backdrop. It has a TextMesh but no renderer, so
        // the dump lists it only as a mesh line.
        creator.LevelMessage3DText = Make("LevelMessage3D", 0, 2, -40);
        creator.LevelMessage3DText.AddComponent<TextMesh>();
        var flags = new[] { Art("flag1"), Art("flag2"), Art("flag3") };
        creator.flagObject = Make("Flag", 4, 3, -25);
        Show(creator.flagObject, flags[0]);
        var crosshair = Make("Crosshair");
        Show(crosshair);
        var caster = Make("RayCaster");
        var raycast = caster.AddComponent<Raycast>();
        caster.AddComponent<AudioSource>();
        raycast.moveThis = crosshair;
        raycast.createThis = new[] { bullet };
        raycast.explosion = explosion;
        raycast.ammoText = ammo;
        raycast.clipsText = clips;
        raycast.bulletSound = Sounds("shot1", "shot2");
        raycast.reloadSound = Sound("reload");
        raycast.warningBeep = Sound("warningBeep");
        var reload = Make("ReloadButton", 4, -1.5f, 14);
        reload.AddComponent<reloadButton>().myRaycaster = caster;
        Box(reload, 1, 0.5f, 0.1f);
        Show(reload);
        var pause = Make("PauseMenu").AddComponent<PauseMenu>();
        pause.mainMenuSceneName = "defaultScene";
        pause.pauseMenuFont = new Font { name = "menuFont" };
        var light = Make("Light");
        light.AddComponent<Light>();
        light.AddComponent<dimmingLights>();
        Make("Searchlight", 3, 5, 5).AddComponent<LookatTarget>().lookatTarget = crosshair;
        Make("Fog", 0, 0.5f, 0).AddComponent<KicsitMozgatoBasz>();
        creator.createThis = new[] { zombie };
        creator.explodeObjects = new[] { explosion };
        creator.RayCastObject = caster;
        creator.commieFlags = flags;
        creator.myGrenade = grenade;
        creator.thecamera = camera;
    }
}
