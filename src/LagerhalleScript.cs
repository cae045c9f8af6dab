/*
 * Controls a storage hall whose roof and door open after two towers are destroyed or after a bot
 * is activated. When trigger is called, the bots not yet activated blink. Activated bots are taken
 * from the bots array in order, and Update both slides the door down and runs the blink.
 */
using System;
using UnityEngine;

[Serializable]
public class LagerhalleScript : MonoBehaviour
{
    public GameObject dach;
    public GameObject door;
    public bool openDoor;
    public GameObject[] bots;
    public int activatedBots;
    public bool increaseMaxCount = true;
    public bool researchCompleteTrigger;

    private int blownTowers;
    private bool botsAway;
    private int botsBlinkCounter = 10;
    private float botsBlinkTimer;

    public virtual void towerBlown()
    {
        blownTowers++;
        if (dach && blownTowers >= 2)
            dach.SetActiveRecursively(false);
        if (door && blownTowers >= 2)
            openDoor = true;
    }

    public virtual void trigger()
    {
        botsAway = true;
    }

    public virtual void activateBot()
    {
        if (botsAway)
            return;

        if (activatedBots < bots.Length)
        {
            activatedBots++;
            if (dach.active)
                dach.SetActiveRecursively(false);
            if (door.active)
                openDoor = true;

            // activatedBots was already incremented, so this hides the bot just claimed, starting
            // at index 0.
            bots[activatedBots - 1].SetActiveRecursively(false);
        }
    }

    public virtual void Update()
    {
        int i;
        if (openDoor)
        {
            // The door sinks 2 units per second and is hidden once it drops below y = 0.
            door.transform.position = new Vector3(door.transform.position.x, door.transform.position.y - (2 * Time.deltaTime), door.transform.position.z);
            if (door.transform.position.y < 0)
            {
                door.SetActiveRecursively(false);
                openDoor = false;
            }
        }

        if (botsAway)
        {
            botsBlinkTimer += Time.deltaTime;
            if (botsBlinkTimer > 0.2f)
            {
                botsBlinkTimer = 0;
                botsBlinkCounter--;
                // Only bots not yet activated blink. Starting from 10, the counter runs from 9
                // down to -1, hiding the bots on odd values and showing them on even ones, so they
                // end hidden after eleven steps of just over 0.2 s each.
                for (i = activatedBots; i < bots.Length; i++)
                    bots[i].SetActiveRecursively(botsBlinkCounter % 2 == 0);
                if (botsBlinkCounter < 0)
                    botsAway = false;
            }
        }
    }
}
