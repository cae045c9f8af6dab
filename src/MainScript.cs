/*
 * Drives a touch-controlled Unity scene as a numbered state machine: switchAppState resets shared
 * flags and sets up each state, FixedUpdate advances timed logic (sound and music fades, camera
 * moves, distance checks, build progress) and promotes states, and OnGUI draws the screen for the
 * current state and calls switchAppState from its buttons. Update records a single touch as a drag
 * or a tap, and LateUpdate then pans the object or resolves the tap into com-screen, button-bar or
 * world picks. In state 8 the tap is kept so FixedUpdate can still read it. A five-slot build
 * queue is filled by addBuild, advanced in state 16 and emptied from its head by buildDone or from
 * any slot by cancelBuild, while messageLines holds a scrolling, fading message log.
 */
using UnityEngine;

[System.Serializable]
public class MainScript : MonoBehaviour
{
	/// <summary>
	/// Read only by the level-select screen: when it is 1, only the first two tiles of the top row
	/// show level names and every other tile shows the locked label.
	/// </summary>
	private	int	TEST_VERSION;
	
	/// <summary>
	/// Translator fetched from the main camera in Awake; OnGUI passes it keys beginning with # for
	/// its labels and button captions.
	/// </summary>
	private	translateScript		ts;
	/// <summary>
	/// Horizontal ground plane through the origin; LateUpdate intersects tap rays with it when no
	/// collider is hit.
	/// </summary>
	private	Plane				plane = new Plane(Vector3.up, new Vector3(0,0,0));
	/// <summary>
	/// Prefab instantiated at the ground point of a tap that misses every pickable collider while a
	/// ship is selected.
	/// </summary>
	public	GameObject			destinationCursor;
	private	Vector2 			previousPos;
	/// <summary>
	/// Screen position where the current touch began, in pixels with the origin at the bottom left;
	/// LateUpdate tests it against the com-screen and button-bar areas and casts the pick ray from
	/// it.
	/// </summary>
	private	Vector2 			touchPos;
	/// <summary>
	/// Latest movement delta of the touch; LateUpdate applies it once and then zeroes it, so the
	/// object pans only by new movement.
	/// </summary>
	private	Vector2 			touchDeltaPos;
	/// <summary>
	/// True from the first Moved phase until the touch ends or a new one begins; a touch that moved
	/// never counts as a tap.
	/// </summary>
	private	bool 				bMove;
	/// <summary>
	/// Set when a touch ends without moving; cleared at the end of LateUpdate except in state 8.
	/// </summary>
	private	bool				bTap;
	/// <summary>
	/// Static, so shared by every instance; written by Update only while taps are allowed and
	/// exactly one finger is down.
	/// </summary>
	[System.NonSerialized]
	public	static	Touch		touch;
	/// <summary>
	/// Touch count from the last Update that got past the tapAllowed check.
	/// </summary>
	[System.NonSerialized]
	public	static	int			nTouch;
	
	/// <summary>
	/// Shown as a label in the game states 9 and 16.
	/// </summary>
	public	int			money = 1000;
	private	int			totalScore;
	private	int			levelScore;
	
	private	int			achievementWon=-1;
	
	
	public	Texture[]		levelBackgrounds;
	
	public	Texture			buttonTexture;
	
	public	Texture2D		HUDred;
	public	Texture2D[]		HUDbtEngineUpgrade;
	public	Texture2D[]		HUDbtWeaponUpgrade;
	public	Texture2D[]		HUDbtShieldUpgrade;
	public	Texture2D		HUDbtRepair;
	public	Texture2D		HUDbtRecycle;
	public	Texture2D		HUDbtNext;
	public	Texture2D		HUDbtZoomIn;
	public	Texture2D		HUDbtZoomOut;
	public	Texture2D		HUDbtJump;
	public	Texture2D[]		HUDbtBuild;
	public	Texture2D[]		HUDbtBuildProgress;
	public	Texture2D[]		HUDbtBuildempty;
	public	Texture2D		HUDpanelLeft;
	public	Texture2D		HUDpanelMiddle;
	public	Texture2D		HUDpanelRight;
	public	Texture2D		HUDcomScreen;
	public	Texture2D[]		HUDcomPersons;
	
	public	Texture			buildCurtain;
	/// <summary>
	/// Indexed by build type minus one, so type 1 spawns buildObjects[0] and type 2 spawns
	/// buildObjects[1].
	/// </summary>
	public	GameObject[]	buildObjects;
	
	/// <summary>
	/// Build percentage of the queue head, 0 to 100; advanced in state 16 and drawn under the head
	/// slot.
	/// </summary>
	private	float			currentBuildProgress;
	/// <summary>
	/// Build queue of five type codes packed at the front; 0 marks an empty slot, and the head at
	/// index 0 is the item being built.
	/// </summary>
	private	int[]			nextBuildItems;
	
	/// <summary>
	/// Ship the player has picked, matching the object tagged Selected after a tap; null when
	/// nothing is picked.
	/// </summary>
	private	GameObject		selectedObject;
	
	public	AudioClip[]		backgroundMusic;
	public	AudioSource		backgroundPlayer;
	
	public	AudioSource		menuSoundPlayer;
	public	AudioClip[]		soundEffekts;
	
	/// <summary>
	/// Awake replaces both initial values with stored values or defaults in the 0 to 1 range.
	/// </summary>
	private	float			soundVolume = 70.0f;
	private	float			musicVolume = 10.0f;
	
	/// <summary>
	/// Track to switch to once a fade-out ends; -1 when none is pending.
	/// </summary>
	private	int				nextMusicTrack=-1;
	private	int				currentMusicTrack=-1;
	/// <summary>
	/// Music fade phase read by FixedUpdate: 0 idle, 1 fading out, 2 fading in.
	/// </summary>
	private	int				fadeInStatus;
	
	/// <summary>
	/// Index into soundEffekts for the queued effect.
	/// </summary>
	private	int				playSoundEffect;
	/// <summary>
	/// Effect player phase: 1 start the clip, 2 wait for it to finish, 3 wait out a 1.5 s gap, 0
	/// idle.
	/// </summary>
	private	int				playSoundEffectState;
	private	float			soundEffectGap;

	
	private	string			facebookUserName = string.Empty;
	private	bool			facebookInitialized;
	
	public	Texture			checkmarkTexture;
	public	Texture			facebookTexture;
	public	Texture			gamecenterTexture;
	
	private	bool			gameCenterActive;
	private	bool			gameCenterAvailable;
	
	private	bool			postedOnFacebook; //flag to mark already posted level on facebook
	
	/// <summary>
	/// Scene objects that the story states show, tag and measure distances between; hint1 marks
	/// where stardust was at the last distance ping.
	/// </summary>
	public	GameObject		stardust;
	public	GameObject		aetron;
	public	GameObject		aetronSchleuse;
	public	GameObject		hint1;
	
	/// <summary>
	/// Gates all touch reading in Update; switchAppState clears it, and only the states that accept
	/// input set it again.
	/// </summary>
	private	bool			tapAllowed=false;
	private	bool			comScreenVisible=false;
	private	bool			buttonBarVisible=false;
	
