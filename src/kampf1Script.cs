using UnityEngine;

[System.Serializable]
public partial class kampf1Script : MonoBehaviour {

	//The translateScript object.
	private translateScript ts;
	//To receive the messages.
	public MessageScript messageInterface;
	private MainMenuScript mainMenu;
	
	//GameObjects for Bauselektor, category index=gameObjects array index, see farbe comment
	public GameObject[] bauselektorObj;
	//Buttons for Bauselektor, see farbe comment
	public Texture2D[] bauselektorButton;
	//BackIf for Bauselektor.
	public Texture2D bauselektorBack;
	//Highlight for Bauselektor.
	public Texture2D bauselektorHighlight;
	public int bauselektorPreselected = -1;
	//Flags to keep track of the selected subselector, index around with farbe variable.
	private bool[] bauselektorSelected;
	
	//Intruoduction text.
	public GameObject introText;
	public GameObject introText2;
	public GameObject introBack;
	
	//The Gameobjects for the fast geschenk.
	public GameObject[] researchObjects;
	
	//True as long as the intro is shown.
	private bool showIntro = true;
	//True if the game was lost.
	private bool lostGame = false;
	//True if the game was won.
	private bool wonGame = false;
	
	//The amount of money the player has.
	private int money = 750;
	//The cost per hp factor to repair.
	private float repairFaktorCost = 0.5f;
	//The max count of units the player is allowed to build.
	private int maxUnitCount = 20;
	//The current count of build units.
	private int curUnitCount = 0;
	
	//Gameobjects for building (spacearmada)
	public GameObject[] buildObjects;
	//Testfield is used to mark the selected shots for movement
	public GameObject testField;
	//Index variable for the var buildObjects, index=farbendex*5+stufe , farbe: 0=gray,1=blue,2=yellow,3=red
	//value=-1 if no object is to be built.
	private int placeMarker = -1;
	
	//The updateEffect GameObject.
	public GameObject updateEffet;
	
	//Soundeffects
	public AudioSource menuSoundPlayer;
	private AudioSource ownSoundPlayer;
	//The soundPlayer for aetrons menaces
	private AudioSource enemySoundPlayer;
	
	//The soundclip of sound 1
	public AudioClip soundEffektItemReady;
	public AudioClip soundEffektUpgradeItem;
	public AudioClip soundEffektRepairItem;
	public AudioClip soundEffektRecycleItem;
	public AudioClip soundEffektZoom;
	public AudioClip soundEffektCancelBuild;
	public AudioClip soundEffektDestinationUnreachable;
	public AudioClip soundEffektNotEnoughMoney;
	public AudioClip soundEffektBuildItem;
	public AudioClip soundEffektMenuFireDeleted;
	public AudioClip soundEffektFantanDown;
	public AudioClip[] soundEffektAetronPanik;
	public AudioClip[] soundEffektAetronPanikEn;
	
	//0-> Close view zoomlevel. 1->Medium, deeper zoom. 2->Deepest zoom.
	private int cameraZoom = 1;
	private CameraMoveScript cameraMove;
	
	//An int-array containing the gamemap data.
	private int[] gameMap; 
	//An int-array containing the map to look for a way.
	private int[] gameTestMap;
	private int gameWidth = 30;		//Map width.
	private int gameHeight = 60;	//Map height.
	private int startX = 250;		//Start position x.
	private int startY = 250;		//Start position y.
	//The width of a gamemap field.
	private float fieldWidth;
	//The height of a gamemap field.
	private float fieldHeight;
	
	//These two are used to fix the grid to the board in relation to maprenderer position (local!).
	private float fieldFixedXDelta;		//x-delta.
	private float fieldFixedYDelta;		//y-delta.
	
	//The base fields for the enemy AI.
	private int[] basefieldsX;
	private int[] basefieldsY;
	
	//first and second base object enemy.
	public GameObject[] homeBase;
	
	//Variables describing the selected userunit.
	private GameObject selectedUnit;
	private int cursorX = -1;	//x-position.
	private int cursorY = -1;	//y-position
	private int gameX = 12;		//x-position.
	private int gameY = 20;		//y-position.
	
