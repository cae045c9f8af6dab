/*
 * Gives debris an initial random tilt and then spins it about its y axis each frame, pausing while
 * GameState reports the game as paused.
 */
using System;
using UnityEngine;

[Serializable]
public class DebrisTrudel : MonoBehaviour
{
	public DebrisTrudel()
	{
		this.speed = new Vector3(0f, 1f, 0f);
	}

	public virtual void Awake()
	{
		if (Camera.mainCamera)
		{
			this.gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
		}
		// Integer Range excludes its maximum, so the spin is -10 to 9 degrees per second, and the
		// tilt is -30 to 29 degrees on x and z.
		this.speed = new Vector3(0f, (float)UnityEngine.Random.Range(-10, 10), 0f);
		transform.Rotate((float)UnityEngine.Random.Range(-30, 30), 0f, (float)UnityEngine.Random.Range(-30, 30));
	}

	public virtual void Update()
	{
		if (this.gameState && this.gameState.gamePaused)
		{
			return;
		}
		transform.Rotate(this.speed.x * Time.deltaTime, this.speed.y * Time.deltaTime, this.speed.z * Time.deltaTime);
	}

	private Vector3 speed;

	private GameState gameState;
}
