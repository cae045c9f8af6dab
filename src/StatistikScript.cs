/*
 * Tracks the current run's points, kills and unpaused time, and stores each finished run as a text
 * record in PlayerPrefs. It draws two IMGUI screens: a summary of the run with name entry, and a
 * per-chapter high-score list. Records sit under a per-level count key and numbered record keys,
 * all prefixed with the version string. loadList reads them back into parallel arrays, ordered
 * through scoreLineIndex. FixedUpdate advances the timer and slides the high-score panel by
 * changing guiOffestX, which OnGUI applies as a horizontal offset on GUI.matrix. The high-score
 * getters read whichever chapter loadList loaded last.
 */
using UnityEngine;

[System.SerializableAttribute()]
public class StatistikScript : MonoBehaviour
{
	/// <summary>
	/// Points of the current run. setGoal, addKill and addPoints add to it, and resetStats sets it
	/// back to zero.
	/// </summary>
	int punkte;
	string timeStamp;
	/// <summary>
	/// Zero-based level of the run, taken as gameState.level - 1.
	/// </summary>
	int level0index;
	int difficulty = 1;
	int maxGoal;
	int goalGone;
        
	/// <summary>
	/// Part of every PlayerPrefs key used here, so records stored under a different value are never
	/// read back.
	/// </summary>
	string version = "v1-";
	    
	private translateScript ts;
	private GameState gameState;
	private MainMenuScript mainMenu;
	private UILayout uilayout;
	/// <summary>
	/// Seconds of unpaused play, advanced in FixedUpdate and shown in both the UI layout and the
	/// summary.
	/// </summary>
	float elapsedTime;
	private FontManagerScript fs;	
	int totalKill;	
	string playerName;
	    
	public GUISkin menuSkin = null;
	public bool showStatistik = false;
	public Texture emptyButton;
	public Texture backgroundImage;
	public Texture[] difficultyDisplay;
	public System.Action resumeCallback;
	public bool showResumeButton = false;
	    
	/// <summary>
	/// Positions into the other scoreLine arrays, sorted by descending points in loadList. The
	/// arrays themselves stay in storage order, so every read goes through this index.
	/// </summary>
	int[] scoreLineIndex;
	string[] scoreLineTimeStamp;
	int[] scoreLinePunkte;
	int[] scoreLineDifficulty;
	float[] scoreLineTime;
	string[] scoreLinePlayer;

	public Texture statistikButton;

	public Texture levelNext;
	public Texture levelPrev;
	/// <summary>
	/// One-based chapter whose records are loaded into and shown by the high-score list.
	/// </summary>
	public int level1index = 1;
	
	public bool showScore = false;
	
	/// <summary>
	/// Horizontal offset of the high-score panel in pixels. Awake sets it to half the screen width,
	/// it slides down to 0 to open the panel, and it grows again to close it.
	/// </summary>
	float guiOffestX = 1024;
	bool  initGUI=true;
	bool  exitGUI=false;
	System.Action exitGUIFunction;
	
	/// <summary>
	/// Cached result of getTotalScore. A value of -1 means it has not been computed yet, and
	/// nothing in this class sets it back.
	/// </summary>
	int totalScore=-1;
	    
	private bool showBackButton = false;
	private bool editing = false;
	    
	/// <summary>
	/// Record format is timestamp!points!difficulty!levelIndex!seconds!name; readers split it into
	/// at most six fields, so a '!' in the player name stays part of the name.
	/// </summary>
	public virtual string serialize()
	{
			// timeStamp, level and difficulty are refreshed from the clock and gameState before
			// the record is built, so a stored record reflects the moment of saving. For example,
			// 1500 points on difficulty 2 in level 3 after 65.5 s gives
			// timestamp!1500!2!2!65.5!name.
			string str = null;
            timeStamp=System.DateTime.Now.ToString("yyyy.MM.dd.hh.mm");
            level0index = gameState.level-1;
            difficulty = gameState.difficulty;
            str = timeStamp+"!"+punkte+"!"+difficulty+"!"+level0index+"!"+elapsedTime+"!"+playerName;
            return str;
	}
    
