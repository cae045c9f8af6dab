/*
 * Plays a scripted intro on a timeline of per-waypoint durations, then loads the "kampf2" scene.
 * Update advances targetwaypoint when the current entry of waypointtime has elapsed, and
 * updateMessage fires that waypoint's event. Waypoint 3 sets off every explosion and hides aetron,
 * waypoint 4 starts the hyper jump, and passing the last entry loads the level. The hyper jump
 * blinks hyperJumpObjects in two 0.1 s tick phases, joined by hyperJumpPhase2 and sharing
 * hyperJumpTimer and hyperJumpSequence. Timelines pause while the main menu is open.
 */
using System;
using System.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class kampf2IntroScript : MonoBehaviour
{
	private translateScript ts;

	public GameObject goodHope;

	/// <summary>
	/// Seconds to stay at each waypoint index; an entry of zero or less holds the timeline at that
	/// index for good.
	/// </summary>
	public float[] waypointtime;

	public GameObject megaExplosion;

	public GameObject aetron;

	public GameObject[] hyperJumpObjects;

	public GameObject hyperJumpSound;

	public GameObject[] traktorStrahl;

	public GameObject hyperJumpEffect1;

	public GameObject hyperJumpTarget;

	public GameObject[] ausfaelle;

	private bool doHyperJump1;

	private bool doHyperJump2;

	private float hyperJumpTimer;

	/// <summary>
	/// Counts 0.1 s blink ticks within the current hyper jump phase; hyperJumpPhase2 resets it to
	/// 0.
	/// </summary>
	private int hyperJumpSequence;

	private MainMenuScript mainMenu;

	public Texture menuButton;

	/// <summary>
	/// Spots that can each flare once; an active entry counts as already used by the random
	/// explosions in Update.
	/// </summary>
	public GameObject[] explosionen;

	public GameObject explosionTemplate;

	private int targetwaypoint;

	private Vector2 previousPos;

	private Vector2 touchPos;

	private Vector2 touchDeltaPos;

	private bool bMove;

	private bool bTap;

	/// <summary>
	/// Static, so the latest touch and touch count are shared by every instance of this class.
	/// </summary>
	[NonSerialized]
	public static Touch touch;

	private int moveCount;

	[NonSerialized]
	public static int nTouch;

	/// <summary>
	/// Delay before aetron is deactivated after waypoint 3; it only counts down while the menu is
	/// closed.
	/// </summary>
	private float disableAetronTimer;

	private bool disableAetron;

	private float waypointtimer;

	private float explosiontimer;

	public MessageScript messageInterface;

	public GUISkin menuSkin;

	private bool levelLoading;

	public Texture levelNext;

	public kampf2IntroScript()
	{
		disableAetronTimer = 0.3f;
	}

	static kampf2IntroScript()
	{
	}

	/// <summary>
	/// Ends phase 1 by moving the camera and teleporting goodHope to hyperJumpTarget. Objects from
	/// index 1 onward become kinematic and children of goodHope, so they travel with it; index 0 is
	/// left as it was.
	/// </summary>
	public virtual void hyperJumpPhase2()
	{
		Camera.main.transform.position = new Vector3(493f, 500f, 684f);
		Camera.main.orthographicSize = 30f;
		for (int i = 1; i < hyperJumpObjects.Length; i++)
		{
			Rigidbody rigidbody = (Rigidbody)hyperJumpObjects[i].GetComponent(typeof(Rigidbody));
			if (rigidbody)
			{
				rigidbody.isKinematic = true;
			}
			hyperJumpObjects[i].transform.parent = goodHope.transform;
		}
		doHyperJump1 = false;
		doHyperJump2 = true;
		hyperJumpTimer = 0f;
		hyperJumpSequence = 0;
		goodHope.transform.position = hyperJumpTarget.transform.position;
		hyperJumpTarget.SetActiveRecursively(true);
		// Switched off first so the following activation is a fresh one, since the object was
		// already activated at waypoint 4.
		hyperJumpSound.SetActiveRecursively(false);
		hyperJumpSound.SetActiveRecursively(true);
	}

	/// <summary>
	/// Awake also calls this at index 0, where nothing fires unless waypointtime is empty.
	/// </summary>
	public virtual void updateMessage()
	{
		if (targetwaypoint >= waypointtime.Length)
		{
			levelLoading = true;
			Application.LoadLevel("kampf2");
		}
		else
		{
			// At waypoint 3, every spot flares at once and Update's random explosions stop,
			// because they need an index below 3. Aetron takes a transparent shader and is hidden
			// 0.3 s later.
			if (targetwaypoint == 3)
			{
				int i = 0;
				for (; i < explosionen.Length; i++)
				{
					explosionen[i].active = true;
					UnityEngine.Object.Instantiate(explosionTemplate, explosionen[i].transform.position, Quaternion.Euler(0f, 0f, 0f));
				}
				megaExplosion.SetActiveRecursively(true);
				goodHope.SetActiveRecursively(true);
				Shader shader = Shader.Find("Mobile/Transparent/Vertex Color");
				if (shader)
				{
					aetron.renderer.material.shader = shader;
				}
				disableAetron = true;
			}
			if (targetwaypoint == 4)
			{
				doHyperJump1 = true;
				hyperJumpSound.SetActiveRecursively(true);
				hyperJumpEffect1.SetActiveRecursively(true);
				for (int j = 0; j < traktorStrahl.Length; j++)
				{
					traktorStrahl[j].SetActiveRecursively(false);
				}
			}
		}
	}

	/// <summary>
	/// LateUpdate runs after every Update in the frame, so a tap set in Update lasts exactly one
	/// frame.
	/// </summary>
	public virtual void LateUpdate()
	{
		bTap = false;
	}

	public virtual void Update()
	{
		nTouch = Input.touchCount;
		if (nTouch == 1)
		{
			touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				bMove = false;
				bTap = false;
				touchPos = touch.position;
				touchDeltaPos = new Vector2(0f, 0f);
				moveCount = 0;
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				moveCount++;
				touchDeltaPos.x = touch.deltaPosition.x + touchDeltaPos.x;
				touchDeltaPos.y = touch.deltaPosition.y + touchDeltaPos.y;
				// bMove turns on at every fifth Moved event, for example the 5th and the 10th.
				if (moveCount % 5 == 0)
				{
					bMove = true;
				}
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				// A touch ending after at most five Moved events is a tap: 3 moves gives a tap at
				// the release point, 6 moves gives a move.
				if (moveCount <= 5)
				{
					bTap = true;
					bMove = false;
					touchPos = touch.position;
				}
				else
				{
					bMove = true;
				}
			}
		}
		explosiontimer += Time.deltaTime;
		// Every 0.3 s before waypoint 3 this flips a coin, since Random.Range(1, 3) yields 1 or 2.
		// On success it picks a random spot, and an already active pick wastes the try.
		if (explosiontimer > 0.3f && targetwaypoint < 3)
		{
			explosiontimer = 0f;
			if (UnityEngine.Random.Range(1, 3) >= 2)
			{
				int index = UnityEngine.Random.Range(0, explosionen.Length);
				if (!explosionen[index].active)
				{
					explosionen[index].active = true;
					UnityEngine.Object.Instantiate(explosionTemplate, explosionen[index].transform.position, Quaternion.Euler(0f, 0f, 0f));
					Shader glowShader = Shader.Find("Self-Illumin/Bumped Diffuse");
					Shader plainShader = Shader.Find("Bumped Diffuse");
					if (glowShader && plainShader)
					{
						if (UnityEngine.Random.Range(1, 3) >= 2)
						{
							aetron.renderer.material.shader = glowShader;
						}
						else
						{
							aetron.renderer.material.shader = plainShader;
						}
					}
				}
			}
		}
		// Only the timelines below pause for the menu; touch input and random explosions above
		// keep running.
		if (!mainMenu.mainMenuActive())
		{
			if (disableAetron)
			{
				disableAetronTimer -= Time.deltaTime;
				if (disableAetronTimer < 0.0)
				{
					aetron.SetActiveRecursively(false);
					disableAetron = false;
				}
			}
			if (doHyperJump1)
			{
				hyperJumpTimer += Time.deltaTime;
				// Each object's active state is flipped every 0.1 s. Tick 16 forces all of them
				// off, and tick 17 calls hyperJumpPhase2, about 1.7 s after waypoint 4.
				if (hyperJumpTimer > 0.1f)
				{
					hyperJumpTimer = 0f;
					for (int i = 0; i < hyperJumpObjects.Length; i++)
					{
						if (hyperJumpObjects[i].active)
						{
							hyperJumpObjects[i].SetActiveRecursively(false);
						}
						else
						{
							hyperJumpObjects[i].SetActiveRecursively(true);
						}
					}
					hyperJumpSequence++;
					if (hyperJumpSequence > 15)
					{
						int j = 0;
						for (; j < hyperJumpObjects.Length; j++)
						{
							hyperJumpObjects[j].SetActiveRecursively(false);
						}
					}
					if (hyperJumpSequence > 16)
					{
						hyperJumpPhase2();
					}
				}
			}
			if (doHyperJump2)
			{
				hyperJumpTimer += Time.deltaTime;
				if (hyperJumpTimer > 0.1f)
				{
					hyperJumpTimer = 0f;
					for (int k = 0; k < hyperJumpObjects.Length; k++)
					{
						if (hyperJumpObjects[k].active)
						{
							hyperJumpObjects[k].SetActiveRecursively(false);
						}
						else
						{
							hyperJumpObjects[k].SetActiveRecursively(true);
						}
					}
					hyperJumpSequence++;
					// Phase 2 ends on tick 16 with every object switched on; ausfaelle are
					// switched off on each tick, that last one included.
					if (hyperJumpSequence > 15)
					{
						int l = 0;
						for (; l < hyperJumpObjects.Length; l++)
						{
							hyperJumpObjects[l].SetActiveRecursively(true);
						}
						doHyperJump2 = false;
					}
					for (int m = 0; m < ausfaelle.Length; m++)
					{
						ausfaelle[m].SetActiveRecursively(false);
					}
				}
			}
			waypointtimer += Time.deltaTime;
			// Example: with waypointtime[0] = 2, the index becomes 1 on the first frame the timer
			// reaches 2. A duration of zero or less only resets the timer.
			if (waypointtime[targetwaypoint] <= 0.0 || !(waypointtimer < waypointtime[targetwaypoint]))
			{
				waypointtimer = 0f;
				if (targetwaypoint < waypointtime.Length && !(waypointtime[targetwaypoint] <= 0.0))
				{
					targetwaypoint++;
					updateMessage();
				}
			}
		}
	}

	public virtual void Awake()
	{
		mainMenu = (MainMenuScript)Camera.mainCamera.GetComponent(typeof(MainMenuScript));
		ts = (translateScript)this.gameObject.GetComponent(typeof(translateScript));
		targetwaypoint = 0;
		waypointtimer = 0f;
		updateMessage();
		Time.timeScale = 1f;
		messageInterface.setDialog("#introtextl", 0f, 0);
	}

	public virtual void OnGUI()
	{
		if (!mainMenu.mainMenuActive())
		{
			GUI.skin = menuSkin;
			// The scale is the smaller of the two ratios against 1024x768, so at 2048x768 it is 1,
			// not 2.
			float scale = Screen.width / 1024f;
			float scaleHeight = Screen.height / 768f;
			if (scaleHeight < scale)
			{
				scale = scaleHeight;
			}
			if (levelLoading)
			{
				GUI.Label(new Rect(Screen.width - 200f * scale, Screen.height - 30f * scale, 200f, 30f), ts.translate("#loading"));
			}
			else
			{
				// With no background only the texture drawn over the same rect shows, while the
				// button still takes the click.
				GUI.skin.button.normal.background = null;
				if (GUI.Button(new Rect(Screen.width - levelNext.width * scale, Screen.height - levelNext.height * scale, levelNext.width * scale, levelNext.height * scale), string.Empty))
				{
					levelLoading = true;
					Application.LoadLevel("kampf2");
					mainMenu.playClick();
				}
				GUI.DrawTexture(new Rect(Screen.width - levelNext.width * scale, Screen.height - levelNext.height * scale, levelNext.width * scale, levelNext.height * scale), levelNext);
				if (GUI.Button(new Rect(Screen.width - menuButton.width * scale, 0f, menuButton.width * scale, menuButton.height * scale), string.Empty))
				{
					mainMenu.playClick();
					mainMenu.showMenuNow();
				}
				GUI.DrawTexture(new Rect(Screen.width - menuButton.width * scale, 0f, menuButton.width * scale, menuButton.height * scale), menuButton);
			}
		}
	}
}
