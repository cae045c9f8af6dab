/*
 * Resolves combat and drives the per-frame game loop on a flat grid stored in gameMap and indexed
 * as x + y * gameWidth. The destroy handlers clear grid cells, pay out money, record kills and
 * spawn debris, and the base handler detects victory. FixedUpdate returns early for the menu, a
 * loss, a win or a pause, in that order; otherwise it runs the weapon pass, the wave check and
 * spawnOneEnemy, each with its own timer. Update only turns touches into the bTap, bMove and bZoom
 * flags and the touch deltas; it does not act on them itself.
 */
using UnityEngine;

public partial class kampf1Script : MonoBehaviour
{
    /// <summary>
    /// Removes a killed enemy and pays for it. When the enemy is parented to a LagerhalleScript
    /// object, that object is told first and its open door cell is cleared. The start, destination
    /// and current cells are reset from marker values 4 or 5 to 0. Any debris takes a third of the
    /// reward and becomes a sight-blocking -1 cell. The rest goes to money and statistics, and the
    /// killer's sound plays.
    /// </summary>
    public virtual void enemyDestroyed(int startX, int startY, int destX, int destY, int worth, GameObject enemyShip, GameObject killer)
    {
        if (enemyShip.transform.parent)
        {
            // The parent is checked first because enemies without one have no LagerhalleScript to
            // notify.
            LagerhalleScript fabrik = (LagerhalleScript)enemyShip.transform.parent.gameObject.GetComponent(typeof(LagerhalleScript));
            if (fabrik)
            {
                fabrik.towerBlown();
                if (fabrik.door && fabrik.openDoor)
                    this.gameMap[this.getXPosFromGameObject(fabrik.door) + this.getYPosFromGameObject(fabrik.door) * this.gameWidth] = 0;
            }
        }
        // Only the marker values 4 and 5 are cleared. Any other value in these cells, such as -1,
        // is left as it was.
        if (this.gameMap[destX + destY * this.gameWidth] == 4)
            this.gameMap[destX + destY * this.gameWidth] = 0;
        if (this.gameMap[destX + destY * this.gameWidth] == 5)
            this.gameMap[destX + destY * this.gameWidth] = 0;
        if (this.gameMap[startX + startY * this.gameWidth] == 5)
            this.gameMap[startX + startY * this.gameWidth] = 0;
        // The enemy's own cell can differ from startX/startY and destX/destY, so it is cleared
        // separately. The same x and y also place the debris.
        int x = this.getXPosFromGameObject(enemyShip);
        int y = this.getYPosFromGameObject(enemyShip);
        if (this.gameMap[x + y * this.gameWidth] == 5)
            this.gameMap[x + y * this.gameWidth] = 0;
        if (this.gameMap[startX + startY * this.gameWidth] == 5)
        {
            int i = 0;
            while (i < 6)
            {
                int neighborX = startX + this.neighborDeltaX[i];
                int neighborY = startY + this.neighborDeltaY[i];
                if (this.gameMap[neighborX + neighborY * this.gameWidth] == 5)
                    this.gameMap[neighborX + neighborY * this.gameWidth] = 0;
                i++;
            }
            this.gameMap[startX + startY * this.gameWidth] = 0;
        }
        // The debris is created before the enemy is destroyed, because it copies the enemy's
        // rotation and its prefab comes from the enemy's EnemyScript.
        EnemyScript ss = (EnemyScript)enemyShip.GetComponent(typeof(EnemyScript));
        GameObject newDebris = null;
        if (ss && ss.debris != null)
        {
            Vector3 debrisPosition = new Vector3(getXPlaneFromGameX(x), 0.5f, getYPlaneFromGameY(y));
            newDebris = (GameObject)GameObject.Instantiate(ss.debris, debrisPosition, enemyShip.transform.rotation);
            DebrisScript debrisScript = (DebrisScript)newDebris.GetComponent(typeof(DebrisScript));
            if (debrisScript)
            {
                // Integer division: a worth of 100 gives the debris 33 and leaves 67 for the
                // player. A worth below 3 gives the debris nothing.
                debrisScript.moneyWorth = worth / 3;
                worth -= debrisScript.moneyWorth;
            }
        }
        this.money += worth;
        this.statistik.addKill(worth);
        this.uilayout.updateMoney(this.money);
        // Sends the first Thora message once, on level 1 during wave 4. FixedUpdate sends the
        // second one when thoramsgcount is 1.
        if (this.gameState.level == 1 && this.wave == 4 && this.thoramsgcount == 0)
        {
            this.thoraMessage(this.thoramsgcount);
            this.thoramsgcount++;
        }
        // Marks the debris cell as -1, which freeSight treats as blocking the line of sight.
        if (newDebris != null)
            this.gameMap[this.getXPosFromGameObject(newDebris) + this.getYPosFromGameObject(newDebris) * this.gameWidth] = -1;
        GameObject.Destroy(enemyShip);
        if (killer)
        {
            ShipScript ss2 = (ShipScript)killer.GetComponent(typeof(ShipScript));
            if (ss2 && ss2.soundEffektUnitKilledEnemy)
                this.menuSoundPlayer.PlayOneShot(ss2.soundEffektUnitKilledEnemy, PlayerPrefs.GetFloat("soundVolume", 0.8f));
        }
    }