	//The mainbase object -> the level end condition, the explosion.
	//This is the explosion that occurs when a enemy reaches the main base
	public GameObject @base;
	public GameObject explosion;
	private ShipScript baseScript;
	
	//The timer and fire objects for the timer before the aetron takes control over a cell.
	private float aetronDamageTimer;
	public GameObject[] aetronFires;
	public GameObject aetronDeletedFire;
	
	//These are the sound games for deleting fires.
	public AudioClip[] soundEffektFireDeleted;
	
	//The main enemy objects and some friends for enemy action.	
	public GameObject enemyMain1;
	public GameObject[] enemyBase1;
	public GameObject enemyMain2;
	public GameObject[] enemyBase2;
	
	public GameObject enemyMain3;
	public GameObject[] enemyBase3;
	public GameObject enemyMain4;
	public GameObject[] enemyBase4;
	public GameObject enemyMain5;
	public GameObject[] enemyBase5;
	public GameObject enemyMain6;
	public GameObject[] enemyBase6;
	
	private bool enemyMain1b;
	private bool enemyMain2b;
  private bool enemyMain3b;
  private bool enemyMain4b;
  private bool enemyMain5b;
  private bool enemyMain6b;
  
  //hinteres enemybase objektx, y
  private int enemyX1H;
  private int enemyY1H;
	private int enemyX2H;
	private int enemyY2H;
	private int enemyX3H;
  private int enemyY3H;
  private int enemyX4H;
  private int enemyY4H;
  private int enemyX5H;
  private int enemyY5H;
  private int enemyX6H;
  private int enemyY6H;
	
	//vorderes enemybase objektx, y
	private int enemyX1T;
  private int enemyY1T;
	private int enemyX2T;
	private int enemyY2T;
	private int enemyX3T;
  private int enemyY3T;
  private int enemyX4T;
  private int enemyY4T;
  private int enemyX5T;
  private int enemyY5T;
  private int enemyX6T;
  private int enemyY6T;
	
	private EnemyScript enemyScript1;
	private EnemyScript enemyScript2;
  private EnemyScript enemyScript3;
  private EnemyScript enemyScript4;
  private EnemyScript enemyScript5;
  private EnemyScript enemyScript6;
	
	//The enemyshiptemplates, basing unit for enemy unit, each farbe has their own.
	public GameObject[] enemyShipTemplate;

	//current wave.
	private int wave = 0;
  // wave1{1,Hzoll,Szoll...,Tzoll,Haluter,Grantenhaluter,GrantenTzoll,GrantenSzoll}
  public string[] waveDefinition;
	private int initialEnemyCount = 0;
	
	public GUIText waveDisplay;
	public GameObject[] enemyWaypoints;
	public GameObject spawnWaypoint;
  public GameObject posbiWeaponPoint;
  
	private UILayout uilayout;
	
	//The button textures.
	// 0,0-> no group upgrade available. 0,1->group upgrade available. 1,0 ->low save snipers. 1,1->high score snipers.
	public Texture2D[] HUDbtEngineUpgrade;
	public Texture2D[] HUDbtWeaponUpgrade;
	public Texture2D[] HUDbtShieldUpgrade;
	public Texture2D HUDbtRepair;
	public Texture2D HUDbtRotate;
	public Texture2D HUDbtStopFlight;
	public Texture2D HUDbtRecycle;
	public Texture2D HUDbtFire;
	public Texture2D HUDbtMoveAll;
	public Texture2D[] HUDbtBuild;
	public Texture2D commanderCrest;
	
	//Cost and number of active fires.
	private int deleteFireCost = 400;
	private int activeFires = 3;
	
	//This determines what affect the next fire deletion has.
	private bool moveAllUnits = false;
	
	//The cost of the lauran detector ship.
	private int laurinDetectorCost = 1000;
	
	//The playspeed -->for debug purposes.
	private int playspeed = 1;
	
	//The game loop variables.
	private GameState gameState;
	private StatistikScript statistik;
	
	private int bauOptionenResearch = 0;
	private int blinkDocButtonCounter = 0;
	private float blinkDocButtonTimer = 0f;
	private int blinkDocButtonIndex = 0;
	
	private bool showReseachComplete = false;
	
