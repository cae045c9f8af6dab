public partial class kampf1Script : UnityEngine.MonoBehaviour
{
    public virtual void unitArrived(UnityEngine.GameObject unit, int startX, int startY, int finalX, int finalY, bool fromWait)
    {
        int unitX = getXPosFromGameObject(unit);
        int unitY = getYPosFromGameObject(unit);
        int i = default(int);
        int fieldX = default(int);
        int fieldY = default(int);
        ShipScript shipTemp = (ShipScript)unit.GetComponent(typeof(ShipScript));
        // After a wait the start cell was already released, so this runs only on a fresh arrival.
        // It clears the cell only while it still holds 1, so a value another unit has written
        // there since (such as the reservation 2) is kept.
        if (!fromWait && gameMap[startX + startY * gameWidth] == 1) gameMap[startX + startY * gameWidth] = 0;
        // Level 4 only: a non-aggressor unit whose name starts with "Gladiator" and stands on any
        // EnemySpawnField cell wins the level. Positions are compared as grid cells, not world
        // coordinates.
        if (gameState.level == 4 && !shipTemp.isAggressor && unit.name.StartsWith("Gladiator"))
        {
            UnityEngine.GameObject[] repairFields = UnityEngine.GameObject.FindGameObjectsWithTag("EnemySpawnField");
            for (i = 0; i < repairFields.Length; i++)
            {
                fieldX = getXPosFromGameObject(repairFields[i]);
                fieldY = getYPosFromGameObject(repairFields[i]);
                if (fieldX == unitX && fieldY == unitY)
                {
                    messageInterface.clearMessages();
                    messageInterface.addMessage(ts.translate("#endmessagel41"));
                    // Language 1 uses the enemyMessages clips and any other language uses
                    // enemyMessagesEn. Only the first clip is played, and only if the array is
                    // non-empty and that slot is set.
                    if (ts.getCurrentLanguage() == 1)
                    {
                        if (enemyMessages.Length > 0 && enemyMessages[0]) playOwnSound(enemyMessages[0]);
                    }
                    else
                    {
                        if (enemyMessagesEn.Length > 0 && enemyMessagesEn[0]) playOwnSound(enemyMessagesEn[0]);
                    }
                    unit.transform.localScale = new UnityEngine.Vector3(1.5f, 1.5f, 1.5f);
                    // The winning flag, a win time six seconds ahead and the pause are set
                    // together.
                    gameState.winning = true;
                    winTime = UnityEngine.Time.time + 6;
                    gameState.gamePaused = true;
                }
            }
        }
        // Cell value 11 marks a trigger field. The matching TriggerField object is found by
        // comparing its grid cell with the unit's cell.
        if (gameMap[unitX + unitY * gameWidth] == 11)
        {
            UnityEngine.GameObject[] triggers = UnityEngine.GameObject.FindGameObjectsWithTag("TriggerField");
            for (i = 0; i < triggers.Length; i++)
            {
                fieldX = getXPosFromGameObject(triggers[i]);
                fieldY = getYPosFromGameObject(triggers[i]);
                if (fieldX == unitX && fieldY == unitY)
                {
                    // A trigger whose parent is tagged FinalGoal wins the level four seconds later
                    // and moves the win effect to the unit's position. Processing continues below,
                    // so a LagerhalleScript on the same parent still fires.
                    if (triggers[i].transform.parent.gameObject.tag.Equals("FinalGoal"))
                    {
                        gameState.winning = true;
                        winTime = UnityEngine.Time.time + 4;
                        messageInterface.addMessage(ts.translate("#robotmessagel32"));
                        wineffect.transform.position = unit.transform.position;
                        wineffect.SetActiveRecursively(true);
                    }
                    // The hall script on the trigger's parent is triggered and counted in
                    // hallenGefunden. It can also start a six-second research timer and grant
                    // rewards based on its bots.
                    LagerhalleScript script = (LagerhalleScript)triggers[i].transform.parent.gameObject.GetComponent(typeof(LagerhalleScript));
                    if (script)
                    {
                        script.trigger();
                        hallenGefunden++;
                        if (script.researchCompleteTrigger)
                        {
                            researchDoneTimerActive = true;
                            researchDoneTimer = 6f;
                        }
                        if (script.bots.Length > 0)
                        {
                            // Each bot in the hall is worth 800 money. For example, 3 bots add
                            // 2400 and the HUD is refreshed.
                            money += 800 * script.bots.Length;
                            uilayout.updateMoney(money);
                            if (script.increaseMaxCount)
                            {
                                // With increaseMaxCount, the unit limit rises by the number of
                                // bots. For example, 3 bots raise a limit of 10 to 13, and the
                                // counter blinks.
                                maxUnitCount += script.bots.Length;
                                uilayout.updateUnitcount(curUnitCount, maxUnitCount, true);
                                uilayout.blinkUnitCountNow();
                                messageInterface.addMessage(ts.translate("#crestmessagel31"));
                                uilayout.setTempCommander(commanderCrest, 20);
                            }
                            else
                            {
                                // Without increaseMaxCount, the grid cell under bots[1] is set to
                                // 0, so units may enter it.
                                gameMap[getXPosFromGameObject(script.bots[1]) + getYPosFromGameObject(script.bots[1]) * gameWidth] = 0;
                                messageInterface.addMessage(ts.translate("#robotmessagel31"));
                                if (ts.getCurrentLanguage() == 1)
                                {
                                    if (thoraMessages.Length > 0 && thoraMessages[0]) playOwnSound(thoraMessages[0]);
                                }
                                else
                                {
                                    if (thoraMessagesEn.Length > 0 && thoraMessagesEn[0]) playOwnSound(thoraMessagesEn[0]);
                                }
                            }
                        }
                    }
                    // The trigger object is destroyed and the loop stops, so one arrival consumes
                    // at most one trigger.
                    UnityEngine.Object.Destroy(triggers[i]);
                    break;
                }
            }
        }
        // Writing 1 marks the cell as occupied. This also overwrites a trigger marker 11, so a
        // consumed trigger cell cannot fire again.
        gameMap[unitX + unitY * gameWidth] = 1;
        removeBuildPlateAtPosition(unitX, unitY);
        if (gameState.level == 3) removeSichtschutzAt(unit);
        // wholePath is a comma-separated list of x,y pairs ending in a comma, and it is consumed
        // from the end. For example, "4,5,6,7," splits into five parts: the next waypoint is (6,7)
        // from indices 2 and 3, and tempPath becomes "4,5,".
        if (shipTemp != null && shipTemp.wholePath.Length > 0)
        {
            string[] pathes = shipTemp.wholePath.Split(',');
            string tempPath = string.Empty;
            int newFinalX = int.Parse(pathes[pathes.Length - 3]);
            int newFinalY = int.Parse(pathes[pathes.Length - 2]);
            // With a single remaining waypoint, such as "6,7," (three parts), the loop is skipped
            // and tempPath stays empty, so the path is used up after this step.
            if (pathes.Length > 3)
            {
                for (int j = 0; j < pathes.Length - 3; j++) tempPath += pathes[j] + ",";
            }
            // The next cell is entered only if it is free (0) or holds 10. It is reserved before
            // the move starts, 0 becoming 2 and 10 becoming 11, so other units see it as taken.
            if (gameMap[newFinalX + newFinalY * gameWidth] == 0 || gameMap[newFinalX + newFinalY * gameWidth] == 10)
            {
                shipTemp.wholePath = tempPath;
                if (gameMap[newFinalX + newFinalY * gameWidth] == 0) gameMap[newFinalX + newFinalY * gameWidth] = 2;
                else gameMap[newFinalX + newFinalY * gameWidth] = 11;
                removeBuildPlateAtPosition(newFinalX, newFinalY);
                // setDestination receives the current cell, the final target, and the plane
                // coordinates of both the next step and the final cell. Passing unitArrived makes
                // this method run again when the step ends.
                shipTemp.setDestination(unitX, unitY, finalX, finalY, getXPlaneFromGameX(newFinalX), getYPlaneFromGameY(newFinalY), getXPlaneFromGameX(finalX), getYPlaneFromGameY(finalY), unitArrived);
                // For the selected unit, dock button 4 is refreshed: stop-flight for a flying
                // unit, rotate otherwise.
                if (unit == selectedUnit)
                    if (shipTemp.flying) uilayout.setDocButton(4, string.Empty, HUDbtStopFlight, shipTemp.flying, shipTemp.flying);
                    else uilayout.setDocButton(4, string.Empty, HUDbtRotate, shipTemp.rotateable, shipTemp.rotateable);
                return;
            }
            // When the next cell holds 1, 2 or 11, wholePath is left unchanged, so the same step
            // is retried after waitSomeTime.
            if (gameMap[newFinalX + newFinalY * gameWidth] == 1 || gameMap[newFinalX + newFinalY * gameWidth] == 2 || gameMap[newFinalX + newFinalY * gameWidth] == 11)
            {
                shipTemp.waitSomeTime();
                return;
            }
        }
        // Any other cell value, an empty path, or a missing ShipScript ends here: the unit is
        // handed to moveUnit with its final target.
        moveUnit(unit, finalX, finalY);
    }

    /// <summary>
    /// Cleans up after a unit is destroyed: clears the selection, releases its grid cells, leaves
    /// debris, updates the unit count and checks whether the player can no longer rebuild.
    /// </summary>
    public virtual void unitDestroyed(UnityEngine.GameObject unit, bool flying, int startX, int startY, float destPlaneX, float destPlaneY, UnityEngine.GameObject killer)
    {
        // On level 4, a kill by an object whose name contains "Mutter" shows the transform dialog.
        // The transformMessage flag limits this to once.
        if (killer != null && gameState.level == 4 && killer.name.Contains("Mutter") && transformMessage == false)
        {
            transformMessage = true;
            messageInterface.setDialog("#transformmessagel", 5, 0);
        }
        if (unit == previousSelectedUnit) previousSelectedUnit = null;
        // Destination markers and the range field of a destroyed selected unit are removed.
        // previousSelectedUnit is cleared after deselectUnit because deselectUnit copies
        // selectedUnit into it, which would otherwise leave the back button pointing at the
        // destroyed unit.
        if (unit == selectedUnit)
        {
            UnityEngine.GameObject[] destinationFields = UnityEngine.GameObject.FindGameObjectsWithTag("UnitDestinationField");
            for (int j = 0; j < destinationFields.Length; j++)
                UnityEngine.Object.Destroy(destinationFields[j]);
            removeWeaponRangeFields();
            deselectUnit();
            previousSelectedUnit = null;
        }
        int gridX = getXPosFromGameObject(unit);
        int gridY = getYPosFromGameObject(unit);
        // The start cell and the current cell are cleared only when they hold 1 or 2, so markers
        // such as 11 or -1 survive.
        if (gameMap[startX + startY * gameWidth] == 1) gameMap[startX + startY * gameWidth] = 0;
        if (gameMap[gridX + gridY * gameWidth] == 1) gameMap[gridX + gridY * gameWidth] = 0;
        if (gameMap[gridX + gridY * gameWidth] == 2) gameMap[gridX + gridY * gameWidth] = 0;
        // A flying unit had reserved its destination with 2, and that reservation is released.
        // gridX and gridY now point at the destination, so a flying unit's debris is placed there
        // rather than where it was hit.
        if (flying == true)
        {
            gridX = getXPosFromPlaneX(destPlaneX, destPlaneY);
            gridY = getYPosFromPlaneY(destPlaneX, destPlaneY);
            if (gameMap[gridX + gridY * gameWidth] == 2) gameMap[gridX + gridY * gameWidth] = 0;
        }
        ShipScript shipTemp = (ShipScript)unit.GetComponent(typeof(ShipScript));
        UnityEngine.GameObject debrisShip = null;
        if (shipTemp != null && shipTemp.debris != null)
        {
            UnityEngine.Vector3 debrisLocation = new UnityEngine.Vector3(getXPlaneFromGameX(gridX), 0.5f, getYPlaneFromGameY(gridY));
            debrisShip = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(shipTemp.debris, debrisLocation, unit.transform.rotation);
            DebrisScript scriptTemp = (DebrisScript)debrisShip.GetComponent(typeof(DebrisScript));
            // Debris is worth 40% of the ship's value. For example, a ship worth 2100 leaves
            // debris worth 840.
            if (scriptTemp) scriptTemp.moneyWorth = (int)(getMoneyWorth(shipTemp) * 0.4f);
        }
        UnityEngine.Object.Destroy(unit);
        // The debris cell is marked -1 using the debris object's own position, which is what
        // setCursor looks for before searching Debris objects.
        if (debrisShip != null) gameMap[getXPosFromGameObject(debrisShip) + getYPosFromGameObject(debrisShip) * gameWidth] = -1;
        curUnitCount -= 1;
        uilayout.updateUnitcount(curUnitCount, maxUnitCount, true);
        // Below level 4, the player loses when no units remain and money cannot cover the
        // difficulty-scaled price of buildObjects[0]. For example, price 500 × 1.2 = 600 against
        // 550 money pauses the game with loosing set.
        if (curUnitCount <= 0 && buildObjects.Length > 0 && gameState.level < 4)
        {
            ShipScript tempScript = (ShipScript)buildObjects[0].GetComponent(typeof(ShipScript));
            float neededMoney = tempScript.price * gameState.difficultyMultiplier[gameState.difficulty];
            if (money < neededMoney)
            {
                loosing = true;
                gameState.gamePaused = true;
            }
        }
        // Level 4 uses buildObjects[1] for the same affordability check.
        if (gameState.level == 4 && curUnitCount <= 0 && buildObjects.Length > 1)
        {
            ShipScript tempScript = (ShipScript)buildObjects[1].GetComponent(typeof(ShipScript));
            float neededMoney = tempScript.price * gameState.difficultyMultiplier[gameState.difficulty];
            if (money < neededMoney)
            {
                loosing = true;
                gameState.gamePaused = true;
            }
        }
        // Button 15 is hidden only when there is neither a current nor a previous selection to
        // return to.
        if (selectedUnit == null && previousSelectedUnit == null) uilayout.setDocButtonVisible(15, false);
    }

    /// <summary>
    /// Only the current range field is destroyed. The Unity object check skips the call when none
    /// exists or it was already destroyed.
    /// </summary>
    public virtual void removeWeaponRangeFields()
    {
        if (currentSelectorField) UnityEngine.Object.Destroy(currentSelectorField);
    }

    /// <summary>
    /// The ship's value is its base price plus the cost of each upgrade level above 1, scaled by
    /// difficulty. For example, price 1000 with engineLevel 3 at 200 per level and the other
    /// systems at level 1, with multiplier 1.5, gives (1000+400)×1.5 = 2100.
    /// </summary>
    public virtual float getMoneyWorth(ShipScript ship)
    {
        float tempWorth = ship.price;
        if (ship.engineLevel > 1) tempWorth += (ship.engineLevel - 1) * ship.engineUpdateCost;
        if (ship.weaponLevel > 1) tempWorth += (ship.weaponLevel - 1) * ship.weaponUpdateCost;
        if (ship.shieldLevel > 1) tempWorth += (ship.shieldLevel - 1) * ship.shieldUpdateCost;
        return tempWorth * gameState.difficultyMultiplier[gameState.difficulty];
    }

    /// <summary>
    /// The repair cost is the share of hull missing (damagePart) times the ship's value times
    /// repairFaktorCost, truncated to an int. For example, damagePart 0.25, value 2100 and factor
    /// 0.5 give 262.
    /// </summary>
    public virtual int getRepairCost(ShipScript ship)
    {
        float repairCost = 0;
        float damagePart = (ship.hullMaxPoints - ship.hullPoints) / ship.hullMaxPoints;
        float moneyWorth = getMoneyWorth(ship);
        repairCost = damagePart * moneyWorth * repairFaktorCost;
        return (int)repairCost;
    }

    /// <summary>
    /// This is the inverse of getRepairCost: it returns how many hull points a given amount of
    /// money buys. For example, money 100, hullMaxPoints 100, value 2000 and factor 0.5 give
    /// 100×100/1000 = 10 points.
    /// </summary>
    public virtual int getRepairPoints(float money, ShipScript ship)
    {
        float moneyWorth = getMoneyWorth(ship);
        return (int)(money * ship.hullMaxPoints / (moneyWorth * repairFaktorCost));
    }

    /// <summary>
    /// Makes a unit the selection and switches the dock to its upgrade buttons. The base on levels
    /// 1, 3 and 4 and objects without a ShipScript are ignored, though the old selection has
    /// already been dropped by then.
    /// </summary>
    public virtual void selectUnit(UnityEngine.GameObject unit)
    {
        ShipScript shipTemp = null;
        int cost = default(int);
        // Deselecting first stores the old unit in previousSelectedUnit and redraws the build
        // dock, which is then overwritten below.
        if (selectedUnit != null) deselectUnit();
        if (gameState.level == 1 || gameState.level == 3 || gameState.level == 4) if (unit == @base) return;
        shipTemp = (ShipScript)unit.GetComponent(typeof(ShipScript));
        if (shipTemp == null) return;
        selectedUnit = unit;
        // A copy of testField marks the weapon range. It starts flat at 6×6 and stores
        // weaponRange×18 as its maximum size; for example, range 4 gives 72.
        currentSelectorField = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(testField, unit.transform.position, UnityEngine.Quaternion.Euler(0, 0, 0));
        currentSelectorField.tag = "WeaponRangeField";
        currentSelectorFieldMaxSize = shipTemp.weaponRange * 18f;
        currentSelectorField.transform.localScale = new UnityEngine.Vector3(6f, 0.0001f, 6f);
        currentSelectorField.SetActiveRecursively(true);
        UnityEngine.Vector3 fieldPosition = currentSelectorField.transform.position;
        // The field sits at ground level, and on level 3 it is raised to 0.1.
        fieldPosition.y = 0;
        currentSelectorField.transform.position = fieldPosition;
        if (gameState.level == 3)
        {
            UnityEngine.Vector3 raisedPosition = currentSelectorField.transform.position;
            raisedPosition.y = 0.1f;
            currentSelectorField.transform.position = raisedPosition;
        }
        if (shipTemp.soundEffektUnitSelected) menuSoundPlayer.PlayOneShot(shipTemp.soundEffektUnitSelected, UnityEngine.PlayerPrefs.GetFloat("soundVolume", 0.8f));
        uilayout.setDocUpgrade();
        uilayout.setCommander(shipTemp.commander);
        // Any blinking dock button is stopped and left visible before the buttons are reassigned.
        if (blinkDocButtonCounter > 0)
        {
            uilayout.setDocButtonVisible(blinkDocButtonIndex, true);
            blinkDocButtonCounter = 0;
        }
        // Button slots are 0 engine, 2 weapon, 3 repair, 1 shield, 4 fly or rotate, 5 recycle, and
        // 6–9 cleared. Icon arrays are indexed by level−1, so levels start at 1, and an upgrade
        // button is enabled only below its maximum level.
        cost = (int)(shipTemp.engineUpdateCost * gameState.difficultyMultiplier[gameState.difficulty]);
        uilayout.setDocButton(0, cost.ToString(), HUDbtEngineUpgrade[shipTemp.engineLevel - 1], (shipTemp.engineLevel < shipTemp.engineMaxLevel), true);
        cost = (int)(shipTemp.weaponUpdateCost * gameState.difficultyMultiplier[gameState.difficulty]);
        uilayout.setDocButton(2, cost.ToString(), HUDbtWeaponUpgrade[shipTemp.weaponLevel - 1], (shipTemp.weaponLevel < shipTemp.weaponMaxLevel), true);
        // While shield points remain, the hull is set to full before the repair cost is computed,
        // which makes the cost 0 and disables the repair button.
        if (shipTemp.shieldPoints > 0) shipTemp.hullPoints = shipTemp.hullMaxPoints;
        int repairCost = getRepairCost(shipTemp);
        uilayout.setDocButton(3, repairCost.ToString(), HUDbtRepair, (repairCost > 0), true);
        // The shield upgrade price includes the pending repair cost. For example, 300×1.0 + 50
        // shows 350.
        cost = (int)(shipTemp.shieldUpdateCost * gameState.difficultyMultiplier[gameState.difficulty] + repairCost);
        uilayout.setDocButton(1, cost.ToString(), HUDbtShieldUpgrade[shipTemp.shieldLevel - 1], (shipTemp.shieldLevel < shipTemp.shieldMaxLevel), true);
        if (shipTemp.flying) uilayout.setDocButton(4, string.Empty, HUDbtStopFlight, shipTemp.flying, shipTemp.flying);
        else uilayout.setDocButton(4, string.Empty, HUDbtRotate, shipTemp.rotateable, shipTemp.rotateable);
        // The recycle value is half of the ship's value minus its repair cost. For example,
        // (2100−100)×0.5 = 1000.
        cost = (int)((getMoneyWorth(shipTemp) - repairCost) * 0.5f);
        if (shipTemp.sellable) uilayout.setDocButton(5, cost.ToString(), HUDbtRecycle, true, true);
        else uilayout.setDocButton(5, string.Empty, null, false, false);
        uilayout.setDocButton(6, string.Empty, null, false, false);
        uilayout.setDocButton(7, string.Empty, null, false, false);
        uilayout.setDocButton(8, string.Empty, null, false, false);
        uilayout.setDocButton(9, string.Empty, null, false, false);
        // On level 5 with bauOptionenResearch above 1, button 6 offers the laurin detector. It is
        // enabled only while the ship lacks one.
        if (gameState.level == 5 && bauOptionenResearch > 1)
        {
            cost = (int)(laurinDetectorCost * gameState.difficultyMultiplier[gameState.difficulty]);
            uilayout.setDocButton(6, cost.ToString(), HUDbtFire, !shipTemp.laurinDetector, true);
        }
        // Dock index 2 is the unit dock. A tutorial step waiting for this dock starts once its
        // button is enabled, and that button blinks for 40 counts.
        currentDockIndex = 2;
        if (tutorialWaitForActive && currentTutorialDockIndex == 2 && uilayout.getDocButtonEnabled(currentTutorialButtonIndex))
        {
            tutorialStartTime = UnityEngine.Time.time;
            tutorialMain.SetActiveRecursively(true);
            tutorialActive = true;
            tutorialWaitForActive = false;
            if (blinkDocButtonCounter > 0) uilayout.setDocButtonVisible(blinkDocButtonIndex, true);
            blinkDocButtonIndex = currentTutorialButtonIndex;
            blinkDocButtonCounter = 40;
            blinkDocButtonTimer = 0;
        }
        uilayout.setBackButtonTexture(1);
        uilayout.setDocButtonVisible(15, true);
    }

    /// <summary>
    /// Shows the build dock used when no unit is selected. It clears all ten buttons, sets the back
    /// button from previousSelectedUnit, then fills in level-dependent build and action buttons.
    /// </summary>
    public virtual void noUnitSelectedUI()
    {
        if (blinkDocButtonCounter > 0)
        {
            uilayout.setDocButtonVisible(blinkDocButtonIndex, true);
            blinkDocButtonCounter = 0;
        }
        int index = default(int);
        uilayout.setDocNormal();
        uilayout.setCommander(commanderCrest);
        for (index = 0; index < 10; index++) uilayout.setDocButton(index, string.Empty, null, false, false);
        // A remembered previous unit shows button 15 with texture 2, so the player can return to
        // it.
        if (previousSelectedUnit)
        {
            uilayout.setBackButtonTexture(2);
            uilayout.setDocButtonVisible(15, true);
        }
        else uilayout.setDocButtonVisible(15, false);
        // Level 2 shows no build or action buttons.
        if (gameState.level == 2) return;
        // maxKind is how many build types are offered: bauOptionenResearch by default, 2 or 3 on
        // level 5 depending on research, and 3 above level 5. For example, level 5 with research 0
        // shows buttons 0 and 1.
        int maxKind = bauOptionenResearch;
        if (gameState.level == 5)
            if (bauOptionenResearch < 1) maxKind = 2;
            else maxKind = 3;
        if (gameState.level > 5) maxKind = 3;
        ShipScript shipTemp = null;
        for (index = 0; index < buildObjects.Length; index++)
        {
            uilayout.setDocButton(index, string.Empty, null, false, false);
            if (maxKind > index)
            {
                int cost = default(int);
                shipTemp = (ShipScript)buildObjects[index].GetComponent(typeof(ShipScript));
                cost = (int)(shipTemp.price * gameState.difficultyMultiplier[gameState.difficulty]);
                uilayout.setDocButton(index, cost.ToString(), HUDbtBuild[index], true, true);
            }
        }
        // Button 3 is reused per level: fire removal on level 1 while fires burn, move-all on
        // level 3, and base repair on level 4.
        if (gameState.level == 1 && activeFires > 0)
        {
            int cost = (int)(deleteFireCost * gameState.difficultyMultiplier[gameState.difficulty]);
            uilayout.setDocButton(3, cost.ToString(), HUDbtFire, true, true);
        }
        if (gameState.level == 3) uilayout.setDocButton(3, string.Empty, HUDbtMoveAll, true, true);
        if (gameState.level == 4 && @base)
        {
            shipTemp = (ShipScript)@base.GetComponent(typeof(ShipScript));
            int cost = getRepairCost(shipTemp);
            uilayout.setDocButton(3, cost.ToString(), HUDbtRepair, (cost > 0), true);
        }
        // Dock index 1 is the build dock. A tutorial step waiting for it starts here in the same
        // way as in selectUnit.
        currentDockIndex = 1;
        if (tutorialWaitForActive && currentTutorialDockIndex == 1 && uilayout.getDocButtonEnabled(currentTutorialButtonIndex))
        {
            tutorialStartTime = UnityEngine.Time.time;
            tutorialMain.SetActiveRecursively(true);
            tutorialActive = true;
            tutorialWaitForActive = false;
            blinkDocButtonIndex = currentTutorialButtonIndex;
            blinkDocButtonCounter = 40;
            blinkDocButtonTimer = 0;
        }
    }

    /// <summary>
    /// The unit is kept in previousSelectedUnit so the back button can reselect it, then its range
    /// field is removed and the build dock is shown.
    /// </summary>
    public virtual void deselectUnit()
    {
        previousSelectedUnit = selectedUnit;
        selectedUnit = null;
        removeWeaponRangeFields();
        noUnitSelectedUI();
    }

    /// <summary>
    /// Converts a click point to a grid cell and dispatches on the map value. 1 toggles a friendly
    /// unit's selection, -1 handles debris, 4 or 5 handles an enemy, and anything else is a move
    /// order.
    /// </summary>
    public virtual void setCursor(UnityEngine.Vector3 hitPoint)
    {
        cursorX = getXPosFromPlaneX(hitPoint.x, hitPoint.z);
        cursorY = getYPosFromPlaneY(hitPoint.x, hitPoint.z);
        if (gameMap[cursorX + cursorY * gameWidth] == 1)
        {
            UnityEngine.GameObject[] fields = UnityEngine.GameObject.FindGameObjectsWithTag("Friend");
            int i = default(int);
            int fieldX = default(int);
            int fieldY = default(int);
            for (i = 0; i < fields.Length; i++)
            {
                // Friend objects with a parent are skipped, so only top-level units can be
                // selected.
                if (fields[i].transform.parent) continue;
                fieldX = getXPosFromGameObject(fields[i]);
                fieldY = getYPosFromGameObject(fields[i]);
                if (fieldX == cursorX && fieldY == cursorY)
                {
                    // A pending placeMarker (above -1) runs randomBuild before the selection
                    // changes.
                    if (placeMarker > -1)
                    {
                        randomBuild();
                    }
                    // Clicking the unit that is already selected deselects it.
                    if (selectedUnit == fields[i]) deselectUnit();
                    else
                    {
                        selectUnit(fields[i]);
                    }
                    return;
                }
            }
        }
        if (gameMap[cursorX + cursorY * gameWidth] == -1)
        {
            UnityEngine.GameObject[] debrisArray = UnityEngine.GameObject.FindGameObjectsWithTag("Debris");
            int i = default(int);
            for (i = 0; i < debrisArray.Length; i++)
            {
                if (getXPosFromGameObject(debrisArray[i]) == cursorX && getYPosFromGameObject(debrisArray[i]) == cursorY)
                {
                    checkOutDebris(debrisArray[i]);
                    return;
                }
            }
        }
        if ((gameMap[cursorX + cursorY * gameWidth] == 5) || (gameMap[cursorX + cursorY * gameWidth] == 4))
        {
            UnityEngine.GameObject[] enemies = UnityEngine.GameObject.FindGameObjectsWithTag("Enemy");
            int i = default(int);
            int fieldX = default(int);
            int fieldY = default(int);
            for (i = 0; i < enemies.Length; i++)
            {
                if (enemies[i].transform.parent) continue;
                fieldX = getXPosFromGameObject(enemies[i]);
                fieldY = getYPosFromGameObject(enemies[i]);
                if (fieldX == cursorX && fieldY == cursorY)
                {
                    checkOutEnemy(enemies[i]);
                    return;
                }
            }
        }
        // While moveAllUnits is set, the click becomes a move-all target. Otherwise only the
        // selected unit moves.
        if (moveAllUnits == true) moveAll(cursorX, cursorY);
        else
        {
            if (selectedUnit != null)
            {
                ShipScript tempScript = null;
                tempScript = (ShipScript)selectedUnit.GetComponent(typeof(ShipScript));
                if (tempScript)
                {
                    // Only units with canFly accept a ground target. Others get a message and the
                    // unreachable sound.
                    if (tempScript.canFly)
                    {
                        if (tempScript.soundEffektDestinationSet) menuSoundPlayer.PlayOneShot(tempScript.soundEffektDestinationSet, UnityEngine.PlayerPrefs.GetFloat("soundVolume", 0.8f));
                        moveUnit(selectedUnit, getXPosFromPlaneX(hitPoint.x, hitPoint.z), getYPosFromPlaneY(hitPoint.x, hitPoint.z));
                        // The autoDeselect preference defaults to 1, so by default the unit is
                        // deselected after an order.
                        if (UnityEngine.PlayerPrefs.GetInt("autoDeselect", 1) == 1) deselectUnit();
                    }
                    else
                    {
                        messageInterface.addMessage(ts.translate("#cannotfly"));
                        menuSoundPlayer.PlayOneShot(soundEffektDestinationUnreachable, UnityEngine.PlayerPrefs.GetFloat("soundVolume", 0.8f));
                    }
                }
            }
        }
    }

    /// <summary>
    /// The moveAllUnits flag is cleared first, so one click is used up. Every Friend object with
    /// canFly, children included, is sent to the same cell.
    /// </summary>
    public virtual void moveAll(int x, int y)
    {
        moveAllUnits = false;
        messageInterface.addMessage(ts.translate("#movealldone"));
        if (soundEffektFireDeleted.Length > 0) menuSoundPlayer.PlayOneShot(soundEffektFireDeleted[0], UnityEngine.PlayerPrefs.GetFloat("soundVolume", 0.8f));
        UnityEngine.GameObject[] fields = UnityEngine.GameObject.FindGameObjectsWithTag("Friend");
        for (int i = 0; i < fields.Length; i++)
        {
            ShipScript tempScript = null;
            tempScript = (ShipScript)fields[i].GetComponent(typeof(ShipScript));
            if (tempScript)
            {
                if (tempScript.canFly) moveUnit(fields[i], x, y);
            }
        }
    }

    /// <summary>
    /// Reveals hidden objects near a position, then converts at most one nearby placeholder into a
    /// live enemy. Search order is EnemyUnit1–3 first, then the Shielded variants.
    /// </summary>
    public virtual void enableWaffenturm(UnityEngine.GameObject where)
    {
        int posX = getXPosFromGameObject(where);
        int posY = getYPosFromGameObject(where);
        int gridX = default(int);
        int gridY = default(int);
        int i = default(int);
        int j = default(int);
        UnityEngine.GameObject[] obj = null;
        UnityEngine.GameObject tempGo = null;
        obj = UnityEngine.GameObject.FindGameObjectsWithTag("notseen");
        j = 0;
        for (; j < obj.Length; j++)
        {
            gridX = getXPosFromGameObject(obj[j]);
            gridY = getYPosFromGameObject(obj[j]);
            // The squared grid distance must be below 40. For example, an offset of (6,1) gives 37
            // and is included, while (6,2) gives 40 and is not.
            if ((new UnityEngine.Vector2(gridX, gridY) - new UnityEngine.Vector2(posX, posY)).sqrMagnitude < 40)
            {
                UnityEngine.MeshRenderer meshRen = (UnityEngine.MeshRenderer)obj[j].GetComponent(typeof(UnityEngine.MeshRenderer));
                if (!meshRen.enabled)
                {
                    meshRen.enabled = true;
                    // Retagging to AI keeps a revealed object from being found under notseen
                    // again.
                    obj[j].tag = "AI";
                }
            }
        }
        for (i = 1; i < 4; i++)
        {
            obj = UnityEngine.GameObject.FindGameObjectsWithTag("EnemyUnit" + i);
            j = 0;
            for (; j < obj.Length; j++)
            {
                gridX = getXPosFromGameObject(obj[j]);
                gridY = getYPosFromGameObject(obj[j]);
                // Below 3 means offsets up to (1,1), with a squared distance of 2. An offset of
                // (0,2) gives 4 and is excluded.
                if ((new UnityEngine.Vector2(gridX, gridY) - new UnityEngine.Vector2(posX, posY)).sqrMagnitude < 3)
                {
                    // EnemyUnit1 maps to enemy type 0, so the type index is i−1.
                    tempGo = createEnemy(gridX, gridY, i - 1);
                    EnemyScript script = (EnemyScript)tempGo.GetComponent(typeof(EnemyScript));
                    // Plain placeholders spawn with their shield removed. Shielded placeholders
                    // below skip this and keep the default shield.
                    if (script) script.removeShield();
                    if (gameState.level == 3 && obj[j].transform.parent) tempGo.transform.parent = obj[j].transform.parent;
                    // The placeholder is retagged before Destroy because Unity destroys objects at
                    // the end of the frame. Without this, a tag search in the same frame would
                    // still find it.
                    obj[j].tag = "AI";
                    UnityEngine.Object.Destroy(obj[j]);
                    return;
                }
            }
        }
        for (i = 1; i < 4; i++)
        {
            obj = UnityEngine.GameObject.FindGameObjectsWithTag("EnemyUnit" + i + "Shielded");
            j = 0;
            for (; j < obj.Length; j++)
            {
                gridX = getXPosFromGameObject(obj[j]);
                gridY = getYPosFromGameObject(obj[j]);
                if ((new UnityEngine.Vector2(gridX, gridY) - new UnityEngine.Vector2(posX, posY)).sqrMagnitude < 3)
                {
                    tempGo = createEnemy(gridX, gridY, i - 1);
                    if (gameState.level == 3 && obj[j].transform.parent) tempGo.transform.parent = obj[j].transform.parent;
                    obj[j].tag = "AI";
                    UnityEngine.Object.Destroy(obj[j]);
                    return;
                }
            }
        }
    }

    public virtual void removeSichtschutzAt(UnityEngine.GameObject source)
    {
        UnityEngine.GameObject[] sichtschutz = UnityEngine.GameObject.FindGameObjectsWithTag("sichtschutz");
        for (int s = 0; s < sichtschutz.Length; s++)
        {
            float distance = (new UnityEngine.Vector3(source.transform.position.x, 0, source.transform.position.z) - new UnityEngine.Vector3(sichtschutz[s].transform.position.x, 0, sichtschutz[s].transform.position.z)).sqrMagnitude;
            // The squared distance uses world X and Z only and must be below 800, about 28.3
            // units. Each cover within reach activates enableWaffenturm at its position and is
            // destroyed.
            if (distance < 25 * 32)
            {
                enableWaffenturm(sichtschutz[s]);
                UnityEngine.Object.Destroy(sichtschutz[s]);
            }
        }
    }

    /// <summary>
    /// Handles a click on debris: the debris is told it was selected, then a unit is assigned to
    /// deal with it.
    /// </summary>
    public virtual void checkOutDebris(UnityEngine.GameObject hitObject)
    {
        DebrisScript scriptTemp = (DebrisScript)hitObject.GetComponent(typeof(DebrisScript));
        if (scriptTemp)
        {
            scriptTemp.selected();
        }
        // With no selection, the first top-level unit in range that can collect debris takes it at
        // once. Otherwise the last in-range unit that can destroy debris is used, and if neither
        // exists a message and sound follow.
        if (selectedUnit == null)
        {
            UnityEngine.GameObject[] fields = UnityEngine.GameObject.FindGameObjectsWithTag("Friend");
            ShipScript scriptTemp2 = null;
            for (int i = 0; i < fields.Length; i++)
            {
                if (fields[i].transform.parent) continue;
                ShipScript shipScript = (ShipScript)fields[i].GetComponent(typeof(ShipScript));
                if (shipScript)
                {
                    if (shipScript.enemyInRange(hitObject) && shipScript.canCollectDebris())
                    {
                        shipScript.setDebrisTarget(hitObject);
                        return;
                    }
                    else if (shipScript.enemyInRange(hitObject) && shipScript.canDestroyDebris())
                    {
                        scriptTemp2 = shipScript;
                    }
                }
            }
            if (scriptTemp2) scriptTemp2.setDebrisTarget(hitObject);
            else
            {
                messageInterface.addMessage(ts.translate("#debrisnounitselected"));
                menuSoundPlayer.PlayOneShot(soundEffektDestinationUnreachable, UnityEngine.PlayerPrefs.GetFloat("soundVolume", 0.8f));
            }
        }
        else
        {
            ShipScript script = null;
            script = (ShipScript)selectedUnit.GetComponent(typeof(ShipScript));
            if (script)
            {
                // A selected unit in range targets the debris. Out of range, a message is shown
                // and a flying unit moves to the debris cell; a non-flying unit gets only the
                // message.
                if (script.enemyInRange(hitObject)) script.setDebrisTarget(hitObject);
                else
                {
                    messageInterface.addMessage(ts.translate("#debrisoutofrange"));
                    if (script.canFly)
                    {
                        if (script.soundEffektDestinationSet) menuSoundPlayer.PlayOneShot(script.soundEffektDestinationSet, UnityEngine.PlayerPrefs.GetFloat("soundVolume", 0.8f));
                        moveUnit(selectedUnit, getXPosFromGameObject(hitObject), getYPosFromGameObject(hitObject));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles a click on an enemy. It may reveal an invisible enemy, strip an active molkex on
    /// some levels, or order the selected unit to attack or approach.
    /// </summary>
    public virtual void checkOutEnemy(UnityEngine.GameObject hitObject)
    {
        ShipScript script = null;
        EnemyScript enemyScript = (EnemyScript)hitObject.GetComponent(typeof(EnemyScript));
        if (enemyScript)
        {
            // An invisible enemy becomes visible on click unless stayInvisibleOnAttack is set. On
            // level 5 with bauOptionenResearch above 1 it is revealed even then.
            if (enemyScript.isInvisible)
            {
                if (!enemyScript.stayInvisibleOnAttack) enemyScript.setInvisible(false);
                else if (gameState.level == 5 && bauOptionenResearch > 1) enemyScript.setInvisible(false);
            }
        }
        // On level 6 with research above 1, or on level 9, clicking an enemy with an active molkex
        // cuts its maximum hull to a tenth, clamps its hull, swaps its debris and disables the
        // molkex. For example, max 500 becomes 50 and hull 300 drops to 50.
        if ((gameState.level == 6 && bauOptionenResearch > 1) || gameState.level == 9)
        {
            if ((enemyScript) && (enemyScript.molkex) && (enemyScript.molkex.active == true))
            {
                enemyScript.hullMaxPoints = enemyScript.hullMaxPoints / 10;
                if (enemyScript.hullPoints > enemyScript.hullMaxPoints) enemyScript.hullPoints = enemyScript.hullMaxPoints;
                enemyScript.debris = bluesDebris;
                enemyScript.molkex.SetActiveRecursively(false);
                enemyScript.molkexSpawnCounter = 0;
                UnityEngine.Object.Instantiate(bluesMolkexGone, hitObject.transform.position, hitObject.transform.rotation);
                // The sound plays only while the enemy sound player is idle and a clip is set.
                if (!enemySoundPlayer.isPlaying && soundEffektFantanDown)
                {
                    enemySoundPlayer.volume = UnityEngine.PlayerPrefs.GetFloat("soundVolume", 0.8f);
                    enemySoundPlayer.clip = soundEffektFantanDown;
                    enemySoundPlayer.Play();
                }
                // Returning here means stripping the molkex uses up the click, and no attack is
                // ordered.
                return;
            }
        }
        if (selectedUnit != null)
        {
            script = (ShipScript)selectedUnit.GetComponent(typeof(ShipScript));
            if (script)
            {
                // The attack is ordered when the enemy is in range or still invisible. Otherwise a
                // flying unit moves onto the enemy's cell and a non-flying unit does nothing.
                if (script.enemyInRange(hitObject) || (enemyScript && enemyScript.isInvisible)) script.setAttackTarget(hitObject);
                else
                {
                    if (script.canFly) moveUnit(selectedUnit, getXPosFromGameObject(hitObject), getYPosFromGameObject(hitObject));
                }
            }
        }
    }
}
