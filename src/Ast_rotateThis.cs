/*
 * Spins the object about its own axes at rotationSpeedX/Y/Z degrees per second, 90 degrees per
 * second about x by default.
 */
using System;
using UnityEngine;

[Serializable]
public class Ast_rotateThis : MonoBehaviour
{
	public Ast_rotateThis()
	{
		this.rotationSpeedX = 90f;
		this.rotationVector = new Vector3(this.rotationSpeedX, this.rotationSpeedY, this.rotationSpeedZ);
	}

	public virtual void Update()
	{
		// The speeds are read fresh every frame, so changing them in the inspector takes effect
		// immediately.
		transform.Rotate(new Vector3(this.rotationSpeedX, this.rotationSpeedY, this.rotationSpeedZ) * Time.deltaTime, Space.Self);
	}

	public float rotationSpeedX;

	public float rotationSpeedY;

	public float rotationSpeedZ;

	public Vector3 rotationVector;
}
