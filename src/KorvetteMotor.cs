/*
 * Moves a ship toward the target held by ShipScript each frame: it speeds up, brakes before the
 * final target, and switches six thruster effect objects on and off to match. Awake caches
 * ShipScript from the same object and GameState from the main camera, so both must exist before
 * Update runs. Update reads the target, engine level and slow-down flag from ShipScript, and
 * clears that flag after using it. It calls destinationReached when the ship is close enough or
 * has passed the target.
 */
using System;
using UnityEngine;

[Serializable]
public class KorvetteMotor : MonoBehaviour
{
    /// <summary>
    /// Speed gained per second for each engine level; Update scales both this and maxV by
    /// ShipScript.engineLevel.
    /// </summary>
    private float acceleration = 1f;
    private float velocity;
    private float maxV = 4f;

    public GameObject Triebwerk1;
    public GameObject Triebwerk2;
    public GameObject Triebwerk3;
    public GameObject Triebwerk4;
    public GameObject Triebwerk5;
    public GameObject Triebwerk6;

    private ShipScript shipScript;
    private GameState gameState;

    public virtual void StopThrust()
    {
        if (Triebwerk1.active)
            Triebwerk1.SetActiveRecursively(false);
        if (Triebwerk2.active)
            Triebwerk2.SetActiveRecursively(false);
        if (Triebwerk3.active)
            Triebwerk3.SetActiveRecursively(false);
        if (Triebwerk4.active)
            Triebwerk4.SetActiveRecursively(false);
        if (Triebwerk5.active)
            Triebwerk5.SetActiveRecursively(false);
        if (Triebwerk6.active)
            Triebwerk6.SetActiveRecursively(false);
    }

    public virtual void StartThrust()
    {
        // Below the minimum framerate the effects are left as they are rather than switched on.
        if (gameState.framerate < gameState.minFramerate)
            return;

        if (!Triebwerk1.active)
            Triebwerk1.SetActiveRecursively(true);
        if (!Triebwerk2.active)
            Triebwerk2.SetActiveRecursively(true);
        if (!Triebwerk3.active)
            Triebwerk3.SetActiveRecursively(true);
        if (!Triebwerk4.active)
            Triebwerk4.SetActiveRecursively(true);
        if (!Triebwerk5.active)
            Triebwerk5.SetActiveRecursively(true);
        if (!Triebwerk6.active)
            Triebwerk6.SetActiveRecursively(true);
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
            if (gameState.framerate < gameState.minFramerate)
                StopThrust();
            else
                StartThrust();

            // Distance needed to stop from the current speed, v squared over 2a. At velocity 4,
            // acceleration 1 and engine level 1 this is 16 / 2 = 8 units.
            float brakingDistance = velocity * velocity / (2f * acceleration * shipScript.engineLevel);
            // Braking applies only when heading for the final target, so intermediate waypoints
            // are passed at speed.
            if (toTarget.magnitude <= brakingDistance && shipScript.target == shipScript.finalTarget)
            {
                velocity -= acceleration * shipScript.engineLevel * Time.deltaTime;
                if (velocity < 0)
                    velocity = 0;
            }
            else if (velocity < maxV * shipScript.engineLevel)
            {
                StartThrust();
                velocity += acceleration * shipScript.engineLevel * Time.deltaTime;
            }

            if (shipScript.slowedDown)
            {
                shipScript.slowedDown = false;
                // Caps speed at maxV divided by slowDownValue, for example 4 / 2 = 2. The flag was
                // reset just above, so the cap applies once per request.
                if (velocity > maxV / shipScript.slowDownValue)
                    velocity = maxV / shipScript.slowDownValue;
            }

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

                // If this step left the ship farther from the target than before, it has passed
                // the target, so that also counts as arrival.
                if ((shipScript.target - transform.position).magnitude > toTarget.magnitude)
                {
                    if (shipScript.target == shipScript.finalTarget)
                        StopThrust();
                    shipScript.destinationReached(false);
                }
            }
        }
    }
}
