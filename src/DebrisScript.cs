/*
 * Controls one piece of collectable debris. Selecting it makes it pulse in size, and it
 * self-destructs after 60 seconds unless it is being beamed. traktor starts pulling it toward a
 * source at v units per second. It reports to kampf1Script on the main camera when it is
 * destroyed, or when it is recovered: it comes within one unit of the source, or the source no
 * longer exists. While GameState reports the game as paused, Update returns before any of this
 * runs.
 */
using System;
using UnityEngine;

[Serializable]
public class DebrisScript : MonoBehaviour
{
	public DebrisScript()
	{
		this.hullPoints = 10;
		this.autodestruct = true;
		this.v = 5f;
	}

	public virtual void Awake()
	{
		this.gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
		this.originalPos = transform.position;
		this.initialSize = transform.localScale;
	}

	public virtual void traktor(GameObject sourceIn)
	{
		this.source = sourceIn;
		this.beaming = true;
	}

	public virtual void destroyThis()
	{
		// unitDestroyed makes this run once, so the explosion and the debrisDestroyed report are
		// not repeated if damage and the timer both trigger it.
		if (this.unitDestroyed)
		{
			return;
		}
		this.unitDestroyed = true;
		if (this.explosion)
		{
			GameObject explosionObject = (GameObject)UnityEngine.Object.Instantiate(this.explosion, transform.position, Quaternion.Euler(0f, 0f, 0f));
			AudioSource audioSource = (AudioSource)explosionObject.GetComponent(typeof(AudioSource));
			if (audioSource)
			{
				audioSource.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f);
			}
		}
		kampf1Script battleScript = (kampf1Script)Camera.mainCamera.GetComponent(typeof(kampf1Script));
		battleScript.debrisDestroyed(gameObject);
	}

	public virtual void Update()
	{
		if (this.gameState && this.gameState.gamePaused)
		{
			return;
		}
		if (this.growing)
		{
			// The scale grows by a factor of (1 + 2*dt) per frame until x reaches 1.8 times its
			// initial size. The shrink phase then divides by the same factor and snaps back to
			// initialSize.
			transform.localScale = transform.localScale * (1f + 2f * Time.deltaTime);
			if (transform.localScale.x / this.initialSize.x > 1.8f)
			{
				this.shrinking = true;
				this.growing = false;
			}
		}
		if (this.shrinking)
		{
			transform.localScale = transform.localScale / (1f + 2f * Time.deltaTime);
			if (transform.localScale.x / this.initialSize.x <= 1f)
			{
				transform.localScale = this.initialSize;
				this.shrinking = false;
			}
		}
		if (!this.beaming)
		{
			if (this.autodestruct)
			{
				this.timeAlive += Time.deltaTime;
			}
			// If autodestruct is off, timeAlive never advances and this branch never fires.
			if (this.timeAlive > 60f)
			{
				this.destroyThis();
			}
		}
		else if (!this.source)
		{
			// The source is gone, for example destroyed, so the debris counts as recovered right
			// where it is.
			kampf1Script battleScript = (kampf1Script)Camera.mainCamera.GetComponent(typeof(kampf1Script));
			battleScript.debrisRecovered(gameObject, this.originalPos, this.moneyWorth);
		}
		else
		{
			Vector3 direction = this.source.transform.position - transform.position;
			// Within one unit the debris counts as recovered. Otherwise it moves along the
			// normalised direction, at v (5 by default) units per second.
			if (direction.magnitude <= 1f)
			{
				kampf1Script battleScript = (kampf1Script)Camera.mainCamera.GetComponent(typeof(kampf1Script));
				battleScript.debrisRecovered(gameObject, this.originalPos, this.moneyWorth);
			}
			else
			{
				direction.Normalize();
				transform.position = transform.position + direction * this.v * Time.deltaTime;
			}
		}
	}

	public virtual void doDamage(float damageHull, float damageShield, GameObject enemy)
	{
		// Debris that is already below zero hull has been destroyed, so further hits are ignored.
		if (this.hullPoints < 0)
		{
			return;
		}
		// The result is truncated to an integer. For example, 10 hull minus 3.7 damage leaves 6.
		// Destruction needs hull below zero, so exactly 0 survives.
		this.hullPoints = (int)(this.hullPoints - damageHull);
		if (this.hullPoints < 0)
		{
			this.destroyThis();
		}
	}

	public virtual void selected()
	{
		// A repeated selection while the debris is still growing does nothing. Otherwise the pulse
		// restarts from the initial size.
		if (!this.growing)
		{
			transform.localScale = this.initialSize;
			this.growing = true;
			this.shrinking = false;
		}
	}

	public int hullPoints;

	public GameObject explosion;

	public int moneyWorth;

	public bool autodestruct;

	private float v;

	private Vector3 originalPos;

	private bool unitDestroyed;

	private bool beaming;

	private GameObject source;

	private float timeAlive;

	private GameState gameState;

	private bool growing;

	private bool shrinking;

	private Vector3 initialSize;
}