	/// <summary>
	/// Appends a record for the current level. The count is raised first and the record is saved
	/// under the new count, so records are numbered from 1. For example, a third save for level 2
	/// writes count 3 and a record key ending in 2.3.
	/// </summary>
	public virtual void storeScore()
	{
            int currentDataCount;
            currentDataCount=UnityEngine.PlayerPrefs.GetInt("savedDataCount"+version+gameState.level,0);
            currentDataCount = currentDataCount+1;
            UnityEngine.PlayerPrefs.SetInt("savedDataCount"+version+gameState.level,currentDataCount);
            string str;
            str=serialize();
            UnityEngine.PlayerPrefs.SetString("savedData"+version+gameState.level+"."+currentDataCount,str);
	}
    
	public virtual void deserialize(string score)
	{
	    // "!"[0] is the '!' character. The limit of 6 keeps any further '!' inside the last field,
	    // the name. The record needs all six fields for the indexing below.
	    string[] values=score.Split("!"[0], 6);
	    timeStamp=values[0];
	    punkte=UnityScript.Lang.UnityBuiltins.parseInt(values[1]);
	    difficulty=UnityScript.Lang.UnityBuiltins.parseInt(values[2]);
	    level0index=UnityScript.Lang.UnityBuiltins.parseInt(values[3]);
	    elapsedTime=UnityScript.Lang.UnityBuiltins.parseFloat(values[4]);
	    playerName=values[5];
	}
    
	public virtual void Awake()
	{
		// All collaborators are found on the main camera. uilayout is checked before each use
		// because it may be absent.
		this.gameState=(GameState)Camera.main.GetComponent(typeof(GameState));
		this.ts=(translateScript)Camera.main.GetComponent(typeof(translateScript));
		this.mainMenu=(MainMenuScript)Camera.main.GetComponent(typeof(MainMenuScript));
		this.fs=(FontManagerScript)Camera.main.GetComponent(typeof(FontManagerScript));
		this.uilayout=(UILayout)Camera.main.GetComponent(typeof(UILayout));
		// level0index is set here for the summary screen and set again in serialize at save time.
		level0index = gameState.level-1;
		resetStats();
		timeStamp=System.DateTime.Now.ToString("yyyy.MM.dd.hh.mm");
		// The high-score panel starts half a screen to the right and slides in from there.
		guiOffestX=UnityEngine.Screen.width/2;
		if(uilayout)
		{
			uilayout.setPoints(punkte);
			uilayout.setEnemyCount(totalKill);
		}
		// The player name comes from the Playername preference, with a fixed default when none is
		// stored.
		playerName = UnityEngine.PlayerPrefs.GetString("Playername","Perry");
	}
    
	public virtual void resetStats()
	{
		punkte=0;
		totalKill=0;
		elapsedTime=0;
	}
	 
        
	/// <summary>
	/// Adds 1000 points for each goal not lost. For example, mg 5 and g 2 adds 3000. The counts are
	/// also kept for the summary. Each call adds the bonus again.
	/// </summary>
	public virtual void setGoal(int mg, int g)
	{
            this.maxGoal=mg;
            this.goalGone=g;
            this.punkte = this.punkte+((maxGoal-goalGone)*1000);
	}
    
	public virtual void addKill(int money)
	{
            // The money value is scaled by the current difficulty's multiplier and then truncated
            // to int. For example, 150 at multiplier 1.5 adds 225. One kill is counted as well.
            this.punkte = (int)(this.punkte+(money*this.gameState.difficultyMultiplier[this.gameState.difficulty]));
            this.totalKill=this.totalKill+1;
            if(uilayout)
            {
            	uilayout.setPoints(this.punkte);
				uilayout.setEnemyCount(this.totalKill);
            }
	}
    
	public virtual void addPoints(int money)
	{
		// Uses the same difficulty scaling as addKill, but does not count a kill.
		this.punkte = (int)(this.punkte+(money*this.gameState.difficultyMultiplier[this.gameState.difficulty]));
		if(uilayout)
		{
    		uilayout.setPoints(this.punkte);
    	}
	}
	
