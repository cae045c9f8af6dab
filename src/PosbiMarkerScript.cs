using System;
using UnityEngine;

/// <summary>
/// Line from this object to source that blinks every 0.3 s.
/// </summary>
[Serializable]
public class PosbiMarkerScript : MonoBehaviour
{
	public GameObject source;

	private LineRenderer lineRenderer;

	private float blinkTime;

	public virtual void Awake()
	{
		lineRenderer = (LineRenderer)((Component)this).GetComponent(typeof(LineRenderer));
		lineRenderer.SetPosition(0, ((Component)this).transform.position);
		lineRenderer.SetPosition(1, source.transform.position);
	}

	public virtual void Update()
	{
		blinkTime += Time.deltaTime;
		if (!(blinkTime <= (float)0.3))
		{
			blinkTime = (float)0;
			if (((Renderer)lineRenderer).enabled)
			{
				((Renderer)lineRenderer).enabled = false;
			}
			else
			{
				((Renderer)lineRenderer).enabled = true;
			}
		}
		// Only the near end follows this object, raised 5 units. The source end stays where it was
		// set in Awake.
		lineRenderer.SetPosition(0, ((Component)this).transform.position + new Vector3((float)0, (float)5, (float)0));
	}
}
