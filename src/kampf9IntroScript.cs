/*
 * Plays a scripted intro flight and then loads the "kampf9" level. Awake records the starting
 * distance to zielPlanet, starts the intro dialog and fires the engines. In phase 0, Update flies
 * this object toward zielPlanet, makes one turn at half that distance, and switches to phase 1
 * within 60 units. Phase 1 swaps to zielCamera and flies goodHope from phase1source toward
 * phase1target, revealing fantan and then topsider. The level loads once the dialog finishes or
 * when the skip button in OnGUI is pressed, and levelLoading guards both paths.
 */
using UnityEngine;

public class kampf9IntroScript : MonoBehaviour {
	private translateScript ts;
	public GameObject zielPlanet;
	public GameObject goodHope;
	public GameObject zielCamera;
	public GameObject miniSonne;
	private MainMenuScript mainMenu;
	public Texture menuButton;

	public GameObject phase1target;
	public GameObject phase1source;

	public GameObject wisch;
	public GameObject fantan;
	public GameObject topsider;
	/// <summary>
	/// v starts at 0 and grows by acceleration per second while below maxV. Phase 1 resets it to 2,
	/// and from then on it stays fixed.
	/// </summary>
	private float acceleration = 2, v, maxV = 15;
	private float initialDifference;
	private int phase;
	/// <summary>
	/// Engine objects that StartThrust and StopThrust switch together.
	/// </summary>
	public GameObject[] triebwerke;
	
	public MessageScript messageInterface;
	
	public GUISkin menuSkin;
	private bool levelLoading;
	public Texture levelNext;
	
	virtual public void resetGoodHope() {
		// Clears leftover physics motion so goodHope stays where the script places it.
		goodHope.rigidbody.velocity = new Vector3(0,0,0);
		goodHope.rigidbody.angularVelocity = new Vector3(0,0,0);
	}

	virtual public void StopThrust() {
		int u;
		// Only entries whose state differs are switched.
		for(u=0;u<triebwerke.Length;u++)
		if(triebwerke[u].active) triebwerke[u].SetActiveRecursively(false);
	}

	virtual public void StartThrust() {
		int u;
		for(u=0;u<triebwerke.Length;u++)
		if(!triebwerke[u].active) triebwerke[u].SetActiveRecursively(true);
	}
	
	virtual public void Update () {
		// While the main menu is open, the whole sequence pauses, including the level-load check.
		if(mainMenu.mainMenuActive()) return;
		
		Vector3 p;
		Quaternion d;
		Vector3 norm;
		
		if(phase==0) {
			p = zielPlanet.transform.position - transform.position;
			if(v<maxV) v+=acceleration*Time.deltaTime;
			// The y<180 test makes this turn fire only once, because after it y is 180. For
			// example, with a start distance of 300 it fires when less than 150 remains.
			if(p.magnitude<initialDifference/2 && transform.localRotation.eulerAngles.y<180) {
			
				float y;
				Vector3 ey;
				y=180;
				d=transform.localRotation;
				ey = d.eulerAngles;
				ey.y = y;
				d.eulerAngles=ey;
				transform.localRotation=d;
				
				float z;
				Vector3 ez;
				z=240;
				d=transform.localRotation;
				ez = d.eulerAngles;
				ez.z = z;
				d.eulerAngles=ez;
				transform.localRotation=d;
				
				wisch.SetActiveRecursively(true);
				resetGoodHope();
				StopThrust();
			}
			norm = p;
			norm.Normalize();
			// Each frame moves v*deltaTime toward the target; at v=15 and 0.02 s that is 0.3
			// units.
			transform.position = transform.position + norm*v*Time.deltaTime;
			
			// The return skips the dialog check for this one frame.
			if(p.magnitude<=60) {
				phase=1;
				StartThrust();
				goodHope.constantForce.enabled=false;
				resetGoodHope();
				// camera trennung
				Camera.mainCamera.enabled=false;
				zielCamera.SetActiveRecursively(true);
				fantan.SetActiveRecursively(false);
				topsider.SetActiveRecursively(false);
				
				goodHope.transform.position = phase1source.transform.position;
				Vector3 rot = new Vector3(330,0,30);
				d=goodHope.transform.localRotation;
				d.eulerAngles=rot;
				goodHope.transform.localRotation=d;
				goodHope.transform.localScale = new Vector3(2,2,2);
				v=2;
				miniSonne.active=false;
				return;
			}
		} else if(phase==1) {
			p = phase1target.transform.position - goodHope.transform.position;
			norm = p;
			norm.Normalize();
			goodHope.transform.position = goodHope.transform.position + norm*v*Time.deltaTime;
			// Within 30 units fantan appears. Within 10, topsider appears and phase 2 begins; no
			// branch moves goodHope in phase 2.
			if(p.magnitude<30) {
				if(!fantan.active) fantan.SetActiveRecursively(true);
				StopThrust();
			}
			if(p.magnitude<10) {
				if(!topsider.active) topsider.SetActiveRecursively(true);
				phase=2;
				StopThrust();
			}
		}
		
		// levelLoading ensures LoadLevel is requested once even if Update runs again before the
		// scene changes.
		if(messageInterface.dialogDone() && !levelLoading) {
			levelLoading=true;
			Application.LoadLevel("kampf9");
		}
	}
	
	virtual public void Awake() {
		mainMenu=Camera.mainCamera.GetComponent<MainMenuScript>();
		ts=gameObject.GetComponent<translateScript>();
		Time.timeScale=1;
		initialDifference = (zielPlanet.transform.position - transform.position).magnitude;
		messageInterface.setDialog("#introtextl",0,0);
		StartThrust();
	}
	
	virtual public void OnGUI() {
		if(mainMenu.mainMenuActive()) return;
		GUI.skin=menuSkin;
		// Uses the smaller of the width and height ratios to a 1024x768 layout, so buttons keep
		// their aspect; 2048x768 gives 1.
		float camScale = Screen.width/1024.0F;
		float scale = Screen.height/768.0F;
		if(scale<camScale) camScale=scale;
		
		if(levelLoading) GUI.Label(new Rect(Screen.width-200*camScale,Screen.height-30*camScale,200,30),ts.translate("#loading"));
		else {
			GUI.skin.button.normal.background=null;
			if(GUI.Button(new Rect(Screen.width-levelNext.width*camScale,Screen.height-levelNext.height*camScale,levelNext.width*camScale,levelNext.height*camScale),"")) {
				levelLoading=true;
				Application.LoadLevel("kampf9");
				mainMenu.playClick();
			}
			GUI.DrawTexture(new Rect(Screen.width-levelNext.width*camScale,Screen.height-levelNext.height*camScale,levelNext.width*camScale,levelNext.height*camScale),levelNext,ScaleMode.StretchToFill,true,0);
			if(GUI.Button(new Rect(Screen.width-menuButton.width*camScale,0,menuButton.width*camScale,menuButton.height*camScale),"")) {
				mainMenu.playClick();
				mainMenu.showMenuNow();
			}
			GUI.DrawTexture(new Rect(Screen.width-menuButton.width*camScale,0,menuButton.width*camScale,menuButton.height*camScale),menuButton,ScaleMode.StretchToFill,true,0);
		}
	}
}
