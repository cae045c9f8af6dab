/*
 * Copies the rotation of the object tagged MainCamera every frame, so this object always faces the
 * same way as the camera.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraFacing : MonoBehaviour
{
	public virtual void Awake()
	{
		this.mainCam = GameObject.FindGameObjectWithTag("MainCamera");
	}

	public virtual void Update()
	{
		transform.eulerAngles = this.mainCam.transform.eulerAngles;
	}

	private GameObject mainCam;
}
