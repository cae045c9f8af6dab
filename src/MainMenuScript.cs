/*
 * Drives a slide-in pause menu drawn with Unity's immediate-mode GUI: OnGUI picks the main menu,
 * options, about panel, win screen or help pages from a set of boolean flags, and mainMenuActive
 * gates both drawing and FixedUpdate. Most menu buttons do not switch screens directly; they store
 * the target method in exitGUIFunction and set exitGUI, FixedUpdate slides guiOffestX off to the
 * right, and only then invokes that method, after which initGUI makes the next screen slide back
 * in. Options sliders write volume and gamma to PlayerPrefs and reapply them to every AudioSource
 * and to the ambient light. Awake fetches the collaborating components from the main camera, and
 * OnGUI uses them on every call.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MainMenuScript : MonoBehaviour {
	
	public GUISkin menuSkin;
	public AudioClip soundEffektMenuClick;


	private bool showMenu=false;
	private bool showOptions=false;
	private bool showHelp=false;
	public AudioSource menuSoundPlayer;
	public AudioClip winMusic;
 	public Texture emptyButton;
	public string backButtonText;
	public Texture backgroundImage;
	public bool beendenButton=true;
	private StatistikScript statistik;
	private GameState gameState;
	private translateScript ts;
	private FontManagerScript fs;
	private bool showWin=false;
	private bool callbackSet=false;
	private System.Action resumeCallback;
	/// <summary>
	/// Horizontal pixel offset of the whole menu, applied through GUI.matrix in OnGUI; 0 means in
	/// place, and larger values push the panel right, off screen.
	/// </summary>
	private float guiOffestX=1024;
	private bool initGUI=true;
	private bool exitGUI=false;
	private System.Action exitGUIFunction;
	private bool levelLoading=false;
	/// <summary>
	/// Current help page, kept in 1..maxPage by wrap-around in OnHelpGUI.
	/// </summary>
	private int page=1;
	private int maxPage=13;
	private Texture menuButton;
	private Texture nextButton;
	private Texture prevButton;
	
	public Texture winScreen;
	private int bbutton;
	private bool showAbout;



	/// <summary>
	/// Opens the menu with the panel placed a full screen width to the right, so FixedUpdate slides
	/// it in from the edge.
	/// </summary>
	public virtual void showMenuNow() {
		showMenu=true;
		guiOffestX=Screen.width;
		initGUI=true;
		if (winScreen && gameState.winning) {
			if (!showWin && winMusic) {
				// Only the first looping source found gets the win music; the showWin check above
				// keeps repeated calls from restarting it.
				AudioSource[] sources=(new ArrayList(FindObjectsOfType(typeof(AudioSource)))).ToArray(typeof(AudioSource)) as AudioSource[];
				for (int i=0; i<sources.Length; i++) {
					if (sources[i].loop) {
						sources[i].clip=winMusic;
						sources[i].Play();
						break;
					}
				}
			}
			showWin=true;
		}
	}

	/// <summary>
	/// Reapplies stored volumes to every AudioSource in the scene: looping sources take the music
	/// volume, and the rest take the sound volume. Sources with priority below 128 get 0.2 added,
	/// so the default 0.8 becomes 1.0.
	/// </summary>
	public virtual void setVolume() {
		AudioSource[] sources=(new ArrayList(FindObjectsOfType(typeof(AudioSource)))).ToArray(typeof( AudioSource)) as AudioSource[];
		for (int i=0; i<sources.Length; i++) {
			if (sources[i].loop) {
				sources[i].volume=PlayerPrefs.GetFloat("musicVolume",0.4f);
			} else if (sources[i].priority<128) {
				sources[i].volume=PlayerPrefs.GetFloat("soundVolume",0.8f)+0.2f;
			} else {
				sources[i].volume=PlayerPrefs.GetFloat("soundVolume",0.8f);
			}

			//is Menu click sound?
			if (!sources[i].playOnAwake && !sources[i].loop && !menuSoundPlayer) {
				// Only the first non-looping source that does not play on awake is taken, and only
				// while no player is assigned, so an Inspector assignment is kept.
				menuSoundPlayer=sources[i];
			}			
		}
	}

	/// <summary>
	/// Maps the stored 0..1 gamma onto a grey ambient light between 0.2 and 1.0; the default 0.5
	/// gives 0.2+0.8*0.5 = 0.6.
	/// </summary>
	public virtual void setGamma() {
		float gamma=PlayerPrefs.GetFloat("gammaAdjust",0.5f);
		float ambient=0.2f+0.8f*gamma;
		RenderSettings.ambientLight=new Color(ambient, ambient, ambient, 1);
	}



	/// <summary>
	/// Awake resolves the collaborators before setVolume and the translated back caption, which use
	/// them. Any Inspector value of backButtonText is replaced with the translated "#back" caption.
	/// </summary>
	public virtual void Awake() {
		gameState=Camera.mainCamera.GetComponent(typeof(GameState)) as GameState;
		statistik=Camera.mainCamera.GetComponent(typeof(StatistikScript)) as StatistikScript;
		ts=Camera.mainCamera.GetComponent(typeof(translateScript)) as translateScript;
		fs=Camera.mainCamera.GetComponent(typeof(FontManagerScript)) as FontManagerScript;
		setVolume();
		backButtonText=ts.translate("#back");
		guiOffestX=Screen.width;
		menuButton=getTexture(100);
		nextButton=getTexture(102);
		prevButton=getTexture(101);
		PlayerPrefs.SetInt("autoDeselect", 1);
		setGamma();
	}

	public virtual bool mainMenuActive() {
		return showMenu || showOptions || showHelp;
	}

	public virtual void playClick() {
		// Plays the click only if setVolume found or was given a player; the one-shot is scaled by
		// the stored sound volume.
		if (menuSoundPlayer)
			menuSoundPlayer.PlayOneShot(soundEffektMenuClick,PlayerPrefs.GetFloat("soundVolume",0.8f));
	}

	public virtual void setCallback(System.Action cb) {
		resumeCallback=cb;
		callbackSet=true;
	}

	/// <summary>
	/// The resume callback runs only after setCallback has been called at least once.
	/// </summary>
	public virtual void quitMenu() {
		showMenu=false;
		if (callbackSet)
			resumeCallback.Invoke();
	}

	public virtual void showOptionsF() {
		showMenu=false;
		showOptions=true;
	}

	public virtual void showMenuF() {
		showMenu=true;
		showOptions=false;
		showHelp=false;
	}


	/// <summary>
	/// Showing the score makes OnGUI and FixedUpdate return early. showMenu stays true, so the menu
	/// slides back in once the scoreboard is closed.
	/// </summary>
	public virtual void showPointsF() {
		statistik.level1index=PlayerPrefs.GetInt("currentlevel",1);
		statistik.loadList();
		statistik.showScore=true;
	}


	public virtual void showHelpF() {
		showHelp=true;
	}



	/// <summary>
	/// Runs the slide animation at the fixed step, where Time.deltaTime equals the fixed delta. The
	/// speed is 1500 px/s times scale: at 1280x720, scale is min(1.25, 0.9375) = 0.9375, about 1406
	/// px/s, or roughly 28 px per 0.02 s step.
	/// </summary>
	public virtual void FixedUpdate() {

		if (!(mainMenuActive())) {
			return;
		}

		if (statistik.showScore) {
			return;
		}
		
		float scale1=Screen.width/1024.0f;
		float scale2=Screen.height/768.0f;
		float scale=scale1<scale2 ? scale1 : scale2;
		
		float border=10*scale;
		float width=emptyButton.width*scale*0.8f;
		float height=emptyButton.height*scale*0.8f;
		int numbuttons=5;
		
		float menuHeight=numbuttons*height+(numbuttons+1)*border;
		float menuWidth=width+2*border;
		float leftMenu=(Screen.width-menuWidth)/2;
		float topMenu=(Screen.height-menuHeight)/2;

		// Slide-in: the offset decreases until it reaches 0, then it is clamped and initGUI is
		// cleared so the panel stops moving.
		if (initGUI && !exitGUI && guiOffestX>0) {
			guiOffestX-=1500*Time.deltaTime*scale;
			if (guiOffestX<=0) {
				guiOffestX=0;
				initGUI=false;
			}
		}

		
		if (exitGUI) {
			guiOffestX+=1500*Time.deltaTime*scale;
			// The exit finishes once the panel's left edge passes the right screen edge. The
			// deferred action then runs, and initGUI is re-armed so the next screen slides in from
			// this offset.
			if (guiOffestX>=Screen.width-leftMenu) {
				initGUI=true;
				exitGUI=false;
				exitGUIFunction.Invoke();
			}
			
		}
	}

	/// <summary>
	/// Looks up a GameObject tagged HelpTexture named "h" plus the index (for example 100 gives
	/// "h100") and returns its GUITexture's texture. If no name matches, it falls back to the first
	/// tagged object, and it returns null only when nothing carries the tag.
	/// </summary>
	public virtual Texture getTexture(int index) {
		GUITexture guiTexture=null;
		int i;
		GameObject[] helpTextures=GameObject.FindGameObjectsWithTag("HelpTexture");
		for (i=0; i<helpTextures.Length; i++) {
			if (helpTextures[i].name.Equals("h"+index)) {
				guiTexture=helpTextures[i].GetComponent(typeof( GUITexture)) as GUITexture;
				return guiTexture.texture;
			}
		}

		if (helpTextures.Length>0) {
			guiTexture=helpTextures[0].GetComponent(typeof(GUITexture)) as GUITexture;
			return guiTexture.texture;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Draws one help page: a title, an optional intro paragraph, and then rows of icon and text
	/// that fill the screen height. Paging buttons wrap between 1 and maxPage.
	/// </summary>
	public virtual void OnHelpGUI() {

		GUI.skin=menuSkin;
		float scale1=Screen.width/1024.0f;
		float scale2=Screen.height/768.0f;
		float scale=scale1<scale2 ? scale1 : scale2;
		float buttonSize=menuButton.height*scale;
		float arrowsize=nextButton.width*scale;
		float space=25*scale;
		// Row count is the screen height divided by row pitch, truncated. For example, 768 px with
		// a 100 px button and 25 px space gives 6, so rows 1..5 are drawn when start is 1.
		int rows=(int)(Screen.height/(buttonSize+space));
		float iconsize=70*scale;
		if (iconsize>buttonSize)
			iconsize=buttonSize;
		float textwidth=Screen.width-space-arrowsize*2-iconsize;
		GUI.skin.label.font=fs.getFontsLabelBig();
		GUI.skin.label.alignment=TextAnchor.UpperCenter;
		GUI.skin.button.normal.background=null;

		string title=ts.translate("#helppage"+page+".t");
		int i=0;

		GUI.DrawTexture(new Rect(arrowsize-space,-1*(buttonSize+space/3*2)/2,iconsize+2*space +textwidth,buttonSize+space/3*2),backgroundImage,ScaleMode.StretchToFill,true);
		GUI.Label(new Rect(0,0,Screen.width,buttonSize),title);
		
		GUI.skin.label.font=fs.getFontsLabelSmall();

		int start=1;

		// Pages other than 7 and 8 use row 1 for the ".0" intro text, so their rows start at key
		// ".1". Pages 7 and 8 start rows at row 1 with key ".0".
		if (page<7 || page>8) {
			i=1;
			start=2;
			GUI.skin.label.alignment=TextAnchor.UpperLeft;
			GUI.DrawTexture(new Rect(arrowsize-space,buttonSize-space*2,iconsize+2*space +textwidth,buttonSize+space/2*5),backgroundImage,ScaleMode.StretchToFill,true);
			GUI.Label(new Rect(arrowsize,buttonSize-space,textwidth+space+iconsize,buttonSize+2*space),ts.translate("#helppage"+page+".0"));
		
		}		
		// First icon index for the page: pages 1 to 6 take three per page (page 3 starts at 6),
		// pages 7 to 10 have fixed starts, and each drawn row advances the index by one.
		int helptexture=(page-1)*3;
		if (page==7)
			helptexture=18;
		if (page==8)
			helptexture=22;
		if (page==9)
			helptexture=26;
		if (page==10)
			helptexture=29;

		GUI.skin.label.alignment=TextAnchor.MiddleLeft;
		
		for (i=start; i<rows; i++) {
			GUI.DrawTexture(new Rect(arrowsize-space,i*buttonSize+(i-1)*space-space/3,iconsize+2*space +textwidth,buttonSize+space/3*2),backgroundImage,ScaleMode.StretchToFill,true);
			
			// Pages above 10 show text only, which is widened to use the icon column.
			if (page>10) {
				GUI.Label(new Rect(arrowsize+space,i*buttonSize+(i-1)*space,textwidth+iconsize,buttonSize),ts.translate("#helppage"+page+"."+(i-1)));
			} else {
				GUI.DrawTexture(new Rect(arrowsize,i*buttonSize+(i-1)*space+(buttonSize-iconsize)/2,iconsize,iconsize), getTexture(helptexture), ScaleMode.ScaleToFit, true);
				GUI.Label(new Rect(arrowsize+space+iconsize,i*buttonSize+(i-1)*space,textwidth,buttonSize),ts.translate("#helppage"+page+"."+(i-1)));
				helptexture++;
			}
		}
		
	

		// Each image button is an invisible GUI.Button (background cleared above) with its texture
		// drawn over the same rect. Closing help skips the slide animation and returns to whatever
		// other flag is still set.
		if (GUI.Button(new Rect(Screen.width-menuButton.width*scale,0,menuButton.width*scale,menuButton.height*scale),"")) {
			playClick();
			showHelp=false;
		}
		GUI.DrawTexture(new Rect(Screen.width-menuButton.width*scale,0,menuButton.width*scale,menuButton.height*scale),menuButton,ScaleMode.StretchToFill,true);

		if (GUI.Button(new Rect(Screen.width-nextButton.width*scale*0.8f, Screen.height-nextButton.height * scale, nextButton.width*scale, nextButton.height*scale), "")) {
			playClick();
			page++;
			if (page>maxPage)
				page=1;
		}
		GUI.DrawTexture(new Rect(Screen.width-nextButton.width*scale*0.8f, Screen.height-nextButton.height * scale, nextButton.width*scale, nextButton.height*scale), nextButton, ScaleMode.StretchToFill, true);

		if (GUI.Button(new Rect(0-prevButton.width*scale*0.2f, Screen.height-prevButton.height * scale, prevButton.width*scale, prevButton.height*scale), "")) {
			playClick();
			page--;
			if (page<1)
				page=maxPage;
		}
		GUI.DrawTexture(new Rect(0-prevButton.width*scale*0.2f, Screen.height-prevButton.height * scale, prevButton.width*scale, prevButton.height*scale), prevButton, ScaleMode.StretchToFill, true);
	}

	/// <summary>
	/// The loading label replaces all other drawing once a scene load has been started from this
	/// menu.
	/// </summary>
	public virtual void OnGUI() {

		if (levelLoading) {
			GUI.Label(new Rect(Screen.width-240,Screen.height-60,240,60),ts.translate("#loading"));
			return;
		}
		
		// check if the menu is supposed to be visible
		if (!(mainMenuActive())) {
			return;
		}

		// don't show if the scoreboard is visible
		if (statistik.showScore) {
			return;
		}

		// Help pages are drawn before the slide matrix is set.
		if (showHelp) {
			OnHelpGUI();
			return;
		}

		float scale1=Screen.width/1024.0f;
		float scale2=Screen.height/768.0f;
		float scale=scale1<scale2 ? scale1 : scale2;
	
		float border=10*scale;
		float width=emptyButton.width*scale*0.8f;
		float height=emptyButton.height*scale*0.8f;
		int numbuttons=5;

		// The button count sizes the panel height: 6 with the extra buttons, 5 for the about
		// panel, and 3 in the "kampfAlmanach" scene.
		if (beendenButton) {
			numbuttons=6;
		}
		if (showAbout) {
			numbuttons=5;
		}
		if (Application.loadedLevelName.Equals("kampfAlmanach")) {
			numbuttons=3;
		}
		
		float menuHeight=numbuttons*height+(numbuttons+1)*border;
		float menuWidth=width+2*border;
		float leftMenu=(Screen.width-menuWidth)/2;
		float topMenu=(Screen.height-menuHeight)/2;
	
		GUI.skin=menuSkin;

		GUI.skin.button.font=fs.getFontsButtonBig();
		GUI.skin.label.font=fs.getFontsLabelSmall();
		
		// Translating the GUI matrix by guiOffestX shifts every later element in this call, which
		// is what makes the panel slide.
		GUI.matrix=Matrix4x4.TRS (new Vector3(guiOffestX,0,0), Quaternion.EulerAngles(0,0,0), new Vector3(1,1,1));

		if (showAbout) {

			// The about panel is 1.5 buttons wide, so a button at leftMenu+border+0.25*width is
			// centred: (0.5*width+2*border)/2 = 0.25*width+border.
			menuWidth=1.5f*width+2*border;
			leftMenu=(Screen.width-menuWidth)/2;
			topMenu=(Screen.height-menuHeight)/2;

			GUI.DrawTexture(new Rect(leftMenu,topMenu,menuWidth,menuHeight),backgroundImage,ScaleMode.StretchToFill,true);
			GUI.skin.label.alignment=TextAnchor.UpperCenter;
			GUI.skin.label.font=fs.getFontsLabelBig();
			GUI.Label(new Rect(leftMenu,topMenu+0.5f*height,menuWidth,height),ts.translate("#abouttext1"));
			GUI.skin.label.font=fs.getFontsLabelSmall();
			GUI.Label(new Rect(leftMenu,topMenu+1.0f*height,menuWidth,height),ts.translate("#abouttext2"));
			GUI.Label(new Rect(leftMenu,topMenu+2.0f*height,menuWidth,height),ts.translate("#abouttext3"));
			GUI.Label(new Rect(leftMenu,topMenu+3.0f*height,menuWidth,height),ts.translate("#abouttext4"));
			if (GUI.Button(new Rect(leftMenu+border+0.25f*width,topMenu+4.0f*height,width,height),ts.translate("#back"))) {
				playClick();
				showAbout=false;
			}
			return;
		}

		if (showMenu) {
			// The win screen covers the whole screen until its close button clears showWin; the
			// normal menu then shows on the next call.
			if (showWin) {
				GUI.skin.button.normal.background=null;
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),winScreen,ScaleMode.StretchToFill,true);
				GUI.skin.label.font=fs.getFontsLabelBig();
				// Shrinks the close button and title to 80% of the help-page size.
				scale*=0.8f;
				GUI.Label(new Rect(0,0,Screen.width,menuButton.height*scale), PlayerPrefs.GetString("Playername","Perry")+": "+statistik.getTotalScore()+" "+ts.translate("#points"));
				
				if (GUI.Button(new Rect(Screen.width-menuButton.width*scale,0,menuButton.width*scale,menuButton.height*scale),"")) {
					playClick();
					showWin=false;
				}
				GUI.DrawTexture(new Rect(Screen.width-menuButton.width*scale,0,menuButton.width*scale,menuButton.height*scale),menuButton,ScaleMode.StretchToFill,true);
				
				
				return;
			}

			// content
			GUI.skin.button.normal.background=emptyButton as Texture2D;
			// Rows follow topMenu + (k+1)*border + k*height, matching menuHeight. With 6 buttons,
			// height 80 and border 10, the panel is 6*80+7*10 = 550 px tall.
			if (GUI.Button(new Rect(leftMenu+border,topMenu+1*border+0*height,width,height),backButtonText)) {
				playClick();
				exitGUIFunction=quitMenu;
				exitGUI=true;
			}
			if (GUI.Button(new Rect(leftMenu+border,topMenu+2*border+1*height,width,height),ts.translate("#settings"))) {
				playClick();
				exitGUIFunction=showOptionsF;
				exitGUI=true;
			}
			
			// The third and later buttons depend on the loaded scene and on beendenButton, which
			// also sets numbuttons above.
			if (Application.loadedLevelName.Equals("kampfAlmanach")) {
				if (GUI.Button(new Rect(leftMenu+border,topMenu+3*border+2*height,width,height),ts.translate("#almanachbeenden"))) {
					playClick();
					levelLoading=true;
					Application.LoadLevel("kampfMenu");
				}
			} else {
				if (GUI.Button(new Rect(leftMenu+border,topMenu+3*border+2*height,width,height),ts.translate("#points"))) {
					GUI.skin.button.normal.background=null;
					playClick();
					exitGUIFunction=showPointsF;
					exitGUI=true;
				}
				if (Application.loadedLevelName.Equals("kampfMenu")) {
					if (GUI.Button(new Rect(leftMenu+border,topMenu+4*border+3*height,width,height),ts.translate("#almanach"))) {
						playClick();
						PlayerPrefs.SetInt("almanachbacktomenu",1);
				
						levelLoading=true;
						Application.LoadLevel("kampfAlmanach");
					}
				} else {
					if (GUI.Button(new Rect(leftMenu+border,topMenu+4*border+3*height,width,height),ts.translate("#help"))) {
						playClick();
						exitGUIFunction=showHelpF;
						exitGUI=true;
					}
				}
				if (beendenButton) {
					if (GUI.Button(new Rect(leftMenu+border,topMenu+5*border+4*height,width,height),ts.translate("#about"))) {
						playClick();
						showAbout=true;
					}
					if (GUI.Button(new Rect(leftMenu+border,topMenu+6*border+5*height,width,height),ts.translate("#quit"))) {
						playClick();
						Application.Quit();
					}
				} else {
					if (GUI.Button(new Rect(leftMenu+border,topMenu+5*border+4*height,width,height),ts.translate("#levelselect"))) {
						playClick();
						Application.LoadLevel("kampfMenu");
					}
				}
			}

			
		} else if (showOptions) {

			// content
			numbuttons=6;
			// The options panel is two borders taller, and 10 borders wider than a button. The
			// content is inset 5 borders, so a button-wide column is centred.
			menuHeight=numbuttons*height+(numbuttons+1)*border+2*border;
			menuWidth=width+10*border;
			leftMenu=(Screen.width-menuWidth)/2;
			topMenu=(Screen.height-menuHeight)/2;
			float soundVolume=PlayerPrefs.GetFloat("soundVolume",0.8f);
			float musicVolume=PlayerPrefs.GetFloat("musicVolume",0.4f);
			float gammaAdjust=PlayerPrefs.GetFloat("gammaAdjust",0.5f);
			float wert_sound=soundVolume;
			float wert_music=musicVolume;
			float wert_gamma=gammaAdjust;
			GUI.skin.button.normal.background=emptyButton as Texture2D;
			
			GUI.DrawTexture(new Rect(leftMenu,topMenu,menuWidth,menuHeight),backgroundImage,ScaleMode.StretchToFill,true);
			GUI.skin.label.font=fs.getFontsLabelBig();
			GUI.Label(new Rect(leftMenu+5*border,topMenu+1*border,width,height),ts.translate("#options"));
			
			GUI.skin.label.font=fs.getFontsLabelSmall();
			if (GUI.Button(new Rect(leftMenu+5*border,topMenu+-1*border+1*height,width,height),ts.translate("#back"))) {
				playClick();
				exitGUIFunction=showMenuF;
				exitGUI=true;
			}
			
			GUI.Label(new Rect(leftMenu+5*border,topMenu+0*border+2*height,width,height/2),ts.translate("#musikVolume"));
			// HorizontalSlider returns the incoming value unless it is dragged, so prefs are
			// written only on change. setVolume reads PlayerPrefs back, so the value must be saved
			// first.
			wert_music=GUI.HorizontalSlider(new Rect(leftMenu+5*border,topMenu+0*border+2*height+height/2,width,height/2),musicVolume,0,1);
			if (musicVolume!=wert_music) {
				PlayerPrefs.SetFloat("musicVolume",wert_music);
				setVolume();
			}
			
			GUI.Label(new Rect(leftMenu+5*border,topMenu+1*border+3*height,width,height/2),ts.translate("#soundVolume"));
			wert_sound=GUI.HorizontalSlider(new Rect(leftMenu+5*border,topMenu+1*border+3*height+height/2,width,height/2),soundVolume,0,1);
			if (soundVolume!=wert_sound) {
				PlayerPrefs.SetFloat("soundVolume",wert_sound);
				setVolume();
			}


			GUI.Label(new Rect(leftMenu+5*border,topMenu+2*border+4*height,width,height/2),ts.translate("#gammaAdjust"));
			wert_gamma=GUI.HorizontalSlider(new Rect(leftMenu+5*border,topMenu+2*border+4*height+height/2,width,height/2),gammaAdjust,0,1);
			if (wert_gamma!=gammaAdjust) {
				PlayerPrefs.SetFloat("gammaAdjust",wert_gamma);
				setGamma();
			}


			// The smaller button font applies to the language buttons that follow.
			GUI.skin.button.font=fs.getFontsButtonSmall();

			GUI.Label(new Rect(leftMenu+5*border,topMenu+4*border+5*height,width,height/3),ts.translate("#languageselection"));

			// The German button takes the left third of the row; the English button takes the
			// right third, offset by 2*width/3.
			if (GUI.Button(new Rect(leftMenu+5*border,topMenu+5*border+5*height+height/3,width/3,height/3*2),"Deutsch")) {
				playClick();
				// Records which of the four captions the back button showed, by comparing with
				// the current language, so the same caption can be shown in the new language after
				// reread.
				bbutton=0;
				if (backButtonText.Equals(ts.translate("#nextLevel")))
					bbutton=1;
				else if  (backButtonText.Equals(ts.translate("#again"))) 
					bbutton=2;
				else if  (backButtonText.Equals(ts.translate("#retryLevel")))
					bbutton=3;
				
				PlayerPrefs.SetInt("language",2); // 1 = ENG, 2 = GER
				ts.reread();

				if (bbutton==0)
					backButtonText=ts.translate("#back");
				else if (bbutton==1)
					backButtonText=ts.translate("#nextLevel");
				else if (bbutton==2)
					backButtonText=ts.translate("#again");
				else
					backButtonText=ts.translate("#retryLevel");
			}
			// Follows the same caption-preserving steps as the German button, storing language 1
			// instead.
			if (GUI.Button(new Rect(leftMenu+5*border+2*width/3,topMenu+5*border+5*height+height/3,width/3,height/3*2),"English")) {
				playClick();
				bbutton=0;
				if (backButtonText.Equals(ts.translate("#nextLevel")))
					bbutton=1;
				else if  (backButtonText.Equals(ts.translate("#again")))
					bbutton=2;
				else if  (backButtonText.Equals(ts.translate("#retryLevel")))
					bbutton=3;
				
				PlayerPrefs.SetInt("language",1); // 1 = ENG, 2 = GER
				ts.reread();
				
				if (bbutton==0)
					backButtonText=ts.translate("#back");
				else if (bbutton==1)
					backButtonText=ts.translate("#nextLevel");
				else if (bbutton==2)
					backButtonText=ts.translate("#again");
				else
					backButtonText=ts.translate("#retryLevel");
			}
		}
	}

}
