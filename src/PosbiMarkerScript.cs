/*
 * Draws a blinking line from 5 units above this object to the source object. The line toggles on
 * and off every 0.3 seconds, and its start follows this object each frame. Its end stays where
 * source was at Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class PosbiMarkerScript : MonoBehaviour
{
	public GameObject source;

	private LineRenderer lineRenderer;

	private float blinkTime;

	public virtual void Awake()
	{
		lineRenderer = (LineRenderer)GetComponent(typeof(LineRenderer));
		lineRenderer.SetPosition(0, transform.position);
		lineRenderer.SetPosition(1, source.transform.position);
	}

	public virtual void Update()
	{
		blinkTime += Time.deltaTime;
		if (!(blinkTime <= 0.3f))
		{
			blinkTime = 0f;
			if (lineRenderer.enabled)
			{
				lineRenderer.enabled = false;
			}
			else
			{
				lineRenderer.enabled = true;
			}
		}
		lineRenderer.SetPosition(0, transform.position + new Vector3(0f, 5f, 0f));
	}
}
