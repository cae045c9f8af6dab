/*
 * Moves the object each frame at a constant velocity along its own axes, one unit per second
 * upward by default.
 */
using System;
using UnityEngine;

[Serializable]
public class Ast_moveThis : MonoBehaviour
{
	public Ast_moveThis()
	{
		this.translationSpeedY = 1f;
	}

	public virtual void Update()
	{
		transform.Translate(new Vector3(this.translationSpeedX, this.translationSpeedY, this.translationSpeedZ) * Time.deltaTime);
	}

	public float translationSpeedX;

	public float translationSpeedY;

	public float translationSpeedZ;
}
