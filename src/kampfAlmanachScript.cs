/*
 * Shows an almanac that steps through pageObjects, one page at a time. showPage is the common
 * reset point: it activates the page's model, loads its technical text and dialog, and resets
 * mainObject and the zoom. Update turns touches into per-frame flags and pinch distances.
 * LateUpdate applies pinch zoom, swings mainObject around world Y between fixed limits, and uses
 * animateObject on a timer to cycle the page's sub-objects and shields. OnGUI handles the menu,
 * paging and stepwise zoom through zoomSize. FixedUpdate positions background from the assembler
 * text.
 */
using UnityEngine;

public class kampfAlmanachScript : MonoBehaviour {
	private translateScript ts;
	public Camera MessageCamera;
	public Camera MessageCamera2;
	public GameObject MessageAssembler;
	public GameObject MessageAssemblerRef;
	public GameObject MessageListe;
	public GameObject MessageListeRef;
	
	public MessageScript messageInterface;
	public MessageScript assemblerInterface;
	
	private MainMenuScript mainMenu;
	public Texture menuButton;
	public Texture nextButton;
	public Texture prevButton;

	public Texture zoomInButton;
	public Texture zoomOutButton;

	public GameObject background;

	public GameObject mainObject;
	public Texture rotateButton;
	public Texture moveButton;
	
	public GameObject frameratespecial;
	
	public GameObject[] pageObjects;
	private int page=1;
	
	private bool moveMode;
	
	private int zoomLevel=1;
	/// <summary>
	/// Orthographic sizes indexed by zoomLevel, where 0 is the closest view. At 0 the message
	/// cameras are switched off.
	/// </summary>
	private int[] zoomSize={7,10,15,30};
	private float checkscrolltime = 0f;
	
	private GameState gameState;
	
	private Vector2 touchStartPos;
	private Vector2 touchDeltaPos;
	private Vector2 touchCurrentPos;
	private bool bMove=false;
	private bool bisScroll=false;
	private bool bTap=false;
	
	private float touchDeltaOld=0;
	private float touchDeltaNew=0;
	private bool bZoom=false;
	private bool bSingleTap= true;

	private float rotatespeed=5;
	private float movespeed=0.5f;
	
	private float animatetimer=0f;
	/// <summary>
	/// animateindex selects the part animateObject shows. totalAnimateCount is the number of steps
	/// that animateObject last counted.
	/// </summary>
	private int animateindex=0;
	private int totalAnimateCount=1;
	
	/// <summary>
	/// Degrees per second of the swing; the sign flips at maxY and minY.
	/// </summary>
	private float rotateDeltaY=10;
	private float maxY=60;
	private float minY=-60;
	
	private float framerateupdatetimer=0f;
	
	private float currentZoomLevel=0;
	
	public GUISkin menuSkin;
	
	virtual public void FixedUpdate() {
		checkscrolltime+=Time.deltaTime;
		
		checkscrolltime=0;
		// Moves background to -18 - (i/total)*35, where i is the first non-empty line. With 10
		// lines and the first text at index 4, that gives -32. If every line is empty, background
		// does not move.
		float totalline=assemblerInterface.messageLines.Length;
		for(int i=0;i<totalline;i++) {
			TextMesh tm=assemblerInterface.messageLines[i].GetComponent<TextMesh>();
			if(tm.text!="") {
				float percentline=i/totalline;
				float backgroundoffset=percentline*35;
				float y=-18-backgroundoffset;
				Vector3 pos=background.transform.localPosition;
				pos.y = y;
			    background.transform.localPosition=pos;
				break;
			}
			
		}
	}
	
