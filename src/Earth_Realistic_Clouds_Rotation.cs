/*
 * Spins the object about its y axis in the negative direction at Clouds_Rotation_Speed degrees per
 * second, 3 by default.
 */
using System;
using UnityEngine;

[Serializable]
public class Earth_Realistic_Clouds_Rotation : MonoBehaviour
{
	public Earth_Realistic_Clouds_Rotation()
	{
		this.Clouds_Rotation_Speed = 3;
	}

	public virtual void Update()
	{
		transform.Rotate(new Vector3(0f, -1f, 0f) * Time.deltaTime * this.Clouds_Rotation_Speed);
	}

	public int Clouds_Rotation_Speed;
}