	public virtual void loadList()
	{
			// Reads every record of chapter level1index into the parallel arrays, then sorts
			// scoreLineIndex so that entry 0 points at the highest score.
			int index;
			index=0;
			int slot;
			slot=0;
			int currentDataCount;
			currentDataCount=UnityEngine.PlayerPrefs.GetInt("savedDataCount"+version+level1index,0);
			this.scoreLineTimeStamp= new string[currentDataCount];
            this.scoreLinePunkte = new int[currentDataCount];
            this.scoreLineDifficulty = new int[currentDataCount];
			this.scoreLineIndex= new int[currentDataCount];
            this.scoreLineTime = new float[currentDataCount];
            this.scoreLinePlayer = new string[currentDataCount];
            while(index < currentDataCount)
            {
                string savedData;
                // Record numbers start at 1, matching the numbering written by storeScore.
                savedData = UnityEngine.PlayerPrefs.GetString("savedData"+version+this.level1index+"."+(index+1),string.Empty);
                string[] scoreValues = savedData.Split("!"[0], 6);
                this.scoreLineTimeStamp[index] = scoreValues[0];
                this.scoreLinePunkte[index] = UnityScript.Lang.UnityBuiltins.parseInt(scoreValues[1]);
                this.scoreLineDifficulty[index] = UnityScript.Lang.UnityBuiltins.parseInt(scoreValues[2]);
                // The level field (index 3) is not read, because every record in this list belongs
                // to level1index already.
                this.scoreLineTime[index] = UnityScript.Lang.UnityBuiltins.parseFloat(scoreValues[4]);
                this.scoreLinePlayer[index] = scoreValues[5];
                this.scoreLineIndex[index]=index;
                index=index+1;
            }
            index = 0;
            // Exchange sort on the index array: each position is compared with every later one and
            // swapped when the later record has more points. Equal scores keep their order. For
            // example, points 100, 300, 200 end as index order 1, 2, 0.
            while(index < currentDataCount)
            {
                slot = index+1;
                while(slot < currentDataCount)
                {
                    if(this.scoreLinePunkte[this.scoreLineIndex[index]] < this.scoreLinePunkte[this.scoreLineIndex[slot]])
                    {
                        int tempIndex;
                        tempIndex = this.scoreLineIndex[index];
                        this.scoreLineIndex[index] = this.scoreLineIndex[slot];
                        this.scoreLineIndex[slot] = tempIndex;
                    }
                    slot=slot+1;
                }
                index=index+1;
            }
	}
	
	public virtual void quitScore()
	{
		showScore=false;
	}
        
	public virtual bool isHighScoreAvailable(int checklevel)
	{
		// Loading the given chapter replaces the list shown on the high-score screen as a side
		// effect. The result is whether that chapter has any record.
		this.level1index=checklevel;
        loadList();
        return this.scoreLinePunkte.Length > 0;
	}
    
	public virtual int getTotalScore()
	{
		// Sums the current Playername's best score in chapters 1 to 9. Each chapter is loaded in
		// turn, so afterwards the list holds chapter 9 and level1index is 9.
		if(totalScore < 0)
		{
			string playerName=UnityEngine.PlayerPrefs.GetString("Playername","Perry");
			totalScore = 0;
			int i;
			i=0;
			for(i = 1; i < 10; i++)
			{
				if(isHighScoreAvailable(i))
				{
					totalScore = totalScore + getHighScorePunktePlayer(playerName);
				}
			}	
		}
		return totalScore;	
	}
        
	public virtual int getHighScorePunktePlayer(string playerName)
	{
		// Because scoreLineIndex is sorted by descending points, the first match is this player's
		// best score in the loaded chapter. The result is 0 when the name has no record.
		int index;
        index=0;
        while(index < this.scoreLinePunkte.Length)
        {
                if(this.scoreLinePlayer[this.scoreLineIndex[index]].Equals(playerName))
                {
                	return this.scoreLinePunkte[this.scoreLineIndex[index]];
                }			
                index=index+1;
        }
		return 0;
	}
	
	public virtual string getHighScoreTime()
	{
		// These getters read the best record of the loaded list, so they need at least one record
		// to be loaded.
		return this.scoreLineTimeStamp[this.scoreLineIndex[0]];	
	}
        
	public virtual string getHighScorePlayer()
	{
		return this.scoreLinePlayer[this.scoreLineIndex[0]];	
	}
        
	public virtual int getHighScorePunkte()
	{
		return this.scoreLinePunkte[this.scoreLineIndex[0]];
	}
        
	public virtual int getHighScoreDifficulty()
	{
		return this.scoreLineDifficulty[this.scoreLineIndex[0]];
	}

