/*
 * Moves a ship toward ShipScript.target each frame with a single engine effect object. It speeds
 * up to a capped speed, brakes to stop at the final target, and reports arrival through
 * destinationReached(false). Acceleration and top speed are multiplied by engineLevel when used.
 * The effect is switched on only while the framerate is at or above the GameState minimum, and it
 * is hidden while the game is paused.
 */
using UnityEngine;

[System.SerializableAttribute()]
public class TarahMotor : MonoBehaviour
{
	/// <summary>
	/// Base values for one engine level. Level 2 gives 1.6 units/s² and a cap of 8.
	/// </summary>
	float a = 0.8f;
    float v;
    float maxV = 4f;
    public GameObject Triebwerk;
	
	private ShipScript shipScript;
	private GameState gameState;
	
    public virtual void StopThrust()
    {
		if(Triebwerk.active)
			Triebwerk.SetActiveRecursively(false);
    }
	
    public virtual void StartThrust()
    {
	   // Below the framerate minimum the effect is left in whatever state it has.
	   if(!(gameState.framerate >= gameState.minFramerate))
	   {
			return;
	   }
       if(!Triebwerk.active)
			Triebwerk.SetActiveRecursively(true);
    }
	
    public virtual void Awake()
    {
        this.shipScript =(ShipScript)this.GetComponent(typeof(ShipScript));
        // StopThrust does not read gameState, so it can run before gameState is assigned.
        this.StopThrust();
        this.gameState=(GameState)Camera.main.GetComponent(typeof(GameState));
    }
	
    public virtual void Update()
    {
        if(gameState.gamePaused)
        {
            StopThrust();
        }
    	else if(this.shipScript.flying)
        {
		Vector3 direction;
		direction = this.shipScript.target - this.transform.position;
	
		if(!(gameState.framerate >= gameState.minFramerate))
		{
			StopThrust();
		}
		else
		{
			StartThrust();
		}
		float brakingS;
		// Braking distance is v²/(2a) with a scaled by engineLevel. For example, v 4 at level 1
		// gives 16/1.6 = 10 units.
		brakingS = (this.v*this.v)/(2*a*shipScript.engineLevel);
		// Braking applies only on the way to the final target. Intermediate targets are passed at
		// speed.
		if(!(direction.magnitude > brakingS) && this.shipScript.target == this.shipScript.finalTarget)
		{
			this.v = this.v - a *UnityEngine.Time.deltaTime*shipScript.engineLevel;
			if(!(this.v >= 0))
			{
				this.v = 0;
			}
		}
		else if(!(this.v >= maxV*shipScript.engineLevel))
		{
			StartThrust();
			this.v = this.v + a*UnityEngine.Time.deltaTime*shipScript.engineLevel;
		}
		if(this.shipScript.slowedDown)
		{
			this.shipScript.slowedDown = false;
			// The slowdown cap uses maxV without the engineLevel factor, so it is 4/slowDownValue
			// at any engine level.
			if(!(this.v <= maxV/this.shipScript.slowDownValue))
			{
				this.v = maxV/this.shipScript.slowDownValue;
			}
		}
		// Within 0.1 units counts as arrival, without snapping onto the target.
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
			this.transform.position = this.transform.position + newD*this.v*UnityEngine.Time.deltaTime;
			// A step that did not reduce the distance means the ship reached or passed the target,
			// so it reports arrival.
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
