using System;
using System.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Intro before "kampf3": the camera rig flies toward venus, turns halfway, then cuts to an
/// orthographic view where the ship descends and lands, and the level loads 9 s later.
/// </summary>
[Serializable]
public class kampf3IntroScript : MonoBehaviour
{
	private translateScript ts;

	public GameObject venus;

	public GameObject goodHope;

	private MainMenuScript mainMenu;

	public Texture menuButton;

	private bool goodHopeFlying;

	private bool goodHopelanding;

	private float acceleration;

	private float v;

	private float maxV;

	private float initialDifference;

	private float landingSpeed;

	public GameObject flightLight;

	public GameObject planetLight;

	public GameObject shadow;

	public GameObject[] triebwerke;

	private float wait30;

	public MessageScript messageInterface;

	public GUISkin menuSkin;

	private bool levelLoading;

	public Texture levelNext;

	public kampf3IntroScript()
	{
		goodHopeFlying = true;
		acceleration = 1f;
		maxV = 8f;
		landingSpeed = 1.8f;
	}

	public virtual void StopThrust()
	{
		for (int i = 0; i < Extensions.get_length((Array)triebwerke); i++)
		{
			if (triebwerke[i].active)
			{
				triebwerke[i].SetActiveRecursively(false);
			}
		}
	}

	public virtual void StartThrust()
	{
		for (int i = 0; i < Extensions.get_length((Array)triebwerke); i++)
		{
			if (!triebwerke[i].active)
			{
				triebwerke[i].SetActiveRecursively(true);
			}
		}
	}

	public virtual void resetGoodHope()
	{
		goodHope.rigidbody.velocity = new Vector3((float)0, (float)0, (float)0);
		goodHope.rigidbody.angularVelocity = new Vector3((float)0, (float)0, (float)0);
	}

	public virtual void Update()
	{
		if (!mainMenu.mainMenuActive())
		{
			// wait30 is 0 until landing, then starts at 1, so the load comes when it passes 10,
			// i.e. about 9 s after touchdown.
			if (!(wait30 <= 0.0))
			{
				wait30 += Time.deltaTime;
				if (!(wait30 <= 10.0) && !levelLoading)
				{
					levelLoading = true;
					Application.LoadLevel("kampf3");
				}
			}
			else
			{
				if (goodHopeFlying)
				{
					Vector3 toVenus = venus.transform.position - (this.transform as Transform).position;
					// Stopping distance v²/(2a); e.g. at maxV 8 and acceleration 1 this is 32
					// units, so braking starts once venus is that close.
					float brakingDistance = v * v / (2f * acceleration);
					if (!(toVenus.magnitude > brakingDistance))
					{
						v -= acceleration * Time.deltaTime;
						if (v < 0.0)
						{
							v = (float)0;
						}
					}
					else if (!(v >= maxV))
					{
						v += acceleration * Time.deltaTime;
					}
					// The turn happens once: after it local y is 180, so the check fails on later
					// frames.
					if (toVenus.magnitude < initialDifference / 2f && (this.transform as Transform).localRotation.eulerAngles.y < 180.0)
					{
						int turnAngle = 180;
						Quaternion localRotation = (this.transform as Transform).localRotation;
						Vector3 euler = localRotation.eulerAngles;
						euler.y = (float)turnAngle;
						localRotation.eulerAngles = euler;
						(this.transform as Transform).localRotation = localRotation;
						int rollAngle = 240;
						Quaternion localRotation2 = (this.transform as Transform).localRotation;
						Vector3 euler2 = localRotation2.eulerAngles;
						euler2.z = (float)rollAngle;
						localRotation2.eulerAngles = euler2;
						(this.transform as Transform).localRotation = localRotation2;
						resetGoodHope();
						StopThrust();
					}
					// Within 50 units the flight ends and the scene switches to the landing
					// layout; return skips the move step for this frame.
					if (!(toVenus.magnitude > 50.0))
					{
						goodHopeFlying = false;
						goodHopelanding = true;
						flightLight.active = false;
						planetLight.active = true;
						(this.transform as Transform).position = new Vector3((float)140, (float)40, (float)(-80));
						Camera.mainCamera.orthographic = true;
						Camera.mainCamera.orthographicSize = (float)30;
						Vector3 cameraAngles = new Vector3((float)40, (float)0, (float)0);
						Quaternion localRotation3 = (this.transform as Transform).localRotation;
						localRotation3.eulerAngles = cameraAngles;
						(this.transform as Transform).localRotation = localRotation3;
						// The ship is detached so the camera setup no longer carries it while it
						// descends.
						goodHope.transform.parent = null;
						Vector3 shipAngles = new Vector3((float)0, (float)0, (float)0);
						Quaternion localRotation4 = (goodHope.transform as Transform).localRotation;
						localRotation4.eulerAngles = shipAngles;
						(goodHope.transform as Transform).localRotation = localRotation4;
						(goodHope.transform as Transform).position = new Vector3((float)150, (float)45, (float)(-35));
						shadow.active = true;
						resetGoodHope();
						return;
					}
					Vector3 direction = toVenus;
					direction.Normalize();
					(this.transform as Transform).position = (this.transform as Transform).position + direction * v * Time.deltaTime;
				}
				if (goodHopelanding)
				{
					float y = (goodHope.transform as Transform).position.y - landingSpeed * Time.deltaTime;
					Vector3 shipPosition = (goodHope.transform as Transform).position;
					shipPosition.y = y;
					(goodHope.transform as Transform).position = shipPosition;
					// The wait30 check keeps this from restarting the countdown; landing ends
					// below y = 2, about 24 s from y = 45 at 1.8 per second.
					if ((goodHope.transform as Transform).position.y < 2.0 && wait30 == 0.0)
					{
						goodHopelanding = false;
						wait30 = 1f;
					}
				}
			}
		}
	}

