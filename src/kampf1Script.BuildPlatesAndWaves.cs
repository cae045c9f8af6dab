/*
 * Marks buildable cells and spawns and steers enemy waves on a hex grid kept in the flat array
 * gameMap, indexed x + y * gameWidth, with six neighbours given by neighborDeltaX/neighborDeltaY.
 * markBuildPlates fills gameTestMap from base fields and build-base ships, then creates
 * "BuildField" objects; the remove, count and toggle methods later find these by tag, and
 * buildPlatesAvailable tracks whether any exist. nextWave resets the spawn counters. spawnOneEnemy
 * then turns one character of the current wave string into an enemy index on each timed step and
 * passes it to spawnEnemy. spawnEnemy places the ship beside an enemy base through createEnemy,
 * which gives it a destination, a route and shield-blocked cells; enemyShieldGone later clears
 * those cells.
 */
using UnityEngine;
using System;

public partial class kampf1Script : MonoBehaviour
{
	/// <summary>
	/// Cells are blocked only on level 4, and only where an "EnemySpawnField" object stands, so
	/// build plates never cover enemy spawn fields there; on every other level this returns false.
	/// </summary>
	public virtual bool buildfieldblocked(int x,int y)
	{
		if(gameState.level == 4)
		{
			GameObject[] respawnField = GameObject.FindGameObjectsWithTag ("EnemySpawnField");
			for(int f = 0; f < respawnField.Length; f++)
			{
				int fieldX = getXPosFromGameObject(respawnField[f]);
				int fieldY = getYPosFromGameObject(respawnField[f]);
				if(fieldX == x && fieldY == y)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Walks outward from (x,y) by recursion and sets gameTestMap to 1 on each empty cell (gameMap
	/// 0) it reaches. Occupied cells are not marked, but the walk still continues through them.
	/// Out-of-map and blocked cells end their branch before recursing. There is no visited check:
	/// with ring 1 and max 2 a call makes one start cell plus six neighbour calls, seven visits in
	/// all.
	/// </summary>
	public virtual void markTheseBuildPlates(int x,int y, int ring, int max)
	{
		if(x < 0 || x >= gameWidth || y < 0 || y >= gameHeight)
			return;
		if(buildfieldblocked(x,y))
			return;
		if(gameMap[x + y * gameWidth] == 0)
			gameTestMap[x + y * gameWidth] = 1;
		for(int n=0;n<6;n++)
		{
			int xn = x + neighborDeltaX[n];
			int yn = y + neighborDeltaY[n];
			// ring starts at 1 with max 2, so marking reaches two hex rings around each base.
			if(ring < max)
				markTheseBuildPlates(xn,yn,ring+1,max);
		}
	}
	
	public virtual void markBuildPlates()
	{
		int baseposX;
		int baseposY;
		ShipScript ss = null;

		// Every cell is reset to -1 first, so only cells reached during this call end up as 1 and
		// get a plate.
		for(int f=0; f<gameWidth*gameHeight; f++)
			gameTestMap[f] = -1;
		
		// basefieldsX and basefieldsY are read with the same index, so they must have the same
		// length.
		if(basefieldsX != null)
		for(int f=0; f<basefieldsX.Length; f++)
			markTheseBuildPlates(basefieldsX[f], basefieldsY[f], 1, 2);

		//BUILD Free Fields Gude from Friendly Ships
		GameObject[] fShips = GameObject.FindGameObjectsWithTag ("Friend");
		foreach (GameObject fship in fShips) {
			//check if its a build base!
				ss = (ShipScript)fship.GetComponent(typeof(ShipScript));
				// Only friendly ships with a ShipScript whose isBuildBase is set add build area.
				if(ss && ss.isBuildBase)
				{
					baseposX = getXPosFromGameObject(fship);
					baseposY = getYPosFromGameObject(fship);
					markTheseBuildPlates(baseposX, baseposY, 1, 2);
				}
				
			}
		//END FReie FelderGude

		for(int f=0; f<gameWidth; f++)
			for(int h=0; h<gameHeight; h++)
				if(gameTestMap[f + h * gameWidth] == 1)
				{
					// Grid coordinates are converted to world plane positions, with the plate
					// placed at height 0.
					Vector3 spawnVector = new Vector3(getXPlaneFromGameX(f), 0, getYPlaneFromGameY(h));
					GameObject go = (GameObject)Instantiate(testField, spawnVector, Quaternion.Euler(0, 0, 0));
					go.tag = "BuildField";
					// The flag is set only when a plate is created; if nothing was marked, it
					// keeps its previous value.
					buildPlatesAvailable = true;
				}
	
	}

	public virtual void removeBuildPlateAtPosition(int x,int y)
	{
		// The flag lets this return early without a tag search when no plates were ever created.
		if(buildPlatesAvailable == false)
			return;
		
		GameObject[] buildPlates = GameObject.FindGameObjectsWithTag ("BuildField");
		for(int f = 0; f < buildPlates.Length; f++)
		{
			int fieldX = getXPosFromGameObject(buildPlates[f]);
			int fieldY = getYPosFromGameObject(buildPlates[f]);
			if(fieldX == x && fieldY == y)
			{
				// When the matched plate is the only one left, cancelBuild is called instead of
				// destroying just that plate.
				if(buildPlates.Length == 1)
					cancelBuild();
				else Destroy(buildPlates[f]);
				break;
			}
		}
	}
	
	/// <summary>
	/// Removes every plate and clears the flag. Unity's Destroy takes effect after the current
	/// frame update, so tag searches later in the same frame can still find these objects.
	/// </summary>
	public virtual void removeBuildPlates()
	{
		GameObject[] buildPlates = GameObject.FindGameObjectsWithTag ("BuildField");
		foreach (GameObject bp in buildPlates) {
			Destroy(bp);
		}
		buildPlatesAvailable = false;
	}
	
	public virtual int buildPlateCount()
	{
		// The flag is resynchronised from the live count, so it also corrects itself after plates
		// vanish through other paths.
		GameObject[] buildPlates = GameObject.FindGameObjectsWithTag ("BuildField");
		if(buildPlates.Length > 0)
			buildPlatesAvailable = true;
		else buildPlatesAvailable = false;
		return buildPlates.Length;
	}
	
	//Special function if there is only one buildable ship
	public virtual void randomBuild()
	{
		// At least one BuildField must exist; the first object returned by the tag search is built
		// on, and the game is unpaused afterwards.
		GameObject[] buildPlates = GameObject.FindGameObjectsWithTag ("BuildField");
		buildShip(buildPlates[0]);
		gameState.gamePaused = false;
	}

	public virtual void switchBuildPlateMarkup()
	{
		// Toggles plate display: plates are marked when none exist and all are removed when any
		// exists.
		if(GameObject.FindWithTag("BuildField") == null)
			markBuildPlates();
		else removeBuildPlates();
	}

	public virtual bool fieldEmptyForAI(int x,int y)
	{
		// A cell counts as free when it lies inside the map and holds 0 or 10 in gameMap.
		return (x >= 0 && x < gameWidth && y >= 0 && y < gameHeight && (gameMap[x + y * gameWidth] == 0 || gameMap[x + y * gameWidth] == 10));
	}

	public virtual bool fieldOccupiedByEnemy(int x,int y)
	{
		// gameMap value 5 marks enemy occupation, which setEnemyShieldBlockedFields also writes
		// for shield cells.
		return (x >= 0 && x < gameWidth && y >= 0 && y < gameHeight && gameMap[x + y * gameWidth] == 5);
	}

	/// <summary>
	/// A free cell qualifies only if all six neighbours are also free and inside the map, so a cell
	/// on the map edge always fails.
	/// </summary>
	public virtual bool areaAvailable(int x,int y)
	{
		if(fieldEmptyForAI(x,y) == false)
			return false;
		
		for(int n=0;n<6;n++)
		{
			int xn = x + neighborDeltaX[n];
			int yn = y + neighborDeltaY[n];
			if(fieldEmptyForAI(xn,yn) == false)
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Picks a cell far from the enemy ship itself to jump to. It scans four regions; in each
	/// region the inner loop stops at the first qualifying row of each column. If nothing
	/// qualifies, it tries 100 random cells. It returns true only when a cell was found and the
	/// ship has an EnemyScript.
	/// </summary>
	public virtual bool findJumpTarget(GameObject enemyShip)
	{
		float minDist = 0;
		float currentDist = 0;
		
		int jx = -1;
		int jy = -1;
		
		//4 cases
		for(int f=2; f<gameWidth/3; f++)
		{
			for(int h=2; h<gameHeight/3; h++)
			{
				if(areaAvailable(f,h))
				{
					// This first region has no distance comparison, so each later column that has
					// a hit overwrites the choice, and minDist ends as the distance of the last
					// hit.
					jx = f;
					jy = h;
					minDist = distanceToEnemyTargetHelper(jx,jy,enemyShip);
					break;
				}
			}
		}
		// x runs from gameWidth-2 down to gameWidth/3+1; with gameWidth 30 that is 28 down to 11.
		for(int f=gameWidth-2; f>gameWidth/3; f--)
		{
			for(int h=2; h<gameHeight/3; h++)
			{
				if(areaAvailable(f,h))
				{
					currentDist = distanceToEnemyTargetHelper(f,h,enemyShip);
					// Only a strictly larger distance replaces the choice, so on a tie the earlier
					// cell is kept.
					if(currentDist > minDist)
					{jx = f; jy = h; minDist = currentDist;}
					break;
				}
			}
		}
		for(int f=gameWidth-2; f>gameWidth/3; f--)
		{
			for(int h=gameHeight-2; h>gameHeight/3; h--)
			{
				if(areaAvailable(f,h))
				{
					currentDist = distanceToEnemyTargetHelper(f,h,enemyShip);
					if(currentDist > minDist)
					{jx = f; jy = h; minDist = currentDist;}
					break;
				}
			}
		}
		for(int f=2; f<gameWidth/3; f++)
		{
			for(int h=gameHeight-2; h>gameHeight/3; h--)
			{
				if(areaAvailable(f,h))
				{
					currentDist = distanceToEnemyTargetHelper(f,h,enemyShip);
					if(currentDist > minDist)
					{jx = f; jy = h; minDist = currentDist;}
					break;
				}
			}
		}
		if(jx == -1 && jy == -1)
		{
			//Random
			for(int f=0; f<100; f++)
			{
				// The int form of Random.Range excludes its upper bound, so the values stay within
				// 1..gameWidth-2 and 1..gameHeight-2.
				int rx = UnityEngine.Random.Range(1,gameWidth-1);
				int ry = UnityEngine.Random.Range(1,gameHeight-1);
				if(areaAvailable(rx,ry))
				{
					jx = rx;
					jy = ry;
					break;
				}
			}
		}
		
		//Found a target to jump TO?
		if(jx != -1 && jy != -1)
		{
			//Assign this jump target
			EnemyScript sc = (EnemyScript)enemyShip.GetComponent(typeof(EnemyScript));
			if(sc)
			{
				sc.setFinalDestination(jx,jy);
				return true;
			}
		}
		
		return false;
	}

	public virtual void setNextEnemyWaypoint(GameObject enemyShip)
	{
		EnemyScript sc = (EnemyScript)enemyShip.GetComponent(typeof(EnemyScript));
		if(!sc) return;
		
		// A ship with hasLineardrive first tries a jump; only when that fails, or the ship has no
		// drive, does it follow the waypoint list.
		if(sc.hasLineardrive && findJumpTarget (enemyShip))
		{
			findNewTarget (enemyShip);
		}
		else
		{
			if(enemyWaypoints.Length > 0)
			{
				// waypointIndex must be below enemyWaypoints.Length on entry. It is read before
				// being advanced and wraps after the last entry; with 3 waypoints the order is 0,
				// 1, 2, 0.
				int waypointx = getXPosFromGameObject(enemyWaypoints[sc.waypointIndex]);
				int waypointy = getYPosFromGameObject(enemyWaypoints[sc.waypointIndex]);
				sc.setFinalDestination(waypointx,waypointy);
				findNewTarget(enemyShip);
				sc.waypointIndex++;
				if(sc.waypointIndex >= enemyWaypoints.Length)
				sc.waypointIndex = 0;
			}
			else
			{
				return;
			}
		}
	}
	
	public virtual void setEnemyTarget(GameObject enemyShip)
	{
		EnemyScript sc = (EnemyScript)enemyShip.GetComponent(typeof(EnemyScript));
		sc.setdestroyedCallback(enemyDestroyed);


		if(sc.canFly)
		{
			if(useSpawnWaypoint)
					sc.setFinalDestination(getXPosFromGameObject(spawnWaypoint),getYPosFromGameObject(spawnWaypoint));
				else{
					// If no flying aggressor is found on level 4, control falls through to the
					// final else branch, which targets base fields.
					if(gameState.level == 4) //defending the borders
					{
						//Search for your own ship that is an defending aggressor
						GameObject[] friendShips = GameObject.FindGameObjectsWithTag ("Friend");
						foreach(GameObject fob in friendShips)
						{
							ShipScript sc2 = (ShipScript)fob.GetComponent(typeof(ShipScript));
							if(sc2 && sc2.canFly && sc2.isAggressor)
							{
								sc.setFinalDestination(getXPosFromGameObject(fob),getYPosFromGameObject(fob));
								return;
							}
						}

					}

					//Play Conquest attack your ships
					if(gameState.level == 3)
					{
						GameObject[] friendShips = GameObject.FindGameObjectsWithTag ("Friend");
						// Random.Range(0,0) returns 0, but the index is only used when at least
						// one friend exists.
						int targetIndex = UnityEngine.Random.Range(0,friendShips.Length);
						if(friendShips.Length > 0)
							sc.setFinalDestination(getXPosFromGameObject(friendShips[targetIndex]),getYPosFromGameObject(friendShips[targetIndex]));
					
						else
						if(basefieldsX != null)
						{
							// Random.Range with ints excludes the upper bound, so random-1 covers
							// 0..Length-1, and a single field gives index 0.
							int random = UnityEngine.Random.Range(1,basefieldsX.Length+1);
							sc.setFinalDestination(basefieldsX[random-1], basefieldsY[random-1]);
						}
						else sc.setFinalDestination(getXPosFromGameObject(@base),getYPosFromGameObject(@base));
					}
					else
					{
						if(basefieldsX != null)
						{
							int random = UnityEngine.Random.Range(1,basefieldsX.Length+1);
							sc.setFinalDestination(basefieldsX[random-1], basefieldsY[random-1]);	
							
						}
						else sc.setFinalDestination(getXPosFromGameObject(@base),getYPosFromGameObject(@base));
					}						
				}					
		}
	}

	/// <summary>
	/// Plain Euclidean distance in grid coordinates, not hex steps; from (0,0) to a target at (3,4)
	/// it gives 5.
	/// </summary>
	public virtual float distanceToEnemyTargetHelper(int x,int y, GameObject targetObject)
	{
		int readXPos = getXPosFromGameObject(targetObject);
		int readYPos = getYPosFromGameObject(targetObject);
		float distanceSquared = (readXPos - x) * (readXPos - x) + (readYPos - y) * (readYPos - y);
		return Mathf.Sqrt(distanceSquared);
	}

	/// <summary>
	/// Follows the same target choice as setEnemyTarget but returns a distance. On level 3 and in
	/// the base-field branches the target is drawn anew on every call, so two calls for the same
	/// cell can measure against different targets.
	/// </summary>
	public virtual float distanceToEnemyTarget(int x,int y)
	{
		if(useSpawnWaypoint)
		   return distanceToEnemyTargetHelper(x,y,spawnWaypoint);
		else
		{
			if(gameState.level == 4) //defending the borders
			{
				//Search for your own ship that is an defending aggressor
				GameObject[] friendShips = GameObject.FindGameObjectsWithTag ("Friend");
				foreach(GameObject fob in friendShips)
				{
					ShipScript sc2 = (ShipScript)fob.GetComponent(typeof(ShipScript));
					if(sc2 && sc2.canFly && sc2.isAggressor)
					{
						return distanceToEnemyTargetHelper(x,y,fob);
					}
				}
			}

			//Play Conquest attack your ships
			if(gameState.level == 3)
			{
				GameObject[] friendShips = GameObject.FindGameObjectsWithTag ("Friend");
				int targetIndex = UnityEngine.Random.Range(0,friendShips.Length);
				if(friendShips.Length > 0)
					return distanceToEnemyTargetHelper(x,y,friendShips[targetIndex]);
				else
				if(basefieldsX != null)
				{
					int random = UnityEngine.Random.Range(1,basefieldsX.Length+1);
					float distanceSquared = (basefieldsX[random-1] - x) * (basefieldsX[random-1] - x) + (basefieldsY[random-1] - y) * (basefieldsY[random-1] - y);
					return Mathf.Sqrt(distanceSquared);
				}
				else return distanceToEnemyTargetHelper(x,y,@base);
			}
			else
			{
				
				if(basefieldsX != null)
				{
					int random = UnityEngine.Random.Range(1,basefieldsX.Length+1);
					float distanceSquared = (basefieldsX[random-1] - x) * (basefieldsX[random-1] - x) + (basefieldsY[random-1] - y) * (basefieldsY[random-1] - y);
					return Mathf.Sqrt(distanceSquared);
				}
				else return distanceToEnemyTargetHelper(x,y,@base);
			}
		}
	}
	
	public virtual void setEnemyShieldBlockedFields(GameObject enemyShip)
	{
		EnemyScript sc = (EnemyScript)enemyShip.GetComponent(typeof(EnemyScript));
		if(sc)
		{
			if(sc.shieldAlwaysOn && sc.shieldOccupiesNeighbourFields)
			{
				// The shield-gone callback is registered only for enemies whose shield is always
				// on and occupies neighbour cells.
				sc.setShieldGoneCallback(enemyShieldGone);
				for(int f=0; f<6; f++)
				{
					int xpos = getXPosFromGameObject(enemyShip) + neighborDeltaX[f];
					int ypos = getYPosFromGameObject(enemyShip) + neighborDeltaY[f];
					// Only empty cells get 5, so enemyShieldGone clears just fields still holding
					// 5 where no other enemy stands.
					if(fieldEmptyForAI(xpos, ypos))
						gameMap[xpos + ypos * gameWidth] = 5;
				}
			}
		}
	}
	public virtual void enemyShieldGone(GameObject enemyShip)
	{
		// Only root enemy objects (no parent transform) count as standing on a cell. A neighbour
		// is reset to 0 only when it still holds 5 and no such enemy is there.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for(int f=0; f<6; f++)
		{
			int xpos = getXPosFromGameObject(enemyShip) + neighborDeltaX[f];
			int ypos = getYPosFromGameObject(enemyShip) + neighborDeltaY[f];
			bool enemyStands = false;
			foreach(GameObject other in enemies)
				if(!other.transform.parent && getXPosFromGameObject(other) == xpos && getYPosFromGameObject(other) == ypos)
					enemyStands = true;
			if(fieldOccupiedByEnemy(xpos, ypos) && !enemyStands)
				gameMap[xpos + ypos * gameWidth] = 0;
		}
	}
	
	public virtual GameObject createEnemy(int x, int y, int index)
	{
		// The index is 0-based into enemyShipTemplate; spawnEnemy passes its 1-based index minus
		// one.
		GameObject enemy = setObject(enemyShipTemplate[index],x,y,"Enemy",5,false);
		// The destination is set before findNewTarget, the same order setNextEnemyWaypoint uses.
		setEnemyTarget(enemy);
		findNewTarget(enemy);
		
		setEnemyShieldBlockedFields(enemy);

		enemy.active = true;
		
		return enemy;
	}

	public virtual void sendWaveMessage(string baseString, int messageIndex)
	{
		// At most one wave message is sent per wave; nextWave clears waveMessageSend.
		if(waveMessageSend == true)
			return;
		// With baseString "topsider" and a counter of 2, the key is "l9messagetopsider2".
		string key = "l9message" + baseString + messageCounter[messageIndex];
		string message = ts.translate("#" + key);
		// When the translation comes back equal to the bare key, nothing is shown and neither the
		// counter nor the flag advances, so the same key is tried on the next call.
		if(message == key) return;
		messageCounter[messageIndex]++;
		messageInterface.addMessage(message);
		waveMessageSend = true;

	}
	
	public virtual void sendEndMessage(string baseString)
	{
		string key = "l9message" + baseString + "final";
		string message = ts.translate("#" + key);
		messageInterface.addMessage(message);
	}

	public virtual void spawnEnemy(int enemyIndex)
	{
		int x;
		int y;
		int f;
		int h;

		// enemyIndex is 1-based. By default enemies come from enemyBase1; level 3 always uses
		// enemyBase2.
		GameObject[] enemyBase = enemyBase1;
		bool enableCheck = enemyMain1b;

		if(gameState.level == 2)
		{
			// && binds tighter than ||, so enemyBase2 is used when spawnSource is 1 and
			// enemyMain2b is set, or whenever enemyMain1b is false.
			if(spawnSource == 1 && enemyMain2b == true || enemyMain1b == false) enemyBase = enemyBase2;
		}

		if(gameState.level == 3)
		{
				enemyBase = this.enemyBase2; //central spawn left bottom or left top
		}

		if(gameState.level == 9)
		{
			int mixint;
			// Fills the array with 1..7 then 9..12, leaving out 8. The 20 random swaps then
			// shuffle these replacement indices.
			int []mixarr = new int [11];
			mixint = 0;
			for(int i = 0; i < mixarr.Length; i++)
			{
				if(i < 7)
					mixarr[i] = i + 1;
				else
					mixarr[i] = i + 2;
				}
			
			
			for(int i = 0; i < 20; i++)
			{
				int rnd1 = UnityEngine.Random.Range(0,mixarr.Length);
				int rnd2 = UnityEngine.Random.Range(0,mixarr.Length);
				int swap = mixarr[rnd1];
				mixarr[rnd1] = mixarr[rnd2];
				mixarr[rnd2] = swap;
			}
			
			// Maps the index to its faction's base and enable flag. If that faction is disabled,
			// the next shuffled index is tried; once all 11 have been used, nothing spawns.
			while(true) //Force Break
			{
			switch (enemyIndex) {
			case 1:
			case 2:
			case 3:
					enemyBase = enemyBase1;
					enableCheck = enemyMain1b;
					if(enableCheck)
						sendWaveMessage("topsider",0);
					break;
			case 4:
					enemyBase = enemyBase2;
					enableCheck = enemyMain2b;
					if(enableCheck)
						sendWaveMessage("fantan",1);
					break;
			case 5:
			case 6:
			case 7:
					enemyBase = enemyBase6;
					enableCheck = enemyMain6b;
					if(enableCheck)
						sendWaveMessage("laurins",2);
					break;
			case 8:
					enemyBase = enemyBase3;
					enableCheck = enemyMain3b;
					if(enableCheck)
						sendWaveMessage("haluter",3);
					break;
			case 9:
					enemyBase = enemyBase4;
					enableCheck = enemyMain4b;
					if(enableCheck)
						sendWaveMessage("blues",4);
					break;
			case 10:
			case 11:
			case 12:
					enemyBase = enemyBase5;
					enableCheck = enemyMain5b;
					if(enableCheck)
						sendWaveMessage("druuf",5);
					break;
			}

				if(enableCheck == false)
				{
					if(mixint >= mixarr.Length) return; //just exit this procedure, no enemies available anymore
					enemyIndex = mixarr[mixint]; //get a new random index until an existing enemy is found
					mixint++;
				}
				if(enableCheck)
					break;
			}

			// Index 8 is reached only when it is passed in directly, since replacements never draw
			// it; it is dropped while haluterCount is above 2.
			if(enemyIndex == 8 && haluterCount > 2)
				return;
		}
		
		float minDist = Mathf.Infinity;
		float currentDist = 0;
		
		int baseposx = -1;
		int baseposy = -1;

		// Checks the six neighbours of every base object and keeps the free one closest to the
		// current enemy target.
		for(h=0;h<enemyBase.Length;h++)
		{
			for(f=0; f<6; f++)
			{
				x = getXPosFromGameObject(enemyBase[h]) + neighborDeltaX[f];
				y = getYPosFromGameObject(enemyBase[h]) + neighborDeltaY[f];
				
				currentDist = distanceToEnemyTarget(x,y);
				// For ordinary values, !(currentDist >= minDist) acts as currentDist < minDist, so
				// among equal distances the first cell found wins.
				if(fieldEmptyForAI(x,y) && !(currentDist >= minDist))
				{
					minDist = currentDist;
					baseposx = x;
					baseposy = y;
				}
			}
		}
		
		// When no base has a free neighbour, nothing spawns, and the wave slot already consumed by
		// spawnOneEnemy is lost.
		if(baseposx > -1)
		{
			createEnemy(baseposx,baseposy,enemyIndex-1);
		}
	}
	
	public virtual void fillUpEnemySpawnFields()
	{
		GameObject[] respawnField = GameObject.FindGameObjectsWithTag ("EnemySpawnField");
		// At most one enemy is created per call, on the first free spawn field in tag-search
		// order, using a random template from 0 to Length-1.
		for(int f = 0; f < respawnField.Length;f++)
		{
			int fieldX = getXPosFromGameObject(respawnField[f]);
			int fieldY = getYPosFromGameObject(respawnField[f]);
			if(fieldEmptyForAI(fieldX,fieldY))
			{
				int rnd = UnityEngine.Random.Range(0,enemyShipTemplate.Length);
				createEnemy(fieldX,fieldY,rnd);
				break;
			}
		}
	}
	
	public virtual void playOwnSound(AudioClip what)
	{
		// A clip that is already playing is never interrupted; the new clip is dropped.
		if(ownSoundPlayer.isPlaying)
			return;
		
		// The stored volume is raised by 0.2; the default of 0.8 gives 1.0.
		ownSoundPlayer.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f) + 0.2f;
		ownSoundPlayer.clip = what;
		ownSoundPlayer.Play();
	}
	
	public virtual void thoraMessage(int msg)
	{
		messageInterface.addMessage(ts.translate("#thoramessagel1" + msg));
		// Language 1 plays clips from thoraMessages, any other language from thoraMessagesEn; an
		// index past the array or a null clip plays no sound.
		if(ts.getCurrentLanguage() == 1)
		{
			if(thoraMessages.Length > msg && (thoraMessages[msg] != null))
				playOwnSound(thoraMessages[msg]);
		}
		else
		{
			if(thoraMessagesEn.Length > msg && (thoraMessagesEn[msg] != null))
				playOwnSound(thoraMessagesEn[msg]);
		}
		uilayout.setTempCommander(thoraPicture,20.0f);
		
	}
	
	public virtual void transformTreffer()
	{
		// transformTrefferMessage ensures this text and sound appear only once while the flag
		// stays set.
		if(transformTrefferMessage)
			return;
		transformTrefferMessage = true;
		messageInterface.addMessage(ts.translate("#messagel6t"));
		if(ts.getCurrentLanguage() == 1)
		{
			if(thoraMessages.Length > 0 && (thoraMessages[0] != null))
				playOwnSound(thoraMessages[0]);
		}
		else
		{
			if(thoraMessagesEn.Length > 0 && (thoraMessagesEn[0] != null))
				playOwnSound(thoraMessagesEn[0]);
		}
	}

	public virtual void spawnOneEnemy()
	{//wave is current wave one up

		// initialSpawnDelay is reset by nextWave, so each wave waits until 5.0 of accumulated
		// deltaTime has passed. After that, one spawn step runs whenever 0.5 more has accumulated.
		initialSpawnDelay = initialSpawnDelay + Time.deltaTime;
		
		if(initialSpawnDelay < 5.0f)
			return;
		
		spawnEnemyTimer = spawnEnemyTimer + Time.deltaTime;
		if(spawnEnemyTimer < 0.5f)
			return;

		spawnEnemyTimer = 0;

		if(wave <= 0) //no wave availablew
			return;
		int waveIndex = this.wave - 1;//direct index in wave def array
		bool switchOnRandomSpawn = false;
		// Waves past the last definition reuse the last string and set switchOnRandomSpawn.
		if(waveIndex > waveDefinition.Length-1)
		{
			waveIndex = waveDefinition.Length-1;
			switchOnRandomSpawn = true;
		}

		// waveIndex can only be negative here when waveDefinition is empty, because the clamp
		// above then yields -1.
		if(waveIndex < 0) //no wave string available
			nextWaveSpawning = false;
		else
		if(spawnEnemyIndex >= waveDefinition[waveIndex].Length) //wave done , stop spawning
			nextWaveSpawning = false;
		else{
			// Above 12 extra enemies the step returns without advancing spawnEnemyIndex, so the
			// same character is retried on a later step.
			if(currentEnemyCount-waffenturmCount-initialEnemyCount > 12) //thats a LOT
				return;
			//spawn next enemy in wave
			string substr1 = waveDefinition[waveIndex].Substring(spawnEnemyIndex,1);
			int enemyIndex = 1;
			if(substr1.Equals("A"))
				enemyIndex = 10;
			else if(substr1.Equals("B"))
				enemyIndex = 11;
			else if(substr1.Equals("C"))
				enemyIndex = 12;
			else if(substr1.Equals("D"))
				enemyIndex = 13;
			else if(substr1.Equals("E"))
				enemyIndex = 14;
			else if(substr1.Equals("F"))
				enemyIndex = 15;
			else enemyIndex = int.Parse(substr1);

			if(gameState.level == 9)
			{
				if(switchOnRandomSpawn == true)
				{	
					// On level 9, overflow waves draw from 1..12 instead, but their first slot is
					// always index 8.
					enemyIndex = UnityEngine.Random.Range(1,13);
					if(spawnEnemyIndex == 0)
						enemyIndex = 8;
				}
			}

			spawnEnemyIndex++;
			
			spawnEnemy(enemyIndex);
		}
	}
	
	public virtual void nextWave()
	{
			// Starts the next wave. The message flag and the three spawn counters are reset, so
			// spawnOneEnemy begins again with the 5.0 delay at the start of the new wave string.
			nextWaveSpawning = true;
			waveMessageSend = false;

			wave = wave + 1;
				
			// The counter is padded to three digits; wave 7 shows as "007".
			waveDisplay.text = string.Format("{0:000}",wave);
			
			// Text, voice clip and commander picture appear only while wave is within
			// enemyMessages.Length; clip index wave-1 links wave 1 to the first clip.
			if(wave <= enemyMessages.Length)
			{
				if(gameState.level == 1)
					messageInterface.addMessage(ts.translate("#topsidermessage" + wave));
				else
				if(gameState.level == 2)
					messageInterface.addMessage(ts.translate("#fantanmessage" + wave));
				
				if(enemySoundPlayer)
				{
					if(enemySoundPlayer.isPlaying == false)
					{
						enemySoundPlayer.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f);
						if(ts.getCurrentLanguage() == 1)
						{
							if(wave <= enemyMessages.Length)
								enemySoundPlayer.clip = enemyMessages[wave-1];
						}
						else
						{
							if(wave <= enemyMessagesEn.Length)
								enemySoundPlayer.clip = enemyMessagesEn[wave-1];
						}
						enemySoundPlayer.Play();
					}
				}
				uilayout.setTempCommander(enemyPicture,20.0f);
			}
			
			if(gameState.level == 6 && wave == 7)
				messageInterface.addMessage(ts.translate("#messagel6s"));
			
			if(gameState.level == 2)
			{
				// On level 2 spawnSource cycles 0, 1, 0 and stays 0 when enemyBase2 is empty. The
				// spawn waypoint is toggled each wave whenever one exists.
				spawnSource++;
				if(spawnWaypoint != null)
				{
					useSpawnWaypoint = !useSpawnWaypoint; //2 spawn waypoints left and right
				}
				
				if(enemyBase2.Length < 1)
					spawnSource = 0;
				else
				if(spawnSource > 1)
					spawnSource = 0;
			}
			spawnEnemyIndex = 0;
			spawnEnemyTimer = 0;
			initialSpawnDelay = 0;
	}
}
