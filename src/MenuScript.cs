/*
 * Runs the chapter-select screen. The object this sits on slides along x by 40 units per chapter,
 * a TextMesh shows the translated chapter title, and OnGUI draws the logo, menu button, arrows,
 * stored high score and either a start button or a lock. Awake restores the last chapter from
 * PlayerPrefs and moves the object to its x position. Update either animates a slide started by an
 * arrow press or, while idle, swings the rotateTarget objects back and forth. OnGUI draws nothing
 * while the main menu is active, and pressing start saves the chapter and loads its intro scene.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuScript : MonoBehaviour
{
	private translateScript ts;

	private MainMenuScript mainMenu;

	private FontManagerScript fs;

	public Texture logoTexture;

	public Texture menuButton;

	public Texture levelNext;

	public Texture levelPrev;

	public float levelButtonScale = 1f;

	public Texture lockTexture;

	public Texture emptyButton;

	public Texture[] difficultyTexture;

	/// <summary>
	/// Selected chapter, 1 to 9; chapter n sits at x = (n - 1) * 40, so chapter 3 is at x 80.
	/// </summary>
	private int level = 1;

	/// <summary>
	/// The x where the current slide stops; an arrow press sets it to the current x plus or minus
	/// 40.
	/// </summary>
	private float cameraTargetX;

	/// <summary>
	/// At most one of the two slide flags is set at a time, because the arrows are only drawn while
	/// both are false.
	/// </summary>
	private bool cameraMovingPrev;

	private bool cameraMovingNext;

	/// <summary>
	/// Units per second, so one 40-unit step takes about two thirds of a second.
	/// </summary>
	private float moveSpeed = 60f;

	private GameState gameState;

	public GameObject kapitelText;

	/// <summary>
	/// When true, the start button shows for every chapter whatever the levelavailable preference
	/// says.
	/// </summary>
	private bool allLevelAvailable;

	private StatistikScript statistik;

	private bool bHighScoreAvailable;

	public GameObject testing;

	public GameObject[] rotateTarget;

	/// <summary>
	/// Signed swing speed in degrees per second; its sign flips when rotateTarget[0] passes maxY or
	/// minY.
	/// </summary>
	private float rotateDeltaY = 10f;

	/// <summary>
	/// eulerAngles.y is reported from 0 to 360, so minY is compared as 360 + minY: -60 becomes 300.
	/// </summary>
	private float maxY = 60f;

	private float minY = -60f;

	public GUISkin menuSkin;

	/// <summary>
	/// Once set, OnGUI shows only the loading label until the new scene replaces this one.
	/// </summary>
	private bool levelLoading;

	public virtual void  setGamma()
	{
		// A gamma of 0 to 1 maps to an ambient grey of 0.2 to 1.0; the default 0.5 gives 0.6.
		float gamma = PlayerPrefs.GetFloat("gammaAdjust", 0.5f);
		float light = 0.2f + 0.8f * gamma;
		RenderSettings.ambientLight = new Color(light, light, light);
	}

	public virtual void Awake()
	{
		level = PlayerPrefs.GetInt("currentlevel", 1);
		fs = (FontManagerScript)Camera.mainCamera.GetComponent(typeof(FontManagerScript));
		gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
		// This uses the same 40-unit spacing that the arrow presses step by, so the restored
		// chapter lines up with the slides.
		int positionX = (level - 1) * 40;
		Vector3 position = transform.position;
		position.x = positionX;
		transform.position = position;
		int i;
		for (i = 0; i < rotateTarget.Length; i++)
		{
			if (rotateTarget[i])
			{
				rotateTarget[i].SetActiveRecursively(true);
			}
		}
		ts = (translateScript)Camera.mainCamera.GetComponent(typeof(translateScript));
		mainMenu = (MainMenuScript)Camera.mainCamera.GetComponent(typeof(MainMenuScript));
		((TextMesh)kapitelText.GetComponent(typeof(TextMesh))).text = ts.translate("#Kapitel" + level);
		// Update scales its movement by Time.deltaTime, so a timeScale left at 0 would freeze the
		// slide and the swing.
		Time.timeScale = 1f;
		if (testing)
		{
			testing.active = false;
		}
		// The testing flag is cleared on every Awake and set again only when the stored player
		// name matches one literal. A second literal unlocks all chapters without showing the
		// testing object.
		PlayerPrefs.SetInt("testing", 0);
		if (PlayerPrefs.GetString("Playername", "Perry").Equals("RetterDesUniversums"))
		{
			PlayerPrefs.SetInt("testing", 1);
		}
		if (PlayerPrefs.GetInt("testing", 0) == 1)
		{
			allLevelAvailable = true;
			if (testing)
			{
				testing.active = true;
			}
		}
		if (PlayerPrefs.GetString("Playername", "Perry").Equals("Zellaktivator9"))
		{
			allLevelAvailable = true;
		}
		statistik = (StatistikScript)Camera.mainCamera.GetComponent(typeof(StatistikScript));
		// The cached flag is refreshed here, on each arrow press, and in OnGUI when statistik
		// holds another chapter.
		bHighScoreAvailable = statistik.isHighScoreAvailable(level);
		setGamma();
	}

	public virtual void Update()
	{
		bool reverse;
		int i;
		Vector3 position;
		if (cameraMovingNext)
		{
			position = transform.position;
			position.x = transform.position.x + Time.deltaTime * moveSpeed;
			transform.position = position;
			// Clamping to the target stops per-frame overshoot from adding up over several slides.
			if (transform.position.x >= cameraTargetX)
			{
				position = transform.position;
				position.x = cameraTargetX;
				transform.position = position;
				cameraMovingNext = false;
				((TextMesh)kapitelText.GetComponent(typeof(TextMesh))).text = ts.translate("#Kapitel" + level);
			}
			// This wraps the slide after chapter 9, which sits at x 320: level has already become
			// 1 and the target is 360. Once x passes 340, the object jumps to -20 with target 0
			// and keeps sliding right into chapter 1.
			if (level == 1)
			{
				if (transform.position.x > 340f)
				{
					cameraTargetX = 0f;
					position = transform.position;
					position.x = -20;
					transform.position = position;
				}
			}
		}
		else if (cameraMovingPrev)
		{
			position = transform.position;
			position.x = transform.position.x - Time.deltaTime * moveSpeed;
			transform.position = position;
			if (transform.position.x <= cameraTargetX)
			{
				position = transform.position;
				position.x = cameraTargetX;
				transform.position = position;
				cameraMovingPrev = false;
				((TextMesh)kapitelText.GetComponent(typeof(TextMesh))).text = ts.translate("#Kapitel" + level);
			}
		}
		else
		{
			// The swing runs only while idle. Every target turns about world up, but only
			// rotateTarget[0] decides when to reverse, so the array needs at least one element.
			reverse = false;
			for (i = 0; i < rotateTarget.Length; i++)
			{
				rotateTarget[i].transform.Rotate(Vector3.up * Time.deltaTime * rotateDeltaY, Space.World);
			}
			if (rotateDeltaY > 0f)
			{
				// Angles under 180 are the positive side of the swing and reverse past maxY (60).
				// Angles over 180 are the negative side and reverse below 300.
				if (rotateTarget[0].transform.eulerAngles.y < 180f)
				{
					if (rotateTarget[0].transform.eulerAngles.y > maxY)
					{
						reverse = true;
					}
				}
			}
			if (rotateDeltaY < 0f)
			{
				if (rotateTarget[0].transform.eulerAngles.y > 180f)
				{
					if (rotateTarget[0].transform.eulerAngles.y < 360f + minY)
					{
						reverse = true;
					}
				}
			}
			if (reverse)
			{
				rotateDeltaY *= -1;
			}
		}
	}

	public virtual void OnGUI()
	{
		if (mainMenu.mainMenuActive())
		{
			return;
		}
		// The points table may have loaded another chapter's records into statistik meanwhile.
		if (statistik.level1index != level)
		{
			bHighScoreAvailable = statistik.isHighScoreAvailable(level);
		}
		int width = Screen.width;
		int height = Screen.height;
		// The uniform scale is the smaller of the width and height ratios to 1024x768; on
		// 1920x1080 that is min(1.875, 1.406) = 1.406.
		float scale = width / 1024f;
		float scaleY = height / 768f;
		if (!(scaleY >= scale))
		{
			scale = scaleY;
		}
		float margin = 10f * scale;
		float buttonWidth = emptyButton.width * scale * 0.5f;
		float buttonHeight = emptyButton.height * scale * 0.8f;
		float buttonCount = 5f;
		float menuHeight = buttonCount * buttonHeight + (buttonCount + 1f) * margin;
		float menuWidth = buttonWidth + 2f * margin;
		float menuLeft = (Screen.width - menuWidth) / 2f;
		float menuTop = (Screen.height - menuHeight) / 2f;
		GUI.skin = menuSkin;
		GUI.skin.button.font = fs.getFontsButtonBig();
		GUI.skin.label.font = fs.getFontsLabelBig();
		float logoWidth = logoTexture.width;
		float logoHeight = logoTexture.height;
		// The logo is scaled to half the screen width and centred at the top edge.
		float logoScale = (float)(Screen.width / 2) / logoWidth;
		GUI.DrawTexture(new Rect((Screen.width - logoWidth * logoScale) / 2f, 0f, logoWidth * logoScale, logoHeight * logoScale), logoTexture, ScaleMode.ScaleToFit, true, 0f);
		kapitelText.SetActiveRecursively(true);
		GUI.skin.button.normal.background = null;
		if (levelLoading)
		{
			GUI.Label(new Rect(Screen.width - 200f * scale, Screen.height - 30f * scale, 200f, 30f), ts.translate("#loading"));
		}
		else
		{
			// A button with an empty label gives the click area, and the texture is drawn over the
			// same rect right after it.
			if (GUI.Button(new Rect(Screen.width - menuButton.width * scale, 0f, menuButton.width * scale, menuButton.height * scale), string.Empty))
			{
				mainMenu.playClick();
				mainMenu.showMenuNow();
				kapitelText.SetActiveRecursively(false);
			}
			GUI.DrawTexture(new Rect(Screen.width - menuButton.width * scale, 0f, menuButton.width * scale, menuButton.height * scale), menuButton, ScaleMode.StretchToFill, true, 0f);
			// The arrows, score and start button are hidden mid-slide, so a second press cannot
			// retarget a slide that is still moving.
			if (!cameraMovingPrev)
			{
				if (!cameraMovingNext)
				{
					float scoreWidth;
					float lockScale;
					if (bHighScoreAvailable)
					{
						scoreWidth = 300f * scale;
						float iconSize = 32f * scale;
						float padding = 10f * scale;
						float scoreHeight = 2f * padding + iconSize;
						// Difficulty is 1-based, so the icon is drawn only when the value indexes
						// an entry of difficultyTexture.
						if (statistik.getHighScoreDifficulty() > 0)
						{
							if (statistik.getHighScoreDifficulty() <= difficultyTexture.Length)
							{
								GUI.DrawTexture(new Rect(padding, padding, iconSize, iconSize), difficultyTexture[statistik.getHighScoreDifficulty() - 1], ScaleMode.StretchToFill, true, 0f);
							}
						}
						GUI.skin.label.font = fs.getFontsLabelSmall();
						GUI.skin.label.alignment = TextAnchor.UpperLeft;
						GUI.Label(new Rect(2f * padding + iconSize, padding, scoreWidth - 2f * padding + iconSize, iconSize + 2f * padding), statistik.getHighScorePlayer() + ": " + statistik.getHighScorePunkte().ToString());
						GUI.Label(new Rect(2f * padding + iconSize, iconSize + padding, scoreWidth - 2f * padding + iconSize, iconSize + 2f * padding), statistik.getHighScoreTime());
						GUI.skin.label.font = fs.getFontsLabelBig();
						GUI.skin.label.alignment = TextAnchor.MiddleCenter;
					}
					if (GUI.Button(new Rect(Screen.width - levelNext.width * scale * 0.8f, Screen.height - levelNext.height * scale, levelNext.width * scale, levelNext.height * scale), string.Empty))
					{
						mainMenu.playClick();
						level++;
						// The target comes from the current x before level wraps, so from chapter
						// 9 the object heads for 360 and Update performs the jump back.
						cameraTargetX = transform.position.x + 40f;
						cameraMovingNext = true;
						((TextMesh)kapitelText.GetComponent(typeof(TextMesh))).text = string.Empty;
						if (level > 9)
						{
							level = 1;
						}
						bHighScoreAvailable = statistik.isHighScoreAvailable(level);
					}
					GUI.DrawTexture(new Rect(Screen.width - levelNext.width * scale * 0.8f, Screen.height - levelNext.height * scale, levelNext.width * scale, levelNext.height * scale), levelNext, ScaleMode.StretchToFill, true, 0f);
					// Chapter 1 has no previous arrow, so backward slides never wrap.
					if (level > 1)
					{
						if (GUI.Button(new Rect(0f - levelNext.width * scale * 0.2f, Screen.height - levelPrev.height * scale, levelPrev.width * scale, levelPrev.height * scale), string.Empty))
						{
							mainMenu.playClick();
							level--;
							cameraTargetX = transform.position.x - 40f;
							cameraMovingPrev = true;
							((TextMesh)kapitelText.GetComponent(typeof(TextMesh))).text = string.Empty;
							bHighScoreAvailable = statistik.isHighScoreAvailable(level);
						}
						GUI.DrawTexture(new Rect(0f - levelNext.width * scale * 0.2f, Screen.height - levelPrev.height * scale, levelPrev.width * scale, levelPrev.height * scale), levelPrev, ScaleMode.StretchToFill, true, 0f);
					}
					// After this line, only the lock image uses the scale; the start slot keeps
					// the size computed earlier.
					scale *= levelButtonScale;
					GUI.skin.button.normal.background = (Texture2D)emptyButton;
					// Start is offered when the stored highest unlocked chapter (default 1) is at
					// least the selected one.
					if (PlayerPrefs.GetInt("levelavailable", 1) >= level || allLevelAvailable)
					{
						if (GUI.Button(new Rect((Screen.width - buttonWidth) / 2f, Screen.height - buttonHeight - margin, buttonWidth, buttonHeight), ts.translate("#start")))
						{
							mainMenu.playClick();
							PlayerPrefs.SetInt("currentlevel", level);
							levelLoading = true;
							// Any value outside 2 to 9 falls through to the first intro scene.
							switch (level)
							{
							case 2:
								Application.LoadLevel("kampf2Intro");
								break;
							case 3:
								Application.LoadLevel("kampf3Intro");
								break;
							case 4:
								Application.LoadLevel("kampf4Intro");
								break;
							case 5:
								Application.LoadLevel("kampf5Intro");
								break;
							case 6:
								Application.LoadLevel("kampf6Intro");
								break;
							case 7:
								Application.LoadLevel("kampf7Intro");
								break;
							case 8:
								Application.LoadLevel("kampf8Intro");
								break;
							case 9:
								Application.LoadLevel("kampf9Intro");
								break;
							default:
								Application.LoadLevel("kampf1Intro");
								break;
							}
						}
					}
					else
					{
						lockScale = 1.5f;
						GUI.DrawTexture(new Rect((Screen.width - buttonWidth) / 2f, Screen.height - buttonHeight - margin, buttonWidth, buttonHeight), emptyButton, ScaleMode.ScaleToFit, true, 0f);
						GUI.Label(new Rect((Screen.width - buttonWidth) / 2f, Screen.height - buttonHeight - margin * 2f, buttonWidth, buttonHeight), ts.translate("#locked"));
						GUI.DrawTexture(new Rect((Screen.width - lockTexture.width * scale * lockScale) / 2f, Screen.height - lockTexture.height * scale * lockScale, lockTexture.width * scale * lockScale, lockTexture.height * scale * lockScale), lockTexture, ScaleMode.ScaleToFit, true, 0f);
					}
				}
			}
		}
	}
}
