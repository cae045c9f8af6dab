/*
 * Moves the object in world space with a per-axis velocity and a separate, steadily growing fall
 * speed. Start adds a random spread to each configured velocity and force. Update then applies
 * three steps to the velocity before translating: it zeroes tiny components, adds force, and
 * scales the result by dampening. Gravity builds up in gravityAdd on its own, so it is not
 * affected by the dampening or the threshold.
 */
using System;
using UnityEngine;

[Serializable]
public class Ast_moveThisAdvanced : MonoBehaviour
{
	public Ast_moveThisAdvanced()
	{
		this.translationSpeedY = 1f;
		this.gravity = -10f;
		this.dampening = 1f;
		this.speedTreshold = 0.001f;
	}

	public virtual void Start()
	{
		// Each random term has the form value*R - R/2, which lands in [-R/2, R/2]. For example, R
		// = 4 shifts the base value by anywhere from -2 to +2.
		this.forceX += UnityEngine.Random.value * this.forceXRnd - this.forceXRnd / 2f;
		this.forceY += UnityEngine.Random.value * this.forceYRnd - this.forceYRnd / 2f;
		this.forceZ += UnityEngine.Random.value * this.forceZRnd - this.forceZRnd / 2f;
		this.translationSpeedX += this.translationSpeedXRnd * UnityEngine.Random.value - this.translationSpeedXRnd / 2f;
		this.translationSpeedY += this.translationSpeedYRnd * UnityEngine.Random.value - this.translationSpeedYRnd / 2f;
		this.translationSpeedZ += this.translationSpeedZRnd * UnityEngine.Random.value - this.translationSpeedZRnd / 2f;
	}

	public virtual void Update()
	{
		// Any component whose magnitude is below speedTreshold (0.001 by default) snaps to zero,
		// so slowly decaying speeds stop instead of creeping forever.
		if ((double)Mathf.Abs(this.translationSpeedX) < (double)this.speedTreshold)
		{
			this.translationSpeedX = 0f;
		}
		if ((double)Mathf.Abs(this.translationSpeedY) < (double)this.speedTreshold)
		{
			this.translationSpeedY = 0f;
		}
		if ((double)Mathf.Abs(this.translationSpeedZ) < (double)this.speedTreshold)
		{
			this.translationSpeedZ = 0f;
		}
		this.translationSpeedX += Time.deltaTime * this.forceX;
		this.translationSpeedY += Time.deltaTime * this.forceY;
		this.translationSpeedZ += Time.deltaTime * this.forceZ;
		// dampeningTime grows for as long as the object lives, and Lerp clamps it at 1. For
		// example, at 0.5 seconds with dampening 0.8, v becomes v*(1 - 0.5*0.2) = 0.9v. After one
		// second, each frame multiplies v by the full dampening factor, and dampening 1 leaves v
		// unchanged.
		this.dampeningTime += Time.deltaTime;
		this.dampeningTargetAtNextSecond = this.translationSpeedX * this.dampening;
		this.translationSpeedX = Mathf.Lerp(this.translationSpeedX, this.dampeningTargetAtNextSecond, this.dampeningTime);
		this.dampeningTargetAtNextSecond = this.translationSpeedY * this.dampening;
		this.translationSpeedY = Mathf.Lerp(this.translationSpeedY, this.dampeningTargetAtNextSecond, this.dampeningTime);
		this.dampeningTargetAtNextSecond = this.translationSpeedZ * this.dampening;
		this.translationSpeedZ = Mathf.Lerp(this.translationSpeedZ, this.dampeningTargetAtNextSecond, this.dampeningTime);
		transform.Translate(new Vector3(this.translationSpeedX, this.translationSpeedY, this.translationSpeedZ) * Time.deltaTime, Space.World);
		// gravityAdd acts as an accumulated vertical speed. With gravity -10, it reaches -10 units
		// per second after one second of life.
		this.gravityAdd += this.gravity * Time.deltaTime;
		transform.Translate(new Vector3(0f, this.gravityAdd, 0f) * Time.deltaTime, Space.World);
	}

	public float translationSpeedX;

	public float translationSpeedY;

	public float translationSpeedZ;

	public float translationSpeedXRnd;

	public float translationSpeedYRnd;

	public float translationSpeedZRnd;

	public float forceX;

	public float forceY;

	public float forceZ;

	public float forceXRnd;

	public float forceYRnd;

	public float forceZRnd;

	public float gravity;

	public float dampening;

	private float dampeningTargetAtNextSecond;

	private float dampeningTime;

	public float speedTreshold;

	private float gravityAdd;
}
