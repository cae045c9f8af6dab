/*
 * Counts up the time elapsed and destroys the object once more than destroytime seconds have
 * passed.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyTimed : MonoBehaviour
{
	public virtual void Update()
	{
		this.timeGone += Time.deltaTime;
		if (this.timeGone > this.destroytime)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public float destroytime;

	private float timeGone;
}