	//Fontmanager
	private FontManagerScript fs;
	
	//Aetron Thora Nachrichten
	private int thoramsgcount = 0;
	
	public AudioClip[] thoraMessages;
	public AudioClip[] thoraMessagesEn;
	public Texture2D thoraPicture;
	
	public GameObject earth;
	
	private int[] maxFantan = new int[] {15, 10, 5};
	private int fantanGone = 0;
	private int hallenGefunden = 0;
	
	public GUIText specialMessage;
	public GUIText[] posbiCounter;

	private int molkexRecovered = 0;
	private int molkexNeeded = 6;
  
  public GameObject bluesDebris;
  public GameObject bluesMolkexGone;
  public GameObject sichtschutz;
  public GameObject frameratesave;
  public GameObject wineffect;
	//For testing purposes
	public GameObject testlog;
	
	private float updateTimer = 0f;
	//Contains the current field GameObject if it has a destination attached.
	private GameObject currentSelectorField;
	private float currentSelectorFieldMaxSize;
	
	//Maximum search depth for the path finder.
	private int maxDepth;
	
	private bool transformMessage = false;
	private int currentDockIndex = 0;
	
	private GameObject previousSelectedUnit;
	
	//Für das Finden eines Pfades zum Ziel
	private int[] neighborDeltaX = new int[] {0, 1, 1, 0, -1, -1};
	/// <summary>
	/// Neighbour offsets for the hex grid, in the order top, top right, bottom right, bottom,
	/// bottom left, top left. Rows are doubled: the cell straight above is y+2, and diagonal
	/// neighbours are x±1, y±1. Only cells whose x and y have the same parity are used, and every
	/// offset keeps that parity.
	/// </summary>
	private int[] neighborDeltaY = new int[] {2, 1, -1, -2, -1, 1};
	
	//True if build plates are available.
	private bool buildPlatesAvailable = false;
	
	public AudioClip[] enemyMessages;
	public AudioClip[] enemyMessagesEn;
	public Texture2D enemyPicture;
	
	//Some spawn information.
	private int spawnSource = 0;
  private int[] messageCounter;

	private bool transformTrefferMessage = false;
  
  //Use the spawn waypoint instead of the random ones.
  private bool useSpawnWaypoint = false;
  private int spawnEnemyIndex = 0;
  
  private float spawnEnemyTimer = 0f;

	//Are we currently spawning.
	private bool nextWaveSpawning = false;
	//The initial delay before first enemy enters.
	private float initialSpawnDelay = 0f;
	private bool waveMessageSend = false;
	
	private float lastCheckAllWeaponTime = 0f;
	
	//Used if researchition is done to display a message.
	private bool researchDoneTimerActive = false;
	private float researchDoneTimer = 0f;
	private float enemyFillUpTime = 0f;
	
	//Used to fire a wave message if the previous wave is gone.
	//Contains the last time a active enemy was found
	private float lastWaveTime = 0f;
	
	//Timer based enemy unit spawning. Used after 5 minutes to respawn enemyunits for levels 4 and 5.
	public bool spawnTimedbased;
	public float spawnTime;

	//Current count of active enemys.
	private int currentEnemyCount = 0;
	//The current count of active friendly weapon turrets.
	private int waffenturmCount = 0;
	//Variable for basis platform firing
	private float lastPosbiFire = 0;
	
	//Current number of haluters.
	private int haluterCount = 0;
	
	//Some internal timers doing misc stuff.
	private float checkForSpawnTimer = 0f;
	//Prevents the spawn message from being fired
	private bool spawnMessage = true;
	
	private float lostTime = 0f;
	private bool loosing = false;
	private int panikMessageSend = 0;
	
	//Win explode effect timer.
	private float winTime = 0f;
	
	//Timer usefull for testing for only 1 second.
	private float oneSecondTimer = 0f;
	
	//Menu gone, show stuff.
	private float menuGoneTimer;
	
	private Vector2 touchStartPos;
	private Vector2 touchDeltaPos;
	private Vector2 touchCurrentPos;
	private bool bMove;
	private bool bisScroll;
	private bool bTap;
	private float touchDeltaOld;
	private float touchDeltaNew;
	private bool bZoom;
	private bool bSingleTap;
	private Plane plane = new Plane(Vector3.up, new Vector3(0, 0, 0));
	private float currentZoomLevel;
	