	public virtual void FixedUpdate()
	{
		// Time counts only while the game is not paused. Everything after the showScore check only
		// animates the high-score panel.
		if(!gameState.gamePaused)
		{
			elapsedTime=elapsedTime+UnityEngine.Time.deltaTime;
			if(uilayout)
				uilayout.setTime(elapsedTime);
		}
		if(!showScore) return;
		
		// Scales to the smaller of the width and height ratios against 1024x768, so the layout
		// keeps its proportions. For example, 1920x1080 gives min(1.875, 1.406) = 1.406.
		float ratio = UnityEngine.Screen.width/1024.0f;
		float ratioH = UnityEngine.Screen.height/768.0f;
		if(ratioH < ratio)
			ratio = ratioH;
			
		float boxWidth = 60*ratio;
		float boxLine = 60*ratio;
		float boxSeparator = 20*ratio;
			
		float boxWidthStat = boxWidth*12;
		int dynamicNoOfLines = (int)(UnityEngine.Screen.height/boxLine - 4);
		float boxHeightStat = (dynamicNoOfLines+3)*boxLine;
		
		float xAchievements = (UnityEngine.Screen.width-boxWidthStat)/2;
		float yAchievements = (UnityEngine.Screen.height-boxHeightStat-2*boxSeparator)/2;
		int lineCount = 0;
		float difX = 2;
		
		// Slide-in: the offset drops by 1500 pixels per second until it reaches 0, and then
		// initGUI is cleared.
		if(initGUI)
		{
			if(guiOffestX > 0)
			{
				guiOffestX = guiOffestX - 1500*UnityEngine.Time.deltaTime;
				if(guiOffestX <= 0)
				{
					guiOffestX = 0;
					initGUI = false;
				}
			}
		}
		
		// Slide-out: the offset grows until the panel's left edge, xAchievements plus the offset,
		// reaches the right screen edge. initGUI is then set again for the next opening, and the
		// stored action runs.
		if(exitGUI)
		{
			guiOffestX = guiOffestX + 1500*UnityEngine.Time.deltaTime;
			if(guiOffestX >= UnityEngine.Screen.width-xAchievements)
			{
				initGUI = true;
				exitGUI = false;
				exitGUIFunction();
			}	
		}
	}
	
	public virtual void OnGUI()
	{
		if(!showScore) return;
		
		UnityEngine.GUI.skin = menuSkin;
		UnityEngine.GUI.skin.button.font=fs.getFontsButtonSmall();
		UnityEngine.GUI.skin.label.font=fs.getFontsLabelSmall();
		float ratio = UnityEngine.Screen.width/1024.0f;
		float ratioH = UnityEngine.Screen.height/768.0f;
		if(ratioH < ratio)
			ratio = ratioH;
			
		float boxWidth = 60*ratio;
		float boxLine = 60*ratio;
		float boxSeparator = 20*ratio;
			
		float boxWidthStat = boxWidth*15;
		// Number of score rows that fit is the screen height in rows minus 4. For example, 768 px
		// at ratio 1 gives 60-px rows and 12.8 - 4 = 8.8, truncated to 8, with a panel (8+4)*60 =
		// 720 px high.
		int dynamicNoOfLines = (int)(UnityEngine.Screen.height/boxLine - 4);
		float boxHeightStat = (dynamicNoOfLines+4)*boxLine;
		
		float xAchievements = (UnityEngine.Screen.width-boxWidthStat)/2;
		float yAchievements = (UnityEngine.Screen.height-boxHeightStat-2*boxSeparator)/2;
		int lineCount = 0;
		float difX = 2;
		
		// Shifts everything drawn after this, including the summary from showGui, right by
		// guiOffestX for the slide animation.
		UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new Vector3(guiOffestX, 0,0),UnityEngine.Quaternion.EulerAngles(0,0,0), new Vector3(1,1,1));
		