	virtual public void Update() {
		float maxTouchDelta = 20;
		// A single finger moving more than 20 pixels from touchStartPos counts as a scroll and
		// rebases the start, so later deltas are measured per step. A touch that ends without
		// scrolling counts as a tap.
		if(Input.touchCount==1) {
			Touch touch = Input.GetTouch(0);
			if(touch.phase==TouchPhase.Began) {
				bMove = false;
				bisScroll = false;
				bTap = false;
				bSingleTap = true;
				touchDeltaOld = 0;
				touchDeltaNew = 0;
				touchStartPos = touch.position;
				touchDeltaPos = new Vector2(0,0);
			} else if(touch.phase==TouchPhase.Moved) {
				touchCurrentPos = touch.position;
				touchDeltaPos.x = touchCurrentPos.x - touchStartPos.x;
				touchDeltaPos.y = touchCurrentPos.y - touchStartPos.y;
				if(touchDeltaPos.magnitude>maxTouchDelta) {
					bMove = true;
					bisScroll = true;
					touchStartPos = touchCurrentPos;
				}
			} else if(touch.phase==TouchPhase.Ended) {
				if(!bisScroll) {
					bTap=true;
					bMove=false;
					touchStartPos = touch.position;
				} else {
					touchCurrentPos = touch.position;
					touchDeltaPos.x = touchCurrentPos.x - touchStartPos.x;
					touchDeltaPos.y = touchCurrentPos.y - touchStartPos.y;
					bMove = true;
				}
			}
		} else if(Input.touchCount==2) {
			bSingleTap=false;
			Vector2 touch1;
			Vector2 touch2;
			
			Touch touch = Input.GetTouch(0);
			touch1 = touch.position;
			if(touch.phase==TouchPhase.Began) {
				touchDeltaOld = 0;
				touchDeltaNew = 0;
				bZoom=false;
			}

			touch = Input.GetTouch(1);
			touch2 = touch.position;
			if(touch.phase==TouchPhase.Began) {
				touchDeltaOld = 0;
				touchDeltaNew = 0;
				bZoom=false;
			} else {
				touchDeltaOld = touchDeltaNew;
				touchDeltaNew = (touch2-touch1).sqrMagnitude;
				if(touchDeltaOld!=0) bZoom=true;
			}
		}
	}
	
	/// <summary>
	/// Pages with children sub0..sub3 get one step per sub plus one extra step for each sub that
	/// has a shield; the count stops at the first missing subN. With sub0 shielded and sub1 plain,
	/// the steps are: 0 shows sub0 with its shield, 1 shows sub0 without it, 2 shows sub1. Pages
	/// without subs only toggle their shield, which is on at index 1 and off at 0, and index 2
	/// wraps to 0.
	/// </summary>
	virtual public void animateObject() {
		Transform subObject=pageObjects[page-1].transform.Find("sub0");
		Transform shieldObject=null;
		if(subObject) {
			int subIndex=0;
			int tempIndex = 0;
			// The whole page is deactivated first, so only the chosen sub is activated again.
			pageObjects[page-1].SetActiveRecursively(false);
			for(subIndex=0;subIndex<4;subIndex++) {
				subObject = pageObjects[page-1].transform.Find("sub"+subIndex);
				if(!subObject) break;
				tempIndex++;
				shieldObject=subObject.Find("shield");
				if(shieldObject) tempIndex++;
			}
			totalAnimateCount = tempIndex;
			if(animateindex>=tempIndex) animateindex=0;
			tempIndex = animateindex;
			for(subIndex=0;subIndex<4;subIndex++) {
				subObject = pageObjects[page-1].transform.Find("sub"+subIndex);
				if(!subObject) break;
				shieldObject=subObject.Find("shield");
				if(tempIndex==0) {
					subObject.gameObject.SetActiveRecursively(true);
					return;
				}
				if(shieldObject) {
					tempIndex--;
					if(tempIndex==0) {
						subObject.gameObject.SetActiveRecursively(true);
						shieldObject.gameObject.SetActiveRecursively(false);
						return;
					}
				}
				tempIndex--;
			}
		} else {
			shieldObject=pageObjects[page-1].transform.Find("shield");
			if(!shieldObject) pageObjects[page-1].SetActiveRecursively(true);
			else {
				pageObjects[page-1].SetActiveRecursively(true);
				if(animateindex>1) animateindex=0;
				shieldObject.gameObject.SetActiveRecursively(animateindex==1);
			}
		}
		
	}
	
