/*
 * Flies the object holding this script toward venus, then cuts to an orthographic shot where
 * goodHope sinks to the ground. About nine seconds after touchdown it loads "kampf3". Update runs
 * one stage at a time: goodHopeFlying, then goodHopelanding, then the wait30 countdown. Thrusters
 * start in Awake and stop at the mid-flight turn. resetGoodHope clears goodHope's physics
 * velocities after each scripted move or turn. Everything pauses while the main menu is open.
 */
using System;
using System.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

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

	/// <summary>
	/// Zero until touchdown, then set to 1 and counted up. The load fires once it passes 10, about
	/// 9 s later.
	/// </summary>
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

	/// <summary>
	/// Only objects in the other state are touched, so a repeated call changes nothing.
	/// </summary>
	public virtual void StopThrust()
	{
		for (int i = 0; i < triebwerke.Length; i++)
		{
			if (triebwerke[i].active)
			{
				triebwerke[i].SetActiveRecursively(false);
			}
		}
	}

	public virtual void StartThrust()
	{
		for (int i = 0; i < triebwerke.Length; i++)
		{
			if (!triebwerke[i].active)
			{
				triebwerke[i].SetActiveRecursively(true);
			}
		}
	}

	public virtual void resetGoodHope()
	{
		goodHope.rigidbody.velocity = new Vector3(0f, 0f, 0f);
		goodHope.rigidbody.angularVelocity = new Vector3(0f, 0f, 0f);
	}

	public virtual void Update()
	{
		if (!mainMenu.mainMenuActive())
		{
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
					Vector3 toVenus = venus.transform.position - this.transform.position;
					// Stopping distance v²/(2·acceleration): at v = 8 and acceleration 1 it is 32
					// units. Inside it v drops, clamped at 0; outside it, v rises while below
					// maxV.
					float brakingDistance = v * v / (2f * acceleration);
					if (!(toVenus.magnitude > brakingDistance))
					{
						v -= acceleration * Time.deltaTime;
						if (v < 0.0)
						{
							v = 0f;
						}
					}
					else if (!(v >= maxV))
					{
						v += acceleration * Time.deltaTime;
					}
					// At half the starting distance the object turns to yaw 180 and roll 240. A
					// yaw no longer below 180 keeps this from repeating every frame.
					if (toVenus.magnitude < initialDifference / 2f && this.transform.localRotation.eulerAngles.y < 180.0)
					{
						int turnAngle = 180;
						Quaternion localRotation = this.transform.localRotation;
						Vector3 euler = localRotation.eulerAngles;
						euler.y = turnAngle;
						localRotation.eulerAngles = euler;
						this.transform.localRotation = localRotation;
						int rollAngle = 240;
						Quaternion localRotation2 = this.transform.localRotation;
						Vector3 euler2 = localRotation2.eulerAngles;
						euler2.z = rollAngle;
						localRotation2.eulerAngles = euler2;
						this.transform.localRotation = localRotation2;
						resetGoodHope();
						StopThrust();
					}
					// Within 50 units flight ends and this object jumps to a fixed landing
					// viewpoint. goodHope is detached from any parent and placed, and the return
					// skips this frame's movement step.
					if (!(toVenus.magnitude > 50.0))
					{
						goodHopeFlying = false;
						goodHopelanding = true;
						flightLight.active = false;
						planetLight.active = true;
						this.transform.position = new Vector3(140f, 40f, -80f);
						Camera.mainCamera.orthographic = true;
						Camera.mainCamera.orthographicSize = 30f;
						Vector3 cameraAngles = new Vector3(40f, 0f, 0f);
						Quaternion localRotation3 = this.transform.localRotation;
						localRotation3.eulerAngles = cameraAngles;
						this.transform.localRotation = localRotation3;
						goodHope.transform.parent = null;
						Vector3 shipAngles = new Vector3(0f, 0f, 0f);
						Quaternion localRotation4 = goodHope.transform.localRotation;
						localRotation4.eulerAngles = shipAngles;
						goodHope.transform.localRotation = localRotation4;
						goodHope.transform.position = new Vector3(150f, 45f, -35f);
						shadow.active = true;
						resetGoodHope();
						return;
					}
					Vector3 direction = toVenus;
					direction.Normalize();
					this.transform.position = this.transform.position + direction * v * Time.deltaTime;
				}
				if (goodHopelanding)
				{
					// Sinks at landingSpeed, 1.8 units per second.
					float y = goodHope.transform.position.y - landingSpeed * Time.deltaTime;
					Vector3 shipPosition = goodHope.transform.position;
					shipPosition.y = y;
					goodHope.transform.position = shipPosition;
					// The wait30 == 0 test lets touchdown start the countdown only once.
					if (goodHope.transform.position.y < 2.0 && wait30 == 0.0)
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
		mainMenu = (MainMenuScript)Camera.mainCamera.GetComponent(typeof(MainMenuScript));
		ts = (translateScript)this.gameObject.GetComponent(typeof(translateScript));
		Time.timeScale = 1f;
		// Measured once here; the halfway turn in Update compares against it.
		initialDifference = (venus.transform.position - this.transform.position).magnitude;
		messageInterface.setDialog("#introtextl", 0f, 0);
		StartThrust();
	}

	public virtual void OnGUI()
	{
		if (!mainMenu.mainMenuActive())
		{
			GUI.skin = menuSkin;
			// UI scale is the lesser of width/1024 and height/768, keeping the buttons' aspect.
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
				GUI.skin.button.normal.background = null;
				// The bottom-right button loads "kampf3" at once, whatever stage the flight is in.
				if (GUI.Button(new Rect(Screen.width - levelNext.width * scale, Screen.height - levelNext.height * scale, levelNext.width * scale, levelNext.height * scale), string.Empty))
				{
					levelLoading = true;
					Application.LoadLevel("kampf3");
					mainMenu.playClick();
				}
				GUI.DrawTexture(new Rect(Screen.width - levelNext.width * scale, Screen.height - levelNext.height * scale, levelNext.width * scale, levelNext.height * scale), levelNext);
				// The top-right button opens the main menu, which pauses Update's flight.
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
