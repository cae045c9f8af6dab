/*
 * Moves this object toward the ship's current target each frame with a constant-acceleration speed
 * profile, and switches the two thrust objects on and off. Speed builds up while the target is far
 * or is only a waypoint. Near the final target it brakes once the remaining distance falls within
 * the stopping distance v²/(2a). When the ship arrives or would pass the target, it reports to the
 * ship script. Awake caches the ship and game state that Update relies on, so it must run before
 * Update.
 */
using System;
using UnityEngine;

[Serializable]
public class WaffenplatformMotor : MonoBehaviour
{
    /// <summary>
    /// a is the acceleration per second, v the current speed and maxV the speed cap. With a = 0.1
    /// and maxV = 1, the ship needs 1 / (2 × 0.1) = 5 units to stop from full speed.
    /// </summary>
    float a = 0.1f;
    float v = 0.0f;
    float maxV = 1.0f;
    public GameObject Triebwerk1;
    public GameObject Triebwerk2;
    ShipScript shipScript;
    GameState gameState;

    public virtual void StopThrust()
    {
        if(Triebwerk1.active)
            Triebwerk1.SetActiveRecursively(false);

        if (Triebwerk2.active)
            Triebwerk2.SetActiveRecursively(false);
    }

    public virtual void StartThrust()
    {
        // Thrust objects stay off while the framerate is under the minimum.
        if (gameState.framerate < gameState.minFramerate)
            return;

        if (!Triebwerk1.active)
            Triebwerk1.SetActiveRecursively(true);

        if (!Triebwerk2.active)
            Triebwerk2.SetActiveRecursively(true);
    }

    public virtual void Awake()
    {
        shipScript = (ShipScript)GetComponent(typeof(ShipScript));
        StopThrust();

        gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
    }

    public virtual void Update()
    {
        if(gameState.gamePaused)

            StopThrust();

        else
        {

            if (shipScript.flying)
            {
                Vector3 distance = shipScript.target - transform.position;

                if (gameState.framerate < gameState.minFramerate)
                    StopThrust();
                else
                    StartThrust();

                // Stopping distance at constant deceleration a. For example, v = 0.5 gives 0.25 /
                // 0.2 = 1.25 units.
                float distanceTo4Stop = (v * v) / (2 * a);

                // A waypoint never triggers braking, so speed carries through intermediate
                // targets. The cap is checked before the increment, so v can end a frame up to a ×
                // deltaTime above maxV.
                if (distance.magnitude > distanceTo4Stop || shipScript.target != shipScript.finalTarget)
                {
                    if (v < maxV)
                    {
                        StartThrust();

                        v = v + a * Time.deltaTime;
                    }
                }
                else
                {
                    v = v - a * Time.deltaTime;

                    if (v < 0)
                        v = 0;
                }

                // slowedDown is a one-shot flag that is cleared here. It clamps speed to maxV /
                // slowDownValue, which is 0.5 for a slowDownValue of 2.
                if (shipScript.slowedDown)
                {
                    shipScript.slowedDown = false;

                    if(v > maxV/shipScript.slowDownValue)
                        v = maxV / shipScript.slowDownValue;
                }

                // Within 0.1 units counts as arrival. Thrust stops only at the final target; at a
                // waypoint it keeps running.
                if (distance.magnitude <= 0.1f)
                {
                    if (shipScript.target == shipScript.finalTarget)
                        StopThrust();

                    shipScript.destinationReached(false);
                }
                else
                {
                    Vector3 direction = distance;
                    direction.Normalize();


                    transform.position = transform.position + direction * v * Time.deltaTime;

                    // The step is treated as arrival when it did not bring the ship closer. That
                    // covers overshooting the target, and also v = 0 after braking, where the
                    // position is unchanged and the two distances are equal.
                    if ((shipScript.target - transform.position).magnitude >= distance.magnitude)
                    {
                        if (shipScript.target == shipScript.finalTarget)
                            StopThrust();

                        shipScript.destinationReached(false);
                    }
                }
            }
        }

    }
}