	/// <summary>
	/// Current state number; switchAppState is its only writer, and OnGUI and FixedUpdate branch on
	/// it.
	/// </summary>
	private	int				applicationState=0;
	/// <summary>
	/// Time.time of the last switch; state 10 waits one second from it.
	/// </summary>
	private	float			lastApplicationSwitchTime=0;
	private	int				currentLevel=1;
	
	/// <summary>
	/// Seconds into the current camera transition, which lasts 2 s.
	/// </summary>
	private	float			cameraDeltaTime=0;
	private	bool			transitionCamera=false;
	private	Vector3			cameraDestination;
	/// <summary>
	/// Chooses which zoom button OnGUI shows; switchAppState resets it to zoomed in.
	/// </summary>
	private	bool			cameraZoomedIn=true;
	
	public	GameObject		messages;
	/// <summary>
	/// Log lines ordered oldest first; the last element holds the newest message.
	/// </summary>
	public	GameObject[]	messageLines;
	
	/// <summary>
	/// Counts FixedUpdate calls so that dimMessages fades the log only on every tenth one.
	/// </summary>
	int						dimCount = 0;
	
	/// <summary>
	/// Seconds since the last distance ping in state 13.
	/// </summary>
	float					pingTime;
	
	//GUI Styles
    public GUISkin			customSkin;
    public GUIStyle			style;
	
	/// <summary>
	/// Overlay chosen for the com-screen portrait: 0 for none, or 1 to 3 for HUDcomPersons[0] to
	/// [2].
	/// </summary>
	int						HUDcomFlicker;
	/// <summary>
	/// OnGUI calls since the flicker overlay last changed.
	/// </summary>
	int						HUDcomFlickerChange;
	
	/// <summary>
	/// Replaces the queue with a new five-slot array, all empty, and zeroes progress. OnGUI draws
	/// one slot per element, so HUDbtBuildempty needs at least as many entries.
	/// </summary>
	public void resetBuild()
	{
		currentBuildProgress=0;
		nextBuildItems = new int[5];
		for(var i=0; i<nextBuildItems.Length; i++)
			nextBuildItems[i] = 0;
		
		return;
	}
	
	/// <summary>
	/// Writes the type into the first empty slot, which is the end of the packed queue; when all
	/// five slots are taken the request is dropped. Example: [1,2,0,0,0] plus type 1 gives
	/// [1,2,1,0,0].
	/// </summary>
	public	void addBuild(int type)
	{
		for(var i=0; i<nextBuildItems.Length; i++)
			if (nextBuildItems[i] < 1)
			{
				nextBuildItems[i] = type;
				break;
			}
		
		return;
	}
	
	/// <summary>
	/// Spawns the head item at the airlock, posts the message for its type, then shifts the queue
	/// left by one and clears the last slot. Example: [2,1,0,0,0] spawns buildObjects[1] and leaves
	/// [1,0,0,0,0] with progress back at 0. Expects a non-empty head; FixedUpdate calls it only
	/// then.
	/// </summary>
	public	void buildDone()
	{
		GameObject	newObject;
		ShipScript ship;
		int type = nextBuildItems[0];
		int i;
		
		newObject = (GameObject)Instantiate(buildObjects[nextBuildItems[0]-1], aetronSchleuse.transform.position, Quaternion.Euler(0,0,0));
		ship = newObject.GetComponent<ShipScript>();
		
		if (type == 1)
			addMessageLine("Waffenplatform fertig");
		else
		if (type == 2)
			addMessageLine("Gladiator fertig");

		// After the loop i equals the length, so i-1 is the last slot; it has been copied forward
		// and must be cleared or its item would appear twice.
		for(i=1; i<nextBuildItems.Length; i++)
			nextBuildItems[i-1] = nextBuildItems[i];
				
		nextBuildItems[i-1] = 0;
		currentBuildProgress=0;
		
		return;
	}
	
	/// <summary>
	/// Removes the item at index by moving every later item one slot forward. Example: cancelling
	/// index 1 of [1,2,1,0,0] gives [1,1,0,0,0] and keeps the head's progress.
	/// </summary>
	public	void cancelBuild(int index)
	{
		var type = nextBuildItems[index];
		int i;
		if (type == 1)
			addMessageLine("Waffenplatform abgebrochen");
		else
		if (type == 2)
			addMessageLine("Gladiator abgebrochen");


		for(i=index+1; i<nextBuildItems.Length; i++)
			nextBuildItems[i-1] = nextBuildItems[i];
				
		nextBuildItems[i-1] = 0;
		// Only cancelling the head resets the progress; the item behind it starts from 0%.
		if (index == 0)
			currentBuildProgress=0;
		
		return;
	}
	
	/// <summary>
	/// Scrolls the log up by one: each line takes the text and colour of the line after it, so the
	/// oldest text drops off, and the last line gets the new text in opaque white, which restarts
	/// its fade. Expects at least one entry in messageLines.
	/// </summary>
	public	void addMessageLine(string newLine)
	{
		TextMesh tm;
		TextMesh tm1;
		var	c = new Color();
		int i;
		
		for (i=0; i<messageLines.Length-1; i++)
		{
			tm	= messageLines[i].GetComponent<TextMesh>();
			tm1	= messageLines[i+1].GetComponent<TextMesh>();
			tm.text = tm1.text;
			c = messageLines[i+1].renderer.material.GetColor("_Color");
			messageLines[i].renderer.material.SetColor("_Color", c);
		}
		
		c = new Color(1.0f,1.0f,1.0f,1.0f);
		messageLines[i].renderer.material.SetColor("_Color", c);
		tm	= messageLines[i].GetComponent<TextMesh>();
		tm.text = newLine;
				
		return;
	}
	
	/// <summary>
	/// Called on every FixedUpdate, but only every tenth call lowers the alpha of each visible line
	/// by 0.01. A fresh line therefore fades out over about 1000 fixed steps, which is 20 s at a
	/// 0.02 s step. Does nothing while the messages object is inactive.
	/// </summary>
	public	void dimMessages()
	{
		if (messages.active==false)
			return;
			
		dimCount++;
		if (dimCount < 10)
			return;
		
		dimCount = 0;
		var c = new Color();
		
		for (var i=0; i<messageLines.Length; i++)
		{
			c = messageLines[i].renderer.material.GetColor("_Color");
			if (c.a > 0)
			{
				c.a -= 0.01f;
				messageLines[i].renderer.material.SetColor("_Color", c);
			}
		}
		
		return;
	}

	/// <summary>
	/// Blanks the text of every line but leaves the colours as they are; addMessageLine restores
	/// full opacity on each line it writes.
	/// </summary>
	public	void clearMessages()
	{
		TextMesh tm;
		for (var i=0; i<messageLines.Length; i++)
		{
			tm = messageLines[i].GetComponent<TextMesh>();
			tm.text = string.Empty;
		}

		return;
	}
	