	public virtual void Awake()
	{
		mainMenu = (MainMenuScript)(Camera.mainCamera as Camera).GetComponent(typeof(MainMenuScript));
		ts = (translateScript)(this.gameObject as GameObject).GetComponent(typeof(translateScript));
		Time.timeScale = 1f;
		initialDifference = (venus.transform.position - (this.transform as Transform).position).magnitude;
		messageInterface.setDialog("#introtextl", (float)0, 0);
		StartThrust();
	}

	public virtual void OnGUI()
	{
		if (!mainMenu.mainMenuActive())
		{
			GUI.skin = menuSkin;
			float scale = (float)Screen.width / 1024f;
			float scaleHeight = (float)Screen.height / 768f;
			if (scaleHeight < scale)
			{
				scale = scaleHeight;
			}
			if (levelLoading)
			{
				GUI.Label(new Rect((float)Screen.width - 200f * scale, (float)Screen.height - 30f * scale, (float)200, (float)30), ts.translate("#loading"));
			}
			else
			{
				(GUI.skin.button as GUIStyle).normal.background = (null as Texture2D);
				if (GUI.Button(new Rect((float)Screen.width - (levelNext as Texture).width * scale, (float)Screen.height - (levelNext as Texture).height * scale, (levelNext as Texture).width * scale, (levelNext as Texture).height * scale), string.Empty))
				{
					levelLoading = true;
					Application.LoadLevel("kampf3");
					mainMenu.playClick();
				}
				GUI.DrawTexture(new Rect((float)Screen.width - (levelNext as Texture).width * scale, (float)Screen.height - (levelNext as Texture).height * scale, (levelNext as Texture).width * scale, (levelNext as Texture).height * scale), levelNext);
				if (GUI.Button(new Rect((float)Screen.width - (menuButton as Texture).width * scale, (float)0, (menuButton as Texture).width * scale, (menuButton as Texture).height * scale), string.Empty))
				{
					mainMenu.playClick();
					mainMenu.showMenuNow();
				}
				GUI.DrawTexture(new Rect((float)Screen.width - (menuButton as Texture).width * scale, (float)0, (menuButton as Texture).width * scale, (menuButton as Texture).height * scale), menuButton);
			}
		}
	}

	public virtual void Main()
	{
	}
}
