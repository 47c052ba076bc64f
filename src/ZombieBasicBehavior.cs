/*
 * Drives one zombie through a numbered state machine. Start spawns a random model as a child and
 * picks a runner or walker state. Update counts down a timer, rolls the next state when it
 * expires, then plays that state's animation and sound and moves the zombie forward. Trigger hits
 * from barriers, kill boxes and explosions set states directly and shorten the timer so the switch
 * happens on the next frame. The class reads and writes static game values on ZombieCreator
 * (speed, level, runner chance, live count, insta-kill flag, health) and keeps a shared BodyCount.
 */
using System;
using UnityEngine;

[Serializable]
public class ZombieBasicBehavior : MonoBehaviour
{
    /// <summary>
    /// States, by the animation each plays: 0 run, 1 shamble, 2 walk, 3 fall, 4 begin crawl, 5
    /// crawl, 6 stand up, 7 fall back and die, 8 and 9 hit reactions, 10 and 11 attacks, and 12,
    /// which rolls like 2.
    /// </summary>
    public int zombieState;
    /// <summary>
    /// The state chosen during a timer roll; it is copied into zombieState at the end of the roll.
    /// </summary>
    public int newZombieState;
    /// <summary>
    /// Seconds until the next state roll; the default wait is 1.5 to 2.5 s, and state branches and
    /// trigger hits may override it.
    /// </summary>
    public float stateChangerCD;
    /// <summary>
    /// Scratch value reused for random picks: a prefab index in Start, a 0 to 100 roll in Update,
    /// and a sound index on hits.
    /// </summary>
    public float rndNr;
    public BoxCollider myBoxCollider;
    public GameObject blood;
    public int HP = 3;
    /// <summary>
    /// Seconds left before another explosion can remove HP; it is set to 0.7 on each counted hit.
    /// </summary>
    public float HPCD;
    /// <summary>
    /// Model instance created in Start and parented to this object; every animation call goes
    /// through it.
    /// </summary>
    public GameObject Zombie;
    public GameObject[] createThis;
    public GameObject finishLine;
    private float yCoefficient;
    public AudioClip[] hitSounds;
    public AudioClip[] walkSounds;
    public AudioClip[] shuffleSounds;
    public AudioClip[] stressSounds;
    public AudioClip[] moanSounds;
    public AudioClip[] fallSounds;
    /// <summary>
    /// Set by killZombie, so the insta-kill and kill-box paths skip a zombie that is already dead
    /// but not yet destroyed.
    /// </summary>
    public bool walkingGhost;
    [NonSerialized]
    public static int BodyCount;
    public GUIText bodyCountText;
    /// <summary>
    /// Marks the zombie dead, lowers the live count without going below zero, raises and shows
    /// BodyCount, and destroys the object one second later.
    /// </summary>
    public virtual void killZombie(float input)
    {
        print("KILLED ZOMBIE");
        walkingGhost = true;
        if (ZombieCreator.ZombieInventory > 0)
            ZombieCreator.ZombieInventory--;
        BodyCount++;
        bodyCountText.text = "BODY COUNT: " + BodyCount;
        UnityEngine.Object.Destroy(gameObject, 1);
    }

    public virtual void Start()
    {
        // The object named bodyCount must exist in the scene, or this lookup fails.
        bodyCountText = (GUIText)UnityEngine.GameObject.Find("bodyCount").GetComponent(typeof(GUIText));
        stateChangerCD = 3f;
        // A Random.value below levelRunners gives a runner (state 0), otherwise a walker (state
        // 2). With levelRunners at 0.3, about 30% start as runners; at the initial 0, none do.
        if (!(UnityEngine.Random.value >= ZombieCreator.levelRunners))
            zombieState = 0;
        else
            zombieState = 2;
        // Random.Range with int bounds excludes the upper bound, so this yields a valid index as
        // long as createThis is not empty.
        rndNr = UnityEngine.Random.Range(0, createThis.Length);
        Zombie = (GameObject)UnityEngine.Object.Instantiate(createThis[(int)rndNr], transform.position, transform.rotation);
        Zombie.transform.parent = transform;
        finishLine = UnityEngine.GameObject.Find("finishLine");
    }