	private bool initialStart = true;
	
	private float screenMultiplierX;
	private float screenMultiplierY;
	
	//Tutorial flag, disable some control features.
	public GameObject tutorialMain;
	public GameObject tutorialText;
	private int currentTutorialIndex = 0;
	private int currentTutorialButtonIndex = -1;
	private int currentTutorialDockIndex = -1;
	private float currentTutorialTimer = 0;
	private bool tutorialActive = false;
  
	private bool tutorialWaitForActive = false;
	private float tutorialStartTime = 0f;
	private bool tutorialInitialized = false;
	private float tutorialInitializTimer = 0f;
  
  // menu system
  public GUISkin menuSkin;
  private bool inMenu = false;
  private bool selectDifficulty = false;
  private bool selectBauoption = false;
  private int fpIndex = 0;
  private float fpIndexTimer = 0f;
  public Texture fingerPrintBack;
  public Texture fingerPrintLed;
  public Texture emptyButton;
  public Texture menuButton;
  
  private bool showEndPoints = false;
  
  public Texture diffEasy;
  public Texture diffNormal;
  public Texture diffHard;
  
  private bool selectbuilderror = false;
  private bool optionSelected = false;
  private bool bCheat;
  private bool pauseOnBuild;
  
  public void cancelBuild()
  {
    // Values below 1 mean nothing is being placed. buildObjects is indexed with placeMarker-1.
    if (placeMarker<1) return;
    ShipScript shipScript = buildObjects[(placeMarker-1)].GetComponent<ShipScript>();
    menuSoundPlayer.PlayOneShot(soundEffektCancelBuild ,PlayerPrefs.GetFloat("soundVolume" ,0.8f));
    
    switchBuildPlateMarkup();
    // The refund is the price scaled by the difficulty multiplier, truncated to an int. Example:
    // price 300 at multiplier 1.5 refunds 450.
    money = (int)(money + shipScript.price * gameState.difficultyMultiplier[gameState.difficulty]);
    uilayout.updateMoney(money);
    placeMarker = -1;
    uilayout.enableAllDocButtons();
    
    // The pause taken for placing is released only after the refund and the UI reset.
    gameState.gamePaused = false;
  }
  
	public void buildShip(GameObject o)
	{
		int xPos = getXPosFromGameObject(o);
		int yPos = getYPosFromGameObject(o);

		removeBuildPlates();

		// placeMarker is still needed as the index here, so it may only be set to -1 afterwards.
		// Type 1 is written into gameMap for the new cell, and the object is created inactive.
		GameObject b = setObject(buildObjects[(placeMarker-1)], xPos, yPos, "Friend", 1, false);
		ShipScript shipScript = b.GetComponent<ShipScript>();
		if (shipScript)
		{
			shipScript.setDestroyedCallback(this.unitDestroyed);
			// The unit count goes up only when the prefab has a ShipScript. Only then is the
			// destroyed callback registered as well.
			curUnitCount++;
			
			uilayout.updateUnitcount(curUnitCount, maxUnitCount, true);
		}
		// The object is activated only after its callback and tag are set.
		b.active = true;
		placeMarker = -1;
		uilayout.enableAllDocButtons();
		
		selectedUnit = b;
    deselectUnit();
	}
	
	public float getXPlaneFromGameX(int x)
	{
		int newX = x - gameX;
		// Hex columns overlap, so each column step is 0.75 of a field width. Example: gameX=12,
		// x=14 gives 2*0.75*fieldWidth + fieldWidth/2 + fieldFixedXDelta.
		return newX * fieldWidth * 0.75f + (fieldWidth/2) + fieldFixedXDelta;
	}
	public float getYPlaneFromGameY(int y)
	{
		int newY = y - gameY;
		// Rows are doubled, so one y step is half a field height. Example: gameY=20, y=22 gives
		// 2*(fieldHeight/2) + fieldHeight/2 + fieldFixedYDelta.
		return newY * (fieldHeight/2) + (fieldHeight/2) + fieldFixedYDelta;
	}
	
