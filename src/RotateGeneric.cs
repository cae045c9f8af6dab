/*
 * Spins the object by speed degrees per second on each axis, stopping while GameState is paused
 * unless honorPause is false. Without a main camera or GameState, it spins every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class RotateGeneric : MonoBehaviour
{
	public Vector3 speed = new Vector3(0f, 1f, 0f);

	public bool honorPause = true;

	private GameState gameState;

	public virtual void Awake()
	{
		if (Camera.mainCamera)
		{
			gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
		}
	}

	public virtual void Update()
	{
		if (gameState)
		{
			if (gameState.gamePaused)
			{
				if (honorPause)
				{
					return;
				}
			}
		}
		transform.Rotate(speed.x * Time.deltaTime, speed.y * Time.deltaTime, speed.z * Time.deltaTime);
	}
}