    public virtual void Update()
    {
        // While a bomb is active, every zombie enters the fall state and is killed once, and the
        // live count is forced to 0 so ZombieCreator can advance the level.
        if (ZombieCreator.ZombieInstaKill)
        {
            zombieState = 3;
            newZombieState = 3;
            if (!walkingGhost)
            {
                killZombie(1f);
                walkingGhost = true;
                ZombieCreator.ZombieInventory = 0;
            }
        }
        else
        {
            if (HPCD > 0)
                HPCD -= UnityEngine.Time.deltaTime;
            stateChangerCD -= UnityEngine.Time.deltaTime;
            // A roll happens only after the timer drops below zero. The default next wait is set
            // first, so the branches below can override it.
            if (!(stateChangerCD >= 0))
            {
                stateChangerCD = 1.5f + UnityEngine.Random.value;
                newZombieState = zombieState;
                // Runners never change state by a roll; the 0.01 s timer makes the check repeat
                // every frame.
                if (zombieState == 0)
                {
                    zombieState = 0;
                    newZombieState = 0;
                    stateChangerCD = 0.01f;
                }

                // Each branch tests zombieState, which stays unchanged until the copy at the end,
                // so at most one branch runs per roll.
                if (zombieState == 1)
                {
                    // Example: a roll of 85 is outside 20 to 80 but inside 80 to 90, so walk (2)
                    // is picked. Rolls below 20 keep the current state.
                    rndNr = UnityEngine.Random.value * 100;
                    if (!(rndNr < 20) && !(rndNr > 80))
                        newZombieState = 1;
                    if (!(rndNr <= 80) && !(rndNr > 90))
                        newZombieState = 2;
                    if (!(rndNr <= 90) && !(rndNr > 100))
                        newZombieState = 3;
                }

                if (zombieState == 2)
                {
                    // From walking: 20 to 60 shambles, 60 to 90 keeps walking, and 90 to 100 falls
                    // after a short 0.5 s wait; below 20 the state stays.
                    rndNr = UnityEngine.Random.value * 100;
                    if (!(rndNr < 20) && !(rndNr > 60))
                        newZombieState = 1;
                    if (!(rndNr <= 60) && !(rndNr > 90))
                        newZombieState = 2;
                    if (!(rndNr <= 90) && !(rndNr > 100))
                    {
                        newZombieState = 3;
                        stateChangerCD = 0.5f;
                    }
                }

                // A fall always leads to beginning a crawl half a second later.
                if (zombieState == 3)
                {
                    newZombieState = 4;
                    stateChangerCD = 0.5f;
                }

                if (zombieState == 4)
                {
                    // Half the rolls start crawling; the rest stand up after a 1 s wait.
                    rndNr = UnityEngine.Random.value * 100;
                    if (!(rndNr < 0) && !(rndNr > 50))
                        newZombieState = 5;
                    if (!(rndNr <= 50) && !(rndNr > 100))
                    {
                        newZombieState = 6;
                        stateChangerCD = 1;
                    }
                }

                if (zombieState == 5)
                {
                    // A crawler keeps crawling on 90% of rolls and stands up on the rest.
                    rndNr = UnityEngine.Random.value * 100;
                    if (!(rndNr < 0) && !(rndNr > 90))
                        newZombieState = 5;
                    if (!(rndNr <= 90) && !(rndNr > 100))
                    {
                        newZombieState = 6;
                        stateChangerCD = 1;
                    }
                }

                // Standing up returns to shambling, as do both hit reactions below.
                if (zombieState == 6)
                    newZombieState = 1;
                if (zombieState == 7)
                {
                    // The zero-size collider stops further trigger hits. The 10 s timer keeps this
                    // branch from running again before the object is destroyed one second later.
                    newZombieState = 7;
                    myBoxCollider.size = new Vector3(0, 0, 0);
                    killZombie(1.3f);
                    stateChangerCD = 10;
                }

                if (zombieState == 8)
                    newZombieState = 1;
                if (zombieState == 9)
                    newZombieState = 1;
                if (zombieState == 10 || zombieState == 11)
                {
                    // Picks 10 or 11, so attackers alternate between the two attacks.
                    newZombieState = UnityEngine.Random.Range(10, 12);
                    stateChangerCD = 0.5f;
                }

                // State 12 rolls with the same odds as walking.
                if (zombieState == 12)
                {
                    rndNr = UnityEngine.Random.value * 100;
                    if (!(rndNr < 20) && !(rndNr > 60))
                        newZombieState = 1;
                    if (!(rndNr <= 60) && !(rndNr > 90))
                        newZombieState = 2;
                    if (!(rndNr <= 90) && !(rndNr > 100))
                    {
                        newZombieState = 3;
                        stateChangerCD = 0.5f;
                    }
                }

                zombieState = newZombieState;
            }

            // With the unbraced nesting, the else belongs to the level test. Below level 2 a
            // runner becomes a shambler; from level 2 on it moves at four times normal speed.
            if (zombieState == 0)
                if (!(ZombieCreator.level >= 2))
                    zombieState = 1;
                else
                {
                    transform.Translate(0, 0, ZombieCreator.ZombieVelocity * UnityEngine.Time.deltaTime * 4);
                    // Each state starts its clip and sound only when that clip is not already
                    // playing, so the sound restarts whenever the clip has stopped.
                    if (!Zombie.animation.IsPlaying("run"))
                    {
                        Zombie.animation.CrossFade("run", 0.1f);
                        Zombie.animation["run"].speed = ZombieCreator.ZombieVelocity;
                        audio.clip = stressSounds[UnityEngine.Random.Range(0, stressSounds.Length)];
                        audio.Play();
                    }
                }

            if (zombieState == 1)
            {
                transform.Translate(0, 0, ZombieCreator.ZombieVelocity * UnityEngine.Time.deltaTime);
                if (!Zombie.animation.IsPlaying("shamble"))
                {
                    audio.clip = moanSounds[UnityEngine.Random.Range(0, moanSounds.Length)];
                    audio.Play();
                    Zombie.animation.CrossFade("shamble", 0.3f);
                }
            }

            // Shamble speed follows ZombieVelocity every frame, whatever the state.
            Zombie.animation["shamble"].speed = ZombieCreator.ZombieVelocity;
            if (zombieState == 2)
            {
                transform.Translate(0, 0, ZombieCreator.ZombieVelocity * UnityEngine.Time.deltaTime);
                if (!Zombie.animation.IsPlaying("walk"))
                {
                    audio.clip = moanSounds[UnityEngine.Random.Range(0, moanSounds.Length)];
                    audio.Play();
                    Zombie.animation.CrossFade("walk", 0.3f);
                    Zombie.animation["walk"].speed = ZombieCreator.ZombieVelocity;
                }
            }

            // Only states 0, 1, 2 and 5 translate the zombie along its local z; the other states
            // play in place.
            if (zombieState == 3 && !Zombie.animation.IsPlaying("fallToFace"))
            {
                audio.clip = fallSounds[UnityEngine.Random.Range(0, fallSounds.Length)];
                audio.Play();
                Zombie.animation.CrossFade("fallToFace", 0.1f);
                Zombie.animation["fallToFace"].speed = 1;
            }

            if (zombieState == 4 && !Zombie.animation.IsPlaying("beginToCrawl"))
            {
                audio.clip = moanSounds[UnityEngine.Random.Range(0, moanSounds.Length)];
                audio.Play();
                Zombie.animation.CrossFade("beginToCrawl", 0.1f);
                Zombie.animation["beginToCrawl"].speed = 1;
            }

            if (zombieState == 5)
            {
                transform.Translate(0, 0, ZombieCreator.ZombieVelocity * UnityEngine.Time.deltaTime);
                if (!Zombie.animation.IsPlaying("crawl"))
                {
                    audio.clip = moanSounds[UnityEngine.Random.Range(0, moanSounds.Length)];
                    audio.Play();
                    Zombie.animation.CrossFade("crawl", 0.1f);
                    Zombie.animation["crawl"].speed = ZombieCreator.ZombieVelocity;
                }
            }

            if (zombieState == 6 && !Zombie.animation.IsPlaying("standUp"))
            {
                // PlayOneShot layers the clip over the current audio instead of replacing
                // audio.clip.
                audio.PlayOneShot(moanSounds[UnityEngine.Random.Range(0, moanSounds.Length)]);
                Zombie.animation.CrossFade("standUp", 0.1f);
                Zombie.animation["crawl"].speed = 1;
            }

            if (zombieState == 7 && !Zombie.animation.IsPlaying("fallBack"))
            {
                audio.PlayOneShot(fallSounds[UnityEngine.Random.Range(0, fallSounds.Length)]);
                Zombie.animation.CrossFade("fallBack", 0.1f);
                Zombie.animation["fallBack"].speed = ZombieCreator.ZombieVelocity;
            }

            if (zombieState == 8 && !Zombie.animation.IsPlaying("hit1"))
            {
                audio.PlayOneShot(hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)]);
                Zombie.animation.CrossFade("hit1", 0.1f);
                Zombie.animation["hit1"].speed = ZombieCreator.ZombieVelocity;
            }