	public GameObject setObject(GameObject o, int x, int y, string tag, int objectType, bool initialActive)
	{
		float height = 1.5f;
		// Spawn height: 1.5 by default and 0.2 in level 3. Fields, level 3 enemies, and prefabs
		// whose names start with Gladiator or Tara sit at 0.
		if (gameState.level==3) height = 0.2f;
		
		//Blue bug fix - set planets to 0 because in blue there are not ground 
		//support and they disappear.
		if (tag.Contains("Field")) height = 0;
		
		if (gameState.level==3 && tag.Contains("Enemy")) height = 0;
		if (o.name.StartsWith("Gladiator") || o.name.StartsWith("Tara")) height = 0;
		
		//Instantiate( prefab, position - the position the object is to be created.
		//Default is Vector3(0,0,0), rotation - the rotation of the object to be created.If 
		//a rotation is not specified, the prefabs own rotation will be used.
		GameObject b = (GameObject)Instantiate(o, new Vector3(getXPlaneFromGameX(x), height, getYPlaneFromGameY(y)), Quaternion.Euler(0, 0, 0));
		
		//By default, objects are set active, disable when not wanted.
		b.active = initialActive;
		//Set info for this object.
		b.tag = tag;
		
		//Change the global game map.
		gameMap[x + (y * gameWidth)] = objectType;
		
		// In level 3, friendly objects also call removeSichtschutzAt after being placed.
		if (gameState.level==3 && b.tag.StartsWith("Friend")) removeSichtschutzAt(b);
		return b;
	}
	
	public void debugGamemap()
	{
		// Markers are rebuilt at most every 0.3 seconds. Old markers are destroyed first so they
		// do not pile up.
		updateTimer = updateTimer + Time.deltaTime;
		if (updateTimer>=0.3f)
    {
    updateTimer = 0;
	   GameObject[] othertestlogs = GameObject.FindGameObjectsWithTag("Testlog");
	   foreach (GameObject otherTestLog in othertestlogs) Destroy(otherTestLog);
		
		for (int x=0; x<gameWidth; x++)
      for (int y=0; y<gameHeight; y++)
        if (gameMap[x+y*gameWidth]!=0)
        {
          GameObject t = (GameObject)Instantiate(testlog, new Vector3(getXPlaneFromGameX(x), 0, 
          getYPlaneFromGameY(y)), Quaternion.Euler(0, 0, 0));
          t.tag = "Testlog";
          
          TextMesh tm = t.GetComponentInChildren<TextMesh>();
          tm.text = gameMap[x+y*gameWidth].ToString();
        }
    }
	}
	
	public int getXPosFromPlaneX(float xPos, float yPos)
	{
		// This is the inverse of getXPlaneFromGameX. The +1 nudges the point before the cast
		// truncates, and the cast truncates toward zero. If x and y have the same parity, the cell
		// is valid and is returned directly.
		float newXPos = xPos+1 - fieldFixedXDelta - fieldWidth/2;
		float xIndex = newXPos / (fieldWidth * 0.75f);
		int x = (int)(xIndex + gameX);
		
		float newYPos = yPos+1 - fieldFixedYDelta - fieldHeight/2;
		float yIndex = (newYPos) / (fieldHeight / 2);
		int y = (int)(yIndex + gameY);
				
		if (x % 2==0 && y%2==0)
			return x;
		
		if (x % 2==1 && y%2==1)
			return x;
		
		//gleicher Abstand zu beiden -->1,1 und 2,2 mögliche Ziele.
		float dist;
		int x1 = x-1;
		int y1 = y;
		dist = (new Vector3(xPos,0,yPos) - new Vector3(getXPlaneFromGameX(x1), 0, getYPlaneFromGameY(y1))).sqrMagnitude;

		int x2 = x+1;
		int y2 = y;
		float dist2 = (new Vector3(xPos,0,yPos) - new Vector3(getXPlaneFromGameX(x2), 0, getYPlaneFromGameY(y2))).sqrMagnitude;

		if (dist2<dist)
		{
			x1 = x2; y1 = y2; dist = dist2;
		}
		x2 = x;
		y2 = y-1;
		dist2 = (new Vector3(xPos,0,yPos) - new Vector3(getXPlaneFromGameX(x2), 0, getYPlaneFromGameY(y2))).sqrMagnitude;
		if (dist2<dist)
		{
			x1 = x2; y1 = y2; dist = dist2;
		}

		x2 = x;
		y2 = y+1;
		dist2 = (new Vector3(xPos,0,yPos) - new Vector3(getXPlaneFromGameX(x2), 0, getYPlaneFromGameY(y2))).sqrMagnitude;
		if (dist2<dist)
		{
			x1 = x2; y1 = y2; dist = dist2;
		}
		return x1;
	}
	public int getXPosFromGameObject(GameObject o)
	{
		// A missing object maps to 0 instead of throwing.
		if (o)
			return getXPosFromPlaneX(o.transform.position.x, o.transform.position.z);
		
		return 0;
	}
	
