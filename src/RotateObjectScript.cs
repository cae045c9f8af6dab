/*
 * Spins the object about its local y axis at speed degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateObjectScript : MonoBehaviour
{
	public float speed = 3f;

	public virtual void Update()
	{
		transform.Rotate(0f, speed * Time.deltaTime, 0f);
	}
}
