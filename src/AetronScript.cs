/*
 * Gives the object a random small tumble about its x and y axes each frame, at up to rotatespeed
 * degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class AetronScript : MonoBehaviour
{
	public AetronScript()
	{
		this.rotatespeed = 0.5f;
	}

	public virtual void Update()
	{
		transform.Rotate(UnityEngine.Random.value * this.rotatespeed * Time.deltaTime, UnityEngine.Random.value * this.rotatespeed * Time.deltaTime, 0f);
	}

	private float rotatespeed;
}