	/// <summary>
	/// Records the state and switch time, hides the story objects, messages and hint, clears the
	/// input, com-screen and button-bar flags, and resets the zoom. Each state branch below then
	/// turns back on only what it needs, so what is visible after a switch depends on the new state
	/// alone, not on the one before. States with an empty branch keep everything hidden and leave
	/// the screen to OnGUI.
	/// </summary>
	public	void switchAppState(int newState)
	{
		TextMesh tm = messages.GetComponent<TextMesh>();
		
		ShipScript ship;
		
		applicationState = newState;
		lastApplicationSwitchTime = Time.time;
		
		stardust.SetActiveRecursively(false);
		aetron.SetActiveRecursively(false);
		
		messages.SetActiveRecursively(false);
		
		tapAllowed = false;
		comScreenVisible = false;
		buttonBarVisible = false;

		hint1.SetActiveRecursively(false);
		
		cameraZoomedIn = true;
				
		if (newState == 0)
		{
			
		}
		
		if (newState == 0)
		{
		}

		if (newState == 11)
		{
		}

		if (newState == 1)
		{
		}

		if (newState == 5)
		{
		}

		if (newState == 2)
		{
		}

		if (newState == 3)
		{
		}
		
		if (newState == 9)
		{
			comScreenVisible = true;
			buttonBarVisible = true;
		}
		
		if (newState == 6)
		{
		}
		
		if (newState == 4)
		{
		}

		if (newState == 7)
		{

		}
		
		if (newState == 8)
		{
			tapAllowed = true;
		}
		
		if (newState == 12)
		{
			// Places this object high above the origin for the intro text.
			transform.position = new Vector3(0,500,0);
			comScreenVisible = true;
		}
		
		if (newState == 15)
		{
			// Camera goal 800 units up and 1000 behind the aetron on z; FixedUpdate moves toward
			// it over 2 s.
			cameraDestination = new Vector3(aetron.transform.position.x, 800, aetron.transform.position.z-1000);
			cameraDeltaTime = 0;
			transitionCamera = true;
			comScreenVisible = true;
		}
		
		// Starts the search: the camera moves in close over the origin, stardust becomes the
		// selected ship, and both story objects reappear.
		if (newState == 13)
		{
			cameraDestination = new Vector3(0,100,-100);
			cameraDeltaTime = 0;
			transitionCamera = true;
			
			stardust.tag = "Selected";
			selectedObject = stardust;
			ship = stardust.GetComponent<ShipScript>();
			
			tapAllowed = true;
			comScreenVisible = true;
			buttonBarVisible = true;
			
			clearMessages();
			addMessageLine("Finde den Flugkörper");
			messages.SetActiveRecursively(true);
			
			stardust.SetActiveRecursively(true);
			aetron.SetActiveRecursively(true);
		}

		if (newState == 14)
		{
			tapAllowed = true;
			comScreenVisible = true;
			buttonBarVisible = true;
			
			messages.SetActiveRecursively(true);
			stardust.SetActiveRecursively(true);
			aetron.SetActiveRecursively(true);
			
			addMessageLine("Was für ein grosses Schiff..");
			addMessageLine("Da unten steht ein Hangar offen!");
			
			stardust.tag = "AI";
			ship = stardust.GetComponent<ShipScript>();
			// Clearing selectedObject switches the com-screen portrait to the unselected one.
			selectedObject = null;
			cameraDestination = new Vector3(aetron.transform.position.x, 1000, aetron.transform.position.z-1400);
			cameraDeltaTime = 0;
			transitionCamera = true;
		}

		if (newState == 16)
		{
			// The build queue starts empty here; Awake creates it for state 9.
			resetBuild();
			// Tagged Friend so it is no longer the selection; tapping it selects it again.
			stardust.tag = "Friend";
			selectedObject = null;
			aetron.SetActiveRecursively(true);

			tapAllowed = true;
			comScreenVisible = true;
			buttonBarVisible = true;
			
			clearMessages();

			addMessageLine("Verteidige die Aetron");
			
			messages.SetActiveRecursively(true);
		}
		
		return;
	}
		
	/// <summary>
	/// Sets up lighting and audio from stored volumes, starts track 0, creates the empty build
	/// queue and fetches the translator, then enters state 11. The stored level read here defaults
	/// to 0.
	/// </summary>
	public void Awake()
	{
		RenderSettings.ambientLight = new Color(0.7f, 0.7f, 0.7f, 1.0f);	
		
		// Volumes from PlayerPrefs are written by the settings sliders, which use the range 0 to
		// 1, as do the defaults here.
		soundVolume = PlayerPrefs.GetFloat("soundVolume",0.8f);
		musicVolume = PlayerPrefs.GetFloat("musicVolume",0.8f);
		
		menuSoundPlayer.volume = soundVolume;
		
		backgroundPlayer.volume = musicVolume;
		currentMusicTrack = 0;
		nextMusicTrack = -1;
		backgroundPlayer.clip = backgroundMusic[currentMusicTrack];
		// A player that is disabled in the scene stays silent until the settings screen enables it
		// again.
		if (backgroundPlayer.enabled)
			backgroundPlayer.Play();
		
		gameCenterActive = false;
		
		gameCenterAvailable = false;
		
		resetBuild();
		
		ts = Camera.mainCamera.GetComponent<translateScript>();
		
		currentLevel = PlayerPrefs.GetInt("currentLevel",0);
		
		switchAppState(11);
		
		return;
	}
	