	virtual public void LateUpdate() {
		if(bZoom) {
			if(touchDeltaOld<touchDeltaNew) {
				// Spreading the fingers shrinks the size by ln(size)*deltaTime*20, clamped to
				// 7..30. At size 10 and 0.02 s the step is about 0.92. adjustCameraZoom then syncs
				// zoomLevel.
				currentZoomLevel=currentZoomLevel-Mathf.Log(currentZoomLevel)*Time.deltaTime*20;
				if(currentZoomLevel<7) currentZoomLevel = 7;
			} else {
				currentZoomLevel=currentZoomLevel+Mathf.Log(currentZoomLevel)*Time.deltaTime*20;
				if(currentZoomLevel>30) currentZoomLevel = 30;
			}
			Camera.mainCamera.orthographicSize = currentZoomLevel;
			adjustCameraZoom();
			bZoom=false;
		}
		// Touch flags last only from Update to the LateUpdate of the same frame.
		bMove = false;
		bTap = false;
		bool maxreached=false;
		mainObject.transform.Rotate(Vector3.up*Time.deltaTime*rotateDeltaY, Space.World);
		// eulerAngles.y reads 0..360, so swinging right reverses between maxY and 180, and
		// swinging left reverses between 180 and 300. The check runs after the rotation, so the
		// swing can pass a limit by one frame's step.
		if(rotateDeltaY>0) {
		 	if(mainObject.transform.eulerAngles.y<180 && mainObject.transform.eulerAngles.y>maxY) maxreached=true;
		} 
		if(rotateDeltaY<0) {
		 	if(mainObject.transform.eulerAngles.y>180 && mainObject.transform.eulerAngles.y<360+minY) maxreached=true;
		} 
		if(maxreached) rotateDeltaY*=-1;
				
		animatetimer+=Time.deltaTime;
		
		
		// A step lasts 30/(totalAnimateCount+1) seconds; for example, 3 steps give 7.5 s. Pages
		// without subs leave totalAnimateCount at its earlier value.
		if(animatetimer>30f/(totalAnimateCount+1)) {
			animatetimer=0;
			animateindex++;
			animateObject();
		}
		
		if(page==23) {
			for(int i=0;i<2000;i++) {
				GameObject[] enemies=GameObject.FindGameObjectsWithTag("Enemy");
				for(int j=0;j<enemies.Length;j++) {
					int randomValue=Random.Range(0,100);
					float sqrMag=(new Vector3(3,4,5)-new Vector3(6,7,8)).sqrMagnitude;

				}
			}
			// Once a second, appends the page's text, the current minimum framerate from GameState
			// truncated to an integer, and a trailing text.
			framerateupdatetimer+=Time.deltaTime;
			if(framerateupdatetimer>1) {
				framerateupdatetimer=0;
				messageInterface.addMessage(ts.translate("#almanachmessage"+page+".10")+UnityScript.Lang.UnityBuiltins.parseInt(gameState.currentMinFramerate)+"\n"+ts.translate("#almanachmessageframerate"));
			}
		}
	}
	
	virtual public void adjustCameraZoom() {
		// Maps a continuous pinch size back to the nearest lower zoomSize step, so the buttons
		// stay consistent; above the closest step the message cameras are on again.
		if(currentZoomLevel<10) zoomLevel=0; //7
		else if(currentZoomLevel<15) zoomLevel=1; //10
		else if(currentZoomLevel<30) zoomLevel=2; //15
		else zoomLevel=3; //30
		if(zoomLevel>0) {
			MessageCamera.enabled=true;
			MessageCamera2.enabled=true;
		}
	}
	
