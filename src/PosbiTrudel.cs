/*
 * Tumbles an enemy at a random, fixed rate per axis, each drawn in Awake between -maxSpeed and
 * maxSpeed degrees per second. The tumble starts only after its EnemyScript reports an attack.
 * Objects without an EnemyScript tumble from the start, and a paused GameState stops the spin.
 */
using System;
using UnityEngine;

[Serializable]
public class PosbiTrudel : MonoBehaviour
{
	public float maxSpeed = 100f;

	private EnemyScript enemyScript;

	private Vector3 speed = new Vector3(0f, 1f, 0f);

	private GameState gameState;

	public virtual void Awake()
	{
		enemyScript = (EnemyScript)gameObject.GetComponent(typeof(EnemyScript));
		gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
		speed = new Vector3(UnityEngine.Random.Range(-maxSpeed, maxSpeed), UnityEngine.Random.Range(-maxSpeed, maxSpeed), UnityEngine.Random.Range(-maxSpeed, maxSpeed));
	}

	public virtual void Update()
	{
		if (enemyScript)
		{
			if (!enemyScript.hasBeenAttacked)
			{
				return;
			}
		}
		if (!(gameState && gameState.gamePaused))
		{
			transform.Rotate(speed.x * Time.deltaTime, speed.y * Time.deltaTime, speed.z * Time.deltaTime);
		}
	}
}