    /// <summary>
    /// Pays for a destroyed enemy base and clears the alive flag of whichever of the six main bases
    /// it matches. When all six flags are false, it starts the win sequence that FixedUpdate
    /// completes three seconds later.
    /// </summary>
    public virtual void enemyBaseDestroyed(int startX, int startY, int destX, int destY, int worth, GameObject enemyShip, GameObject killer)
    {
        this.money += worth;
        this.uilayout.updateMoney(this.money);
        this.statistik.addKill(worth);
        if (enemyShip == this.enemyMain1)
            this.enemyMain1b = false;
        else if (enemyShip == this.enemyMain2)
            this.enemyMain2b = false;
        else if (enemyShip == this.enemyMain3)
            this.enemyMain3b = false;
        else if (enemyShip == this.enemyMain4)
            this.enemyMain4b = false;
        else if (enemyShip == this.enemyMain5)
            this.enemyMain5b = false;
        else if (enemyShip == this.enemyMain6)
            this.enemyMain6b = false;
        // On level 9, each main base also sends its own end message, keyed by a fixed name.
        if (this.gameState.level == 9)
            if (enemyShip == this.enemyMain1)
                this.sendEndMessage("topsider");
            else if (enemyShip == this.enemyMain2)
                this.sendEndMessage("fantan");
            else if (enemyShip == this.enemyMain3)
                this.sendEndMessage("haluter");
            else if (enemyShip == this.enemyMain4)
                this.sendEndMessage("blues");
            else if (enemyShip == this.enemyMain5)
                this.sendEndMessage("druuf");
            else if (enemyShip == this.enemyMain6)
                this.sendEndMessage("laurins");
        GameObject.Destroy(enemyShip);
        // Flags for bases that a level never sets up must already be false, or this condition can
        // never be met.
        if (!this.enemyMain1b && !this.enemyMain2b && !this.enemyMain3b && !this.enemyMain4b && !this.enemyMain5b && !this.enemyMain6b)
        {
            // Pausing here does not block the win screen, because FixedUpdate checks winning
            // before it checks gamePaused.
            this.gameState.winning = true;
            this.winTime = Time.time;
            this.gameState.gamePaused = true;
        }
    }

