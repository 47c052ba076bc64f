/*
 * Drives the game through its engine: the constructor resets static game state, tests set mouse
 * and key input, advance time in fixed 0.02-second steps, then check component fields or the text
 * lines Program.Show renders. Helpers find zombies among Engine.objects, turn an object into a
 * screen point and pick one rendered line by prefix. Input must be set before the steps meant to
 * see it, and since state is static each test depends on the constructor's reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Each test starts as a player who clicked Play Again: static state reset, defaultScene loaded.
    /// </summary>
    public GameTests()
    {
        // A fixed seed makes the game's Random rolls repeat between runs, so the counts and
        // positions asserted below stay stable.
        UnityEngine.Random.seed = 5;
        Input.SetButton(false);
        // Cleared here because it is static, and a value left by an earlier test would otherwise
        // carry over.
        ZombieCreator.ZombieInstaKill = false;
        Scenes.Open("playAgain");
        new playAgainButton().OnMouseDown();
        Scenes.Open("defaultScene");
    }

    static void Wait(float seconds)
    {
        // Durations round to whole 0.02-second steps: Wait(1.1f) runs 55 steps and Wait(0.02f)
        // runs one.
        for (int i = (int)System.Math.Round(seconds / 0.02f); i > 0; i--)
            Engine.Step(0.02f);
    }

    static void Click(Vector3 at)
    {
        Input.mousePosition = at;
        // The button is held for one step and then released for another, so back-to-back Clicks
        // are separated by a frame with the button up.
        Input.SetButton(true);
        Wait(0.02f);
        Input.SetButton(false);
        Wait(0.02f);
    }

    /// <summary>
    /// Returns null when no line starts with the prefix; the Assert.Null checks rely on this to
    /// show something is off screen.
    /// </summary>
    static string Line(string start) => Program.Show().Split('\n').FirstOrDefault(l => l.StartsWith(start));

    /// <summary>
    /// Recomputed on every access, so it reflects objects destroyed during a Wait; OfType drops
    /// objects without the component.
    /// </summary>
    static ZombieBasicBehavior[] Zombies => Engine.objects.Select(o => o.GetComponent(typeof(ZombieBasicBehavior))).OfType<ZombieBasicBehavior>().ToArray();

    /// <summary>
    /// The living zombie nearest the camera, which nothing hides.
    /// </summary>
    static ZombieBasicBehavior Front => Zombies.Where(z => !z.walkingGhost).OrderBy(z => -z.transform.position.z).First();

    /// <summary>
    /// Used as the mouse position so that a click lands on the object.
    /// </summary>
    static Vector3 OnScreen(GameObject o) => Camera.main.WorldToScreenPoint(o.transform.position);

    static Raycast Gun => (Raycast)GameObject.Find("RayCaster").GetComponent(typeof(Raycast));

    /// <summary>
    /// Bars("00ff00ff", 3) gives three '|' wrapped in green color tags, the form the ammo and
    /// health readouts use.
    /// </summary>
    static string Bars(string color, int n) => string.Concat(Enumerable.Repeat($"<color=#{color}>|</color>", n));

    [Fact]
    public void WavesSpawnZombiesThatWalkUpToTheQuota()
    {
        Wait(6);
        var models = Program.Show().Split('\n').Where(l => l.StartsWith("object ZombieModel(Clone)")).ToArray();
        Assert.True(models.Length >= 5);
        Assert.All(models, l => Assert.Contains(" playing ", l));
        // The newest has not rolled yet; a roll below 20 keeps it walking.
        var walker = Zombies.OrderBy(z => z.transform.position.z).First();
        Assert.Equal(2, walker.zombieState);
        // Zeroing the cooldown makes this direct Update call roll at once instead of waiting for
        // the timer.
        walker.stateChangerCD = 0;
        UnityEngine.Random.seed = 1;
        walker.Update();
        Assert.Equal(2, walker.zombieState);
        // Walking raises z, the same direction Front sorts by.
        var z = Front.transform.position.z;
        Wait(1);
        Assert.True(Front.transform.position.z > z);
        // Eleven more seconds bring the wave to ten zombies.
        Wait(10);
        Assert.Equal(10, Zombies.Length);
    }

    [Fact]
    public void HoldingFireMovesTheCrosshairAndSpendsTheClip()
    {
        Wait(3);
        Input.mousePosition = OnScreen(Front.gameObject);
        Input.SetButton(true);
        Wait(0.5f);
        Input.SetButton(false);
        Assert.StartsWith($"object Crosshair at {System.Math.Round(Input.mousePosition.x)},307", Line("object Crosshair"));
        // Half a second of holding fire spends five rounds, leaving 15 green bars and 5 grey with
        // 50 in reserve.
        Assert.Equal("text ammo: " + Bars("00ff00ff", 15) + Bars("707070ff", 5) + " 50", Line("text ammo"));
        Assert.Contains(Engine.objects, o => o.name == "Explosion(Clone)");
    }

    [Fact]
    public void AHitTakesOneHpThenGivesAGraceAndTheLastKills()
    {
        Wait(3);
        var zombie = Front;
        Click(OnScreen(zombie.gameObject));
        Assert.Equal(2, zombie.HP);
        Assert.Contains(Engine.objects, o => o.name == "Blood(Clone)");
        Wait(0.1f);
        // A second hit 0.1 s later leaves HP at 2, since it falls inside the grace.
        Click(OnScreen(zombie.gameObject));
        Assert.Equal(2, zombie.HP);
        // A full second of holding fire lands hits after the grace, and the fallBack animation
        // plus a body count of 1 show the kill.
        Input.SetButton(true);
        Wait(1);
        Input.SetButton(false);
        Wait(0.1f);
        Assert.Equal("fallBack", zombie.Zombie.animation.playing);
        Assert.Equal("text bodyCount: BODY COUNT: 1", Line("text bodyCount"));
    }

    [Fact]
    public void ReloadButtonRefillsTheClipAndEmptyShowsOutOfAmmo()
    {
        Click(new Vector3(512, 700, 0));
        Click(new Vector3(205, 192, 0));
        Assert.Equal("text ammo: <color=#ff0000ff>!RELOADING!</color>", Line("text ammo"));
        Wait(1.1f);
        // The reload fills the clip to 20 and the reserve shows 49.
        Assert.Equal("text ammo: " + Bars("00ff00ff", 20) + " 49", Line("text ammo"));
        Input.mousePosition = new Vector3(512, 700, 0);
        Input.SetButton(true);
        Wait(15);
        Input.SetButton(false);
        Assert.Equal("text ammo: <color=#ff0000ff>**OUT OF AMMO**</color>", Line("text ammo"));
    }

    [Fact]
    public void ClearingTheWaveLevelsUp()
    {
        // After 10.5 s the wave is complete; space then bombs it, clearing the wave.
        Wait(10.5f);
        Input.SetKey("space");
        Wait(0.5f);
        Assert.Equal("text level: <color=#ffffffff>LEVEL 2</color>", Line("text level"));
        Assert.Equal("mesh LevelMessage3D: <color=#ffffffff>LEVEL 2</color>", Line("mesh LevelMessage3D"));
        Assert.EndsWith("texture flag2 depth 41", Line("object Flag"));
        Assert.EndsWith(" 86", Line("text ammo"));
        // Level 2 raises zombie speed to 1.2.
        Assert.Equal(1.2f, ZombieCreator.ZombieVelocity);
        Wait(4);
        Assert.Equal("mesh LevelMessage3D: ", Line("mesh LevelMessage3D"));
    }

    [Fact]
    public void ZombiesAttackTheLineAndInfectionEndsTheGame()
    {
        Wait(2);
        var zombie = Front;
        // At z 8.5 the zombie has reached the line: it attacks, and its z stays fixed for the next
        // 100 steps.
        zombie.transform.position = new Vector3(1.5f, 0, 8.5f);
        Wait(0.02f);
        var held = zombie.transform.position.z;
        for (int i = 0; i < 100; i++)
        {
            Wait(0.02f);
            Assert.Equal(zombie.zombieState == 10 ? "attack1" : "attack2", zombie.Zombie.animation.playing);
        }
        Assert.Equal(held, zombie.transform.position.z);
        // At x 1.5 the attack has not taken any health.
        Assert.Equal(100, ZombieCreator.health);
        // At x -1.5, z 10.5, one second in 0.01-second steps takes health to 95, compared to three
        // decimal places.
        zombie.transform.position = new Vector3(-1.5f, 0, 10.5f);
        for (int i = 0; i < 100; i++)
            Engine.Step(0.01f);
        Assert.Equal(95, ZombieCreator.health, 3);
        Wait(3);
        Assert.Contains("<color=#707070ff>", Line("text health"));
        // Left alone, health runs out, INFECTED! shows, and two seconds later the playAgain scene
        // loads.
        Wait(16.5f);
        Assert.Equal("text LevelMessage: INFECTED!", Line("text LevelMessage"));
        Wait(2);
        Assert.StartsWith("scene playAgain", Program.Show());
    }

    [Fact]
    public void SpaceBombsEveryZombie()
    {
        Wait(4.5f);
        // The zombies are captured before the bomb so the same objects can be checked as removed
        // afterwards.
        var field = Zombies;
        Input.SetKey("space");
        Wait(0.5f);
        Assert.Equal(field.Length, ZombieBasicBehavior.BodyCount);
        Wait(0.6f);
        Assert.DoesNotContain(Engine.objects, o => field.Any(z => z.gameObject == o));
    }

    [Fact]
    public void AGrenadeComesWithFiveZombiesAndClickingItBombs()
    {
        Wait(5.5f);
        Assert.StartsWith("object Pineapple_Grenade(Clone) at 644,461", Line("object Pineapple_Grenade(Clone)"));
        Click(new Vector3(644, 461, 0));
        // At 1.9 s after the click nothing is counted yet; by 2 s every zombie is a ghost, all are
        // counted and the grenade is gone.
        Wait(1.9f);
        Assert.Equal(0, ZombieBasicBehavior.BodyCount);
        Wait(0.1f);
        Assert.All(Zombies, z => Assert.True(z.walkingGhost));
        Assert.Equal(Zombies.Length, ZombieBasicBehavior.BodyCount);
        Assert.Null(Line("object Pineapple_Grenade"));
    }

    [Fact]
    public void EscapePausesAndTheMenuSetsQuality()
    {
        Input.SetKey("escape");
        Wait(0.02f);
        // Pausing sets time scale and volume to 0 and shows the cursor; a second escape restores
        // them.
        Assert.Equal("scene defaultScene, time scale 0, volume 0, cursor shown, quality Good", Line("scene"));
        Assert.Equal("gui box Pause Menu at 412,284 size 250x200", Line("gui box"));
        Input.SetKey("escape");
        Wait(0.02f);
        Assert.Equal("scene defaultScene, time scale 1, volume 1, cursor hidden, quality Good", Line("scene"));
        Input.SetKey("escape");
        Wait(0.02f);
        // Clicking (537,359) and then (787,359) sets Fastest; clicking (537,359) again hides the
        // Fastest button, and (537,409) resumes and closes the box.
        Click(new Vector3(537, 359, 0));
        Click(new Vector3(787, 359, 0));
        Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
        Click(new Vector3(537, 359, 0));
        Assert.Null(Line("gui button Fastest"));
        Click(new Vector3(537, 409, 0));
        Assert.Equal("scene defaultScene, time scale 1, volume 1, cursor hidden, quality Fastest", Line("scene"));
        Assert.Null(Line("gui box"));
        Input.SetKey("escape");
        Wait(0.02f);
        // Once paused again, (537,309) sets Application.quitting.
        Click(new Vector3(537, 309, 0));
        Assert.True(Application.quitting);
    }

    [Fact]
    public void PlayAgainShowsTheCountAndStartsOver()
    {
        // Static values are set as at the end of a game; with health 0 the playAgain scene shows
        // the count of 7 after 2.1 s.
        ZombieBasicBehavior.BodyCount = 7;
        ZombieCreator.level = 3;
        ZombieCreator.health = 0;
        Wait(2.1f);
        Assert.Equal("text bodyCount: BODY COUNT: 7", Line("text bodyCount"));
        // Clicking the centre starts over: level 1, ten green health bars and a body count of 0.
        Click(new Vector3(512, 384, 0));
        Assert.Equal("text level: <color=#ffffffff>LEVEL 1</color>", Line("text level"));
        Assert.Equal("text health: HEALTH " + Bars("00ff00ff", 10), Line("text health"));
        Assert.Equal(0, ZombieBasicBehavior.BodyCount);
    }

    [Fact]
    public void SceneryMoves()
    {
        Input.mousePosition = new Vector3(900, 100, 0);
        Wait(2);
        Assert.Matches("texture skin[12] ", Line("object ZombieModel(Clone)"));
        // In two seconds the fog drifts between 0.001 and 0.01 along x.
        Assert.InRange(GameObject.Find("Fog").transform.position.x, 0.001f, 0.01f);
        Assert.InRange(((Light)GameObject.Find("Light").GetComponent(typeof(Light))).color.r, 0.9f, 0.99f);
        var searchlight = GameObject.Find("Searchlight").transform;
        var before = searchlight.rotation.eulerAngles;
        // A click moves the searchlight and spawns a bullet that is gone within 0.1 s.
        Click(new Vector3(100, 700, 0));
        Assert.NotEqual(before, searchlight.rotation.eulerAngles);
        Assert.Contains(Engine.objects, o => o.name == "Bullet(Clone)");
        Wait(0.1f);
        Assert.DoesNotContain(Engine.objects, o => o.name == "Bullet(Clone)");
    }

    [Fact]
    public void BarsTurnRedWhenLowAndGreyWhenSpent()
    {
        // Five rounds are still green but four turn red; health 45 shows 5 of 10 bars green and 30
        // shows 4 red.
        Gun.ammoInClip = 5;
        Gun.updateAmmo();
        Assert.Equal("text ammo: " + Bars("00ff00ff", 5) + Bars("707070ff", 15) + " 50", Line("text ammo"));
        Gun.ammoInClip = 4;
        Gun.updateAmmo();
        Assert.Equal("text ammo: " + Bars("ff0000ff", 4) + Bars("707070ff", 16) + " 50", Line("text ammo"));
        ZombieCreator.health = 45;
        Wait(0.02f);
        Assert.Equal("text health: HEALTH " + Bars("00ff00ff", 5) + Bars("707070ff", 5), Line("text health"));
        ZombieCreator.health = 30;
        Wait(0.02f);
        Assert.Equal("text health: HEALTH " + Bars("ff0000ff", 4) + Bars("707070ff", 6), Line("text health"));
    }

    [Fact]
    public void AReloadTakesOnlyWhatTheReserveHolds()
    {
        // The clip takes the whole reserve of 10 because it fits: 3 + 10 = 13 and the reserve
        // drops to 0.
        Gun.ammoInClip = 3;
        Gun.ammo = 10;
        Gun.reloadClip();
        Assert.Equal(13, Gun.ammoInClip);
        Assert.Equal(0, Gun.ammo);
    }

    [Fact]
    public void NoLevelUpWhileZombiesRemain()
    {
        Wait(10.5f);
        // Killing one of the ten leaves nine, and the level stays 1 because the wave is not
        // cleared.
        Front.killZombie(0);
        Wait(1.5f);
        Assert.Equal(1f, ZombieCreator.level);
        Assert.Equal(9, Zombies.Length);
    }
}