	/// <summary>
	/// Runs fixed-step logic in a set order: message fade, sound-effect phases, music fade, camera
	/// transition, then state checks that may call switchAppState. Because the checks run one after
	/// another, a switch made early in a call lets a later check for the new state run in the same
	/// call. For example, state 7 becomes 8 and, if bTap is set, becomes 9 at once.
	/// </summary>
	public void FixedUpdate()
	{
		dimMessages();
		
		if (playSoundEffectState  == 1)
		{	
			menuSoundPlayer.clip = soundEffekts[playSoundEffect];
			menuSoundPlayer.Play();
			playSoundEffectState = 2;
		}
		else
		if (playSoundEffectState == 2)
		{
			if (menuSoundPlayer.isPlaying == false)
			{
				playSoundEffectState = 3;
				soundEffectGap = 0;
			}
		}
		else
		if (playSoundEffectState == 3)
		{
			soundEffectGap += Time.deltaTime;
			if (soundEffectGap > 1.5f)
				playSoundEffectState = 0;
		}
		
		// background music fading
		if ((fadeInStatus != 0) && (backgroundPlayer.enabled))
			if (fadeInStatus == 1)
			{
				// Fade-out drops volume by 0.01 per fixed tick, then switches to nextMusicTrack
				// and fades in up to musicVolume.
				backgroundPlayer.volume-=0.01f;
				// Clamps and switches track only once the music is silent, so the change is not
				// heard; nextMusicTrack must hold a valid index by then.
				if (backgroundPlayer.volume <= 0)
				{
					backgroundPlayer.volume = 0;
					fadeInStatus = 2;
					backgroundPlayer.Stop();
					currentMusicTrack = nextMusicTrack;
					nextMusicTrack = -1;
					backgroundPlayer.clip = backgroundMusic[currentMusicTrack];
					backgroundPlayer.Play();
				}
			}
			else
			{
				// Fade-in raises the volume by 0.01 per tick until it reaches musicVolume, e.g. 80
				// ticks for 0.8, then clamps it and goes idle.
				backgroundPlayer.volume+=0.01f;
				if (backgroundPlayer.volume >= musicVolume)
				{
					backgroundPlayer.volume = musicVolume;
					fadeInStatus = 0;
				}
			}
		
		if (transitionCamera)
		{
			cameraDeltaTime += Time.deltaTime;
			if (cameraDeltaTime >= 2.0f)
			{
				cameraDeltaTime = 0;
				transitionCamera = false;
			}
			// Lerp starts from the current position on each tick, so each step covers
			// cameraDeltaTime/2 of the remaining gap: at 1 s it covers half of what is left. This
			// gives a fast start and a slow finish.
			transform.position = Vector3.Lerp(transform.position, cameraDestination, cameraDeltaTime/2.0f);
		}
		
		if (applicationState == 10)
		{
			// State 10 shows for one second before the score screen.
			if ((Time.time-lastApplicationSwitchTime) > 1.0f)
				switchAppState(4); // new score screens
		}
		
		if (applicationState==7)
			switchAppState(8);

		if (applicationState == 9)
		{
		}
		
		if (applicationState == 13)
		{
			pingTime+=Time.deltaTime;
			
			// Every 10 s the ping sound plays, the distance divided by 10 is logged with two
			// decimals (3456 units shows 345.60), and the hint moves to stardust.
			if (pingTime > 10.0f)
			{
				pingTime = 0;
				menuSoundPlayer.clip = soundEffekts[1];
				menuSoundPlayer.Play();
				
				addMessageLine("Entfernung: " + string.Format("{0:F2}",(stardust.transform.position-aetron.transform.position).magnitude/10.0f));
				
				hint1.transform.position = stardust.transform.position;
				hint1.SetActiveRecursively(true);
			}
			
			// Getting within 420 units of the aetron ends the search.
			if ((stardust.transform.position-aetron.transform.position).magnitude<=420)
			{
				switchAppState(14);
			}
		}
		
		if (applicationState == 14)
		{
			// Getting within 10 units of the airlock moves on to the intro of state 15.
			if ((stardust.transform.position-aetronSchleuse.transform.position).magnitude<=10)
			{
				switchAppState(15);
			}			
		}
		
		if (applicationState == 16)
		{
			if (nextBuildItems[0] > 0)
			{
				// Progress rises by 10 per second, so each item takes 10 s; buildDone resets the
				// clamped 100 to 0.
				currentBuildProgress+=Time.deltaTime*10;
				if (currentBuildProgress>=100)
				{
					currentBuildProgress=100;
					buildDone();
				}
			}
		}
		
		if (applicationState == 8)
			if (bTap)
				switchAppState(9);
				
		return;
	}

	/// <summary>
	/// Classifies a single-finger touch: Began starts fresh, Moved marks a drag and stores its
	/// delta, and Ended turns an unmoved touch into a tap. Two or more fingers, or any other phase,
	/// change nothing.
	/// </summary>
	public void Update()
	{
		if (tapAllowed == false)
			return;
		
		nTouch = Input.touchCount;
		if (nTouch == 1)
		{
			touch = Input.GetTouch(0);
			
			if (touch.phase == TouchPhase.Began)
			{
				bMove = false;
				bTap = false;
				
				touchPos = touch.position;
			}
			else
			if (touch.phase == TouchPhase.Moved)
			{
				bMove = true;
				touchDeltaPos = touch.deltaPosition;
			}
			else
			if (touch.phase == TouchPhase.Ended)
			{
				if (bMove==false)
					bTap = true;
				bMove = false;
			}
	    }
	    		
		return;	
	}
	
	/// <summary>
	/// Applies the gestures that Update recorded: a drag pans this object in x and z, and a tap is
	/// routed by screen area. Touch positions use a bottom-left origin, so Rect(0,0,117,165) covers
	/// the com screen that OnGUI draws at Screen.height-165, and the 80-pixel strip at the bottom
	/// covers the button bar.
	/// </summary>
	public void LateUpdate()
	{
		ShipScript ship = null;
		Ray ray;
		RaycastHit hit;
		int	layer;
		float maxDistance1;
		ShipScript sel3DShip;
		Vector3 hitPoint;
		GameObject newDestination;
		
		if (selectedObject)
			ship = selectedObject.GetComponent<ShipScript>();
		
		if (bMove == true)
		{
			Vector3 pos = transform.position;
			// Subtracting the pixel delta, one world unit per pixel, moves the view against the
			// finger, so the scene appears to follow it.
			pos.x-=touchDeltaPos.x;
			pos.z-=touchDeltaPos.y;
			transform.position = pos;
			touchDeltaPos = new Vector2(0,0);
		}
		
		if (bTap == true)
		{
			if (new Rect(0,0,117,165).Contains(touchPos))
			{
				Debug.Log("Com Screen touched");
				// Tapping the com screen flies the camera to 500 units up and 600 behind the
				// selected object.
				if (selectedObject)
				{
				 	cameraDestination = new Vector3(selectedObject.transform.position.x, 500, selectedObject.transform.position.z-600);
					cameraDeltaTime = 0;
					transitionCamera = true;
				}
			}
			else
			if (new Rect(117,0,Screen.width,80).Contains(touchPos))
				Debug.Log("Button touch");
			else
			{
				Debug.Log("Screen touch");
				ray = Camera.main.ScreenPointToRay(new Vector3(touchPos.x, touchPos.y, 0));

				hit = new RaycastHit();
				// Only layers 8 to 11 are pickable, and the ray length is twice this object's
				// height.
				layer = 1<<8 | 1<<9 | 1<<10 | 1<<11;

				maxDistance1 = 2*transform.position.y;
					
				if (Physics.Raycast(ray, out hit, maxDistance1, layer))
				{
					var selObj = hit.collider.gameObject;
					if (selObj)
						if (selObj.layer==10 || selObj.layer==12)
							selObj = selObj.transform.parent.gameObject;
						
					if (selObj)
					{
						sel3DShip = selObj.GetComponent<ShipScript>();
						if (sel3DShip)
						{
							// Tags carry the selection: tapping the selected ship deselects it,
							// and tapping another ship moves the Selected tag to it.
							// selectedObject is then read back from the tag, so it becomes null
							// after a deselect.
							if (selObj.tag.Equals("Selected"))
							{
								selObj.tag = "Friend"; // deselect
							}
							else
							{
								if (selectedObject)
									selectedObject.tag = "Friend"; // remove last selection			
								selObj.tag = "Selected"; //select new
							}
							
							selectedObject = GameObject.FindWithTag("Selected");
						}
						else
						{
							Debug.Log("setting target"+selObj);
							if (ship)
								Debug.Log("setting target 2"+selObj);
						}
					}
				}
				else
				{
					// select far away position
					if (ship)
						if (plane.Raycast(ray, out maxDistance1))
						{
							// Plane.Raycast has written the entry distance into maxDistance1,
							// which is reused here to find the ground point.
							hitPoint = ray.GetPoint(maxDistance1);
							newDestination = (GameObject)Instantiate (destinationCursor, hitPoint, transform.rotation);		
						}
				}
			}
		}
		
		// The tap is consumed every frame whether it was handled or not; state 8 keeps it for
		// FixedUpdate, which starts the game with it.
		if (applicationState != 8)
			bTap = false;
		
		return;
	}
	