	/// <summary>
	/// Nudges o by 0.1 world units per axis until oRef's screen point under MessageCamera is within
	/// 1 pixel of the target. It stops after about 100 passes. This converges only if moving o also
	/// moves oRef.
	/// </summary>
	virtual public void positionToScreen(GameObject o,GameObject oRef,float targetX,float targetY) {
		Vector2 p = MessageCamera.WorldToScreenPoint(oRef.transform.position);
		Vector2 t = new Vector2(targetX, targetY);
		int i=0;
		while(Vector2.Distance(p,t)>1) {
			float newpos;
			Vector3 newposAssembler;
			if(p.x<t.x) {
				newpos = o.transform.position.x + 0.1f;
				newposAssembler=o.transform.position;
				newposAssembler.x=newpos;
				o.transform.position = newposAssembler;
			}
			if(p.x>t.x) {
				newpos = o.transform.position.x - 0.1f;
				newposAssembler=o.transform.position;
				newposAssembler.x=newpos;
				o.transform.position = newposAssembler;
			}
			if(p.y<t.y) {
				newpos = o.transform.position.y + 0.1f;
				newposAssembler=o.transform.position;
				newposAssembler.y=newpos;
				o.transform.position = newposAssembler;
			}
			if(p.y>t.y) {
				newpos = o.transform.position.y - 0.1f;
				newposAssembler=o.transform.position;
				newposAssembler.y=newpos;
				o.transform.position = newposAssembler;
			}
			p = MessageCamera.WorldToScreenPoint(oRef.transform.position);
			i++;
			if(i>100) return;
		}
	}
	
	/// <summary>
	/// Deactivates every page before showing the current one. The animation restarts at index 0,
	/// frameratespecial is shown only on page 23, and the zoom returns to step 1 (size 10) with the
	/// message cameras on.
	/// </summary>
	virtual public void showPage() {
		for(int a=0;a<pageObjects.Length;a++) {
			pageObjects[a].SetActiveRecursively(false);
		}
		resetObject();
		messageInterface.clearMessages();
		assemblerInterface.clearMessages();
		assemblerInterface.addMessage(ts.translate("#almanachtechnical"+page));
		messageInterface.setDialog("#almanachmessage"+page+".",0,0);
		animateindex=0;
		animatetimer=0;
		animateObject();
		
		// Page numbers are 1-based, so page 23 is pageObjects[22].
		if(page==23) frameratespecial.SetActiveRecursively(true);
		else frameratespecial.SetActiveRecursively(false);
		zoomLevel=1;
		Camera.mainCamera.orthographicSize=zoomSize[zoomLevel];
		currentZoomLevel=zoomSize[zoomLevel];
		MessageCamera.enabled=true;
		MessageCamera2.enabled=true;
	}
	
	/// <summary>
	/// GameState and MainMenuScript must be on the main camera. Page 1 corresponds to
	/// pageObjects[0].
	/// </summary>
	virtual public void Awake() {
		gameState=Camera.mainCamera.GetComponent<GameState>();
		mainMenu=Camera.mainCamera.GetComponent<MainMenuScript>();
		ts=gameObject.GetComponent<translateScript>();
		Time.timeScale=1;
		
		page=1;
		showPage();
	}

	virtual public void resetObject() {
		Camera.mainCamera.orthographicSize=10;
		mainObject.transform.position = new Vector3(0,2,50);
		// Clears rigidbody motion and zeroes both the transform and rigidbody rotation, so the
		// swing starts from 0.
		mainObject.rigidbody.velocity=new Vector3(0,0,0);
		mainObject.rigidbody.angularVelocity=new Vector3(0,0,0);
		
		Vector3 newposRot=new Vector3(0,0,0);
		Quaternion newrot=mainObject.transform.rotation;
		newrot.eulerAngles=newposRot;
		mainObject.transform.rotation = newrot;
		mainObject.rigidbody.rotation = Quaternion.identity;
		nottouched=true;
	}
	