		// While showStatistik is set, the run summary is drawn instead of the high-score list.
		if(this.showStatistik)
		{
			showGui();
		}
		else
		{		
			UnityEngine.GUI.DrawTexture(new Rect(xAchievements,yAchievements,boxWidthStat,boxHeightStat),backgroundImage, ScaleMode.StretchToFill,true,0);
		
			UnityEngine.GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			UnityEngine.GUI.Label(
					new Rect(xAchievements+2*boxSeparator,yAchievements+boxSeparator, boxWidthStat-4*boxSeparator, boxLine),
					ts.translate("#Kapitel"+level1index));
			lineCount++;
		
			// With no records, a centred message is drawn and lineCount jumps to the bottom row.
			if(scoreLineIndex.Length < 1)
			{
				lineCount = dynamicNoOfLines/2;
				UnityEngine.GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				UnityEngine.GUI.Label(
					new Rect(xAchievements, yAchievements+boxSeparator+lineCount*boxLine, boxWidthStat, boxLine),
					ts.translate("#nodata"));
				lineCount = dynamicNoOfLines;
			}
		
			int index;
			index=0;
			while(index < scoreLineIndex.Length)
			{
				// Rows are drawn in sorted order. Stored difficulty values start at 1, so
				// difficulty 1 selects the first texture of difficultyDisplay.
				UnityEngine.GUI.DrawTexture(new Rect(xAchievements+2*boxSeparator,yAchievements+boxSeparator+lineCount*boxLine, boxWidth-difX,boxLine-difX),difficultyDisplay[scoreLineDifficulty[scoreLineIndex[index]]-1], ScaleMode.StretchToFill,true,0);
				UnityEngine.GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				// Names longer than 15 characters are cut to 15, the same limit the name text
				// field uses.
				if(scoreLinePlayer[scoreLineIndex[index]].Length > 15)
					UnityEngine.GUI.Label(
						new Rect(xAchievements+3*boxSeparator+boxWidth, yAchievements+boxSeparator+lineCount*boxLine,2*boxWidth, boxLine),
						scoreLinePlayer[scoreLineIndex[index]].Substring(0,15));
				else
					UnityEngine.GUI.Label(
						new Rect(xAchievements+3*boxSeparator+boxWidth, yAchievements+boxSeparator+lineCount*boxLine,2*boxWidth, boxLine),
						scoreLinePlayer[scoreLineIndex[index]]);
				UnityEngine.GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				UnityEngine.GUI.Label(
					new Rect(xAchievements+3*boxSeparator+5*boxWidth, yAchievements+boxSeparator+lineCount*boxLine, 2*boxWidth, boxLine),
					scoreLineTimeStamp[scoreLineIndex[index]]);
				UnityEngine.GUI.skin.label.alignment = TextAnchor.MiddleRight;
				// Stored seconds are split into minutes and remainder. For example, 125.7 s shows
				// as 2m 5s.
				int timeMins = ((int)(scoreLineTime[scoreLineIndex[index]]))/60;
				int timeSecs = ((int)(scoreLineTime[scoreLineIndex[index]])) - timeMins*60;
				UnityEngine.GUI.Label(
					new Rect(xAchievements+3*boxSeparator+9*boxWidth, yAchievements+boxSeparator+lineCount*boxLine, 2*boxWidth, boxLine),
					timeMins+"m "+timeSecs+"s");
				UnityEngine.GUI.skin.label.alignment = TextAnchor.MiddleRight;
				UnityEngine.GUI.Label(
					new Rect(xAchievements+3*boxSeparator+11*boxWidth, yAchievements+boxSeparator+lineCount*boxLine, 2*boxWidth, boxLine),
					scoreLinePunkte[scoreLineIndex[index]].ToString());
				lineCount = lineCount+1;
				// At most dynamicNoOfLines rows are drawn, and the rest of the sorted list is left
				// off.
				if(index >= dynamicNoOfLines-1)
				{
					break;
				}
				index=index+1;
			}
		
			lineCount = dynamicNoOfLines+1;
	
			UnityEngine.GUI.skin.button.normal.background = (Texture2D)emptyButton;
			if(UnityEngine.GUI.Button(
				new Rect(xAchievements+boxWidthStat/2 - 2*boxWidth, yAchievements+boxSeparator+lineCount*boxLine, 4*boxWidth, 2*boxLine),
				ts.translate("#back")
			))
			{
				this.mainMenu.playClick();
				// Back does not hide the list at once. It starts the slide-out, and FixedUpdate
				// calls quitScore when the panel has left the screen.
				exitGUIFunction = quitScore;
				exitGUI = true;
			}
			UnityEngine.GUI.skin.button.normal.background = null;
		
			// Next chapter is offered only below the highest unlocked chapter stored in
			// levelavailable, and never past 9. Each chapter change reloads the list.
			if(level1index < UnityEngine.PlayerPrefs.GetInt("levelavailable",1) && level1index < 9)
			{
				if(UnityEngine.GUI.Button(
					new Rect(
						((float)(UnityEngine.Screen.width-levelNext.width*ratio)), 
						UnityEngine.Screen.height-levelNext.height*ratio, 
						levelNext.width*ratio, 
						levelNext.height*ratio
					),levelNext))
				{
				
					this.mainMenu.playClick();
					level1index++;
					loadList();
				}
			}
			if(level1index > 1)
			{
				if(UnityEngine.GUI.Button(
					new Rect(
						0f, 
						UnityEngine.Screen.height-levelPrev.height*ratio, 
						levelPrev.width*ratio, 
						levelPrev.height*ratio
					),levelPrev))
				{
				
					this.mainMenu.playClick();
					level1index--;
					loadList();
				}
			}
		}
	}
        
	public virtual void showGui()
	{
		// Draws the current run's summary: chapter and timestamp, the goal count for level0index
		// 1, elapsed time, difficulty icon, editable player name, points, and optional back and
		// continue buttons.
		if(!showStatistik) return;
	        UnityEngine.GUI.skin = menuSkin;
			float ratio = UnityEngine.Screen.width/1024.0f;
			float ratioH = UnityEngine.Screen.height/768.0f;
			if(ratioH < ratio)
				ratio = ratioH;
			
			float boxWidth = 70*ratio;
			float boxLine = 35*ratio;
			float boxSeparator = 10*ratio;
			float boxOuterSpace = 20*ratio;
			
			float buttonWidth = this.emptyButton.width*ratio;
			float buttonHeight = this.emptyButton.height*ratio;
			
			// Panel sized for eight columns. At ratio 1 it is 8*(70+10)+80+10 = 730 px wide and
			// 7*45+30 = 345 px high.
			float boxWidthStat = 8*(boxWidth+boxSeparator)+4*boxOuterSpace+boxSeparator;
			float boxHeightStat = 7*(boxLine+boxSeparator)+3*boxSeparator;
			
			float xAchievements = (UnityEngine.Screen.width-boxWidthStat)/2;
			float yAchievements = (UnityEngine.Screen.height-boxHeightStat-2*boxOuterSpace)/2;
			int lineCount = 0;
			int slot = 0;
			int row;
			
			UnityEngine.GUI.DrawTexture(new Rect(xAchievements,yAchievements,boxWidthStat,boxHeightStat),backgroundImage, ScaleMode.StretchToFill,true,0);
		
			UnityEngine.GUI.skin.label.font=this.fs.getFontsLabelBig();
			UnityEngine.GUI.Label(
					new Rect(xAchievements+2*boxOuterSpace,yAchievements+boxOuterSpace, boxWidthStat-4*boxOuterSpace, boxLine),
					ts.translate("#Kapitel" + (level0index + 1)) +" - "+ timeStamp);
			UnityEngine.GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			lineCount = lineCount+1;
			// The goal count is drawn only when level0index is 1.
			if(level0index==1)
			{
				UnityEngine.GUI.skin.label.font=this.fs.getFontsLabelSmall();
				UnityEngine.GUI.Label(
					new Rect(xAchievements+2*boxOuterSpace,yAchievements+boxOuterSpace+lineCount*(boxLine+boxSeparator)+0*boxLine, 4*boxOuterSpace, boxLine),
					goalGone+"/"+maxGoal);
			}
			UnityEngine.GUI.skin.label.font=this.fs.getFontsLabelSmall();
			// Elapsed seconds are truncated and split into minutes and seconds, as in the
			// high-score rows.
			int elT = (int)(this.elapsedTime);
			int elM= elT/60;
			elT = elT-elM*60;
			UnityEngine.GUI.Label(
				new Rect(xAchievements+2*boxOuterSpace,yAchievements+boxOuterSpace+lineCount*(boxLine+boxSeparator)+0*boxLine, boxWidthStat, boxLine),
				elM+"m "+elT+"s");			
			
			UnityEngine.GUI.DrawTexture(new Rect(xAchievements+boxWidth*1.5f+2*boxOuterSpace,yAchievements+boxOuterSpace+lineCount*(boxLine+boxSeparator)+boxLine*0.5f-2*boxSeparator, boxWidth,boxWidth),this.difficultyDisplay[this.gameState.difficulty-1], ScaleMode.StretchToFill,true,0);
			UnityEngine.GUI.skin.label.alignment = TextAnchor.MiddleRight;
			UnityEngine.GUI.skin.label.font=this.fs.getFontsLabelSmall();
			
			lineCount = lineCount+1;
			UnityEngine.GUI.skin.label.font=this.fs.getFontsLabelBig();
			// While editing, the text field gets focus again on every event until Return is
			// released. The name is then saved to Playername and editing ends. Input is capped at
			// 15 characters.
			if(editing)
			{
				UnityEngine.GUI.skin.textField.alignment = TextAnchor.MiddleCenter;
				UnityEngine.GUI.SetNextControlName ("MyTextField");
				playerName = UnityEngine.GUI.TextField(new Rect(xAchievements+2*boxOuterSpace+boxWidthStat/4,yAchievements+boxOuterSpace+lineCount*(boxLine+boxSeparator)+0*boxLine, boxWidthStat/2, boxLine*1.5f), playerName, 15);
				if ((UnityEngine.Event.current.type == EventType.KeyUp) && (UnityEngine.Event.current.keyCode == KeyCode.Return))
				{
					UnityEngine.PlayerPrefs.SetString("Playername",playerName);
					editing = false;
					this.mainMenu.playClick();
				}
				else
				{
					UnityEngine.GUI.FocusControl ("MyTextField");
				}
			}
			else
			{
				UnityEngine.GUI.Label(
					new Rect(xAchievements+2*boxOuterSpace,yAchievements+boxOuterSpace+lineCount*(boxLine+boxSeparator)+0*boxLine, boxWidthStat,boxLine),
					playerName);
				// This button has a fixed 60x50 pixel size that is not scaled by ratio.
				if(UnityEngine.GUI.Button(new Rect(xAchievements+boxWidthStat-2*boxWidth, yAchievements+boxOuterSpace+lineCount*(boxLine+boxSeparator), 60, 50), "..."))
				{
					this.mainMenu.playClick();
					editing = true;
				}
			}
			lineCount = lineCount+1;
			UnityEngine.GUI.skin.label.font=this.fs.getFontsLabelBig();
			UnityEngine.GUI.Label(
				new Rect(xAchievements+2*boxOuterSpace,yAchievements+boxOuterSpace+lineCount*(boxLine+boxSeparator)+0*boxLine, boxWidthStat, boxLine),
				punkte+" "+ts.translate("#points"));
			lineCount = lineCount+1;
			// Back only closes the summary. It stores no record.
			if(showBackButton)
			{
			UnityEngine.GUI.skin.button.normal.background = (Texture2D)emptyButton;
			lineCount = lineCount+1;
			if(UnityEngine.GUI.Button(new Rect(xAchievements+4*boxOuterSpace, yAchievements+boxOuterSpace+lineCount*(boxLine+boxSeparator)-boxSeparator, boxWidthStat-8*boxOuterSpace,2*boxLine), ts.translate("#back")))
			{
				this.mainMenu.playClick();
				showStatistik = false;
				showBackButton = false;
			}
			}
			// Continue saves the name, stores the run as a new record, hides the summary and then
			// calls resumeCallback. showResumeButton is cleared, so one press adds one record.
			if(showResumeButton)
			{	UnityEngine.GUI.skin.button.normal.background = (Texture2D)emptyButton;
				lineCount = lineCount+1;
				if(UnityEngine.GUI.Button(new Rect(xAchievements+4*boxOuterSpace, yAchievements+boxOuterSpace+lineCount*(boxLine+boxSeparator)-boxSeparator, boxWidthStat-8*boxOuterSpace, 2*boxLine), ts.translate("#continuemenu")))
				{
					this.mainMenu.playClick();
					UnityEngine.PlayerPrefs.SetString("Playername",playerName);
					storeScore();
					showStatistik = false;
					showResumeButton = false;
					resumeCallback();
				}
			}
	}
}
