/*
 * Prepares one battle scene when it loads and drives the screens that lead into play. Awake builds
 * the flat grid gameMap (cell x,y at index x + y*gameWidth), fills it from placeholder objects,
 * swaps those placeholders for real units or map codes, wires callbacks on the bases, and leaves
 * the game paused on difficulty selection. showIntro1 then places the player's starting ships and
 * shows the intro text, and doTutorial steps through translated tutorial entries. resumeCallback,
 * registered with the main menu, and statistikResumeCallback move between the menu, the statistics
 * screen, reloading the level and the next level.
 */
using UnityEngine;

public partial class kampf1Script : MonoBehaviour {
	
	public virtual void Awake() {
		
		// Exactly one selector entry can start selected; a negative bauselektorPreselected leaves
		// all entries false.
		if(bauselektorObj.Length > 0) {
			bauselektorSelected = new bool[bauselektorObj.Length];
			for(int i = 0; i < bauselektorObj.Length; i++) bauselektorSelected[i] = false;
			if(bauselektorPreselected >= 0) bauselektorSelected[bauselektorPreselected] = true;
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		if(PlayerPrefs.GetInt("testing", 0) == 1) bCheat = true;
		
		// Scale factors against a 1024x768 reference layout, e.g. a 2048-pixel-wide screen gives
		// screenMultiplierX = 2.
		screenMultiplierX = Screen.width / 1024f;
		screenMultiplierY = Screen.height / 768f;
		// These casts give null if the main camera lacks the component, and the later calls on
		// gameState, mainMenu, ts and fs would then throw.
		gameState = (GameState)Camera.mainCamera.GetComponent(typeof(GameState));
		statistik = (StatistikScript)Camera.mainCamera.GetComponent(typeof(StatistikScript));
		mainMenu = (MainMenuScript)Camera.mainCamera.GetComponent(typeof(MainMenuScript));
		uilayout = (UILayout)this.gameObject.GetComponent(typeof(UILayout));
		// Whenever the main menu is left, resumeCallback runs, which reloads or advances the level
		// after a win or loss.
		mainMenu.setCallback(resumeCallback);
		ts = (translateScript)Camera.mainCamera.GetComponent(typeof(translateScript));
		fs = (FontManagerScript)Camera.mainCamera.GetComponent(typeof(FontManagerScript));
		
		PlayerPrefs.SetInt("currentlevel", gameState.level);
		
		if(@base) ownSoundPlayer = (AudioSource)@base.GetComponent(typeof(AudioSource));
		enemySoundPlayer = (AudioSource)enemyMain1.GetComponent(typeof(AudioSource));
		
		AudioSource[] audiosFound = (AudioSource[])Object.FindObjectsOfType(typeof(AudioSource));
		for(int i = 0; i < audiosFound.Length; i++) {
			// The menuSoundPlayer == null test keeps the first one-shot source that is neither the
			// base's nor the enemy's player, and it also keeps any source that was already
			// assigned.
			if(!audiosFound[i].playOnAwake && !audiosFound[i].loop && audiosFound[i] != ownSoundPlayer && audiosFound[i] != enemySoundPlayer && menuSoundPlayer == null) menuSoundPlayer = audiosFound[i];			
		}
		
		curUnitCount = 0;
		// Unit cap per level: 30 on level 1, 10 on level 2, 2 on level 3 and 30 on every other
		// level.
		switch(gameState.level) {
			case 1:
				maxUnitCount = 30; break;
			case 2:
				maxUnitCount = 10; break;
			case 3:
				maxUnitCount = 2; break;				
			default:
				maxUnitCount = 30; break;
		}
		if(gameState.level != 1) activeFires = 0;
		
		// The size must be set before gameMap is allocated, so level 3 gets a 50x100 grid of 5000
		// cells.
		if(gameState.level == 3) {
			gameWidth = 50;
			gameHeight = 100;
		}
		if(gameState.level == 4) bauOptionenResearch = 3;
		if(gameState.level == 8) bauOptionenResearch = 3;
		if(gameState.level == 9) bauOptionenResearch = 3;
		// Map codes written below: 0 free, -1 blocked, 1 player base, 5 enemy base, 10 tutorial
		// trigger.
		gameMap = new int[gameWidth*gameHeight];
		for(int i = 0; i < gameWidth*gameHeight; i++) gameMap[i] = 0;
		gameTestMap = new int[gameWidth*gameHeight];
		
		// World size of one cell and the lower-left origin of the field, taken from the test field
		// object, e.g. scale.x 30 and position.x 100 give fieldWidth 20 and fieldFixedXDelta 90.
		fieldWidth = testField.transform.localScale.x * 2/3;
		fieldHeight = testField.transform.localScale.z/2;
		fieldFixedXDelta = testField.transform.position.x - fieldWidth/2;
		fieldFixedYDelta = testField.transform.position.z - fieldHeight/2;
		
		nextWaveSpawning = false;
		wave = 0;
		messageCounter = new int[6];
		for(int i = 0; i < 6; i++) messageCounter[i] = 0;
		
		if(@base) {
			baseScript = (ShipScript)@base.GetComponent(typeof(ShipScript));	
			if(baseScript) baseScript.setDestroyedCallback(unitDestroyed);
		}
		
		cameraMove = (CameraMoveScript)this.gameObject.GetComponent(typeof(CameraMoveScript));
		setCameraZoom(2, false);
		
		gameState.gamePaused = false;
		
		uilayout.updateMoney(money);
		
		if(gameState.level == 1) {
			// On level 1 the base covers its centre cell and the six cells at the neighbour
			// offsets, and all seven are blocked. If the base object stands on gameX/gameY, the
			// base step below overwrites the centre's -1 with 1.
			basefieldsX = new int[7];
			basefieldsY = new int[7];
			basefieldsX[0] = gameX;
			basefieldsY[0] = gameY;
			gameMap[gameX + gameY*gameWidth] = -1;
			for(int i = 0; i < 6; i++) {
				basefieldsX[i+1] = gameX+neighborDeltaX[i];
				basefieldsY[i+1] = gameY+neighborDeltaY[i];
				gameMap[(gameX+neighborDeltaX[i]) + (gameY+neighborDeltaY[i])*gameWidth] = -1;
			}
		}
		
		// On levels 2 to 4 the base cells come from the positions of the homeBase objects and not
		// from neighbour offsets.
		if(gameState.level == 2 || gameState.level == 3 || gameState.level == 4) {
			basefieldsX = new int[homeBase.Length];
			basefieldsY = new int[homeBase.Length];
			for(int i = 0; i < homeBase.Length; i++) {
				basefieldsX[i] = getXPosFromGameObject(homeBase[i]);
				basefieldsY[i] = getYPosFromGameObject(homeBase[i]);
			}
		}
			
		///
		/// spawn player base
		///
		if(@base != null && gameState.level != 3) {
			
			// This local shadows the baseScript field and registers the same destroyed callback on
			// the same component.
			ShipScript baseScript = (ShipScript)@base.GetComponent(typeof(ShipScript));
			if(baseScript) baseScript.setDestroyedCallback(unitDestroyed);
			
			// Converting to grid coordinates and back snaps the base onto the centre of its cell,
			// first on x and then on z.
			float xVal = getXPlaneFromGameX(getXPosFromGameObject(@base));
			@base.transform.position = new Vector3(xVal, @base.transform.position.y, @base.transform.position.z); 
			float yVal = getYPlaneFromGameY(getYPosFromGameObject(@base));
			@base.transform.position = new Vector3(@base.transform.position.x, @base.transform.position.y, yVal);
			
			gameMap[getXPosFromGameObject(@base) + getYPosFromGameObject(@base)*gameWidth] = 1;
		}
		
		/// spawn Sichtschutz
		
		if(gameState.level == 3) {
			// Here y runs over gameWidth and is passed as the grid x, and x runs over gameHeight.
			// A cover is placed where both indices have the same parity, which is half the cells,
			// so a 50x100 grid gets 2500 objects. The home base cells are then cleared.
			for(int y = 0; y < gameWidth; y++) {
				for(int x = 0; x < gameHeight; x++) {
					if(y%2 == 0 && x%2 == 0) Instantiate(sichtschutz, new Vector3(getXPlaneFromGameX(y), 12, getYPlaneFromGameY(x)), Quaternion.Euler(0, 0, 0));
					if(y%2 == 1 && x%2 == 1) Instantiate(sichtschutz, new Vector3(getXPlaneFromGameX(y), 12, getYPlaneFromGameY(x)), Quaternion.Euler(0, 0, 0));
				}
			}
			for(int i = 0; i < homeBase.Length; i++) removeSichtschutzAt(homeBase[i]);
		}
		
		/// spawn all enemy units
		
		GameObject gobj = null;
		GameObject[] EnemyUnits = null;
		
		if(gameState.level != 3) {			
			// Tags EnemyUnit1 to EnemyUnit3 become enemy types 0 to 2. The plain variants have
			// their shields removed, while the Shielded variants below keep theirs. Each
			// placeholder is destroyed after its enemy is created.
			for(int h = 1; h < 4; h++) {
				EnemyUnits = GameObject.FindGameObjectsWithTag("EnemyUnit" + h);				
				for(int j = 0; j < EnemyUnits.Length; j++) {
					int xPos = getXPosFromGameObject(EnemyUnits[j]);
					int yPos = getYPosFromGameObject(EnemyUnits[j]);
					gobj = createEnemy(xPos, yPos, h-1);
					EnemyScript script = (EnemyScript)gobj.GetComponent(typeof(EnemyScript));
					if(script) script.removeShield();
				}
			
				EnemyUnits = GameObject.FindGameObjectsWithTag("EnemyUnit" + h);
				for(int j = 0; j < EnemyUnits.Length; j++) Destroy(EnemyUnits[j]);
			}
		
			for(int h = 1; h < 4; h++) {
				EnemyUnits = GameObject.FindGameObjectsWithTag("EnemyUnit" + h + "Shielded");				
				for(int j = 0; j < EnemyUnits.Length; j++) {
					int xPos = getXPosFromGameObject(EnemyUnits[j]);
					int yPos = getYPosFromGameObject(EnemyUnits[j]);
					gobj = createEnemy(xPos, yPos, h-1);
				}
			
				EnemyUnits = GameObject.FindGameObjectsWithTag("EnemyUnit" + h + "Shielded");
				for(int j = 0; j < EnemyUnits.Length; j++) Destroy(EnemyUnits[j]);
			}
		}
		
		/// init enemy base
		
		if(enemyBase1 != null) {
			for(int k = 0; k < enemyBase1.Length; k++) {
				int xPos = getXPosFromGameObject(enemyBase1[k]);
				int yPos = getYPosFromGameObject(enemyBase1[k]);
				gameMap[(xPos + yPos*gameWidth)] = 5;
			}
		}
		
		if(enemyBase2 != null) {
			for(int k = 0; k < enemyBase2.Length; k++) {
				int xPos = getXPosFromGameObject(enemyBase2[k]);
				int yPos = getYPosFromGameObject(enemyBase2[k]);
				// On level 3 the second enemy base group is not marked on the map.
				if(gameState.level != 3) gameMap[xPos + yPos*gameWidth] = 5;				
			}
		}
		
		if(enemyBase3 != null) {
			for(int k = 0; k < enemyBase3.Length; k++) {
				int xPos = getXPosFromGameObject(enemyBase3[k]);
				int yPos = getYPosFromGameObject(enemyBase3[k]);
				gameMap[(xPos + yPos*gameWidth)] = 5;
			}
		}
		
		if(enemyBase4 != null) {
			for(int k = 0; k < enemyBase4.Length; k++) {
				int xPos = getXPosFromGameObject(enemyBase4[k]);
				int yPos = getYPosFromGameObject(enemyBase4[k]);
				gameMap[(xPos + yPos*gameWidth)] = 5;
			}
		}
		
		if(enemyBase5 != null) {
			for(int k = 0; k < enemyBase5.Length; k++) {
				int xPos = getXPosFromGameObject(enemyBase5[k]);
				int yPos = getYPosFromGameObject(enemyBase5[k]);
				gameMap[(xPos + yPos*gameWidth)] = 5;
			}
		}
		
		if(enemyBase6 != null) {
			for(int k = 0; k < enemyBase6.Length; k++) {
				int xPos = getXPosFromGameObject(enemyBase6[k]);
				int yPos = getYPosFromGameObject(enemyBase6[k]);
				gameMap[(xPos + yPos*gameWidth)] = 5;
			}
		}
		
		
		GameObject[] fields = GameObject.FindGameObjectsWithTag("EnemyBaseField");
		for(int i = 0; i < fields.Length; i++) {
			int xPos = getXPosFromGameObject(fields[i]);
			int yPos = getYPosFromGameObject(fields[i]);
			gameMap[(xPos + yPos*gameWidth)] = 5;
			// Base-field markers only feed the map and are removed from the scene afterwards.
			Destroy(fields[i]);
		}
		
		/// setup scripts for enemy main buildings
		if(enemyMain1) {
			enemyScript1 = (EnemyScript)enemyMain1.GetComponent(typeof(EnemyScript));
			if(enemyScript1) {
				enemyScript1.setdestroyedCallback(enemyBaseDestroyed);
				enemyMain1b = true;
				// Waypoint-driven enemy mains get their first waypoint here, so they can move as
				// soon as play starts.
				if(enemyScript1.isWayPointDriven) setNextEnemyWaypoint(enemyMain1);
			}
		}
		
		if(enemyMain2) {
			enemyScript2 = (EnemyScript)enemyMain2.GetComponent(typeof(EnemyScript));
			if(enemyScript2) {
				enemyMain2b = true;
				enemyScript2.setdestroyedCallback(enemyBaseDestroyed);
				if(enemyScript2.isWayPointDriven) setNextEnemyWaypoint(enemyMain2);
			}
		}
		
		if(enemyMain3) {
			enemyScript3 = (EnemyScript)enemyMain3.GetComponent(typeof(EnemyScript));
			if(enemyScript3) {
				enemyMain3b = true;
				enemyScript3.setdestroyedCallback(enemyBaseDestroyed);
				if(enemyScript3.isWayPointDriven) setNextEnemyWaypoint(enemyMain3);
			}
		}
		
		if(enemyMain4) {
			enemyScript4 = (EnemyScript)enemyMain4.GetComponent(typeof(EnemyScript));
			if(enemyScript4) {
				enemyMain4b = true;
				enemyScript4.setdestroyedCallback(enemyBaseDestroyed);
				if(enemyScript4.isWayPointDriven) setNextEnemyWaypoint(enemyMain4);
			}
		}
		
		if(enemyMain5) {
			enemyScript5 = (EnemyScript)enemyMain5.GetComponent(typeof(EnemyScript));
			if(enemyScript5) {
				enemyMain5b = true;
				enemyScript5.setdestroyedCallback(enemyBaseDestroyed);
				if(enemyScript5.isWayPointDriven) setNextEnemyWaypoint(enemyMain5);
			}
		}
		
		if(enemyMain6) {
			enemyScript6 = (EnemyScript)enemyMain6.GetComponent(typeof(EnemyScript));
			if(enemyScript6) {
				enemyMain6b = true;
				enemyScript6.setdestroyedCallback(enemyBaseDestroyed);
				if(enemyScript6.isWayPointDriven) setNextEnemyWaypoint(enemyMain6);
			}
		}
		
		/// find obstacle fields and place them
		
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag("ObstacleField");
		for(int i = 0; i < obstacles.Length; i++) {
			int xPos = getXPosFromGameObject(obstacles[i]);
			int yPos = getYPosFromGameObject(obstacles[i]);
			// The bounds check stops markers placed outside the grid from writing out of range.
			// The marker's parent (the visible obstacle) is snapped to the cell centre, except on
			// level 3, and the marker itself is destroyed.
			if(xPos >= 0 && xPos < gameWidth && yPos >= 0 && yPos < gameHeight) gameMap[getXPosFromGameObject(obstacles[i]) + getYPosFromGameObject(obstacles[i])*gameWidth] = -1;
			
			if(gameState.level != 3 && obstacles[i].transform.parent) {
				float xVal = getXPlaneFromGameX(getXPosFromGameObject(obstacles[i]));
				obstacles[i].transform.parent.position = new Vector3(xVal, obstacles[i].transform.parent.position.y, obstacles[i].transform.parent.position.z); 
				float yVal = getYPlaneFromGameY(getYPosFromGameObject(obstacles[i]));
				obstacles[i].transform.parent.position = new Vector3(obstacles[i].transform.parent.position.x, obstacles[i].transform.parent.position.y, yVal);
			}
			Destroy(obstacles[i]);
		}
		
		/// find tutorial triggers and place them
		
		GameObject[] triggerFields = GameObject.FindGameObjectsWithTag("TriggerField");
		for(int i = 0; i < triggerFields.Length; i++) {
			int xPos = getXPosFromGameObject(triggerFields[i]);
			int yPos = getYPosFromGameObject(triggerFields[i]);
			if(xPos >= 0 && xPos < gameWidth && yPos >= 0 && yPos < gameHeight) gameMap[getXPosFromGameObject(triggerFields[i]) + getYPosFromGameObject(triggerFields[i])*gameWidth] = 10;
			
			// Trigger markers stay in the scene but are hidden. Only their map code of 10 marks
			// them.
			triggerFields[i].renderer.enabled = false;
			
		}
		
		/// count all enemy objects
		
		GameObject[] enemyObjectsTmp = GameObject.FindGameObjectsWithTag("Enemy");
		// Level 3 starts its count at zero whatever the scene holds.
		initialEnemyCount = enemyObjectsTmp.Length;
		if(gameState.level == 3) initialEnemyCount = 0;
		
		///
		/// no unit selected, hide UI
				
		noUnitSelectedUI();
		showIntro = false;
		
		// Awake ends paused, in the menu and on difficulty selection. It undoes the earlier
		// gamePaused = false, and showIntro1 later clears it.
		selectDifficulty = true;
		inMenu = true;
		initialStart = true;
		 
	    uilayout.hideAll();
		
		gameState.gamePaused = true;
		
		messageInterface.messages.SetActiveRecursively(false);
		introText2.active = false;
		
		for(int i = 0; i < researchObjects.Length; i++) {
			researchObjects[i].SetActiveRecursively(false);
		}
		
		messageInterface.clearMessages();
		
		playspeed = 1;
		Time.timeScale = 1;
		
		///
		/// setup GUIText elements
		///		
		
		if(specialMessage) {
			specialMessage.font = fs.getFontsLabelBig();
			specialMessage.material = specialMessage.font.material;
			specialMessage.material.color = new Color(0.9f, 0.8f, 0.2f, 1);
			
			// maxFantan is indexed with difficulty-1, so difficulty is 1-based, e.g. difficulty 2
			// reads maxFantan[1].
			if(gameState.level == 2) specialMessage.text = "" + ts.translate("#fantanleft") + " " + fantanGone + "/" + maxFantan[gameState.difficulty-1];
			
			if(gameState.level == 6) specialMessage.text = "" + ts.translate("#molkexleft") + " " + molkexRecovered + "/" + molkexNeeded;
			
			specialMessage.active = false;
		}
		
		if(gameState.level == 4) {
			posbiCounter[0].active = false;
			posbiCounter[1].active = false;
			posbiCounter[0].text = "";
			posbiCounter[1].text = "";
			posbiCounter[0].material.color = new Color(0.9f, 0.2f, 0.2f, 1);
			posbiCounter[1].material.color = new Color(0.9f, 0.2f, 0.2f, 1);
		}
		
		uilayout.updateUnitcount(curUnitCount, maxUnitCount, false);
		
		/// timeout startmessage for relevant stages
		if(gameState.level == 3 || gameState.level == 4 || gameState.level == 5 ||
			gameState.level == 6 || gameState.level == 7 || gameState.level == 8 || 
			gameState.level == 9) messageInterface.setDialog("#timedmessagel", 30, 0);
		
		// Unlocks the next level without lowering progress, e.g. finishing setup of level 3 stores
		// at least 4.
		if(PlayerPrefs.GetInt("levelavailable", 1) < gameState.level+1) PlayerPrefs.SetInt("levelavailable", gameState.level+1);
	}
	
	public virtual void showIntro1() {
		
		// Turns the Unit1 to Unit3 placeholders into ships, with placeMarker telling buildShip the
		// type. On level 8 ships are built only at difficulty 1, but the placeholders are always
		// destroyed. placeMarker is reset to -1 afterwards.
		for(int j = 1; j < 4; j++) {
			GameObject[] Units = GameObject.FindGameObjectsWithTag("Unit" + j);
			for(int i = 0; i < Units.Length; i++) {
				bool bDo = false;
				placeMarker = j;
				
				if(gameState.level != 8) bDo = true;
				if(gameState.level == 8 && gameState.difficulty == 1) bDo = true;
				
				if(bDo) buildShip(Units[i]);
				Destroy(Units[i]);
			}
		}

		placeMarker = -1;
		
		// Unpauses but keeps inMenu set, so the intro text stays up until it is dismissed.
		gameState.gamePaused = false;
		showIntro = true;
		inMenu = true;
		uilayout.hideAll();
		
		selectDifficulty = false;
		selectBauoption = false;
		
		introText.active = true;
		introBack.active = true;
		((TextMesh)introText.GetComponent(typeof(TextMesh))).text = ts.translate("#starttext" + gameState.level) + ts.translate("#tapscreen");
		if(specialMessage && gameState.level == 2) specialMessage.text = "" + ts.translate("#fantanleft") + " " + fantanGone + "/" + maxFantan[gameState.difficulty-1];
		
		if(specialMessage && gameState.level == 6) specialMessage.text = "" + ts.translate("#molkexleft") + " " + molkexRecovered + "/" + molkexNeeded;
	}
	
	public virtual void doTutorial() {
		tutorialMain.SetActiveRecursively(false);
		// A finished tutorial is stored per level, so it is shown only once.
		if(PlayerPrefs.GetInt("tutorialdone." + gameState.level, 0) == 1) {
			tutorialActive = false;
			tutorialWaitForActive = false;
			return;
		}
		
		string indexText = "tutorial" + gameState.level + "." + currentTutorialIndex;
		string tutstr = ts.translate("#" + indexText);
		// The end is found when translate hands back the bare key, meaning no entry exists for
		// this index.
		if(tutstr.Equals(indexText)) { // reached end of tutorial
			tutorialActive = false;
			tutorialWaitForActive = false;
			PlayerPrefs.SetInt("tutorialdone." + gameState.level, 1);
			return;
		}
		
		currentTutorialIndex++;
		
		// Each entry must be "dock,button,seconds" followed by a newline and the text, e.g.
		// "2,1,5\nTap here" gives dock 2, button 1, timer 5 and the text "Tap here". Without a
		// newline IndexOf gives -1 and Substring throws.
		int split = tutstr.IndexOf("\n");
		string stats = tutstr.Substring(0, split);
		string[] statsSplit = stats.Split(',');
		tutstr = tutstr.Substring(split+1);
		
		currentTutorialDockIndex = UnityScript.Lang.UnityBuiltins.parseInt(statsSplit[0]);
		currentTutorialButtonIndex = UnityScript.Lang.UnityBuiltins.parseInt(statsSplit[1]);
		currentTutorialTimer = UnityScript.Lang.UnityBuiltins.parseFloat(statsSplit[2]);
		
		TextMesh tm = (TextMesh)tutorialText.GetComponent(typeof(TextMesh));
		tm.text = tutstr;
		
		// A negative dock index shows the step at once, without needing any button.
		if(currentTutorialDockIndex < 0) {
			tutorialStartTime = Time.time;
			tutorialMain.SetActiveRecursively(true);
			tutorialActive = true;
			tutorialWaitForActive = false;
			return;
		}
		
		// The step is shown only when its dock is open and its button is enabled. Otherwise
		// tutorialWaitForActive is set so the step can be retried later. Before the new button
		// starts blinking, a button left mid-blink is made visible again.
		if(currentTutorialDockIndex == currentDockIndex && uilayout.getDocButtonEnabled(currentTutorialButtonIndex)) {
			tutorialStartTime = Time.time;
			tutorialMain.SetActiveRecursively(true);
			tutorialActive = true;
			tutorialWaitForActive = false;
			if(blinkDocButtonCounter > 0) uilayout.setDocButtonVisible(blinkDocButtonIndex, true);
			blinkDocButtonIndex = currentTutorialButtonIndex;
			blinkDocButtonCounter = 20;
			blinkDocButtonTimer = 0;
		}
		else {
			tutorialActive = false;
			tutorialWaitForActive = true;
		}
	}
	
	/// <summary>
	/// A loss reloads the same scene, e.g. "kampf4". A win loads the next intro, e.g.
	/// "kampf5Intro", and after level 9 reloads "kampf9". The UI and speed are then reset for
	/// normal play.
	/// </summary>
	public virtual void resumeCallback() {
		
		if(lostGame) {
			Application.LoadLevel("kampf" + gameState.level);
		} else if(wonGame) {
			if(gameState.level < 9) Application.LoadLevel("kampf" + (gameState.level+1) + "Intro");
			else Application.LoadLevel("kampf" + (gameState.level));
		}
		inMenu = false;
		uilayout.showAll();
		gameState.gamePaused = false;
	
		playspeed = 1;
		Time.timeScale = 1;
		uilayout.setSpeed(playspeed);
	}
	
	/// <summary>
	/// Runs after the statistics screen and returns to the main menu, whose button offers the next
	/// level, or replay on level 9 to match resumeCallback.
	/// </summary>
	public virtual void statistikResumeCallback() {
		showEndPoints = false;
		inMenu = true;
		mainMenu.backButtonText = ts.translate("#nextLevel");
		if(gameState.level == 9) mainMenu.backButtonText = ts.translate("#again");
		mainMenu.showMenuNow();
		uilayout.hideAll();
		gameState.gamePaused = true;
	}
}
