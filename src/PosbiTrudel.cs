using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Tumbles with a random spin of up to maxSpeed degrees per second on each axis.
/// </summary>
[Serializable]
public class PosbiTrudel : MonoBehaviour
{
	public float maxSpeed = (float)100;

	private EnemyScript enemyScript;

	private Vector3 speed = new Vector3((float)0, (float)1, (float)0);

	private GameState gameState;

	public virtual void Awake()
	{
		enemyScript = (EnemyScript)((Component)this).gameObject.GetComponent(typeof(EnemyScript));
		gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
		speed = new Vector3(UnityEngine.Random.Range(-maxSpeed, maxSpeed), UnityEngine.Random.Range(-maxSpeed, maxSpeed), UnityEngine.Random.Range(-maxSpeed, maxSpeed));
	}

	public virtual void Update()
	{
		if ((UnityEngine.Object)enemyScript)
		{
			// If an EnemyScript exists, the object only spins after it has been attacked. Without
			// an EnemyScript, it always spins.
			if (!enemyScript.hasBeenAttacked)
			{
				return;
			}
		}
		// Spin is frozen while the game is paused. It also runs when no GameState is found.
		if (!((UnityEngine.Object)gameState && gameState.gamePaused))
		{
			((Component)this).transform.Rotate(speed.x * Time.deltaTime, speed.y * Time.deltaTime, speed.z * Time.deltaTime);
		}
	}
}
