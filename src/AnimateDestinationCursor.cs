/*
 * Shrinks the object by the same amount on every axis each frame, then destroys it once its x
 * scale falls below zero.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimateDestinationCursor : MonoBehaviour
{
	public AnimateDestinationCursor()
	{
		this.speed = 1f;
	}

	public virtual void Update()
	{
		Vector3 scale = transform.localScale;
		scale.x = transform.localScale.x - Time.deltaTime * this.speed;
		scale.y = transform.localScale.y - Time.deltaTime * this.speed;
		scale.z = transform.localScale.z - Time.deltaTime * this.speed;
		transform.localScale = scale;
		// Only x is tested. Starting at scale 1 with speed 1, the object is gone after about one
		// second.
		if (transform.localScale.x < 0f)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public float speed;
}