            if (zombieState == 9 && !Zombie.animation.IsPlaying("hit2"))
            {
                audio.PlayOneShot(hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)]);
                Zombie.animation.CrossFade("hit2", 0.1f);
                Zombie.animation["hit2"].speed = ZombieCreator.ZombieVelocity;
            }

            if (zombieState == 10 && !Zombie.animation.IsPlaying("attack1"))
            {
                audio.clip = stressSounds[UnityEngine.Random.Range(0, stressSounds.Length)];
                audio.Play();
                Zombie.animation.CrossFade("attack1", 0.1f);
                Zombie.animation["attack1"].speed = ZombieCreator.ZombieVelocity;
            }

            if (zombieState == 11 && !Zombie.animation.IsPlaying("attack2"))
            {
                audio.clip = stressSounds[UnityEngine.Random.Range(0, stressSounds.Length)];
                audio.Play();
                Zombie.animation.CrossFade("attack2", 0.1f);
                Zombie.animation["attack2"].speed = ZombieCreator.ZombieVelocity;
            }

            if (zombieState == 12)
                UnityEngine.MonoBehaviour.print("fucking NO RUNNING!");
            // Past z 10 the zombie holds at the line, attacking, and drains 5 health a second.
            if (!(Zombie.transform.position.z <= 10))
            {
                // These checks run after the animation blocks, so the forced attack state shows
                // from the next frame and overrides any roll made this frame.
                zombieState = 11;
                ZombieCreator.health -= 5 * UnityEngine.Time.deltaTime;
            }
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Minimum gap between counted explosion hits.
        float hitCooldown = 0.7f;
        UnityEngine.MonoBehaviour.print("other.name " + other.name);
        // A barrier hit starts the attack states, and the 0.01 s timer makes the next frame roll
        // 10 or 11. The state check keeps a repeated contact from resetting an attack already
        // under way.
        if (other.tag == "barrier" && zombieState != 10)
        {
            UnityEngine.Debug.Log("barrierFound");
            zombieState = 10;
            stateChangerCD = 0.01f;
        }

        // Kill boxes are matched by object name, and walkingGhost stops a zombie from being
        // counted a second time.
        if (other.name.Contains("KillBox") && !walkingGhost)
            killZombie(0);
        if (other.tag == "explo")
        {
            UnityEngine.Object.Instantiate(blood, transform.position, transform.rotation);
            rndNr = UnityEngine.Random.Range(0, hitSounds.Length);
            audio.PlayOneShot(hitSounds[(int)rndNr]);
            // Example with HP 3: the first two separate hits drop it to 2 and then 1, and the
            // third starts death state 7. Hits within 0.7 s of a counted hit only spawn blood and
            // play a sound.
            if (HP == 1)
            {
                zombieState = 7;
                stateChangerCD = 0.01f;
            }

            // Random.Range(8, 10) yields 8 or 9, one of the two hit reactions, held for 0.7 s.
            if (HP > 1 && HPCD <= 0)
            {
                stateChangerCD = 0.7f;
                zombieState = UnityEngine.Random.Range(8, 10);
                HPCD = hitCooldown;
                HP--;
            }

            if (other.tag == "finishLine")
                killZombie(0);
        }
    }
}