	public int getYPosFromPlaneY(float xPos, float yPos)
	{
		// Same calculation as getXPosFromPlaneX, but it returns y. Both must pick the same cell
		// for a given point, so change them together.
		float newXPos = xPos+1 - fieldFixedXDelta - fieldWidth/2;
		float xIndex = newXPos / (fieldWidth * 0.75f);
		int x = (int)(xIndex + gameX);
		
		float newYPos = yPos+1 - fieldFixedYDelta - fieldHeight/2;
		float yIndex = (newYPos) / (fieldHeight / 2);
		int y = (int)(yIndex + gameY);
		if (x % 2==0 && y%2==0)
			return y;
		
		if (x % 2==1 && y%2==1)
			return y;
		
		//gleicher Abstand zu beiden -->1,1 und 2,2 mögliche Ziele.
		float dist;
		int x1 = x-1;
		int y1 = y;
		dist = (new Vector3(xPos,0,yPos) - new Vector3(getXPlaneFromGameX(x1), 0, getYPlaneFromGameY(y1))).sqrMagnitude;
		int x2 = x+1;
		int y2 = y;
		float dist2 = (new Vector3(xPos,0,yPos) - new Vector3(getXPlaneFromGameX(x2), 0, getYPlaneFromGameY(y2))).sqrMagnitude;
		if (dist2<dist)
		{
			x1 = x2; y1 = y2; dist = dist2;
		}
		x2 = x;
		y2 = y-1;
		dist2 = (new Vector3(xPos,0,yPos) - new Vector3(getXPlaneFromGameX(x2), 0, getYPlaneFromGameY(y2))).sqrMagnitude;
		if (dist2<dist)
		{
			x1 = x2; y1 = y2; dist = dist2;
		}
		x2 = x;
		y2 = y+1;
		dist2 = (new Vector3(xPos,0,yPos) - new Vector3(getXPlaneFromGameX(x2), 0, getYPlaneFromGameY(y2))).sqrMagnitude;
		if (dist2<dist)
		{
			x1 = x2; y1 = y2; dist = dist2;
		}
		return y1;
	}
	public int getYPosFromGameObject(GameObject o)
	{
		if (o)
			return getYPosFromPlaneY(o.transform.position.x, o.transform.position.z);
		
		return 0;
	}
	
