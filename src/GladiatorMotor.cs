/*
 * Moves the object that carries a ShipScript toward shipScript.target. It accelerates up to maxV
 * times engineLevel and brakes only when approaching finalTarget, then reports arrival through
 * destinationReached.
 */
using System;
using UnityEngine;

[Serializable]
public class GladiatorMotor : MonoBehaviour
{
    private float a;
    private float v;
    private float maxV;
    public GameObject Triebwerk;
    private ShipScript shipScript;
    private GameState gameState;
    public GladiatorMotor()
    {
        a = 0.8f;
        maxV = 3f;
    }
    public virtual void StopThrust()
    {
        if (Triebwerk.active)
            Triebwerk.SetActiveRecursively(false);
    }
    public virtual void StartThrust()
    {
        if (!(gameState.framerate >= gameState.minFramerate))
            return;
        if (!Triebwerk.active)
            Triebwerk.SetActiveRecursively(true);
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
            StopThrust();
        else if (shipScript.flying)
        {
            var toTarget = shipScript.target - transform.position;
            if (!(gameState.framerate >= gameState.minFramerate))
                StopThrust();
            else
                StartThrust();
            // The stopping distance at the current speed is v² / (2·a·engineLevel). At v = 3, a =
            // 0.8 and engineLevel 1, that is 5.625 units. Intermediate waypoints are passed
            // without braking.
            var brakingDistance = v * v / (2f * a * shipScript.engineLevel);
            if (!(toTarget.magnitude > brakingDistance) && shipScript.target == shipScript.finalTarget)
            {
                v -= a * Time.deltaTime * shipScript.engineLevel;
                if (!(v >= 0))
                    v = 0;
            }
            else if (!(v >= maxV * shipScript.engineLevel))
            {
                StartThrust();
                v += a * Time.deltaTime * shipScript.engineLevel;
            }
            // A pending slow-down is applied once: speed is capped at maxV / slowDownValue and the
            // flag is cleared.
            if (shipScript.slowedDown)
            {
                shipScript.slowedDown = false;
                if (!(v <= maxV / shipScript.slowDownValue))
                    v = maxV / shipScript.slowDownValue;
            }
            if (!(toTarget.magnitude > 0.1f))
            {
                if (shipScript.target == shipScript.finalTarget)
                    StopThrust();
                shipScript.destinationReached(false);
                return;
            }
            var direction = toTarget;
            direction.Normalize();
            transform.position = transform.position + (direction * v * Time.deltaTime);
            // If the step failed to reduce the distance, the ship overshot the target and arrival
            // is reported.
            if (!((shipScript.target - transform.position).magnitude < toTarget.magnitude))
            {
                if (shipScript.target == shipScript.finalTarget)
                    StopThrust();
                shipScript.destinationReached(false);
            }
        }
    }
}
