/*
 * Flies the object holding this script toward merkur, then cuts to an orthographic shot where
 * goodHope moves to phase1target and traktorstrahl switches on. phase holds the stage: 0 for
 * flight, 1 for the approach, 2 for holding with the beam. "kampf4" loads once the dialog opened
 * in Awake reports done, in any stage, or when the skip button is pressed. Thrusters toggle with
 * the stages, and nothing runs while the main menu is open.
 */
using System;
using System.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class kampf4IntroScript : MonoBehaviour
{
	private translateScript ts;

	public GameObject merkur;

	public GameObject goodHope;

	private MainMenuScript mainMenu;

	public Texture menuButton;

	public GameObject sun;

	public GameObject posbiFlotte;

	public GameObject phase1target;

	public GameObject traktorstrahl;

	public GameObject wisch;

	private float acceleration;

	private float v;

	private float maxV;

	private float initialDifference;

	/// <summary>
	/// 0 until within 50 units of merkur, 1 while goodHope approaches phase1target, 2 afterward
	/// with nothing left to move.
	/// </summary>
	private int phase;

	public GameObject[] triebwerke;

	public MessageScript messageInterface;

	public GUISkin menuSkin;

	private bool levelLoading;

	public Texture levelNext;

	public kampf4IntroScript()
	{
		acceleration = 1f;
		maxV = 8f;
	}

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
			Vector3 toTarget = default(Vector3);
			Vector3 direction = default(Vector3);
			if (phase == 0)
			{
				toTarget = merkur.transform.position - this.transform.position;
				// No braking in this flight; v only grows until it reaches maxV.
				if (!(v >= maxV))
				{
					v += acceleration * Time.deltaTime;
				}
				// Halfway, this object turns to yaw 180 and roll 240, the sun swings to yaw 180,
				// wisch appears and thrust stops. The yaw test keeps this from repeating.
				if (toTarget.magnitude < initialDifference / 2f && this.transform.localRotation.eulerAngles.y < 180.0)
				{
					int turnAngle = 180;
					Quaternion localRotation3 = this.transform.localRotation;
					Vector3 euler3 = localRotation3.eulerAngles;
					euler3.y = turnAngle;
					localRotation3.eulerAngles = euler3;
					this.transform.localRotation = localRotation3;
					int rollAngle = 240;
					Quaternion localRotation4 = this.transform.localRotation;
					Vector3 euler4 = localRotation4.eulerAngles;
					euler4.z = rollAngle;
					localRotation4.eulerAngles = euler4;
					this.transform.localRotation = localRotation4;
					int sunAngle = 180;
					Quaternion localRotation5 = sun.transform.localRotation;
					Vector3 euler5 = localRotation5.eulerAngles;
					euler5.y = sunAngle;
					localRotation5.eulerAngles = euler5;
					sun.transform.localRotation = localRotation5;
					wisch.SetActiveRecursively(true);
					StopThrust();
					resetGoodHope();
				}
				direction = toTarget;
				direction.Normalize();
				// The move happens before the 50-unit check, so the switch frame still applies a
				// flight step.
				this.transform.position = this.transform.position + direction * v * Time.deltaTime;
				// Entering phase 1 restarts thrust, fixes this object's and goodHope's angles, and
				// shows posbiFlotte. goodHope goes to a fixed local position, and the speed drops
				// to 2 units per second.
				if (!(toTarget.magnitude > 50.0))
				{
					phase = 1;
					StartThrust();
					Camera.mainCamera.orthographic = true;
					Camera.mainCamera.orthographicSize = 30f;
					Vector3 cameraAngles = new Vector3(310f, 120f, 0f);
					Quaternion localRotation = this.transform.localRotation;
					localRotation.eulerAngles = cameraAngles;
					this.transform.localRotation = localRotation;
					Vector3 shipAngles = new Vector3(320f, 0f, 0f);
					Quaternion localRotation2 = goodHope.transform.localRotation;
					localRotation2.eulerAngles = shipAngles;
					goodHope.transform.localRotation = localRotation2;
					posbiFlotte.SetActiveRecursively(true);
					goodHope.transform.localPosition = new Vector3(-35f, -25f, 30f);
					v = 2f;
					resetGoodHope();
					// Returning skips the dialog check for this one frame.
					return;
				}
			}
			else if (phase == 1)
			{
				toTarget = phase1target.transform.position - goodHope.transform.position;
				direction = toTarget;
				direction.Normalize();
				// At v = 2, a goodHope 20 units from phase1target needs about 10 s to come within
				// 1 unit and start phase 2.
				goodHope.transform.position = goodHope.transform.position + direction * v * Time.deltaTime;
				if (toTarget.magnitude < 1.0)
				{
					phase = 2;
					StopThrust();
					traktorstrahl.SetActiveRecursively(true);
				}
			}
			// Checked every frame outside the menu, so the level can load mid-flight if the dialog
			// finishes first.
			if (messageInterface.dialogDone() && !levelLoading)
			{
				levelLoading = true;
				Application.LoadLevel("kampf4");
			}
		}
	}

	public virtual void Awake()
	{
		mainMenu = (MainMenuScript)Camera.mainCamera.GetComponent(typeof(MainMenuScript));
		ts = (translateScript)this.gameObject.GetComponent(typeof(translateScript));
		Time.timeScale = 1f;
		// Starting distance; the halfway turn in phase 0 compares against it.
		initialDifference = (merkur.transform.position - this.transform.position).magnitude;
		messageInterface.setDialog("#introtextl", 0f, 0);
		StartThrust();
	}

	public virtual void OnGUI()
	{
		if (!mainMenu.mainMenuActive())
		{
			GUI.skin = menuSkin;
			// UI scale is the lesser of width/1024 and height/768; at 1024x1536 it is 1.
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
				// The bottom-right button loads "kampf4" at once in any phase; the top-right one
				// opens the main menu.
				if (GUI.Button(new Rect(Screen.width - levelNext.width * scale, Screen.height - levelNext.height * scale, levelNext.width * scale, levelNext.height * scale), string.Empty))
				{
					levelLoading = true;
					Application.LoadLevel("kampf4");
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
