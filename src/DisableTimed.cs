using System;
using UnityEngine;

[Serializable]
public class DisableTimed : MonoBehaviour
{
	public virtual void Update()
	{
		this.timeGone += Time.deltaTime;
		// Needs no flag: once the object is inactive, Update stops running.
		if (this.timeGone > this.disabletime)
		{
			((Component)this).gameObject.SetActiveRecursively(false);
		}
	}

	public virtual void Main()
	{
	}

	public float disabletime;

	private float timeGone;
}