	private bool levelLoading;
	private bool nottouched=true;

	virtual public void OnGUI() {
		if(mainMenu.mainMenuActive()) return;

		GUI.skin=menuSkin;

		// camScale is the smaller of the two ratios to a 1024x768 layout.
		float camScale = Screen.width/1024.0F;
		float scale = Screen.height/768.0F;
		if(scale<camScale) camScale=scale;
		
		if(levelLoading) GUI.Label(new Rect(Screen.width-200,Screen.height-30,200,30),ts.translate("#loading"));
		else {
			GUI.skin.button.normal.background=null;
			if(GUI.Button(new Rect(Screen.width-menuButton.width*camScale,0,menuButton.width*camScale,menuButton.height*camScale),"")) {
				mainMenu.playClick();
				mainMenu.showMenuNow();
			}
			GUI.DrawTexture(new Rect(Screen.width-menuButton.width*camScale,0,menuButton.width*camScale,menuButton.height*camScale),menuButton,ScaleMode.StretchToFill,true,0);

			if(GUI.Button(new Rect(Screen.width-nextButton.width*camScale*0.8f,Screen.height-nextButton.height*camScale,nextButton.width*camScale,nextButton.height*camScale),"")) {
				mainMenu.playClick();
				page++;
				// Paging wraps between 1 and Length-1, so the last entry of pageObjects is never shown.
				if(page>pageObjects.Length-1) page=1;
				showPage();
				
			}
			GUI.DrawTexture(new Rect(Screen.width-nextButton.width*camScale*0.8f,Screen.height-nextButton.height*camScale,nextButton.width*camScale,nextButton.height*camScale),nextButton,ScaleMode.StretchToFill,true,0);

			if(GUI.Button(new Rect(0-prevButton.width*camScale*0.2f,Screen.height-prevButton.height*camScale,prevButton.width*camScale,prevButton.height*camScale),"")) {
				mainMenu.playClick();
				page--;
				// Going back from page 1 wraps to Length-1.
				if(page<1) page=pageObjects.Length-1;
				showPage();
				
			}
			GUI.DrawTexture(new Rect(0-prevButton.width*camScale*0.2f,Screen.height-prevButton.height*camScale,prevButton.width*camScale,prevButton.height*camScale),prevButton,ScaleMode.StretchToFill,true,0);

			// The zoom-in button is hidden at the closest step. Reaching that step switches the
			// message cameras off.
			if(zoomLevel>0) {
				if(GUI.Button(new Rect(0,Screen.height/2-zoomInButton.height*camScale,zoomInButton.width*camScale,zoomInButton.height*camScale),"")) {
					mainMenu.playClick();
					zoomLevel--;
					Camera.mainCamera.orthographicSize=zoomSize[zoomLevel];
					currentZoomLevel=zoomSize[zoomLevel];
					if(zoomLevel==0) {
						MessageCamera.enabled=false;
						MessageCamera2.enabled=false;
					}
				}
				GUI.DrawTexture(new Rect(0,Screen.height/2-zoomInButton.height*camScale,zoomInButton.width*camScale,zoomInButton.height*camScale),zoomInButton,ScaleMode.StretchToFill,true,0);
			}
			if(zoomLevel<zoomSize.Length-1) {
				if(GUI.Button(new Rect(0,Screen.height/2,zoomOutButton.width*camScale,zoomOutButton.height*camScale),"")) {
					mainMenu.playClick();
					zoomLevel++;
					Camera.mainCamera.orthographicSize=zoomSize[zoomLevel];
					currentZoomLevel=zoomSize[zoomLevel];
					if(zoomLevel>0) {
						MessageCamera.enabled=true;
						MessageCamera2.enabled=true;
					}
				}
				GUI.DrawTexture(new Rect(0,Screen.height/2,zoomOutButton.width*camScale,zoomOutButton.height*camScale),zoomOutButton,ScaleMode.StretchToFill,true,0);
			}
		}
	}
}
