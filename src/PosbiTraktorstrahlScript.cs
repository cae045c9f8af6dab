/*
 * Animates a beam between attackSource and attackTarget by scrolling its texture. Once GameState
 * reports winning, a finale starts after 5 seconds: the beam end slides from the target back to
 * the source over one second, while every Enemy-tagged object drifts toward the source. Two
 * seconds into the finale, the enemies and posbiMain are deactivated and posbiVanish is activated.
 */
using System;
using UnityEngine;

[Serializable]
public class PosbiTraktorstrahlScript : MonoBehaviour
{
	private LineRenderer lineRenderer;

	public GameObject attackTarget;

	public GameObject attackSource;

	private float offset;

	private GameState gameState;

	private float deltaBeam;

	private float totalDeltaTime;

	private float finalTime = 2f;

	private float winDelay;

	public GameObject posbiMain;

	public GameObject posbiVanish;

	public virtual void Awake()
	{
		lineRenderer = (LineRenderer)GetComponent(typeof(LineRenderer));
		lineRenderer.SetPosition(0, attackSource.transform.position);
		lineRenderer.SetPosition(1, attackTarget.transform.position);
		lineRenderer.enabled = true;
		gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
	}

	public virtual void Update()
	{
		if (attackSource && attackTarget)
		{
			offset -= Time.deltaTime;
			// The offset runs from 0 down to -20, then restarts.
			if (!(offset >= -20))
			{
				offset = 0f;
			}
			renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0f));
			if (gameState.winning)
			{
				winDelay += Time.deltaTime;
				if (!(winDelay <= 5f))
				{
					deltaBeam += Time.deltaTime;
					totalDeltaTime += Time.deltaTime;
					if (!(deltaBeam <= 1f))
					{
						deltaBeam = 1f;
					}
					lineRenderer.SetPosition(1, Vector3.Lerp(attackTarget.transform.position, attackSource.transform.position, deltaBeam));
					GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
					int i;
					for (i = 0; i < enemies.Length; i++)
					{
						// Each frame moves an enemy a fraction of its remaining distance, rising
						// to a tenth once deltaBeam reaches 1, so the enemies close in without a
						// fixed speed.
						enemies[i].transform.position = Vector3.Lerp(enemies[i].transform.position, attackSource.transform.position, deltaBeam / 10f);
						if (!(totalDeltaTime <= finalTime))
						{
							if (enemies[i].active)
							{
								enemies[i].SetActiveRecursively(false);
							}
						}
					}
					if (!(totalDeltaTime <= finalTime))
					{
						if (posbiMain.active)
						{
							posbiMain.SetActiveRecursively(false);
						}
					}
					if (!(totalDeltaTime <= finalTime))
					{
						if (!posbiVanish.active)
						{
							posbiVanish.SetActiveRecursively(true);
						}
					}
				}
			}
			return;
		}
	}
}
