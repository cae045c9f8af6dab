using System;
using UnityEngine;

[Serializable]
public class RotateObjectScript : MonoBehaviour
{
	/// <summary>
	/// Turns in degrees per second around local Y, ignoring pause.
	/// </summary>
	public float speed = (float)3;

	public virtual void Update()
	{
		((Component)this).transform.Rotate((float)0, speed * Time.deltaTime, (float)0);
	}
}
