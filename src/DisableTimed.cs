/*
 * Counts up the time elapsed and deactivates the object and all its children once disabletime
 * seconds are exceeded.
 */
using System;
using UnityEngine;

[Serializable]
public class DisableTimed : MonoBehaviour
{
	public virtual void Update()
	{
		this.timeGone += Time.deltaTime;
		if (this.timeGone > this.disabletime)
		{
			gameObject.SetActiveRecursively(false);
		}
	}

	public float disabletime;

	private float timeGone;
}
