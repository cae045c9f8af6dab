/*
 * Flies a ship toward ShipScript's target, speeding up to a top speed, braking before the final
 * target and reporting arrival or overshoot through destinationReached. Speed, acceleration and
 * the visible thruster set all depend on ShipScript.engineLevel. Awake caches ShipScript from this
 * object and GameState from the main camera, and Update reads the target, engine level and
 * slow-down flag each frame. StartThrust shows the set for the current level and hides the other
 * two, while StopThrust hides all three.
 */
using System;
using UnityEngine;

[Serializable]
public class LightningJetMotorScript : MonoBehaviour
{
    private float acceleration = 1f;
    private float velocity;
    private float maxV = 5f;

    /// <summary>
    /// Thruster effect objects for each engine level. The loops read .active on every element, so
    /// each entry must be assigned.
    /// </summary>
    public GameObject[] TriebwerkLevel1;
    public GameObject[] TriebwerkLevel2;
    public GameObject[] TriebwerkLevel3;

    private ShipScript shipScript;
    private GameState gameState;

    public virtual void StopThrust()
    {
        int i;
        for (i = 0; i < TriebwerkLevel1.Length; i++)
            if (TriebwerkLevel1[i].active)
                TriebwerkLevel1[i].SetActiveRecursively(false);

        for (i = 0; i < TriebwerkLevel2.Length; i++)
            if (TriebwerkLevel2[i].active)
                TriebwerkLevel2[i].SetActiveRecursively(false);

        for (i = 0; i < TriebwerkLevel3.Length; i++)
            if (TriebwerkLevel3[i].active)
                TriebwerkLevel3[i].SetActiveRecursively(false);
    }

    public virtual void StartThrust()
    {
        if (gameState.framerate < gameState.minFramerate)
            return;

        int i;
        // Levels 1 and 2 select their own sets; any other value, including 0 or 3, falls through
        // to the level 3 set.
        if (shipScript.engineLevel == 1)
        {
            for (i = 0; i < TriebwerkLevel1.Length; i++)
                if (!TriebwerkLevel1[i].active)
                    TriebwerkLevel1[i].SetActiveRecursively(true);

            for (i = 0; i < TriebwerkLevel2.Length; i++)
                if (TriebwerkLevel2[i].active)
                    TriebwerkLevel2[i].SetActiveRecursively(false);

            for (i = 0; i < TriebwerkLevel3.Length; i++)
                if (TriebwerkLevel3[i].active)
                    TriebwerkLevel3[i].SetActiveRecursively(false);
        }
        else if (shipScript.engineLevel == 2)
        {
            for (i = 0; i < TriebwerkLevel1.Length; i++)
                if (TriebwerkLevel1[i].active)
                    TriebwerkLevel1[i].SetActiveRecursively(false);

            for (i = 0; i < TriebwerkLevel2.Length; i++)
                if (!TriebwerkLevel2[i].active)
                    TriebwerkLevel2[i].SetActiveRecursively(true);

            for (i = 0; i < TriebwerkLevel3.Length; i++)
                if (TriebwerkLevel3[i].active)
                    TriebwerkLevel3[i].SetActiveRecursively(false);
        }
        else
        {
            for (i = 0; i < TriebwerkLevel1.Length; i++)
                if (TriebwerkLevel1[i].active)
                    TriebwerkLevel1[i].SetActiveRecursively(false);

            for (i = 0; i < TriebwerkLevel2.Length; i++)
                if (TriebwerkLevel2[i].active)
                    TriebwerkLevel2[i].SetActiveRecursively(false);

            for (i = 0; i < TriebwerkLevel3.Length; i++)
                if (!TriebwerkLevel3[i].active)
                    TriebwerkLevel3[i].SetActiveRecursively(true);
        }
    }

    public virtual void Awake()
    {
        shipScript = (ShipScript)GetComponent(typeof(ShipScript));
        StopThrust();
        gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
    }

    public virtual void Update()
    {
        if (gameState.gamePaused)
        {
            StopThrust();
            return;
        }

        if (shipScript.flying)
        {
            Vector3 toTarget = shipScript.target - transform.position;
            // Acceleration and top speed grow linearly with engine level: at level 3 they are 3
            // and 15.
            float currentAcceleration = acceleration * shipScript.engineLevel;
            float topSpeed = maxV * shipScript.engineLevel;
            if (gameState.framerate < gameState.minFramerate)
                StopThrust();
            else
                StartThrust();

            // Stopping distance is v squared over 2a. At level 3 and full speed 15 this is 225 / 6
            // = 37.5 units, so deceleration starts once the final target is that close.
            float brakingDistance = velocity * velocity / (2f * currentAcceleration);
            if (toTarget.magnitude <= brakingDistance && shipScript.target == shipScript.finalTarget)
            {
                velocity -= currentAcceleration * Time.deltaTime;
                if (velocity < 0)
                    velocity = 0;
            }
            else if (velocity < topSpeed)
            {
                StartThrust();
                velocity += currentAcceleration * Time.deltaTime;
            }

            if (shipScript.slowedDown)
            {
                shipScript.slowedDown = false;
                // The slow-down cap is relative to the current level's top speed, for example 10 /
                // 2 = 5 at level 2 with slowDownValue 2. The flag is consumed here.
                if (velocity > topSpeed / shipScript.slowDownValue)
                    velocity = topSpeed / shipScript.slowDownValue;
            }

            // Being within 0.1 units counts as arrival. Thrust is cut only for the final target,
            // so the effects keep running between waypoints.
            if (toTarget.magnitude <= 0.1f)
            {
                if (shipScript.target == shipScript.finalTarget)
                    StopThrust();
                shipScript.destinationReached(false);
            }
            else
            {
                Vector3 normalized = toTarget;
                normalized.Normalize();
                transform.position = transform.position + normalized * velocity * Time.deltaTime;

                // Passing the target is detected by the distance not shrinking. Because the test
                // is >=, a frame with velocity 0 leaves the distance equal and is also treated as
                // arrival.
                if ((shipScript.target - transform.position).magnitude >= toTarget.magnitude)
                {
                    if (shipScript.target == shipScript.finalTarget)
                        StopThrust();
                    shipScript.destinationReached(false);
                }
            }
        }
    }
}
