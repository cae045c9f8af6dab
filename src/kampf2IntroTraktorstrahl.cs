/*
 * Draws a beam from weapon to attackTarget with a LineRenderer and scrolls its texture each frame.
 * Over animateTime seconds the beam grows to full length, then pulls the target toward the weapon
 * until they are within 8 units, after which the target's Rigidbody is made kinematic.
 */
using System;
using System.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class kampf2IntroTraktorstrahl : MonoBehaviour
{
	private LineRenderer lineRenderer;

	public GameObject attackTarget;

	public float animateTime;

	private float beamActiveTime;

	private float offset;

	public GameObject weapon;

	private Vector3 hitPoint;

	public kampf2IntroTraktorstrahl()
	{
		animateTime = 0.2f;
	}

	public virtual void Awake()
	{
		lineRenderer = (LineRenderer)this.gameObject.GetComponent(typeof(LineRenderer));
		lineRenderer.SetPosition(0, weapon.transform.position);
		lineRenderer.SetPosition(1, weapon.transform.position);
		lineRenderer.enabled = true;
		beamActiveTime = 0f;
		hitPoint = beamTarget();
	}

	public virtual Vector3 beamTarget()
	{
		return attackTarget.transform.position;
	}

	public virtual void Update()
	{
		hitPoint = beamTarget();
		beamActiveTime += Time.deltaTime;
		lineRenderer.SetPosition(0, weapon.transform.position);
		offset -= Time.deltaTime;
		this.gameObject.renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
		// Growing end point: with animateTime 0.2, at 0.1 s it sits halfway to the target.
		if (!(beamActiveTime > animateTime))
		{
			lineRenderer.SetPosition(1, Vector3.Lerp(weapon.transform.position, hitPoint, beamActiveTime / animateTime));
			return;
		}
		lineRenderer.SetPosition(1, hitPoint);
		Vector3 pull = attackTarget.transform.position - weapon.transform.position;
		if (!(pull.magnitude <= 8.0))
		{
			pull.Normalize();
			// Pulls at 10 units per second along the line toward the weapon.
			attackTarget.transform.position = attackTarget.transform.position - pull * 10f * Time.deltaTime;
			return;
		}
		Rigidbody rigidbody = (Rigidbody)attackTarget.GetComponent(typeof(Rigidbody));
		if (rigidbody)
		{
			rigidbody.isKinematic = true;
		}
	}
}