    /// <summary>
    /// Decides whether g2 can be seen from g1 on the grid. A shared cell or a shared row always
    /// counts as visible. Otherwise the code picks one of the neighbour directions from the
    /// relative position and walks at most two steps along it. It returns false only if a step
    /// lands on a -1 cell before reaching g2. Leaving the grid, or finishing both steps, counts as
    /// visible.
    /// </summary>
    public virtual bool freeSight(GameObject g1, GameObject g2)
    {
        int x1 = this.getXPosFromGameObject(g1);
        int x2 = this.getXPosFromGameObject(g2);
        int y1 = this.getYPosFromGameObject(g1);
        int y2 = this.getYPosFromGameObject(g2);
        int dir = 0;
        // A shared column uses direction 3 (g2 has the larger y) or 0 (g2 has the smaller y).
        if (x1 == x2)
        {
            if (y1 == y2)
                return true;
            if (y1 < y2)
            {
                dir = 3;
            }
            else
            {
                dir = 0;
            }
        }
        else
        {
            // Differing columns pick 4, 5, 1 or 2 from the quadrant that g2 lies in.
            if (y1 == y2)
                return true;
            if (x1 < x2 && y1 < y2)
            {
                dir = 4;
            }
            else if (x1 < x2 && y1 > y2)
            {
                dir = 5;
            }
            else if (x1 > x2 && y1 > y2)
            {
                dir = 1;
            }
            else if (x1 > x2 && y1 < y2)
            {
                dir = 2;
            }
        }
        // Only two cells are tested, so a blocker three or more steps away never hides the target.
        for (int i = 1; i < 3; i++)
        {
            x1 += this.neighborDeltaX[dir];
            y1 += this.neighborDeltaY[dir];
            if (x1 == x2 && y1 == y2)
                return true;
            if (x1 < 0)
                break;
            if (y1 < 0)
                break;
            if (x1 >= this.gameWidth)
                break;
            if (y1 >= this.gameHeight)
                break;
            if (this.gameMap[x1 + y1 * this.gameWidth] == -1)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Runs every frame but does its work only once at least 0.1 s has built up. It advances the
    /// pending research timer, lets every friend and enemy pair check each other, makes all units
    /// fire, and recounts towers and Haluter enemies for the spawn rule. It also runs the level-4
    /// Posbi weapon. enemyFillUpTime is built up here for checkForNewSpawn.
    /// </summary>
    public virtual void checkAllWeapons()
    {
        this.lastCheckAllWeaponTime += Time.deltaTime;
        this.enemyFillUpTime += Time.deltaTime;
        if (this.lastCheckAllWeaponTime >= 0.1f)
        {
            if (this.researchDoneTimerActive)
            {
                // The whole built-up interval is added, so the research screen opens roughly 10 s
                // after checkForNewSpawn starts the timer. The flag is then dropped, so
                // researchDone runs once per start.
                this.researchDoneTimer += this.lastCheckAllWeaponTime;
                if (this.researchDoneTimer > 10f)
                {
                    this.researchDoneTimerActive = false;
                    this.researchDone();
                }
            }
            this.lastCheckAllWeaponTime = 0;
            // Tags are read fresh on each pass, so units created or destroyed since the last pass
            // are picked up.
            GameObject[] ships = GameObject.FindGameObjectsWithTag("Friend");
            GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
            EnemyScript es = null;
            ShipScript ss = null;
            int aggressorCount = 0;
            // Stored for checkForNewSpawn, which subtracts waffenturmCount from it.
            this.currentEnemyCount = enemys.Length;
            foreach (GameObject ship in ships)
            {
                foreach (GameObject enemy in enemys)
                {
                    es = (EnemyScript)enemy.GetComponent(typeof(EnemyScript));
                    ss = (ShipScript)ship.GetComponent(typeof(ShipScript));
                    // Enemies always check friendly ships. A ship checks an enemy unless that
                    // enemy's EnemyScript marks it invisible; objects without an EnemyScript are
                    // always checked.
                    if (es)
                        es.checkThisEnemy(ship);
                    if (ss)
                        if (!es)
                            ss.checkThisEnemy(enemy);
                        else
                            if (!es.isInvisible)
                                ss.checkThisEnemy(enemy);
                }
            }
            // Firing happens in a second loop, after every pair has been checked.
            foreach (GameObject ship in ships)
            {
                ss = (ShipScript)ship.GetComponent(typeof(ShipScript));
                if (ss)
                {
                    ss.fire();
                    if (ss.isAggressor)
                        aggressorCount++;
                }
            }
            // Both counters are rebuilt from the object name prefixes on each pass.
            this.waffenturmCount = 0;
            this.haluterCount = 0;
            foreach (GameObject enemy in enemys)
            {
                es = (EnemyScript)enemy.GetComponent(typeof(EnemyScript));
                if (es)
                    es.fire();
                if (enemy.name.StartsWith("Waffenturm"))
                    this.waffenturmCount++;
                if (enemy.name.StartsWith("Haluter-Level"))
                    this.haluterCount++;
            }
            // posbi weapon
            if (this.gameState.level == 4)
            {
                // The Posbi weapon fires every 30 s at a random aggressor ship. With no
                // aggressors, it hides its two-digit counter and restarts the 30 s wait.
                float posbiFireTime = 30.0f;
                if (aggressorCount < 1)
                {
                    this.posbiCounter[0].active = false;
                    this.posbiCounter[1].active = false;
                    this.lastPosbiFire = Time.time;
                }
                else if ((Time.time - this.lastPosbiFire) > posbiFireTime)
                {
                    this.lastPosbiFire = Time.time;
                    WeaponPointScript wpscript = (WeaponPointScript)this.posbiWeaponPoint.GetComponent(typeof(WeaponPointScript));
                    // The int overload of Random.Range excludes its upper bound, so j lies between
                    // 1 and aggressorCount. Each aggressor passed decrements j, and the ship that
                    // brings it to 0 is hit. For example, j = 2 targets the second aggressor in
                    // tag order.
                    int j = UnityEngine.Random.Range(1, aggressorCount + 1);
                    foreach (GameObject ship in ships)
                    {
                        ss = (ShipScript)ship.GetComponent(typeof(ShipScript));
                        if (ss && ss.isAggressor)
                            j--;
                        if (j <= 0)
                        {
                            wpscript.manualfire(ship);
                            break;
                        }
                    }
                }
                else
                {
                    // Shows the charge as a percentage capped at 99. For example, 12 s into the 30
                    // s cycle gives 40, so the tens digit is 4 and the ones digit is 0.
                    int progress = (int)(((Time.time - this.lastPosbiFire)/posbiFireTime) * 100);
                    if (progress > 99) progress = 99;
                    this.posbiCounter[1].text =  (progress % 10).ToString();
                    progress /= 10;
                    this.posbiCounter[0].text = progress.ToString();
                    this.posbiCounter[0].active = true;
                    this.posbiCounter[1].active = true;
                }
            }
        }
    }

    /// <summary>
    /// Checks the wave rules every 5 s. A new wave is due when the non-tower enemies are down to
    /// initialEnemyCount or fewer, or, if spawnTimedbased is set, when spawnTime has passed since
    /// the last wave. No wave starts while nextWaveSpawning is set; this method only sets it.
    /// Starting a wave may schedule a research screen. Separately, on level 4, the spawn fields are
    /// refilled every 30 s.
    /// </summary>
    public virtual void checkForNewSpawn()
    {
        this.checkForSpawnTimer += Time.deltaTime;
        if (!(this.checkForSpawnTimer >= 5f))
            return;
        this.checkForSpawnTimer = 0;
        bool spawnRuleMet = false;
        // Towers are excluded, so enemies that stay on the map do not hold back the next wave.
        if (this.currentEnemyCount - this.waffenturmCount <= this.initialEnemyCount) {
            spawnRuleMet = true; // everyone is destroyed
        }
        if (this.spawnTimedbased && (Time.time - this.lastWaveTime) > this.spawnTime) {
            spawnRuleMet = true;
        }
        if (this.nextWaveSpawning) {
            if(spawnRuleMet)
            spawnRuleMet = false;
        }
        if (spawnRuleMet) {
            this.nextWave();
            this.lastWaveTime = Time.time;
            this.nextWaveSpawning = true;

            // only researches in CASE after a certain wave
            if(this.gameState.level == 5) {
                if(this.wave == 9) {
                    this.researchDoneTimerActive = true;
                    this.researchDoneTimer = 0;
                }
            }
            else if (this.gameState.level == 3 ||
                     this.gameState.level == 6 ||
                     this.gameState.level == 7 ||
                     this.gameState.level == 8 ||
                     this.gameState.level == 9) {
                // level 3,6,7,8,9 no research!
            }
            else if (this.wave == 4 || this.wave == 9 || this.wave == 14) {
                this.researchDoneTimerActive = true;
                this.researchDoneTimer = 0;
            }
        }
        // enemyFillUpTime is reset on every level, but only level 4 refills. Its respawn notice is
        // shown only while spawnMessage is still true, and is then switched off.
        if (this.enemyFillUpTime > 30f) {
            this.enemyFillUpTime = 0;
            if (this.gameState.level == 4) {
                if (this.spawnMessage) {
                    this.spawnMessage = false;
                    this.messageInterface.addMessage(this.ts.translate("#respawnmmessagel40"));
                }
                this.fillUpEnemySpawnFields();
            }
        }
    }

    /// <summary>
    /// Pauses the game and shows the research-complete screen for the current research index. It
    /// does nothing once the index has reached the end of researchObjects. The text key is built
    /// from the level and the index; for example, level 2 and index 1 give "#researchdone2.1".
    /// </summary>
    public virtual void researchDone()
    {
        if(this.bauOptionenResearch >= this.researchObjects.Length)
        return;
        this.gameState.gamePaused = true;
        this.showIntro = true;
        this.inMenu = true;
        this.uilayout.hideAll();
        this.showReseachComplete = true;
        this.introText.active = false;
        this.introText2.active = true;
        this.researchObjects[this.bauOptionenResearch].SetActiveRecursively(true);
        this.introBack.active = true;
        ((TextMesh)this.introText2.GetComponent(typeof(TextMesh))).text = this.ts.translate("#researchdone" + this.gameState.level + "." + this.bauOptionenResearch) + this.ts.translate("#tapscreen");
        this.messageInterface.messages.SetActiveRecursively(false);
    }

    /// <summary>
    /// Starts the loss sequence. lostTime is recorded only on the first call, so the
    /// once-per-second calls from FixedUpdate do not push back the 4 s delay before the loss
    /// screen.
    /// </summary>
    public virtual void verloren()
    {
        if (!this.loosing)
            this.lostTime = Time.time;
        this.loosing = true;
        this.gameState.gamePaused = true;
    }

    /// <summary>
    /// Runs the game loop in a strict order. Menu, loss and win states return early. The doc-button
    /// blink still runs while paused. Everything after the pause check, such as the frame-rate
    /// fallback, dock buttons, loss checks, the selector animation, combat, spawning, the level-1
    /// fires and the tutorial, runs only during live play.
    /// </summary>
    public void FixedUpdate()
    {
        if(this.inMenu)
        return;
        // The loss screen appears 4 s after verloren. Setting inMenu makes every later call return
        // at the first check.
        if (this.loosing && Time.time - this.lostTime > 4f)
        {
            this.showIntro = true;
            this.inMenu = true;
            this.uilayout.hideAll();
            this.lostGame = true;
            this.introText.active = true;
            this.introText2.active = false;
            this.introBack.active = true;
            ((TextMesh)this.introText.GetComponent(typeof(TextMesh))).text = this.ts.translate("#losttext" + this.gameState.level) + this.ts.translate("#tapscreen");
            this.messageInterface.messages.SetActiveRecursively(false);
        }
        if (this.loosing)
            return;
        // wonGame ensures the win screen is built only once. The stored unlocked level is only
        // ever raised, never lowered.
        if (this.gameState.winning && Time.time - this.winTime > 3f && !this.wonGame)
        {
            this.showIntro = true;
            this.inMenu = true;
            this.uilayout.hideAll();
            this.wonGame = true;
            this.gameState.gamePaused = true;
            this.introText.active = true;
            this.introText2.active = false;
            this.introBack.active = true;
            ((TextMesh)this.introText.GetComponent(typeof(TextMesh))).text = this.ts.translate("#wontext" + this.gameState.level) + this.ts.translate("#tapscreen");
            this.messageInterface.messages.SetActiveRecursively(false);
            this.tutorialMain.SetActiveRecursively(false);
            if(PlayerPrefs.GetInt("levelavailable", 1) < this.gameState.level + 1)
                    PlayerPrefs.SetInt("levelavailable", this.gameState.level + 1);
        }
        if (this.gameState.winning)
            return;
        if (this.blinkDocButtonCounter > 0)
        {
            // Dividing by timeScale keeps the blink in real time at either play speed. Each 0.2 s
            // step toggles the button, which is visible on even counts and so ends visible when
            // the counter reaches 0.
            this.blinkDocButtonTimer += Time.deltaTime / Time.timeScale;
            if (this.blinkDocButtonTimer > 0.2f)
            {
                this.blinkDocButtonTimer = 0;
                this.blinkDocButtonCounter--;
                this.uilayout.setDocButtonVisible(this.blinkDocButtonIndex, this.blinkDocButtonCounter % 2 == 0);
            }
        }
        if (this.gameState.gamePaused)
            return;
        // While the frame rate stays too low, the quality level is lowered one step per frame. At
        // the lowest level the frameratesave object is switched off instead, with a message.
        if (this.frameratesave && this.frameratesave.active && this.gameState.belowMinFrame > 3)
            if (QualitySettings.GetQualityLevel() > 0)
                QualitySettings.DecreaseLevel(true);
            else
            {
                this.frameratesave.SetActiveRecursively(false);
                this.messageInterface.addMessage(this.ts.translate("#framerateremoveobject"));
            }
        this.oneSecondTimer += Time.deltaTime;
        if (this.oneSecondTimer > 1f)
        {
            this.oneSecondTimer = 0;
            // Double speed falls back to normal speed when the frame rate drops below the minimum.
            if (this.gameState.framerate < this.gameState.minFramerate && this.playspeed == 2)
            {
                this.messageInterface.addMessage(this.ts.translate("#framerateplayspeed"));
                this.playspeed = 1;
                Time.timeScale = 1f;
                this.uilayout.setSpeed(this.playspeed);
            }
            if (this.selectedUnit != null)
            {
                ShipScript ss = (ShipScript)this.selectedUnit.GetComponent(typeof(ShipScript));
                // Dock index 2 refreshes the selected unit's buttons. The shield upgrade costs
                // shieldUpdateCost times the difficulty multiplier plus the repair cost: 100 with
                // a multiplier of 1.5 and a repair cost of 20 gives 170. Recycling returns half of
                // the worth minus the repair cost: a worth of 200 and a repair cost of 40 give 80.
                if (ss && this.currentDockIndex == 2)
                {
                    // While the shield holds, the hull is kept at full.
                    if (ss.shieldPoints > 0)
                        ss.hullPoints = ss.hullMaxPoints;
                    int repairCost = this.getRepairCost(ss);
                    this.uilayout.setDocButton(3, repairCost.ToString(), this.HUDbtRepair, repairCost > 0, true);
                    float val = ss.shieldUpdateCost * this.gameState.difficultyMultiplier[this.gameState.difficulty] + repairCost;
                    this.uilayout.setDocButton(1, val.ToString(), this.HUDbtShieldUpgrade[ss.shieldLevel - 1], ss.shieldLevel < ss.shieldMaxLevel, true);
                    int recycleReturn = (int)((this.getMoneyWorth(ss) - this.getRepairCost(ss)) * 0.5f);
                    if (ss.sellable)
                        this.uilayout.setDocButton(5, recycleReturn.ToString(), this.HUDbtRecycle, true, true);
                }
            }
            else if (this.gameState.level == 4 && this.@base)
            {
                ShipScript ss2 = (ShipScript)this.@base.GetComponent(typeof(ShipScript));
                int repairCost2 = this.getRepairCost(ss2);
                this.uilayout.setDocButton(3, repairCost2.ToString(), this.HUDbtRepair, repairCost2 > 0, true);
            }
            // On every level except 3, losing the base loses the game. Level 4 also loses when no
            // Friend-tagged object remains. Level 3 has no base check and loses only when no
            // Friend is left.
            if (this.gameState.level != 3)
            {
                if (this.@base == null)
                    this.verloren();
                
                if (this.gameState.level == 4)
                    if (GameObject.FindWithTag("Friend") == null)
                        this.verloren();
            }
            else
                if (this.gameState.level == 3) 
                    if (GameObject.FindWithTag("Friend") == null)
                        this.verloren();
        }
        // The selector ring grows by 20 units per real second on x and z and snaps back to 4 once
        // it reaches its maximum. It is moved to the selected unit's x and z each frame.
        if (this.currentSelectorField && this.selectedUnit)
        {
            Vector3 scale = this.currentSelectorField.transform.localScale;
            scale.x = scale.x + Time.deltaTime * 20 / Time.timeScale;
            this.currentSelectorField.transform.localScale = scale;
            scale = this.currentSelectorField.transform.localScale;
            scale.z = scale.z + Time.deltaTime * 20 / Time.timeScale;
            this.currentSelectorField.transform.localScale = scale;
            if (this.currentSelectorField.transform.localScale.x >= this.currentSelectorFieldMaxSize)
            {
                scale = this.currentSelectorField.transform.localScale;
                scale.x = 4f;
                scale.z = 4f;
                this.currentSelectorField.transform.localScale = scale;
            }
            Vector3 position = this.currentSelectorField.transform.position;
            position.x = this.selectedUnit.transform.position.x;
            position.z = this.selectedUnit.transform.position.z;
            this.currentSelectorField.transform.position = position;
        }
        // The weapon pass runs first, so the enemy counts that checkForNewSpawn reads are at most
        // 0.1 s old.
        this.checkAllWeapons();
        this.checkForNewSpawn();
        this.spawnOneEnemy();
        if (this.gameState.level == 1 && !this.loosing && !this.lostGame)
        {
            // Level 1 only: once a second, the base takes damage equal to the number of active
            // fires.
            this.aetronDamageTimer += Time.deltaTime;
            if (this.aetronDamageTimer > 1f && this.baseScript)
            {
                if (this.activeFires > 0)
                    this.baseScript.doDamage(this.activeFires, this.activeFires, null);
                this.aetronDamageTimer = 0;
                // Panic messages escalate at below 90%, below half and below a quarter of hull.
                // panikMessageSend lets each one play at most once and skips lower ones once a
                // higher one has fired. Language 1 selects the first sound set, and any other
                // language uses the En set.
                if (this.baseScript.hullPoints < this.baseScript.hullMaxPoints / 4)
                {
                    if (this.panikMessageSend < 3)
                    {
                        this.panikMessageSend = 3;
                        this.messageInterface.addMessage(this.ts.translate("#aetronpanik3"));
                        if (this.ts.getCurrentLanguage() == 1)
                        {
                            if (this.soundEffektAetronPanik.Length >= 3 && this.soundEffektAetronPanik[2])
                                this.playOwnSound(this.soundEffektAetronPanik[2]);
                        } else if (this.soundEffektAetronPanikEn.Length >= 3 && this.soundEffektAetronPanikEn[2])
                                this.playOwnSound(this.soundEffektAetronPanikEn[2]);
                    }
                }
                else if (this.baseScript.hullPoints < this.baseScript.hullMaxPoints / 4 * 2)
                {
                    if (this.panikMessageSend < 2)
                    {
                        this.panikMessageSend = 2;
                        this.messageInterface.addMessage(this.ts.translate("#aetronpanik2"));
                        if (this.ts.getCurrentLanguage() == 1)
                        {
                            if (this.soundEffektAetronPanik.Length >= 2 && this.soundEffektAetronPanik[1])
                                this.playOwnSound(this.soundEffektAetronPanik[1]);
                        }
                        else if (this.soundEffektAetronPanikEn.Length >= 2 && this.soundEffektAetronPanikEn[1])
                                this.playOwnSound(this.soundEffektAetronPanikEn[1]);
                    }
                }
                else if (this.baseScript.hullPoints < this.baseScript.hullMaxPoints / 10 * 9 && this.panikMessageSend < 1)
                {
                    this.panikMessageSend = 1;
                    this.messageInterface.addMessage(this.ts.translate("#aetronpanik1"));
                    if (this.ts.getCurrentLanguage() == 1)
                    {
                        if (this.soundEffektAetronPanik.Length >= 1 && this.soundEffektAetronPanik[0])
                            this.playOwnSound(this.soundEffektAetronPanik[0]);
                    } else if (this.soundEffektAetronPanikEn.Length >= 1 && this.soundEffektAetronPanikEn[0])
                            this.playOwnSound(this.soundEffektAetronPanikEn[0]);
                }
                // The second Thora message fires once enemyScript1 drops below 90% hull, after the
                // first one from enemyDestroyed has been sent.
                if (this.enemyScript1.hullPoints < this.enemyScript1.hullMaxPoints / 10 * 9 && this.thoramsgcount == 1)
                {
                    this.thoraMessage(this.thoramsgcount);
                    this.thoramsgcount++;
                }
            }
        }
        // The next tutorial step runs once currentTutorialTimer seconds have passed since
        // tutorialStartTime.
        if (this.tutorialActive) {
            if(Time.time - this.tutorialStartTime > this.currentTutorialTimer) {
                this.doTutorial();
            }
        }
        // The first tutorial step starts 6 s into unpaused play.
        if(!this.tutorialInitialized) {
            tutorialInitializTimer += Time.deltaTime;
            if(tutorialInitializTimer > 6) {
                tutorialInitialized = true;
                this.doTutorial();
            }
        }


        if (this.gameState.debugGame) {
            this.debugGamemap();
        }
    }


    /// <summary>
    /// Turns touch input into movement, tap and zoom flags for other code. Input is ignored while a
    /// menu is open and for 0.5 s after it closes.
    /// </summary>
    public void Update()
    {
        if (this.inMenu)
        {
            this.menuGoneTimer = 0;
            this.bTap = false;
            this.bMove = false;
            return;
        }
        this.menuGoneTimer += Time.deltaTime;
        if (this.menuGoneTimer < 0.5f)
            return;
        // Clamping the timer to 1 keeps it past the 0.5 s threshold without letting it grow
        // without limit.
        this.menuGoneTimer = 1;
        // Movement of more than 20 pixels turns a touch into a scroll instead of a tap.
        int offset = 20;
        if (Input.touchCount == 1)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                this.bMove = false;
                this.bisScroll = false;
                this.bTap = false;
                this.bSingleTap = true;
                this.touchDeltaOld = 0;
                this.touchDeltaNew = 0;
                this.touchStartPos = t.position;
                this.touchDeltaPos = new Vector2(0, 0);
            }
            else if (t.phase == TouchPhase.Moved && this.bSingleTap)
            {
                this.touchCurrentPos = t.position;
                this.touchDeltaPos.x = this.touchCurrentPos.x - this.touchStartPos.x;
                this.touchDeltaPos.y = this.touchCurrentPos.y - this.touchStartPos.y;
                if (this.touchDeltaPos.magnitude > offset)
                {
                    this.bMove = true;
                    this.bisScroll = true;
                    // Resetting the start point makes later deltas measure movement since the last
                    // threshold crossing, not since the finger went down.
                    this.touchStartPos = this.touchCurrentPos;
                }
            }
            else if (t.phase == TouchPhase.Ended && this.bSingleTap)
                if (!this.bisScroll)
                {
                    this.bTap = true;
                    this.bMove = false;
                    this.touchStartPos = t.position;
                }
                else
                {
                    this.touchCurrentPos = t.position;
                    this.touchDeltaPos.x = this.touchCurrentPos.x - this.touchStartPos.x;
                    this.touchDeltaPos.y = this.touchCurrentPos.y - this.touchStartPos.y;
                    this.bMove = true;
                }
        }
        else if (Input.touchCount == 2)
        {
            // A second finger cancels any pending single tap.
            this.bSingleTap = false;
            Vector2 t1 = default(Vector2);
            Touch t = Input.GetTouch(0);
            t1 = t.position;
            if (t.phase == TouchPhase.Began)
            {
                this.touchDeltaOld = 0;
                this.touchDeltaNew = 0;
                this.bZoom = false;
            }
            t = Input.GetTouch(1);
            if (t.phase == TouchPhase.Began) {
                this.touchDeltaOld = 0;
                this.touchDeltaNew = 0;
                this.bZoom = false;
            }
            else {
                // touchDeltaNew holds the squared distance between the two fingers. bZoom is set
                // only once a previous reading exists, so the first frame after either finger
                // lands never counts as a zoom.
                this.touchDeltaOld = this.touchDeltaNew;
                this.touchDeltaNew = (t.position - t1).sqrMagnitude;
                if (this.touchDeltaOld != 0)
                    this.bZoom = true;
            }
        }
    }

}
