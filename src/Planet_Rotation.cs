/*
 * Spins the object about its y axis in the negative direction at Earth_Rotation_Speed degrees per
 * second, 5 by default.
 */
using System;
using UnityEngine;

[Serializable]
public class Planet_Rotation : MonoBehaviour
{
	public Planet_Rotation()
	{
		this.Earth_Rotation_Speed = 5;
	}

	public virtual void Update()
	{
		transform.Rotate(new Vector3(0f, -1f, 0f) * Time.deltaTime * this.Earth_Rotation_Speed);
	}

	public int Earth_Rotation_Speed;
}
