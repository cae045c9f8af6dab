/*
 * Counts up the time elapsed and activates the object and its children once enabletime is
 * exceeded. The activated flag makes that happen only once.
 */
using System;
using UnityEngine;

[Serializable]
public class EnableTimed : MonoBehaviour
{
	public virtual void Update()
	{
		this.timeGone += Time.deltaTime;
		if (this.timeGone > this.enabletime && !this.activated)
		{
			gameObject.SetActiveRecursively(true);
			this.activated = true;
		}
	}

	public float enabletime;

	private float timeGone;

	private bool activated;
}