	/// <summary>
	/// Draws the HUD and the screen for applicationState in GUI coordinates, with the origin at the
	/// top left. Sizes scale from a 480 by 320 reference by the smaller ratio, so layouts fit both
	/// axes: 960x640 gives 2, and 1024x768 gives about 2.13. Unity calls OnGUI once per GUI event,
	/// several times a frame, so counters here advance per call and a button's action runs only on
	/// the event that completes the click.
	/// </summary>
	public	void OnGUI()
	{
		float buttonW;
		float buttonH;
		float posX;
		float posY;
		float totalW;
		float totalH;
		int remaining;
		ShipScript ship;
		float scale = Screen.width/480.0f;
		float scale2 = Screen.height/320.0f;
		int	i;
		
		if (scale2 < scale)
			scale = scale2;
		
		float border = 10*scale;
		
		GUI.skin = customSkin;

		
		// draw status bars at bottom
		if (buttonBarVisible)
		{
			GUI.DrawTexture(new Rect(0,Screen.height-48,410,43), HUDpanelLeft);
			// The middle panel fills the gap between the fixed ends, 410 and 101 pixels wide; on a
			// 480-wide screen the gap is -31 and the middle panel is skipped.
			remaining = Screen.width-101-410;
			if (remaining > 0)
				GUI.DrawTexture(new Rect(410,Screen.height-48,remaining,43), HUDpanelMiddle);
			GUI.DrawTexture(new Rect(Screen.width-101,Screen.height-48,101,43), HUDpanelRight);
		}

		// draw com screen
		if (comScreenVisible)
		{
			// Portrait 3 is shown with nothing selected and portrait 4 with a selection, so
			// HUDcomPersons needs at least five entries.
			if (selectedObject == null)
				GUI.DrawTexture(new Rect(20,Screen.height-136,76,101), HUDcomPersons[3]);
			else
				GUI.DrawTexture(new Rect(20,Screen.height-136,76,101), HUDcomPersons[4]);

			HUDcomFlickerChange++;
			// A new overlay is picked on every 21st call; Random.Range with ints excludes 4, so
			// values run from 0 to 3, and 0 draws no overlay.
			if (HUDcomFlickerChange > 20)
			{
				HUDcomFlicker = Random.Range(0,4);
				HUDcomFlickerChange = 0;
			}
			if (HUDcomFlicker > 0)
				GUI.DrawTexture(new Rect(20,Screen.height-136,76,101), HUDcomPersons[HUDcomFlicker-1]);
			
			GUI.DrawTexture(new Rect(2,Screen.height-165,115,150), HUDcomScreen);
		}
				
		switch(applicationState)
		{
			case(12):
				buttonW = 220*scale;
				buttonH = 50*scale;
				
				totalH = 1*buttonH + 2*border;
				totalW = buttonW + 2*border;
			
				posX = Screen.width-totalW;
				posY = Screen.height-totalH;
				
				GUI.Label(new Rect(5*border,border,Screen.width-6*border,Screen.height-border-buttonH), ts.translate("#introtext1"));
				if (GUI.Button(new Rect(posX+border, posY+border, buttonW, buttonH), ts.translate("#continue")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(13);
				}

				break;
				
			// The jump button gives an immediate ping with the same sound, distance line and hint
			// as the timed one in FixedUpdate.
			case(13):
				buttonW = 70;
				buttonH = 60;
				posX = 130;
				posY = Screen.height - buttonH - 20;
		
				if (GUI.Button(new Rect(posX, posY, buttonW, buttonH), HUDbtJump, style))
				{
					menuSoundPlayer.clip = soundEffekts[1];
					menuSoundPlayer.Play();
					
					addMessageLine("Entfernung: " + string.Format("{0:F2}",(stardust.transform.position-aetron.transform.position).magnitude/10.0f));
					
					hint1.transform.position = stardust.transform.position;
					hint1.SetActiveRecursively(true);
				}

				break;
				
			case(15):
				buttonW = 220*scale;
				buttonH = 50*scale;
				
				totalH = 1*buttonH + 2*border;
				totalW = buttonW + 2*border;
			
				posX = Screen.width-totalW;
				posY = Screen.height-totalH;
				
				GUI.Label(new Rect(5*border,border,Screen.width-6*border,Screen.height-border-buttonH), ts.translate("#introtext2"));
				if (GUI.Button(new Rect(posX+border, posY+border, buttonW, buttonH), ts.translate("#continue")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(16);
				}

				break;
				
			case(9):
			// Game HUD: with a selection it shows repair, jump and recycle buttons for that ship;
			// without one it shows the build queue and the two build buttons.
			case(16):

				buttonW = 70;
				buttonH = 60;
				posX = 130;
				posY = Screen.height - buttonH - 20;
				
				GUI.enabled = true;
				GUI.Label(new Rect(2, posY+buttonH, 115, buttonH), money.ToString(), style);
				
				if (selectedObject != null)
				{
					ship = selectedObject.GetComponent<ShipScript>();
					
					// Skips three button widths, so repair sits at x 340.
					posX += buttonW;
					posX += buttonW;
					posX += buttonW;
					
					// Repair is offered only while at least one whole hull point is missing.
					remaining = Mathf.FloorToInt(ship.hullMaxPoints- ship.hullPoints);
					if (remaining > 0)
					{
						if (GUI.Button(new Rect(posX, posY, buttonW, buttonH), HUDbtRepair, style))
							Debug.Log("repair");
						GUI.Label(new Rect(posX, posY+buttonH, buttonW, buttonH), remaining.ToString(), style);
					}
					
					posX = Screen.width-3*buttonW-40;
					GUI.enabled = true;
					if (GUI.Button(new Rect(posX, posY, buttonW, buttonH), HUDbtJump, style))
						Debug.Log("hyperjump");

					posX = Screen.width-buttonW-40;
					// The label shows half the ship price, rounded down by integer division.
					remaining = ship.price/2;
					GUI.enabled = true;
					if (GUI.Button(new Rect(posX, posY, buttonW, buttonH), HUDbtRecycle, style))
						Debug.Log("repair");
					GUI.Label(new Rect(posX, posY+buttonH, buttonW, buttonH), remaining.ToString(), style);
				}
				else
				{
					for(i=0; i<nextBuildItems.Length; i++)
					{
						if (nextBuildItems[i] < 1)
						{
							// Empty slots are drawn disabled so they cannot be clicked.
							GUI.enabled = false;
							if (GUI.Button(new Rect(posX, posY, buttonW, buttonH), HUDbtBuildempty[i], style))
								Debug.Log("build empty"+i);
						}
						else
						{
							GUI.enabled = true;
							if (i==0)
							{
								if (GUI.Button(new Rect(posX, posY, buttonW, buttonH), HUDbtBuild[nextBuildItems[i]-1], style))
									cancelBuild(i);
								
								GUI.Label(new Rect(posX, posY+buttonH, buttonW, buttonH), string.Format("{0:F0}%",currentBuildProgress), style);

								// curtain is zero or negative, and -curtain is the unbuilt share
								// of the button height: at 25% it is 45 of 60 pixels, shrinking to
								// 0 at 100%.
								float curtain = buttonH*(currentBuildProgress-100)/100;

								GUI.DrawTexture(new Rect(posX+10, posY, buttonW-20, -curtain), buildCurtain);
							}
							else
							if (GUI.Button(new Rect(posX, posY, buttonW, buttonH), HUDbtBuildProgress[nextBuildItems[i]-1], style))
									cancelBuild(i);
						}
						// Slots sit side by side, 70 pixels apart, starting at x 130.
						posX += buttonW;
					}

					// The build buttons start 250 pixels from the right edge; a click queues type
					// 1 or type 2 through addBuild, with the labels 80 and 100 drawn below.
					posX = Screen.width-3*buttonW-40;
					GUI.enabled = true;
					remaining=80;
					if (GUI.Button(new Rect(posX, posY, buttonW, buttonH), HUDbtBuild[0], style))
						addBuild(1);
					GUI.Label(new Rect(posX, posY+buttonH, buttonW, buttonH), remaining.ToString(), style);

					remaining=100;
					posX += buttonW;
					if (GUI.Button(new Rect(posX, posY, buttonW, buttonH), HUDbtBuild[1], style))
						addBuild(2);
					GUI.Label(new Rect(posX, posY+buttonH, buttonW, buttonH), remaining.ToString(), style);
				}
				
				if (GUI.Button(new Rect(97, Screen.height-110, 37, 37), HUDbtNext, style))
					Debug.Log("next");
				
				if (cameraZoomedIn)
				{
					// Zoom out raises the goal to 1500 and moves it 900 back; zoom in returns to
					// 500 and 900 forward, so a round trip restores z.
					if (GUI.Button(new Rect(0, Screen.height/2-HUDbtZoomOut.height/2, HUDbtZoomOut.width, HUDbtZoomOut.height), HUDbtZoomOut, style))
					{
						cameraZoomedIn = false;
					 	cameraDestination = new Vector3(transform.position.x, 1500, transform.position.z-900);
						cameraDeltaTime = 0;
						transitionCamera = true;
					}
				}
				else
				{
					if (GUI.Button(new Rect(0, Screen.height/2-HUDbtZoomIn.height/2, HUDbtZoomIn.width, HUDbtZoomIn.height), HUDbtZoomIn, style))
					{
						cameraZoomedIn = true;
					 	cameraDestination = new Vector3(transform.position.x, 500, transform.position.z+900);
						cameraDeltaTime = 0;
						transitionCamera = true;
					}
				}

				break;

			case(0):
				// Main menu: five buttons stacked with a border between them, centred on the
				// screen.
				buttonW = 220*scale;
				buttonH = 50*scale;
				
				totalH = 5*buttonH + 6*border;
				totalW = buttonW + 2*border;
			
				posX = (Screen.width-totalW)/2;
				posY = (Screen.height-totalH)/2;
				
				if (GUI.Button(new Rect(posX+border, posY+border, buttonW, buttonH), ts.translate("#resumegame")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					// Resume reads the stored level again, here with a default of 1.
					currentLevel = PlayerPrefs.GetInt("currentLevel",1);
					switchAppState(9); // game screen
				}
				if (GUI.Button(new Rect(posX+border, posY+2*border+buttonH, buttonW, buttonH), ts.translate("#selectlevel")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(1); // select level screen
				}
				if (GUI.Button(new Rect(posX+border, posY+3*border+2*buttonH, buttonW, buttonH), ts.translate("#scores")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(11); // score screen
				}
				
				if (GUI.Button(new Rect(posX+border, posY+4*border+3*buttonH, buttonW, buttonH), ts.translate("#options")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(2); // settings screen
				}
				
				if (GUI.Button(new Rect(posX+border, posY+5*border+4*buttonH, buttonW, buttonH), ts.translate("#help")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(3); // help screen
				}

				break;
			
			case(1):
				// Level select: three rows of three numbered buttons, then texture tiles and names
				// drawn over each button, inset by tborder. levelBackgrounds needs nine entries.
				int level=1;
				
				float tborder=8.0f; 	// width of the texture surrounding the buttons in the image file

				buttonW = 90*scale;
				buttonH = 60*scale;
				
				totalH = 4*buttonH + 4*border + 2*border;
				totalW = 3*buttonW + 4*border;
			
				posX = (Screen.width-totalW)/2;
				posY = (Screen.height-totalH)/2;

				for(i=0; i<3; i++)
				{
					// The level buttons only play the click sound.
					if (GUI.Button(new Rect(posX+border+i*(buttonW+border), posY+border, buttonW, buttonH), level.ToString()))
					{
						menuSoundPlayer.clip = soundEffekts[0];
						menuSoundPlayer.Play();
					}
					level++;
				}
				
				for(i=0; i<3; i++)
				{
					if (GUI.Button(new Rect(posX+border+i*(buttonW+border), posY+2*border+buttonH, buttonW, buttonH), level.ToString()))
					{
						menuSoundPlayer.clip = soundEffekts[0];
						menuSoundPlayer.Play();
					}
					level++;
				}

				for(i=0; i<3; i++)
				{
					if (GUI.Button(new Rect(posX+border+i*(buttonW+border), posY+3*border+2*buttonH, buttonW, buttonH), level.ToString()))
					{
						menuSoundPlayer.clip = soundEffekts[0];
						menuSoundPlayer.Play();
					}
					level++;
				}
				
				for (i=0; i<3; i++)
				{
					if (TEST_VERSION==1)
					{
						if (i<2)		// first two unlocked
						{
							GUI.DrawTexture(new Rect(posX+border+i*(buttonW+border)+tborder,posY+1*border+tborder,buttonW-2*tborder,buttonH-2*tborder), levelBackgrounds[i], ScaleMode.StretchToFill, false);
							GUI.Label(new Rect(posX+border+i*(buttonW+border)+tborder,posY+1*border+tborder,buttonW-2*tborder,buttonH-2*tborder), ts.translate("#level"+(i+1)), style);
						}
						else
						{
							GUI.DrawTexture(new Rect(posX+border+i*(buttonW+border)+tborder,posY+1*border+tborder,buttonW-2*tborder,buttonH-2*tborder), levelBackgrounds[i], ScaleMode.StretchToFill, false);
							GUI.Label(new Rect(posX+border+i*(buttonW+border)+tborder,posY+1*border+tborder,buttonW-2*tborder,buttonH-2*tborder), ts.translate("#onlyfull"), style);
						}
					}
					else
					{
						// full version unlocked
						GUI.DrawTexture(new Rect(posX+border+i*(buttonW+border)+tborder,posY+1*border+tborder,buttonW-2*tborder,buttonH-2*tborder), levelBackgrounds[i], ScaleMode.StretchToFill, false);
						GUI.Label(new Rect(posX+border+i*(buttonW+border)+tborder,posY+1*border+tborder,buttonW-2*tborder,buttonH-2*tborder), ts.translate("#level"+(i+1)), style);
					}
				}

				
				for (i=0; i<3; i++)
				{
					GUI.DrawTexture(new Rect(posX+border+i*(buttonW+border)+tborder,posY+2*border+buttonH+tborder,buttonW-2*tborder,buttonH-2*tborder), levelBackgrounds[i+3], ScaleMode.StretchToFill, false);
					if (TEST_VERSION==1)
						GUI.Label(new Rect(posX+border+i*(buttonW+border)+tborder,posY+2*border+buttonH+tborder,buttonW-2*tborder,buttonH-2*tborder), ts.translate("#onlyfull"), style);
					else
						GUI.Label(new Rect(posX+border+i*(buttonW+border)+tborder,posY+2*border+buttonH+tborder,buttonW-2*tborder,buttonH-2*tborder), ts.translate("#level"+(i+4)), style);
				}

				for (i=0; i<3; i++)
				{
					GUI.DrawTexture(new Rect(posX+border+i*(buttonW+border)+tborder,posY+3*border+2*buttonH+tborder,buttonW-2*tborder,buttonH-2*tborder), levelBackgrounds[i+6], ScaleMode.StretchToFill, false);
					if (TEST_VERSION==1)
						GUI.Label(new Rect(posX+border+i*(buttonW+border)+tborder,posY+3*border+2*buttonH+tborder,buttonW-2*tborder,buttonH-2*tborder), ts.translate("#onlyfull"), style);
					else
						GUI.Label(new Rect(posX+border+i*(buttonW+border)+tborder,posY+3*border+2*buttonH+tborder,buttonW-2*tborder,buttonH-2*tborder), ts.translate("#level"+(i+7)), style);
				}

				if (GUI.Button(new Rect(posX+border, posY+4*border+3*buttonH, 3*buttonW+2*border, buttonH), ts.translate("#backtomain")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(0); // main screen
				}
				break;
			
			case(6):
				// Retry or return to the main menu; the pair is centred and shifted down by one
				// button height.
				buttonW = 220*scale;
				buttonH = 50*scale;
				
				totalH = 2*buttonH + 3*border;
				totalW = buttonW + 2*border;
			
				posX = (Screen.width-totalW)/2;
				posY = (Screen.height-totalH)/2 + buttonH;
				
				if (GUI.Button(new Rect(posX+border, posY+border, buttonW, buttonH), ts.translate("#retry")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(7); // retry level
				}
				if (GUI.Button(new Rect(posX+border, posY+2*border+buttonH, buttonW, buttonH), ts.translate("#backtomain")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(0); // main
				}

				break;
			
			case(2):
				// The values from before the sliders are kept, so a change can be detected and
				// written to PlayerPrefs only when a slider moves.
				var music = musicVolume;
				var sound = soundVolume;
				
				buttonW = 200*scale;
				buttonH = 50*scale;
				
				totalH = 4*buttonH + 4*border;
				totalW = buttonW + 2*border;
			
				posX = (Screen.width-totalW)/2;
				posY = (Screen.height-totalH)/2;
				
				GUI.DrawTexture(new Rect(posX, posY, 2*border+buttonW, 2*border+buttonH), buttonTexture, ScaleMode.StretchToFill, false, 1.0f);
				GUI.Label(new Rect(posX+border+buttonW/3,posY+border,buttonW/2,buttonH), ts.translate("#soundfx"));
				soundVolume = GUI.HorizontalSlider (new Rect(posX+3*border, posY+2*border+buttonH/2, buttonW-4*border, buttonH), sound, 0.0f, 1.0f);
				
				GUI.DrawTexture(new Rect(posX, posY+3*border+buttonH, 2*border+buttonW, 2*border+buttonH), buttonTexture, ScaleMode.StretchToFill, false, 0.0f);
				GUI.Label(new Rect(posX+border+buttonW/3,posY+4*border+buttonH,buttonW/2,buttonH), ts.translate("#music"));
				musicVolume = GUI.HorizontalSlider (new Rect(posX+3*border, posY+5*border+buttonH+buttonH/2, buttonW-4*border, buttonH), music, 0.0f, 1.0f);
				
				// The sliders run from 0 to 1; below 0.01 the player is turned off.
				if (soundVolume!=sound)
				{
					PlayerPrefs.SetFloat("soundVolume",soundVolume);
					menuSoundPlayer.volume = soundVolume;
					if (soundVolume<0.01f)
						menuSoundPlayer.enabled = false;
					else
						menuSoundPlayer.enabled = true;
				}
				
				if (musicVolume!=music)
				{
					PlayerPrefs.SetFloat("musicVolume",musicVolume);
					backgroundPlayer.volume = musicVolume;
					if (musicVolume<0.01f)
						backgroundPlayer.enabled = false;
					else
					{
						// Turning music back on after it was off starts a fade cycle that restarts
						// track 0 and fades in to musicVolume.
						if (backgroundPlayer.enabled == false)
						{
							nextMusicTrack = 0;
							fadeInStatus = 1; //fade out
						}
						backgroundPlayer.enabled = true;
					}
				}
				
				if (gameCenterAvailable)
				{
					if (GUI.Button(new Rect(posX, posY+6*border+3*buttonH, 2*border+buttonW, buttonH-border), ts.translate("#backtomain")))
					{
						menuSoundPlayer.clip = soundEffekts[0];
						menuSoundPlayer.Play();
						switchAppState(0);		// main screen
					}
					
					if (GUI.Button(new Rect(posX, posY+6*border+2*buttonH, 2*border+buttonW, buttonH-border), "Game Center"))
					{
						// The toggle's pref defaults to 1; turning it off also clears
						// gameCenterActive, while turning it on only stores the pref.
						if (PlayerPrefs.GetInt("gamecenter",1) == 1)
						{
							PlayerPrefs.SetInt("gamecenter", 0);
							gameCenterActive = false;
						}
						else
							PlayerPrefs.SetInt("gamecenter", 1);
		
						menuSoundPlayer.clip = soundEffekts[0];
						menuSoundPlayer.Play();
					}
					
					GUI.DrawTexture(new Rect(posX+25*scale, posY+7*border+2*buttonH, buttonH-3*border, buttonH-3*border), gamecenterTexture, ScaleMode.ScaleToFit, true);
					if (PlayerPrefs.GetInt("gamecenter",1) == 1)
						GUI.DrawTexture(new Rect(posX+2*border+buttonW-45*scale, posY+5*border+2*buttonH+buttonH/2-6*scale, 20*scale, 20*scale), checkmarkTexture, ScaleMode.ScaleToFit, true);
				}
				else
				if (GUI.Button(new Rect(posX, posY+6*border+2*buttonH, 2*border+buttonW, buttonH-border), ts.translate("#backtomain")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(0);		// main screen
				}
				break;
		
			case(3):
				buttonW = 220*scale;
				buttonH = 50*scale;
				
				totalH = 1*buttonH + 2*border;
				totalW = buttonW + 2*border;
			
				posX = (Screen.width-totalW)/2;
				posY = (Screen.height-totalH)/2;
				
				GUI.Label(new Rect(5*border,border,Screen.width-6*border,Screen.height-border-buttonH), ts.translate("#helptext"));
				if (GUI.Button(new Rect(posX+border, Screen.height-border-buttonH, buttonW, buttonH), ts.translate("#backtomain")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(0);		// main screen
				}

				break;
			
			case(5):
				// Share and back buttons; back also stores level 1 as the current level.
				buttonW = 220*scale;
				buttonH = 50*scale;
				
				totalH = 2*buttonH + 3*border;
				totalW = 2*buttonW + 3*border;
			
				posX = (Screen.width-totalW)/2;
				posY = Screen.height-totalH;
				
				if (postedOnFacebook==false)
				{
					if (GUI.Button(new Rect(posX+border, posY+2*border+buttonH, buttonW, buttonH), ts.translate("#sharefacebook")))
					{
						menuSoundPlayer.clip = soundEffekts[0];
						menuSoundPlayer.Play();
					}
				}
				else
					GUI.Label(new Rect(posX+7*border, posY+3*border+buttonH, buttonW, buttonH), ts.translate("#scoreshared"));
					
				if (GUI.Button(new Rect(posX+2*border+buttonW, posY+2*border+buttonH, buttonW, buttonH), ts.translate("#backtomain")))
				{
					PlayerPrefs.SetInt("currentLevel", 1);
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					switchAppState(0);		// main screen
				}
				
				GUI.DrawTexture(new Rect(posX+4*border, posY+2*border+buttonH+buttonH/2-12*scale, 24*scale, 24*scale), facebookTexture, ScaleMode.ScaleToFit, true);
				break;
			
			case(4):
				// Score screen with the level and total scores, followed by next, retry, share and
				// back buttons.
				buttonW = 300*scale;
				buttonH = 50*scale;
				
				totalH = 3*buttonH;
				totalW = 2*buttonW;
			
				posX = (Screen.width-totalW)/2 + buttonW/3;
				posY = 1.3f*buttonH;

				GUI.Label(new Rect(posX, posY, buttonW, buttonH), ts.translate("#level"+"currentTheme")+" "+ts.translate("#part"));
				GUI.Label(new Rect(posX+buttonW, posY, buttonW, buttonH), levelScore.ToString());
				GUI.Label(new Rect(posX, posY+buttonH, buttonW, buttonH), ts.translate("#level"+"currentTheme"));
				GUI.Label(new Rect(posX, posY+2*buttonH, buttonW, buttonH), ts.translate("#total"));
				GUI.Label(new Rect(posX+buttonW, posY+2*buttonH, buttonW, buttonH), totalScore.ToString());
				
				if (gameCenterActive)
					GUI.DrawTexture(new Rect(Screen.width-32*scale, 0, 32*scale, 32*scale), gamecenterTexture, ScaleMode.ScaleToFit, true);
				
				if (applicationState == 4)
				{
					buttonW = 220*scale;
					buttonH = 50*scale;
					
					totalH = 2*buttonH + 3*border;
					totalW = 2*buttonW + 3*border;
				
					posX = (Screen.width-totalW)/2;
					posY = Screen.height-totalH;
					
					if (GUI.Button(new Rect(posX+2*border+buttonW, posY+border, buttonW, buttonH), ts.translate("#next")))
					{
						menuSoundPlayer.clip = soundEffekts[0];
						menuSoundPlayer.Play();
						// Next and retry both go through state 7, which FixedUpdate turns into 8,
						// so play resumes after a tap.
						currentLevel++;
						switchAppState(7); // new level
					}
					
					if (GUI.Button(new Rect(posX+border, posY+border, buttonW, buttonH), ts.translate("#retry")))
					{
						menuSoundPlayer.clip = soundEffekts[0];
						menuSoundPlayer.Play();
						switchAppState(7); // retry level
					}
					
					if (postedOnFacebook==false)
					{
						if (GUI.Button(new Rect(posX+border, posY+2*border+buttonH, buttonW, buttonH), ts.translate("#sharefacebook")))
						{
							menuSoundPlayer.clip = soundEffekts[0];
							menuSoundPlayer.Play();
						}
					}
					else
						GUI.Label(new Rect(posX+7*border, posY+3*border+buttonH, buttonW, buttonH), ts.translate("#scoreshared"));
					
					if (GUI.Button(new Rect(posX+2*border+buttonW, posY+2*border+buttonH, buttonW, buttonH), ts.translate("#backtomain")))
					{
						// Back to main advances and saves the level, so resume continues from the
						// next one.
						currentLevel++;
						PlayerPrefs.SetInt("currentLevel", currentLevel);
						menuSoundPlayer.clip = soundEffekts[0];
						menuSoundPlayer.Play();
						switchAppState(0);		// main screen
					}
					
					GUI.DrawTexture(new Rect(posX+4*border, posY+2*border+buttonH+buttonH/2-12*scale, 24*scale, 24*scale), facebookTexture, ScaleMode.ScaleToFit, true);
				}

				break;
				
			case(11):
				// Bottom button row; when gameCenterActive is set, a scores button is added to the
				// left of the back button, and the back button quits the application.
				buttonW = 220*scale;
				buttonH = 28*scale;
				
				totalH = 10*buttonH;
				totalW = 2*buttonW;
			
				posX = (Screen.width-totalW)/2+4*border;
				posY = (Screen.height-totalH)/2-0.5f*border;
				
				buttonW = 200*scale;
				buttonH = 40*scale;
				
				totalH = buttonH+1.5f*border;
				totalW = buttonW;
			
				posX = (Screen.width-totalW)/2-buttonW;
				posY = Screen.height-totalH;
				
				if (gameCenterActive)
				{
					totalW = 2*buttonW + 3*border;
				
					posX = (Screen.width-totalW)/2 + border;
					posY = Screen.height-totalH;
				
					if (GUI.Button(new Rect(posX, posY, buttonW, buttonH), ts.translate("#scores")))
					{
						menuSoundPlayer.clip = soundEffekts[0];
						menuSoundPlayer.Play();
					}
					GUI.DrawTexture(new Rect(posX+25*scale, posY+border, buttonH-2*border, buttonH-2*border), gamecenterTexture, ScaleMode.ScaleToFit, true);
				}
				
				if (GUI.Button (new Rect(posX+buttonW+border/2,posY,buttonW,buttonH), ts.translate("#backtomain")))
				{
					menuSoundPlayer.clip = soundEffekts[0];
					menuSoundPlayer.Play();
					Application.Quit();
				}
				
				break;
		
		}

		return;
	}
}
