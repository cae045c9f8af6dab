/*
 * Chooses and starts each enemy ship's next move on a six-neighbour grid stored row-major in
 * gameMap (index x + y * gameWidth), and keeps the map's cell codes in step as ships and debris
 * come and go. findNewTarget first adjusts the ship's goal by level and ship type. It then steps,
 * jumps or turns toward that goal, marking the target cell before handing the move to the
 * EnemyScript with enemyArrived as the callback. enemyArrived rewrites the map for the finished
 * move, may spawn debris on level 6, and calls findNewTarget again, so each ship runs a loop of
 * move and arrival; when no move is possible, waitSomeTime is given findNewTarget to retry.
 * debrisDestroyed and debrisRecovered free debris cells and update score, money and the level 6
 * goal.
 */
using UnityEngine;

public partial class kampf1Script : MonoBehaviour
{
	/// <summary>
	/// Returns at once for objects without an EnemyScript or ships that cannot fly. Every other
	/// path ends in a wait with retry, a jump, a one-field step, a turn, or the ship leaving the
	/// scene.
	/// </summary>
	public virtual void findNewTarget(GameObject enemyShip)
	{
		EnemyScript es = enemyShip.GetComponent(typeof(EnemyScript)) as EnemyScript;
		if (!es)
		{
			return;
		}
		if (!es.canFly)
		{
			return;
		}
		int shipX = this.getXPosFromGameObject(enemyShip);
		int shipY = this.getYPosFromGameObject(enemyShip);
		int destX = es.finalX;
		int destY = es.finalY;
		// All distances here are squared grid distances, so only comparisons between them matter;
		// a ship at (3,4) heading for (6,8) starts with 3*3 + 4*4 = 25.
		int distance = ((destX - shipX) * (destX - shipX)) + ((destY - shipY) * (destY - shipY));
		int dir = 0;
		// One slot per direction, filled from index 0 by takeFreeFields in the single-field
		// branch, so only the first takeFreeFields entries are valid.
		int[] freeFieldsNewX = new int[6];
		int[] freeFieldsNewY = new int[6];
		int[] freeFieldsDist = new int[6];
		int[] directions = new int[6];
		int takeFreeFields = 0;
		bool closerFieldFound = false;
		bool dontTakeHomebaseWhithoutShield = false;
		int jumpX = 0;
		int jumpY = 0;
		int jumpStep = 0;
		// jumpFields stays -1 unless a jump scan finds a cell, which is what the later jumpFields
		// > 0 checks test.
		int jumpFields = -1;
		// A ship set to wait for an attack does nothing until it has been attacked; waitSomeTime
		// is given findNewTarget as its retry, so this check runs again each time.
		if (es.waitForAttack && !es.hasBeenAttacked)
		{
			es.waitSomeTime(shipX, shipY, this.findNewTarget);
			return;
		}
		if (this.gameState.level == 2)
		{
			// Level 2: near the spawn waypoint (squared distance under 30) the ship gets a random
			// base field as goal. Random.Range(1, n + 1) gives 1..n, so z - 1 covers every
			// basefields entry.
			if ((this.spawnWaypoint && (distance < 30)) && (destX == this.getXPosFromGameObject(this.spawnWaypoint)) && (destY == this.getYPosFromGameObject(this.spawnWaypoint)))
			{
				int z = UnityEngine.Random.Range(1, this.basefieldsX.Length + 1);
				es.setFinalDestination(this.basefieldsX[z - 1], this.basefieldsY[z - 1]);
			}
			else if ((destX == shipX) && (destY == shipY))
			{
				// At its goal on level 2 the ship leaves: its cell is freed first. Each departure
				// counts toward the limit in maxFantan, which is indexed by difficulty - 1, so
				// difficulty 1 reads entry 0.
				if (this.gameMap[shipX + (shipY * this.gameWidth)] != 0)
				{
					this.gameMap[shipX + (shipY * this.gameWidth)] = 0;
				}
				es.leaveScene(this.earth);
				this.fantanGone += 1;
				this.specialMessage.text = this.ts.translate("#fantanleft") + " " + this.fantanGone.ToString() + "/" + this.maxFantan[this.gameState.difficulty - 1].ToString();
				// Reaching the limit flags the loss and pauses the game, and the count is clamped
				// to the limit.
				if (this.fantanGone >= this.maxFantan[this.gameState.difficulty - 1])
				{
					this.loosing = true;
					this.gameState.gamePaused = true;
					this.fantanGone = this.maxFantan[this.gameState.difficulty - 1];
				}
				// The message key is built from the count; the third departure looks up
				// "#fantangets3".
				this.messageInterface.addMessage(this.ts.translate("#fantangets" + this.fantanGone));
				// The sound starts only when the player is idle, so a clip already playing is not
				// restarted.
				if (!this.enemySoundPlayer.isPlaying)
				{
					this.enemySoundPlayer.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f);
					this.enemySoundPlayer.clip = this.soundEffektFantanDown;
					this.enemySoundPlayer.Play();
				}
				return;
			}
		}
		// Level 4: a ship at its goal takes the first flying friend marked as aggressor, and the
		// local goal and distance are refreshed so the rest of this call steers toward it. Without
		// such a friend, the goal becomes the first base field.
		if ((this.gameState.level == 4) && (destX == shipX) && (destY == shipY))
		{
			GameObject[] friends = GameObject.FindGameObjectsWithTag("Friend");
			for (int i = 0; i < friends.Length; i++)
			{
				GameObject friend = friends[i];
				ShipScript ss = friend.GetComponent(typeof(ShipScript)) as ShipScript;
				if ((ss && ss.canFly) && ss.isAggressor)
				{
					es.setFinalDestination(this.getXPosFromGameObject(friend), this.getYPosFromGameObject(friend));
					destX = es.finalX;
					destY = es.finalY;
					distance = ((destX - shipX) * (destX - shipX)) + ((destY - shipY) * (destY - shipY));
					break;
				}
			}
			if ((destX == shipX) && (destY == shipY))
			{
				es.setFinalDestination(this.basefieldsX[0], this.basefieldsY[0]);
			}
		}
		if ((enemyShip.name.StartsWith("Laurin") && (destX == shipX)) && (destY == shipY))
		{
			dontTakeHomebaseWhithoutShield = false;
			// Together with the next two checks, the goal is kept only when a shield holds more
			// than zero but at most 80 percent of its maximum. With a maximum of 100, both 90
			// points and 0 points retarget, while 50 points does not.
			if ((es.shield && (es.shieldPoints > 0)) && (es.shieldPoints > (es.shieldMaxPoints * 0.8f)))
			{
				dontTakeHomebaseWhithoutShield = true;
			}
			if (!es.shield)
			{
				dontTakeHomebaseWhithoutShield = true;
			}
			if (es.shield && (es.shieldPoints <= 0))
			{
				dontTakeHomebaseWhithoutShield = true;
			}
			if (dontTakeHomebaseWhithoutShield)
			{
				// Only the first Friend-tagged object is used, because the loop breaks after one
				// pass; with no friends the goal is unchanged.
				GameObject[] friends = GameObject.FindGameObjectsWithTag("Friend");
				for (int j = 0; j < friends.Length; j++)
				{
					GameObject friend = friends[j];
					es.setFinalDestination(this.getXPosFromGameObject(friend), this.getYPosFromGameObject(friend));
					break;
				}
			}
		}
		// A Blues ship below a third of its hull (under 30 of 90, for example) tries up to 30
		// random cells and takes the first one fieldEmptyForAI accepts as its goal. If all 30
		// fail, the goal stays.
		if (enemyShip.name.StartsWith("Blues-Level") && (es.hullPoints < (es.hullMaxPoints / 3f)))
		{
			for (int m = 0; m < 30; m++)
			{
				int x = UnityEngine.Random.Range(0, this.gameWidth);
				int y = UnityEngine.Random.Range(0, this.gameHeight);
				if (this.fieldEmptyForAI(x, y))
				{
					es.setFinalDestination(x, y);
					break;
				}
			}
		}
		// Level 3 ships chase the first Friend-tagged object on every call, not only when they
		// reach their goal.
		if (this.gameState.level == 3)
		{
			GameObject[] friends = GameObject.FindGameObjectsWithTag("Friend");
			if (friends.Length > 0)
			{
				es.setFinalDestination(this.getXPosFromGameObject(friends[0]), this.getYPosFromGameObject(friends[0]));
			}
		}
		else if (((this.gameState.level == 7) || (this.gameState.level == 8)) || (this.gameState.level == 9))
		{
			if ((destX == shipX) && (destY == shipY))
			{
				GameObject[] friends = GameObject.FindGameObjectsWithTag("Friend");
				// Integer Random.Range(0, n) gives 0..n-1, and 0 when n is 0, so the index check
				// below is what skips an empty friend list.
				int friendIndex = UnityEngine.Random.Range(0, friends.Length);
				if (friendIndex < friends.Length)
				{
					es.setFinalDestination(this.getXPosFromGameObject(friends[friendIndex]), this.getYPosFromGameObject(friends[friendIndex]));
				}
			}
		}
		// Ships registered as enemyMain1..6 with more than two base parts move as multi-field
		// bodies. enemyBase[0] is read as the head and enemyBase[2] as the tail. Their positions
		// are cached in the enemyXnH/enemyXnT fields, which enemyArrived uses to clear the old
		// cells.
		if (((enemyShip == this.enemyMain1) && (this.enemyBase1.Length > 2)) || ((enemyShip == this.enemyMain2) && (this.enemyBase2.Length > 2)) || ((enemyShip == this.enemyMain3) && (this.enemyBase3.Length > 2)) || ((enemyShip == this.enemyMain4) && (this.enemyBase4.Length > 2)) || ((enemyShip == this.enemyMain5) && (this.enemyBase5.Length > 2)) || ((enemyShip == this.enemyMain6) && (this.enemyBase6.Length > 2)))
		{
			int ebHX = 0;
			int ebHY = 0;
			int ebTX = 0;
			int ebTY = 0;
			if (enemyShip == this.enemyMain1)
			{
				this.enemyX1H = this.getXPosFromGameObject(this.enemyBase1[0]);
				this.enemyY1H = this.getYPosFromGameObject(this.enemyBase1[0]);
				this.enemyX1T = this.getXPosFromGameObject(this.enemyBase1[2]);
				this.enemyY1T = this.getYPosFromGameObject(this.enemyBase1[2]);
				ebHX = this.enemyX1H;
				ebHY = this.enemyY1H;
				ebTX = this.enemyX1T;
				ebTY = this.enemyY1T;
			}
			if (enemyShip == this.enemyMain2)
			{
				this.enemyX2H = this.getXPosFromGameObject(this.enemyBase2[0]);
				this.enemyY2H = this.getYPosFromGameObject(this.enemyBase2[0]);
				this.enemyX2T = this.getXPosFromGameObject(this.enemyBase2[2]);
				this.enemyY2T = this.getYPosFromGameObject(this.enemyBase2[2]);
				ebHX = this.enemyX2H;
				ebHY = this.enemyY2H;
				ebTX = this.enemyX2T;
				ebTY = this.enemyY2T;
			}
			if (enemyShip == this.enemyMain3)
			{
				this.enemyX3H = this.getXPosFromGameObject(this.enemyBase3[0]);
				this.enemyY3H = this.getYPosFromGameObject(this.enemyBase3[0]);
				this.enemyX3T = this.getXPosFromGameObject(this.enemyBase3[2]);
				this.enemyY3T = this.getYPosFromGameObject(this.enemyBase3[2]);
				ebHX = this.enemyX3H;
				ebHY = this.enemyY3H;
				ebTX = this.enemyX3T;
				ebTY = this.enemyY3T;
			}
			if (enemyShip == this.enemyMain4)
			{
				this.enemyX4H = this.getXPosFromGameObject(this.enemyBase4[0]);
				this.enemyY4H = this.getYPosFromGameObject(this.enemyBase4[0]);
				this.enemyX4T = this.getXPosFromGameObject(this.enemyBase4[2]);
				this.enemyY4T = this.getYPosFromGameObject(this.enemyBase4[2]);
				ebHX = this.enemyX4H;
				ebHY = this.enemyY4H;
				ebTX = this.enemyX4T;
				ebTY = this.enemyY4T;
			}
			if (enemyShip == this.enemyMain5)
			{
				this.enemyX5H = this.getXPosFromGameObject(this.enemyBase5[0]);
				this.enemyY5H = this.getYPosFromGameObject(this.enemyBase5[0]);
				this.enemyX5T = this.getXPosFromGameObject(this.enemyBase5[2]);
				this.enemyY5T = this.getYPosFromGameObject(this.enemyBase5[2]);
				ebHX = this.enemyX5H;
				ebHY = this.enemyY5H;
				ebTX = this.enemyX5T;
				ebTY = this.enemyY5T;
			}
			if (enemyShip == this.enemyMain6)
			{
				this.enemyX6H = this.getXPosFromGameObject(this.enemyBase6[0]);
				this.enemyY6H = this.getYPosFromGameObject(this.enemyBase6[0]);
				this.enemyX6T = this.getXPosFromGameObject(this.enemyBase6[2]);
				this.enemyY6T = this.getYPosFromGameObject(this.enemyBase6[2]);
				ebHX = this.enemyX6H;
				ebHY = this.enemyY6H;
				ebTX = this.enemyX6T;
				ebTY = this.enemyY6T;
			}
			// Find the direction from the head whose neighbour is the ship's own cell. If the ship
			// is not next to its head, dir reaches 6 and the ship waits and retries.
			dir = 0;
			while (dir < 6)
			{
				if (((ebHX + this.neighborDeltaX[dir]) == shipX) && ((ebHY + this.neighborDeltaY[dir]) == shipY))
				{
					break;
				}
				dir++;
			}
			if (dir >= 6)
			{
				es.waitSomeTime(shipX, shipY, this.findNewTarget);
			}
			else
			{
				int dirEB = default(int);
				int newHeadX = default(int);
				int newHeadY = default(int);
				int newTailX = default(int);
				int newTailY = default(int);
				int newDistH = default(int);
				// dirEB is dir shifted by three and wrapped into 0..5; dir 4 gives 7 - 6 = 1. Head
				// and ship cell both move by this delta, and progress is measured at the ship's
				// new cell.
				dirEB = dir + 3;
				if (dirEB >= 6)
				{
					dirEB -= 6;
				}
				newHeadX = ebHX + this.neighborDeltaX[dirEB];
				newHeadY = ebHY + this.neighborDeltaY[dirEB];
				newTailX = shipX + this.neighborDeltaX[dirEB];
				newTailY = shipY + this.neighborDeltaY[dirEB];
				newDistH = ((destX - newTailX) * (destX - newTailX)) + ((destY - newTailY) * (destY - newTailY));
				// Only the head's new cell is checked for being free, and the move must strictly
				// shorten the distance.
				if (this.fieldEmptyForAI(newHeadX, newHeadY) && (newDistH < distance))
				{
					es.direction = dirEB;
					// With a working linear drive, scan 2 to 19 fields along dirEB and keep the
					// step that gets closest. The landing cell and the cells just before and after
					// it must all be free. Because the comparison is strict, a tie keeps the
					// shorter jump.
					if (es.hasLineardrive && !es.isSlowedDown())
					{
						int newDist = newDistH;
						jumpStep = 2;
						while (jumpStep < 20)
						{
							jumpX = shipX + (this.neighborDeltaX[dirEB] * jumpStep);
							jumpY = shipY + (this.neighborDeltaY[dirEB] * jumpStep);
							newDistH = ((destX - jumpX) * (destX - jumpX)) + ((destY - jumpY) * (destY - jumpY));
							if ((((newDistH < newDist) && this.fieldEmptyForAI(jumpX, jumpY)) && this.fieldEmptyForAI(shipX + (this.neighborDeltaX[dirEB] * (jumpStep - 1)), shipY + (this.neighborDeltaY[dirEB] * (jumpStep - 1)))) && this.fieldEmptyForAI(shipX + (this.neighborDeltaX[dirEB] * (jumpStep + 1)), shipY + (this.neighborDeltaY[dirEB] * (jumpStep + 1))))
							{
								jumpFields = jumpStep;
								newDist = newDistH;
							}
							jumpStep++;
						}
						if (jumpFields > 0)
						{
							jumpX = shipX + (this.neighborDeltaX[dirEB] * jumpFields);
							jumpY = shipY + (this.neighborDeltaY[dirEB] * jumpFields);
							// The landing cell and its two line neighbours are marked 4 where they
							// hold 0, and their build plates are removed, so all three checked
							// fields are reserved before setJump starts.
							if (this.gameMap[(shipX + (this.neighborDeltaX[dirEB] * (jumpFields + 0))) + ((shipY + (this.neighborDeltaY[dirEB] * (jumpFields + 0))) * this.gameWidth)] == 0)
							{
								this.gameMap[(shipX + (this.neighborDeltaX[dirEB] * (jumpFields + 0))) + ((shipY + (this.neighborDeltaY[dirEB] * (jumpFields + 0))) * this.gameWidth)] = 4;
							}
							if (this.gameMap[(shipX + (this.neighborDeltaX[dirEB] * (jumpFields - 1))) + ((shipY + (this.neighborDeltaY[dirEB] * (jumpFields - 1))) * this.gameWidth)] == 0)
							{
								this.gameMap[(shipX + (this.neighborDeltaX[dirEB] * (jumpFields - 1))) + ((shipY + (this.neighborDeltaY[dirEB] * (jumpFields - 1))) * this.gameWidth)] = 4;
							}
							if (this.gameMap[(shipX + (this.neighborDeltaX[dirEB] * (jumpFields + 1))) + ((shipY + (this.neighborDeltaY[dirEB] * (jumpFields + 1))) * this.gameWidth)] == 0)
							{
								this.gameMap[(shipX + (this.neighborDeltaX[dirEB] * (jumpFields + 1))) + ((shipY + (this.neighborDeltaY[dirEB] * (jumpFields + 1))) * this.gameWidth)] = 4;
							}
							this.removeBuildPlateAtPosition(shipX + (this.neighborDeltaX[dirEB] * (jumpFields + 0)), shipY + (this.neighborDeltaY[dirEB] * (jumpFields + 0)));
							this.removeBuildPlateAtPosition(shipX + (this.neighborDeltaX[dirEB] * (jumpFields + 1)), shipY + (this.neighborDeltaY[dirEB] * (jumpFields + 1)));
							this.removeBuildPlateAtPosition(shipX + (this.neighborDeltaX[dirEB] * (jumpFields - 1)), shipY + (this.neighborDeltaY[dirEB] * (jumpFields - 1)));
							es.setJump(shipX, shipY, jumpX, jumpY, this.getXPlaneFromGameX(jumpX), this.getYPlaneFromGameY(jumpY), this.enemyArrived);
							return;
						}
					}
					// Plain one-field move: only the new head cell is reserved, while
					// setDestination sends the ship itself to newTail.
					if (this.gameMap[newHeadX + (newHeadY * this.gameWidth)] == 0)
					{
						this.gameMap[newHeadX + (newHeadY * this.gameWidth)] = 4;
					}
					this.removeBuildPlateAtPosition(newHeadX, newHeadY);
					es.setDestination(shipX, shipY, newTailX, newTailY, this.getXPlaneFromGameX(newTailX), this.getYPlaneFromGameY(newTailY), this.enemyArrived);
				}
				else
				{
					// The straight move failed, so try a turn. The head swings to the neighbour
					// one direction round (dir + 1) and the tail moves three directions further
					// (tailDir). Both cells must be free, and the head must end closer to the goal
					// than it is now (oldDistance).
					int oldDistance = ((destX - ebHX) * (destX - ebHX)) + ((destY - ebHY) * (destY - ebHY));
					int newTailX2 = default(int);
					int newTailY2 = default(int);
					int tailDir = default(int);
					dirEB = dir + 1;
					if (dirEB >= 6)
					{
						dirEB -= 6;
					}
					newHeadX = ebHX + this.neighborDeltaX[dirEB];
					newHeadY = ebHY + this.neighborDeltaY[dirEB];
					newDistH = ((destX - newHeadX) * (destX - newHeadX)) + ((destY - newHeadY) * (destY - newHeadY));
					tailDir = dirEB + 3;
					if (tailDir >= 6)
					{
						tailDir -= 6;
					}
					newTailX2 = ebTX + this.neighborDeltaX[tailDir];
					newTailY2 = ebTY + this.neighborDeltaY[tailDir];
					if ((this.fieldEmptyForAI(newHeadX, newHeadY) && this.fieldEmptyForAI(newTailX2, newTailY2)) && (newDistH < oldDistance))
					{
						es.direction = dirEB;
						if (this.gameMap[newHeadX + (newHeadY * this.gameWidth)] == 0)
						{
							this.gameMap[newHeadX + (newHeadY * this.gameWidth)] = 4;
						}
						if (this.gameMap[newTailX2 + (newTailY2 * this.gameWidth)] == 0)
						{
							this.gameMap[newTailX2 + (newTailY2 * this.gameWidth)] = 4;
						}
						this.removeBuildPlateAtPosition(newHeadX, newHeadY);
						this.removeBuildPlateAtPosition(newTailX2, newTailY2);
						es.rotateTo((int) this.getXPlaneFromGameX(newHeadX), (int) this.getYPlaneFromGameY(newHeadY), this.enemyArrived);
					}
					else
					{
						// Second try turns the other way: dir - 1 wrapped into 0..5, so dir 0
						// gives 5.
						dirEB = dir - 1;
						if (dirEB < 0)
						{
							dirEB += 6;
						}
						newHeadX = ebHX + this.neighborDeltaX[dirEB];
						newHeadY = ebHY + this.neighborDeltaY[dirEB];
						newDistH = ((destX - newHeadX) * (destX - newHeadX)) + ((destY - newHeadY) * (destY - newHeadY));
						tailDir = dirEB + 3;
						if (tailDir >= 6)
						{
							tailDir -= 6;
						}
						newTailX2 = ebTX + this.neighborDeltaX[tailDir];
						newTailY2 = ebTY + this.neighborDeltaY[tailDir];
						if ((this.fieldEmptyForAI(newHeadX, newHeadY) && this.fieldEmptyForAI(newTailX2, newTailY2)) && (newDistH < oldDistance))
						{
							es.direction = dirEB;
							if (this.gameMap[newHeadX + (newHeadY * this.gameWidth)] == 0)
							{
								this.gameMap[newHeadX + (newHeadY * this.gameWidth)] = 4;
							}
							if (this.gameMap[newTailX2 + (newTailY2 * this.gameWidth)] == 0)
							{
								this.gameMap[newTailX2 + (newTailY2 * this.gameWidth)] = 4;
							}
							this.removeBuildPlateAtPosition(newHeadX, newHeadY);
							this.removeBuildPlateAtPosition(newTailX2, newTailY2);
							es.rotateTo((int) this.getXPlaneFromGameX(newHeadX), (int) this.getYPlaneFromGameY(newHeadY), this.enemyArrived);
						}
						else
						{
							// No move found. A linear-drive ship calls findJumpTarget, and on
							// level 9 a new random goal is sought with up to 30 tries. The wait is
							// scheduled in every case.
							if (es.hasLineardrive && !es.isSlowedDown())
							{
								this.findJumpTarget(enemyShip);
							}
							if (this.gameState.level == 9)
							{
								for (int k = 0; k < 30; k++)
								{
									int x = UnityEngine.Random.Range(0, this.gameWidth);
									int y = UnityEngine.Random.Range(0, this.gameHeight);
									if (this.fieldEmptyForAI(x, y))
									{
										es.setFinalDestination(x, y);
										break;
									}
								}
							}
							es.waitSomeTime(shipX, shipY, this.findNewTarget);
						}
					}
				}
			}
		}
		else
		{
			// Collect each free neighbour except the field the ship came from (lastX/lastY), so it
			// does not step straight back. A slot is written before the test and kept only by
			// incrementing takeFreeFields, so a rejected direction is overwritten by the next one.
			// distance drops to the best neighbour found.
			dir = 0;
			while (dir < 6)
			{
				freeFieldsNewX[takeFreeFields] = shipX + this.neighborDeltaX[dir];
				freeFieldsNewY[takeFreeFields] = shipY + this.neighborDeltaY[dir];
				directions[takeFreeFields] = dir;
				if (this.fieldEmptyForAI(freeFieldsNewX[takeFreeFields], freeFieldsNewY[takeFreeFields]))
				{
					if ((freeFieldsNewX[takeFreeFields] != es.lastX) || (freeFieldsNewY[takeFreeFields] != es.lastY))
					{
						freeFieldsDist[takeFreeFields] = ((destX - freeFieldsNewX[takeFreeFields]) * (destX - freeFieldsNewX[takeFreeFields])) + ((destY - freeFieldsNewY[takeFreeFields]) * (destY - freeFieldsNewY[takeFreeFields]));
						if (freeFieldsDist[takeFreeFields] < distance)
						{
							distance = freeFieldsDist[takeFreeFields];
							closerFieldFound = true;
						}
						takeFreeFields++;
					}
				}
				dir++;
			}
			// With no candidate the ship waits and retries.
			if (takeFreeFields < 1)
			{
				es.waitSomeTime(shipX, shipY, this.findNewTarget);
			}
			else
			{
				// By default a random candidate is chosen. When one beats the original distance,
				// the first candidate at the minimum wins instead; distances 20, 13, 13 against an
				// original 25 pick slot 1.
				dir = UnityEngine.Random.Range(0, takeFreeFields);
				if (closerFieldFound)
				{
					dir = 0;
					while (dir < takeFreeFields)
					{
						if (freeFieldsDist[dir] == distance)
						{
							break;
						}
						dir++;
					}
				}
				es.direction = directions[dir];
				if (es.hasLineardrive && !es.isSlowedDown())
				{
					// With a shield above zero but below half, try an escape jump of 6, then 5
					// fields along the chosen direction to the first free cell. That cell also
					// becomes the ship's goal.
					if ((es.shield && (es.shieldPoints > 0)) && (es.shieldPoints < (es.shieldMaxPoints * 0.5f)))
					{
						jumpStep = 6;
						while (jumpStep > 4)
						{
							jumpX = shipX + (this.neighborDeltaX[es.direction] * jumpStep);
							jumpY = shipY + (this.neighborDeltaY[es.direction] * jumpStep);
							if (this.fieldEmptyForAI(jumpX, jumpY))
							{
								jumpFields = jumpStep;
								jumpX = shipX + (this.neighborDeltaX[es.direction] * jumpFields);
								jumpY = shipY + (this.neighborDeltaY[es.direction] * jumpFields);
								if (this.gameMap[jumpX + (jumpY * this.gameWidth)] == 0)
								{
									this.gameMap[jumpX + (jumpY * this.gameWidth)] = 4;
								}
								es.setFinalDestination(jumpX, jumpY);
								this.removeBuildPlateAtPosition(jumpX, jumpY);
								es.setJump(shipX, shipY, jumpX, jumpY, this.getXPlaneFromGameX(jumpX), this.getYPlaneFromGameY(jumpY), this.enemyArrived);
								return;
							}
							jumpStep--;
						}
					}
					// Otherwise scan 4 to 9 fields for a cell closer than distance and keep the
					// last improvement. distance already holds the best neighbour's value when one
					// was closer, so a jump must beat that step.
					jumpStep = 4;
					while (jumpStep < 10)
					{
						jumpX = shipX + (this.neighborDeltaX[es.direction] * jumpStep);
						jumpY = shipY + (this.neighborDeltaY[es.direction] * jumpStep);
						int d2dest = ((destX - jumpX) * (destX - jumpX)) + ((destY - jumpY) * (destY - jumpY));
						if ((d2dest < distance) && this.fieldEmptyForAI(jumpX, jumpY))
						{
							jumpFields = jumpStep;
							distance = d2dest;
						}
						jumpStep++;
					}
					// A shield above zero but below 60 percent cancels this jump. Such a ship,
					// including one whose escape jump found no free cell, takes a single step
					// instead.
					if ((es.shield && (es.shieldPoints > 0)) && (es.shieldPoints < (es.shieldMaxPoints * 0.6f)))
					{
						jumpFields = -1;
					}
					if (jumpFields > 0)
					{
						jumpX = shipX + (this.neighborDeltaX[es.direction] * jumpFields);
						jumpY = shipY + (this.neighborDeltaY[es.direction] * jumpFields);
						if (this.gameMap[jumpX + (jumpY * this.gameWidth)] == 0)
						{
							this.gameMap[jumpX + (jumpY * this.gameWidth)] = 4;
						}
						this.removeBuildPlateAtPosition(jumpX, jumpY);
						es.setJump(shipX, shipY, jumpX, jumpY, this.getXPlaneFromGameX(jumpX), this.getYPlaneFromGameY(jumpY), this.enemyArrived);
						return;
					}
				}
				// Single step: reserve the chosen neighbour, clear its build plate and start the
				// move with enemyArrived as the callback.
				if (this.gameMap[freeFieldsNewX[dir] + (freeFieldsNewY[dir] * this.gameWidth)] == 0)
				{
					this.gameMap[freeFieldsNewX[dir] + (freeFieldsNewY[dir] * this.gameWidth)] = 4;
				}
				this.removeBuildPlateAtPosition(freeFieldsNewX[dir], freeFieldsNewY[dir]);
				es.setDestination(shipX, shipY, freeFieldsNewX[dir], freeFieldsNewY[dir], this.getXPlaneFromGameX(freeFieldsNewX[dir]), this.getYPlaneFromGameY(freeFieldsNewY[dir]), this.enemyArrived);
			}
		}
	}
	
	/// <summary>
	/// Called when a move finishes. For a multi-field ship, the head and tail cells cached by
	/// findNewTarget are cleared only if they still hold 5.
	/// </summary>
	public virtual void enemyArrived(int startX, int startY, int destX, int destY, GameObject enemyShip)
	{
		EnemyScript es = enemyShip.GetComponent(typeof(EnemyScript)) as EnemyScript;
		if (enemyShip == this.enemyMain1)
		{
			if (this.gameMap[this.enemyX1H + (this.enemyY1H * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX1H + (this.enemyY1H * this.gameWidth)] = 0;
			}
			if (this.gameMap[this.enemyX1T + (this.enemyY1T * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX1T + (this.enemyY1T * this.gameWidth)] = 0;
			}
		}
		if (enemyShip == this.enemyMain2)
		{
			if (this.gameMap[this.enemyX2H + (this.enemyY2H * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX2H + (this.enemyY2H * this.gameWidth)] = 0;
			}
			if (this.gameMap[this.enemyX2T + (this.enemyY2T * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX2T + (this.enemyY2T * this.gameWidth)] = 0;
			}
		}
		if (enemyShip == this.enemyMain3)
		{
			if (this.gameMap[this.enemyX3H + (this.enemyY3H * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX3H + (this.enemyY3H * this.gameWidth)] = 0;
			}
			if (this.gameMap[this.enemyX3T + (this.enemyY3T * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX3T + (this.enemyY3T * this.gameWidth)] = 0;
			}
		}
		if (enemyShip == this.enemyMain4)
		{
			if (this.gameMap[this.enemyX4H + (this.enemyY4H * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX4H + (this.enemyY4H * this.gameWidth)] = 0;
			}
			if (this.gameMap[this.enemyX4T + (this.enemyY4T * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX4T + (this.enemyY4T * this.gameWidth)] = 0;
			}
		}
		if (enemyShip == this.enemyMain5)
		{
			if (this.gameMap[this.enemyX5H + (this.enemyY5H * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX5H + (this.enemyY5H * this.gameWidth)] = 0;
			}
			if (this.gameMap[this.enemyX5T + (this.enemyY5T * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX5T + (this.enemyY5T * this.gameWidth)] = 0;
			}
		}
		if (enemyShip == this.enemyMain6)
		{
			if (this.gameMap[this.enemyX6H + (this.enemyY6H * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX6H + (this.enemyY6H * this.gameWidth)] = 0;
			}
			if (this.gameMap[this.enemyX6T + (this.enemyY6T * this.gameWidth)] == 5)
			{
				this.gameMap[this.enemyX6T + (this.enemyY6T * this.gameWidth)] = 0;
			}
		}
		// This order matters: the start is freed after the cached cells are cleared and before the
		// parts are re-marked, so a part standing on the start or an old head cell still ends as
		// 5.
		this.gameMap[startX + (startY * this.gameWidth)] = 0;
		this.gameMap[destX + (destY * this.gameWidth)] = 5;
		if (enemyShip == this.enemyMain1)
		{
			for (int z = 0; z < this.enemyBase1.Length; ++z)
			{
				int ebX = this.getXPosFromGameObject(this.enemyBase1[z]);
				int ebY = this.getYPosFromGameObject(this.enemyBase1[z]);
				this.gameMap[ebX + (ebY * this.gameWidth)] = 5;
			}
		}
		if (enemyShip == this.enemyMain2)
		{
			for (int z = 0; z < this.enemyBase2.Length; ++z)
			{
				int ebX = this.getXPosFromGameObject(this.enemyBase2[z]);
				int ebY = this.getYPosFromGameObject(this.enemyBase2[z]);
				this.gameMap[ebX + (ebY * this.gameWidth)] = 5;
			}
		}
		if (enemyShip == this.enemyMain3)
		{
			for (int i = 0; i < this.enemyBase3.Length; ++i)
			{
				int ebX = this.getXPosFromGameObject(this.enemyBase3[i]);
				int ebY = this.getYPosFromGameObject(this.enemyBase3[i]);
				this.gameMap[ebX + (ebY * this.gameWidth)] = 5;
			}
		}
		if (enemyShip == this.enemyMain4)
		{
			for (int j = 0; j < this.enemyBase4.Length; ++j)
			{
				int ebX = this.getXPosFromGameObject(this.enemyBase4[j]);
				int ebY = this.getYPosFromGameObject(this.enemyBase4[j]);
				this.gameMap[ebX + (ebY * this.gameWidth)] = 5;
			}
		}
		if (enemyShip == this.enemyMain5)
		{
			for (int k = 0; k < this.enemyBase5.Length; ++k)
			{
				int ebX = this.getXPosFromGameObject(this.enemyBase5[k]);
				int ebY = this.getYPosFromGameObject(this.enemyBase5[k]);
				this.gameMap[ebX + (ebY * this.gameWidth)] = 5;
			}
		}
		if (enemyShip == this.enemyMain6)
		{
			for (int l = 0; l < this.enemyBase6.Length; ++l)
			{
				int ebX = this.getXPosFromGameObject(this.enemyBase6[l]);
				int ebY = this.getYPosFromGameObject(this.enemyBase6[l]);
				this.gameMap[ebX + (ebY * this.gameWidth)] = 5;
			}
		}
		// A waypoint-driven ship within one field of its final goal (squared distance at most 1)
		// moves on to the next waypoint instead of searching. Arriving at (5,5) counts for goal
		// (6,5); for goal (6,6) the value is 2, so it does not.
		if (es && es.isWayPointDriven)
		{
			if ((new Vector2(destX, destY) - new Vector2(es.finalX, es.finalY)).sqrMagnitude <= 1)
			{
				this.setNextEnemyWaypoint(enemyShip);
				return;
			}
		}
		// Level 6: molkexSpawnCounter counts down from 2. It drops once when the hull falls below
		// two thirds and once below one third, and each drop spawns debris at the field just left.
		// With hullMaxPoints 300 the thresholds are 200 and 100. The else-if lets one call pass
		// only one threshold.
		if ((this.gameState.level == 6) && es)
		{
			bool molkexBorn = false;
			if (es.molkexSpawnCounter == 2)
			{
				if (es.hullPoints < ((es.hullMaxPoints / 3f) * 2f))
				{
					es.molkexSpawnCounter = 1;
					molkexBorn = true;
				}
			}
			else if ((es.molkexSpawnCounter == 1) && (es.hullPoints < ((es.hullMaxPoints / 3f) * 1f)))
			{
				es.molkexSpawnCounter = 0;
				molkexBorn = true;
			}
			if (molkexBorn && (es.debris != null))
			{
				UnityEngine.Vector3 debrisPosVektor = new UnityEngine.Vector3(this.getXPlaneFromGameX(startX), 0.5f, this.getYPlaneFromGameY(startY));
				GameObject debrisObject = (GameObject) UnityEngine.Object.Instantiate(es.debris, debrisPosVektor, enemyShip.transform.rotation);
				// The debris cell is marked -1, the value debrisDestroyed and debrisRecovered
				// check before freeing it.
				this.gameMap[this.getXPosFromGameObject(debrisObject) + (this.getYPosFromGameObject(debrisObject) * this.gameWidth)] = -1;
			}
		}
		// Continue the move loop; ships that switched to a new waypoint returned above.
		this.findNewTarget(enemyShip);
	}
	
	/// <summary>
	/// Frees the cell only if it still holds -1, so a cell since taken by something else stays
	/// marked. Then destroys the debris and scores 50.
	/// </summary>
	public virtual void debrisDestroyed(GameObject debris)
	{
		int mapX = this.getXPosFromGameObject(debris);
		int mapY = this.getYPosFromGameObject(debris);
		if (this.gameMap[mapX + (mapY * this.gameWidth)] == -1)
		{
			this.gameMap[mapX + (mapY * this.gameWidth)] = 0;
		}
		UnityEngine.Object.Destroy(debris);
		this.statistik.addPoints(50);
	}
	
	/// <summary>
	/// Unlike debrisDestroyed, the cell is taken from the given plane position (x and z) rather
	/// than from the object.
	/// </summary>
	public virtual void debrisRecovered(GameObject debris, UnityEngine.Vector3 pos, int moneyWorth)
	{
		int mapX = this.getXPosFromPlaneX(pos.x, pos.z);
		int mapY = this.getYPosFromPlaneY(pos.x, pos.z);
		if (this.gameMap[mapX + (mapY * this.gameWidth)] == -1)
		{
			this.gameMap[mapX + (mapY * this.gameWidth)] = 0;
		}
		UnityEngine.Object.Destroy(debris);
		this.money += moneyWorth;
		this.statistik.addPoints(moneyWorth);
		this.uilayout.updateMoney(this.money);
		this.molkexRecovered++;
		// On level 6 the player is urged on below molkexNeeded, and hitting it exactly starts the
		// research timer and hides the counter. With 3 needed, the third recovery finishes; a
		// fourth only updates the text.
		if (this.gameState.level == 6)
		{
			this.specialMessage.text = this.ts.translate("#molkexleft") + " " + this.molkexRecovered.ToString() + "/" + this.molkexNeeded.ToString();
			if (this.molkexRecovered < this.molkexNeeded)
			{
				this.messageInterface.addMessage(this.ts.translate("#messagel6more"));
			}
			else if (this.molkexRecovered == this.molkexNeeded)
			{
				this.researchDoneTimerActive = true;
				this.researchDoneTimer = 0;
				this.messageInterface.addMessage(this.ts.translate("#messagel6done"));
				this.specialMessage.active = false;
			}
		}
	}
}
