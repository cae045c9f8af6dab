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
		// Each axis shrinks by speed units per second; with speed 1, a unit-scale cursor is gone
		// after one second.
		Vector3 scale = ((Component)this).transform.localScale;
		scale.x = ((Component)this).transform.localScale.x - Time.deltaTime * this.speed;
		((Component)this).transform.localScale = scale;
		scale = ((Component)this).transform.localScale;
		scale.y = ((Component)this).transform.localScale.y - Time.deltaTime * this.speed;
		((Component)this).transform.localScale = scale;
		scale = ((Component)this).transform.localScale;
		scale.z = ((Component)this).transform.localScale.z - Time.deltaTime * this.speed;
		((Component)this).transform.localScale = scale;
		// Only x is tested, so removal relies on a uniform starting scale.
		if (((Component)this).transform.localScale.x < 0f)
		{
			UnityEngine.Object.Destroy(((Component)this).gameObject);
		}
	}

	public virtual void Main()
	{
	}

	public float speed;
}
