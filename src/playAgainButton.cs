/*
 * On click, resets the static game state and loads the main scene. Static fields keep their values
 * across scene loads, so without this reset a new game would start with the old level, speed and
 * health.
 */
using System;
using UnityEngine;

[Serializable]
public class playAgainButton : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        UnityEngine.MonoBehaviour.print("OnMouseDown, PlayAgainButton.JS");
        ZombieCreator.health = 100;
        ZombieCreator.ZombieInventory = 0;
        ZombieCreator.ZombieVelocity = 1f;
        ZombieCreator.level = 1;
        ZombieCreator.levelHold = false;
        ZombieCreator.levelRunners = 0;
        ZombieBasicBehavior.BodyCount = 0;
        Application.LoadLevel("defaultScene");
    }
}
