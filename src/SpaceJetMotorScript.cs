/*
 * Moves a ship in a straight line toward the target held on its ShipScript each frame. It speeds
 * up to a speed cap and brakes so it comes to rest at the final target, while switching between
 * two sets of engine effect objects. Awake gets the ShipScript on the same object and the
 * GameState on the main camera, and hides every effect first. Update reads flying, target,
 * finalTarget, engineLevel and slowedDown from ShipScript, and calls destinationReached(false)
 * when the ship arrives or would pass its target. Effects are shown only while the GameState
 * framerate is at least its minimum.
 */
using UnityEngine;

[System.SerializableAttribute()]
public class SpaceJetMotorScript : MonoBehaviour
{
	/// <summary>
	/// Base acceleration and top speed for one engine level. Update multiplies both by
	/// shipScript.engineLevel, so level 2 gives 2 units/s² and a cap of 10.
	/// </summary>
	float a = 1f;
    /// <summary>
    /// Current speed, kept between frames. The braking branch clamps it at zero.
    /// </summary>
    float v;
    float maxV = 5f;
    /// <summary>
    /// Effect objects shown at engine level 1. TriebwerkLevel2 holds the ones shown at every other
    /// level.
    /// </summary>
    public GameObject[] TriebwerkLevel1;
    public GameObject[] TriebwerkLevel2;
    private ShipScript shipScript;
	private GameState gameState;
	
    /// <summary>
    /// Deactivates every object in both effect sets. Objects that are already inactive are skipped.
    /// </summary>
    public virtual void StopThrust()
    {
		int counter;
		counter = 0;
		while(counter < TriebwerkLevel1.Length)
		{
			if(TriebwerkLevel1[counter].active)
			{
				TriebwerkLevel1[counter].SetActiveRecursively(false);
			}
			counter = counter + 1;
		}
		counter = 0;
		while(counter < TriebwerkLevel2.Length)
		{
			if(TriebwerkLevel2[counter].active)
			{
				TriebwerkLevel2[counter].SetActiveRecursively(false);
			}
			counter = counter + 1;
		}
    }
	
    /// <summary>
    /// Shows exactly one effect set: level 1 activates TriebwerkLevel1 and hides TriebwerkLevel2,
    /// and any other level does the reverse. Below the framerate minimum it returns without
    /// changing anything, so effects that are already on stay on until StopThrust runs.
    /// </summary>
    public virtual void StartThrust()
    {
		if(!(gameState.framerate >= gameState.minFramerate))
		{
			return;
		}
		int counter;
		if(shipScript.engineLevel == 1)
		{
			counter = 0;
			while(counter < TriebwerkLevel1.Length)
			{
				if(!TriebwerkLevel1[counter].active)
				{
					TriebwerkLevel1[counter].SetActiveRecursively(true);
				}
				counter = counter + 1;
			}
			counter = 0;
			while(counter < TriebwerkLevel2.Length)
			{
				if(TriebwerkLevel2[counter].active)
				{
					TriebwerkLevel2[counter].SetActiveRecursively(false);
				}
				counter = counter + 1;
			}
		}
		else
		{
			counter = 0;
			while(counter < TriebwerkLevel1.Length)
			{
				if(TriebwerkLevel1[counter].active)
				{
					TriebwerkLevel1[counter].SetActiveRecursively(false);
				}
				counter = counter + 1;
			}
			counter = 0;
			while(counter < TriebwerkLevel2.Length)
			{
				if(!TriebwerkLevel2[counter].active)
				{
					TriebwerkLevel2[counter].SetActiveRecursively(true);
				}
				counter = counter + 1;
			}
		}
    }
	
    public virtual void Awake()
    {
        this.shipScript =(ShipScript)this.GetComponent(typeof(ShipScript));
        // StopThrust does not read gameState, so it can run before the camera's GameState is
        // fetched on the next line.
        this.StopThrust();
        this.gameState=(GameState)Camera.main.GetComponent(typeof(GameState));
    }
	
    public virtual void Update()
    {
        // While paused, the effects are hidden and speed and position are left unchanged.
        if(gameState.gamePaused)
        {
            StopThrust();
        }
        else if(this.shipScript.flying)
        {
			Vector3 direction;
			direction = this.shipScript.target - this.transform.position;
            float a;
            // These locals shadow the fields for the rest of Update, so every use below is already
            // scaled by engineLevel.
            a = this.a*this.shipScript.engineLevel;
            float maxV;
            maxV = this.maxV*this.shipScript.engineLevel;
            if(!(gameState.framerate >= gameState.minFramerate))
            {
                StopThrust();
            }
            else
            {
                StartThrust();
            }
            float brakingS;
            // Distance needed to stop from speed v at deceleration a, v²/(2a). For example, v = 4
            // at level 1 gives 16/2 = 8 units.
            brakingS = (this.v*this.v)/((2*a));
            // Braking happens only when the current target is the final one. At intermediate
            // targets the ship keeps its speed and passes through without slowing.
            if(!(direction.magnitude > brakingS) && this.shipScript.target == this.shipScript.finalTarget)
            {
                this.v = this.v-(a*UnityEngine.Time.deltaTime);
                if(!(this.v >= 0))
                {
                    this.v = 0;
                }
            }
            else if(!(this.v >= maxV))
            {
                // Speed rises by a·deltaTime per frame. The cap is checked before the addition, so
                // one frame's increment can take v slightly past maxV.
                StartThrust();
                this.v = this.v+(a*UnityEngine.Time.deltaTime);
            }
            // slowedDown is a one-frame flag: it is cleared here, and speed is capped at
            // maxV/slowDownValue. For example, maxV 10 with slowDownValue 2 caps speed at 5.
            if(this.shipScript.slowedDown)
            {
                this.shipScript.slowedDown = false;
                if(!(this.v <= maxV/this.shipScript.slowDownValue))
                {
                    this.v = maxV/this.shipScript.slowDownValue;
                }
            }
            // Coming within 0.1 units counts as arrival. The position is not snapped onto the
            // target.
            if(!(direction.magnitude > 0.1f))
            {
                if(this.shipScript.target == this.shipScript.finalTarget)
                {
                    StopThrust();
                }
                this.shipScript.destinationReached(false);
            }
            else
            {
				Vector3 newD;
				newD = direction;
                newD.Normalize();
                this.transform.position = this.transform.position+(newD*this.v*UnityEngine.Time.deltaTime);
                // If this frame's step did not bring the ship closer, it reached or passed the
                // target, so arrival is reported the same way as in the branch above.
                if(!((this.shipScript.target - this.transform.position).magnitude < direction.magnitude))
                {
                    if(this.shipScript.target == this.shipScript.finalTarget)
                    {
                        StopThrust();
                    }
                    this.shipScript.destinationReached(false);
                }
            }
        }
    }
}