	/// <summary>
	/// Depth-first search that fills gameTestMap with the fewest steps found to each cell; -1 means
	/// the cell has not been reached. maxDepth caps the search and shrinks each time the
	/// destination is reached by a shorter path. moveUnit starts it at gameWidth (30), so targets
	/// more than 30 steps away come back as unreachable.
	/// </summary>
	public void findPathRecursive(int startX, int startY, int x, int y, int destX, int destY, int depth)
	{
		if (x==destX && y==destY && depth<maxDepth)
			{
				maxDepth = depth;
			}
		
		//Did find the destination, but the way was longer than a previous try.
		//Abort searching this way.
		if (depth>maxDepth)
			return;
		
		//Adjacent fields.
		//0->top, 1->top right, 2->bottom right, 3->bottom, 4->left, 5->top left.
		if (fieldEmptyForAI(x,y) || (x==startX && y==startY))
			if (gameTestMap[x + y*gameWidth]<0 || gameTestMap[x + y*gameWidth]>depth)
			{
				int distanceToDestination = (destX-x) * (destX-x) + (destY-y)*(destY-y);
				gameTestMap[x + y*gameWidth] = depth;
				
				// Neighbours that move closer to the destination are tried first. Reaching it
				// early lowers maxDepth and prunes the later, longer branches.
				for (int i = 0; i<6; i++)
				{
					int nextDistance = (destX-(x+neighborDeltaX[i])) * (destX-(x+neighborDeltaX[i])) + (destY-(y+neighborDeltaY[i]))*(destY-(y+neighborDeltaY[i]));
					if (nextDistance < distanceToDestination)
						findPathRecursive(startX, startY, x+neighborDeltaX[i], y+neighborDeltaY[i], destX, destY, depth+1);
				}
				
				for (int i = 0; i<6; i++)
				{
					int nextDistance = (destX-(x+neighborDeltaX[i])) * (destX-(x+neighborDeltaX[i])) + (destY-(y+neighborDeltaY[i]))*(destY-(y+neighborDeltaY[i]));
					if (nextDistance >= distanceToDestination)
						findPathRecursive(startX, startY, x+neighborDeltaX[i], y+neighborDeltaY[i], destX, destY, depth+1);
				}
			}
	}
	
	public void moveUnit(GameObject unit, int tx, int ty)
	{
		ShipScript shipScript = unit.GetComponent<ShipScript>();
		//If we move the ship and it is flying, just update the flight way
		//and move on.
		if (shipScript && shipScript.flying)
		{
			shipScript.updateFinal(tx, ty, getXPlaneFromGameX(tx), getYPlaneFromGameY(ty));
			shipScript.wholePath = "";
			return;
		}
		int startX = getXPosFromGameObject(unit);
		int startY = getYPosFromGameObject(unit);
		
		//Check if the start is end is the same.
		int distanceToDestination = (tx-startX) * (tx-startX) + (ty-startY)*(ty-startY);
		int i;

		//Starting field != destination
		if (startX!=tx || startY!=ty)
		{
			//The destination is available for a rest. Find a field
			//that is adjent to the destination, preferable the closest to the starting point.

			while (!fieldEmptyForAI(tx, ty))
			{
				//The closest adjecent field.
        float shortestDist = Mathf.Infinity;
				
				//A smaller adjecent field.
        float shortestDist2 = Mathf.Infinity;
				//adjecent x position and y position
				int adjecentX = -1;
				int adjecentY = -1;
				//closest free x, y
				int closestFreeX = -1;
				int closestFreeY = -1;

        int currentX = tx;
        int currentY = ty;
        float currentDist;

				//Check for all adjecent fields, the smallest distance is the first choice.
        for (i = 0 ; i<6; i++)
				{
					//A adjecent field.
          currentX = tx + neighborDeltaX[i];
          currentY = ty + neighborDeltaY[i];
					
          // distance between current position and the target 
					float unsortedAdjecentDistance = (new Vector2(startX, startY) - new Vector2(currentX,currentY)).magnitude;
        if (unsortedAdjecentDistance<shortestDist2) {
          shortestDist2 = unsortedAdjecentDistance;
          //adjecent x and y
					adjecentX = currentX;
					adjecentY = currentY;
        } 
					//Only allow free fields, or the staring point.
					if (fieldEmptyForAI(currentX, currentY))
					{
						currentDist = (new Vector2(startX, startY) - new Vector2(currentX,currentY)).magnitude;
						if (currentDist<shortestDist)
						{
							shortestDist = currentDist;
							closestFreeX = currentX;
							closestFreeY = currentY;
						}
					}
				}

				//If there is a free adjecent field, set the destination to this field, otherwise set it to
				//the closest adjecent field, period.
				if (closestFreeX>-1)
				{
					tx = closestFreeX;
					ty = closestFreeY;
				}
				else
				{
					tx = adjecentX;
					ty = adjecentY;
					
					//That definitly will never work.
					if (tx==startX && ty==startY) break;
				}
			}
			
			//Reset testmap.
			for (i = 0; i<gameWidth*gameHeight; i++) gameTestMap[i] = -1;
			//We search step again about the next free field next to the given field.
			//The value will be the lenth of the path.
			maxDepth = gameWidth;
			findPathRecursive(startX, startY, startX, startY, tx, ty, 0);

			float destXPos = getXPlaneFromGameX(tx);
			float destYPos = getYPlaneFromGameY(ty);

			//Now we have to find the way backwards, by choosing the adjecent field with the lowest
			//field value in the test map.

			int walkX = tx;
			int walkY = ty;

			string wholePath = "";
			
			while (walkX!=startX || walkY!=startY)
			{
				if (gameTestMap[walkX + walkY*gameWidth]<0)
				{
					//No way found.
					break;
				}
				
				GameObject t = (GameObject)Instantiate(testField, new Vector3(getXPlaneFromGameX(walkX), 0, 
          getYPlaneFromGameY(walkY)), Quaternion.Euler(0, 0, 0));
          		t.tag = "WaypointField";
				// The unit is given a destination only if the first-step cell is free (0) or holds
				// 10. That cell is then marked 2 or 11, and its build plate is removed, so others
				// see it as taken. The method returns here even when no destination was set.
				if (gameTestMap[walkX + walkY*gameWidth]==1)
				{
					if (shipScript)
          if (gameMap[walkX+(walkY*gameWidth)]==0 || gameMap[walkX + walkY * gameWidth]==10)
          {
            if (gameMap[walkX+walkY*gameWidth]==0) gameMap[walkX + walkY*gameWidth] = 2;
            else gameMap[walkX + walkY*gameWidth] = 11;
            removeBuildPlateAtPosition(walkX,walkY);
            shipScript.setDestination(startX, startY, tx, ty, getXPlaneFromGameX(walkX), getYPlaneFromGameY(walkY),
            destXPos, destYPos, this.unitArrived);
            shipScript.wholePath = wholePath;
            if (unit == selectedUnit)
            {
              if (shipScript.flying)
                uilayout.setDocButton(4, "", HUDbtStopFlight, shipScript.flying, shipScript.flying);
              else
                uilayout.setDocButton(4, "", HUDbtRotate, shipScript.rotateable, shipScript.rotateable);
            }
          }

					return;
				}
        
        // The cells are added from the target back toward the start, and the first-step cell is
        // left out. Each entry ends with a comma, as in "5,7,4,6,".
        wholePath = wholePath + walkX + "," + walkY + ",";
				int nextFieldTestValue = gameTestMap[walkX + walkY*gameWidth] - 1;
				
				for (i=0; i<6; i++)
				{
					int nextX = walkX + neighborDeltaX[i];
					int nextY = walkY + neighborDeltaY[i];
					// The bounds check covers only this walk. Cells outside the map are never read
					// here.
					if (nextX>=0 && nextX<gameWidth && nextY>=0 && nextY <gameHeight && gameTestMap[nextX + nextY*gameWidth]==nextFieldTestValue)
					{
						walkX = nextX;
						walkY = nextY;
						break;
					}
				}
				
				// No neighbour holds the next lower value, so the path cannot be traced back.
				if (i>=6)
				{
					break;
				}
			}

			//No path was found, play an error tone and mark start and end.
			messageInterface.addMessage(ts.translate("#destinationunreachable"));
			menuSoundPlayer.PlayOneShot(soundEffektDestinationUnreachable ,PlayerPrefs.GetFloat("soundVolume" ,0.8f));

			float startXPos = getXPlaneFromGameX(startX);
			float startYPos = getYPlaneFromGameY(startY);
			float endXPos = getXPlaneFromGameX(tx);
			float endYPos = getYPlaneFromGameY(ty);
			
			GameObject t2 = (GameObject)Instantiate(testField, new Vector3(startXPos, 0, startYPos), Quaternion.Euler(0, 0, 0));
        t2.tag = "ErrorField";
        
        t2 = (GameObject)Instantiate(testField, new Vector3(endXPos, 0, endYPos), Quaternion.Euler(0, 0, 0));
        t2.tag = "ErrorField";
		}

		// This is also reached when the start and the target are the same cell.
		if (unit == selectedUnit && shipScript)
			uilayout.setDocButton(4, "", HUDbtRotate, shipScript.rotateable, shipScript.rotateable);
	}
}
