/*
 * Draws the in-level menu screens and routes HUD button presses to the actions they buy or toggle.
 * OnGUI runs guiMenu while inMenu is set, which shows one screen chosen by flags in a fixed
 * priority: showIntro (statistics, or an animated scan button that closes the intro), then
 * selectDifficulty, then selectBauoption. When no menu is open and bCheat is set, OnGUI draws
 * debug buttons instead. processButtons takes a HUD index and hands indices 0–7 to
 * processShipButtons while a unit is selected; otherwise it handles build, level-specific, speed,
 * menu, selection and zoom buttons. All of these paths read and write the shared money,
 * selectedUnit, inMenu, showIntro and gameState.gamePaused state, so a screen opened in one path
 * is closed by another.
 */
using UnityEngine;

public partial class kampf1Script : MonoBehaviour
{
    /// <summary>
    /// Called from OnGUI while inMenu is set, which can be several times per frame. It returns at
    /// once while the main menu or score screen is showing, so they are not drawn over. Otherwise
    /// exactly one branch draws: the intro (statistics or the scan button), the difficulty buttons,
    /// or the build-option selector. If none of the three flags is set, only the skin is prepared
    /// and nothing is drawn.
    /// </summary>
    public virtual void guiMenu()
    {
        if (mainMenu.mainMenuActive())
        {
            return;
        }
        if (statistik.showScore)
        {
            return;
        }
        // GUI.skin is global, and the branches below change button.normal.background and the label
        // font on it. Each branch therefore sets the background it needs itself rather than
        // relying on what an earlier call left.
        GUI.skin = menuSkin;
        GUI.skin.button.font = fs.getFontsButtonBig();
        GUI.skin.label.font = fs.getFontsLabelSmall();
        // Uses the smaller of the two scale factors so the layout fits on both axes and keeps its
        // proportions; e.g. X 1.5 and Y 1.2 give 1.2, a spacer of 12 and buttons at 0.96 of the
        // emptyButton texture size.
        float multiplier = screenMultiplierX;
        if (screenMultiplierY < multiplier)
        {
            multiplier = screenMultiplierY;
        }
        float spacer = 10 * multiplier;
        var buttonWidth = emptyButton.width * multiplier * 0.8f;
        var buttonHeight = emptyButton.height * multiplier * 0.8f;
        var allWidth = buttonWidth + 2 * spacer;
        // Centres a column that is one button wide with a spacer on each side; the difficulty
        // screen keeps this left edge, while the intro and selector branches replace it.
        var spaceLeft = (Screen.width - allWidth) / 2;
        const int buttonsCount = 5;
        // Height of five stacked buttons with six gaps, e.g. buttonHeight 60 and spacer 10 give
        // 5*60 + 6*10 = 360.
        var allHeight = buttonsCount * buttonHeight + (buttonsCount + 1) * spacer;
        var spaceTop = (Screen.height - allHeight) / 2;
        if (showIntro)
        {
            if (statistik.showStatistik)
            {
                statistik.showGui();
            }
            else
            {
                // The intro button is a fixed 150x180 area scaled by the multiplier, centred
                // horizontally and sitting one spacer above the bottom edge.
                buttonWidth = 150 * multiplier;
                buttonHeight = 180 * multiplier;
                spaceLeft = (Screen.width - buttonWidth) / 2;
                spaceTop = Screen.height - buttonHeight - spacer;
                // A null background draws the button invisibly; it still takes the click, and the
                // fingerprint textures drawn after it supply the look.
                GUI.skin.button.normal.background = null;
                // Steps the LED strip down one pixel at most once per 0.01 s of game time, so
                // repeated OnGUI calls in one frame do not speed it up. When it reaches the bottom
                // it wraps to 10; e.g. buttonHeight 180 and LED height 20 make it wrap at 160.
                if (!(Time.time - fpIndexTimer <= 0.01f))
                {
                    fpIndexTimer = Time.time;
                    fpIndex += 1;
                    if (!(fpIndex < buttonHeight - fingerPrintLed.height))
                    {
                        fpIndex = 10;
                    }
                }
                // Clicking dismisses the intro and resumes play. What follows depends on state,
                // checked in this order: first start of the level, a research result being shown,
                // a lost game, then a won game.
                if (GUI.Button(new Rect(spaceLeft + spacer, spaceTop + spacer, buttonWidth, buttonHeight), string.Empty))
                {
                    mainMenu.playClick();
                    showIntro = false;
                    inMenu = false;
                    uilayout.showAll();
                    introText.active = false;
                    introText2.active = false;
                    introBack.active = false;
                    gameState.gamePaused = false;
                    for (var i = 0; i < researchObjects.Length; i++)
                    {
                        researchObjects[i].SetActiveRecursively(false);
                    }
                    // initialStart is cleared inside this block, so the level setup, mission
                    // message and research call below run only on the first dismissal.
                    if (initialStart)
                    {
                        // Level 2 starts damaged: friendly ships at hullMaxPoints / 1.2 (e.g. 120
                        // becomes 100) and the base at half its maximum hull.
                        if (gameState.level == 2)
                        {
                            var fships = GameObject.FindGameObjectsWithTag("Friend");
                            for (var i = 0; i < fships.Length; i++)
                            {
                                // Unity's object test skips destroyed objects and missing
                                // components.
                                if (fships[i])
                                {
                                    ShipScript sj = (ShipScript)fships[i].GetComponent(typeof(ShipScript));
                                    if (sj)
                                    {
                                        sj.hullPoints = sj.hullMaxPoints / 1.2f;
                                    }
                                }
                            }
                            ShipScript sb = (ShipScript)@base.GetComponent(typeof(ShipScript));
                            if (sb)
                            {
                                sb.hullPoints = sb.hullMaxPoints / 2f;
                            }
                            if (specialMessage)
                            {
                                specialMessage.active = true;
                            }
                        }
                        initialStart = false;
                        messageInterface.messages.SetActiveRecursively(true);
                        // The message key is built from the level number, e.g. level 3 gives
                        // "#missionstext3".
                        messageInterface.addMessage(ts.translate("#missionstext" + gameState.level));
                        nextWaveSpawning = false;
                        deselectUnit();
                        researchDone();
                        // On level 4 and levels above 7, the game is paused again straight away
                        // and the build-option selector opens. It closes only once three options
                        // have been chosen there.
                        if ((gameState.level == 4) || gameState.level > 7)
                        {
                            inMenu = true;
                            optionSelected = true;
                            uilayout.hideAll();
                            gameState.gamePaused = true;
                            selectBauoption = true;
                        }
                    }
                    else
                    {
                        if (showReseachComplete)
                        {
                            // Ends any doc-button blink and leaves that button visible, so it is
                            // not left hidden partway through a blink.
                            if (blinkDocButtonCounter > 0)
                            {
                                uilayout.setDocButtonVisible(blinkDocButtonIndex, true);
                                blinkDocButtonCounter = 0;
                            }
                            // bauOptionenResearch counts unlocked build options; processButtons
                            // uses it as the number of active build buttons outside levels 5–7.
                            bauOptionenResearch += 1;
                            showReseachComplete = false;
                            deselectUnit();
                            messageInterface.messages.SetActiveRecursively(true);
                            // On level 1 the newly unlocked button blinks, e.g.
                            // bauOptionenResearch becoming 2 makes index 1 blink with a counter of
                            // 8.
                            if (gameState.level == 1)
                            {
                                blinkDocButtonIndex = bauOptionenResearch - 1;
                                blinkDocButtonCounter = 8;
                                blinkDocButtonTimer = 0;
                            }
                            // The selector opens only when options exist and none have been chosen
                            // yet. Setting optionSelected keeps it from reopening after later
                            // research.
                            if ((bauselektorObj.Length > 0) && !optionSelected)
                            {
                                inMenu = true;
                                optionSelected = true;
                                uilayout.hideAll();
                                gameState.gamePaused = true;
                                selectBauoption = true;
                            }
                        }
                        else
                        {
                            if (lostGame)
                            {
                                inMenu = true;
                                // The main menu opens with a retry caption in place of its usual
                                // back text.
                                mainMenu.backButtonText = ts.translate("#retryLevel");
                                mainMenu.showMenuNow();
                                uilayout.hideAll();
                                gameState.gamePaused = true;
                            }
                            else
                            {
                                // showEndPoints makes this run once. Setting showIntro and
                                // showStatistik again means later calls draw statistik.showGui()
                                // instead of this button, with statistikResumeCallback attached to
                                // its resume button. Resetting "savedlevel" to 0 leaves no stored
                                // level to resume.
                                if (wonGame && !showEndPoints)
                                {
                                    if (gameState.level == 2)
                                    {
                                        // difficulty runs from 1 to 3, so maxFantan is read at
                                        // index 0 to 2.
                                        statistik.setGoal(maxFantan[gameState.difficulty - 1], fantanGone);
                                    }
                                    if (gameState.level == 3)
                                    {
                                        statistik.setGoal(8, hallenGefunden);
                                    }
                                    showIntro = true;
                                    inMenu = true;
                                    showEndPoints = true;
                                    statistik.showResumeButton = true;
                                    statistik.resumeCallback = statistikResumeCallback;
                                    statistik.showStatistik = true;
                                    uilayout.hideAll();
                                    gameState.gamePaused = true;
                                    PlayerPrefs.SetInt("savedlevel", 0);
                                }
                            }
                        }
                    }
                }
                // The textures are drawn after the button so they appear above it. A second LED is
                // drawn at offset 10 once the moving one is within 5 pixels of the wrap point, so
                // the restart position is already lit before the jump; e.g. with buttonHeight 180
                // and LED height 20 this shows for fpIndex 155 to 159.
                GUI.DrawTexture(new Rect(spaceLeft + spacer, spaceTop + spacer, buttonWidth, buttonHeight), fingerPrintBack, ScaleMode.StretchToFill, true);
                GUI.DrawTexture(new Rect(spaceLeft + spacer, spaceTop + spacer + fpIndex, buttonWidth, fingerPrintLed.height), fingerPrintLed, ScaleMode.StretchToFill, true);
                if (!(fpIndex < buttonHeight - fingerPrintLed.height - 5))
                {
                    GUI.DrawTexture(new Rect(spaceLeft + spacer, spaceTop + spacer + 10, buttonWidth, fingerPrintLed.height), fingerPrintLed, ScaleMode.StretchToFill, true);
                }
            }
        }
        else
        {
            // Three stacked buttons, each with its difficulty icon drawn inside it. Choosing one
            // sets gameState.difficulty to 1, 2 or 3, the value later used to index
            // difficultyMultiplier and maxFantan. It also passes the icon to uilayout and
            // continues with showIntro1.
            if (selectDifficulty)
            {
                // Re-centres vertically for three buttons, e.g. 3*60 + 4*10 = 220 with
                // buttonHeight 60 and spacer 10.
                const int _buttonsCount = 3;
                allHeight = _buttonsCount * buttonHeight + (_buttonsCount + 1) * spacer;
                spaceTop = (Screen.height - allHeight) / 2;
                // Restores a visible button background, since the intro and selector branches set
                // it to null on the same shared skin.
                GUI.skin.button.normal.background = (Texture2D)emptyButton;
                if (GUI.Button(new Rect(spaceLeft + spacer, spaceTop + spacer, buttonWidth, buttonHeight), ts.translate("#difficulty1")))
                {
                    mainMenu.playClick();
                    gameState.difficulty = 1;
                    selectDifficulty = false;
                    uilayout.setDifficult(diffEasy);
                    showIntro1();
                }
                // The icon is a square of side buttonHeight - 4*spacer, inset 2 spacers from the
                // button's top-left corner; buttonHeight 60 and spacer 10 give a 20-pixel icon
                // offset by 20.
                GUI.DrawTexture(new Rect((spaceLeft + spacer) + 2 * spacer, (spaceTop + spacer) + 2 * spacer, buttonHeight - 4 * spacer, buttonHeight - 4 * spacer), diffEasy, ScaleMode.StretchToFill, true);
                // Each further button sits one buttonHeight plus one spacer below the previous
                // one.
                if (GUI.Button(new Rect(spaceLeft + spacer, spaceTop + 2 * spacer + buttonHeight, buttonWidth, buttonHeight), ts.translate("#difficulty2")))
                {
                    mainMenu.playClick();
                    gameState.difficulty = 2;
                    selectDifficulty = false;
                    uilayout.setDifficult(diffNormal);
                    showIntro1();
                }
                GUI.DrawTexture(new Rect((spaceLeft + spacer) + 2 * spacer, (spaceTop + 2 * spacer) + 2 * spacer + buttonHeight, buttonHeight - 4 * spacer, buttonHeight - 4 * spacer), diffNormal, ScaleMode.StretchToFill, true);
                if (GUI.Button(new Rect(spaceLeft + spacer, spaceTop + 3 * spacer + 2 * buttonHeight, buttonWidth, buttonHeight), ts.translate("#difficulty3")))
                {
                    mainMenu.playClick();
                    gameState.difficulty = 3;
                    selectDifficulty = false;
                    uilayout.setDifficult(diffHard);
                    showIntro1();
                }
                GUI.DrawTexture(new Rect((spaceLeft + spacer) + 2 * spacer, (spaceTop + 3 * spacer) + 2 * spacer + 2 * buttonHeight, buttonHeight - 4 * spacer, buttonHeight - 4 * spacer), diffHard, ScaleMode.StretchToFill, true);
            }
            else
            {
                // Draws one square button per entry in bauselektorObj in a centred row, over a
                // panel that holds a heading above the row and an optional error line below it.
                if (selectBauoption)
                {
                    // Five spacers, i.e. 50 * multiplier; sets the panel margin and the highlight
                    // sizes.
                    var fifty = spacer * 5;
                    int _buttonsCount = bauselektorObj.Length;
                    allHeight = buttonHeight;
                    // Row width is one button plus one spacer per option, e.g. 4 options,
                    // buttonHeight 60 and spacer 10 give 280.
                    allWidth = _buttonsCount * buttonHeight + _buttonsCount * spacer;
                    spaceLeft = (Screen.width - allWidth) / 2;
                    spaceTop = (Screen.height - allHeight) / 2;
                    GUI.skin.button.normal.background = null;
                    GUI.skin.label.font = fs.getFontsLabelBig();
                    GUI.skin.textField.alignment = TextAnchor.MiddleCenter;
                    // The panel reaches fifty past the row on each side and starts one button
                    // height above it. At 2.5 button heights tall it covers the heading row, the
                    // buttons and the error row.
                    GUI.DrawTexture(new Rect(spaceLeft - fifty, spaceTop - buttonHeight, allWidth + 2 * fifty, 2.5f * buttonHeight), bauselektorBack, ScaleMode.StretchToFill, true);
                    // A non-negative bauselektorPreselected marks an option that cannot be
                    // toggled, which switches the heading. The error text appears only after that
                    // option has been clicked, and its key includes the level number.
                    if (bauselektorPreselected >= 0)
                    {
                        GUI.Label(new Rect(spaceLeft, spaceTop - buttonHeight, allWidth, buttonHeight), ts.translate("#selectbuild2"));
                        if (selectbuilderror)
                        {
                            GUI.Label(new Rect(spaceLeft, spaceTop + buttonHeight, allWidth, buttonHeight), ts.translate("#selectbuilderror" + gameState.level));
                        }
                    }
                    else
                    {
                        GUI.Label(new Rect(spaceLeft, spaceTop - buttonHeight, allWidth, buttonHeight), ts.translate("#selectbuild"));
                    }
                    for (var i = 0; i < _buttonsCount; i++)
                    {
                        // Buttons have no caption and a null background; their picture is drawn
                        // last in this loop.
                        if (GUI.Button(new Rect(spaceLeft + (spacer + buttonHeight) * i, spaceTop, buttonHeight, buttonHeight), string.Empty))
                        {
                            // Clicking the preselected option plays the failure sound and shows
                            // the error instead of toggling it.
                            if (i == bauselektorPreselected)
                            {
                                menuSoundPlayer.PlayOneShot(soundEffektDestinationUnreachable, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                                selectbuilderror = true;
                            }
                            else
                            {
                                mainMenu.playClick();
                                // After each toggle, buildObjects and HUDbtBuild are refilled from
                                // slot 0 in row order from the selected flags, so removing a
                                // choice shifts later ones down. For example, flags [true, false,
                                // true, true] fill slots 0, 1 and 2 with options 0, 2 and 3.
                                // Filling the third slot closes the selector, unpauses the game
                                // and, on level 6, shows specialMessage.
                                bauselektorSelected[i] = !bauselektorSelected[i];
                                var sel = 0;
                                for (var j = 0; j < _buttonsCount; j++)
                                {
                                    if (bauselektorSelected[j])
                                    {
                                        buildObjects[sel] = bauselektorObj[j];
                                        HUDbtBuild[sel] = bauselektorButton[j];
                                        sel += 1;
                                        if (sel >= 3)
                                        {
                                            showIntro = false;
                                            inMenu = false;
                                            selectBauoption = false;
                                            uilayout.showAll();
                                            gameState.gamePaused = false;
                                            deselectUnit();
                                            if (specialMessage && (gameState.level == 6))
                                            {
                                                specialMessage.active = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The preselected option gets a large highlight of 2*fifty across at the
                        // top of its button. Selected options get a smaller one of side fifty at
                        // 0.8 of the button height. Each button's picture is drawn after these.
                        if (i == bauselektorPreselected)
                        {
                            GUI.DrawTexture(new Rect(spaceLeft + (spacer + buttonHeight) * i + (buttonHeight - 2 * fifty) / 2, spaceTop + 0 * buttonHeight * 0.4f, 2 * fifty, 2 * fifty), bauselektorHighlight, ScaleMode.ScaleToFit, true);
                        }
                        if (bauselektorSelected[i])
                        {
                            GUI.DrawTexture(new Rect(spaceLeft + (spacer + buttonHeight) * i + (buttonHeight - fifty) / 2, spaceTop + buttonHeight * 0.8f, fifty, fifty), bauselektorHighlight, ScaleMode.ScaleToFit, true);
                        }
                        GUI.DrawTexture(new Rect(spaceLeft + (spacer + buttonHeight) * i, spaceTop, buttonHeight, buttonHeight), bauselektorButton[i], ScaleMode.ScaleToFit, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unity may call this several times per frame. While a menu is open, bMove and bTap are
    /// cleared on every call, so both are false when the menu closes. Outside menus, the debug
    /// buttons appear only when bCheat is set.
    /// </summary>
    public virtual void OnGUI()
    {
        if (inMenu)
        {
            guiMenu();
            bMove = false;
            bTap = false;
        }
        else
        {
            if (bCheat)
            {
                // The debug buttons are placed relative to the width of uilayout.menuButton: two
                // on the left of the screen, two on the right.
                if (GUI.Button(new Rect(uilayout.menuButton.pixelInset.width + 90, 60, 80, 50), "+1000"))
                {
                    mainMenu.playClick();
                    money += 1000;
                    uilayout.updateMoney(money);
                }
                if (GUI.Button(new Rect(uilayout.menuButton.pixelInset.width + 5, 60, 80, 50), "Debug"))
                {
                    mainMenu.playClick();
                    // Switching debug mode also destroys every object tagged "Testlog".
                    gameState.debugGame = !gameState.debugGame;
                    var logis = GameObject.FindGameObjectsWithTag("Testlog");
                    foreach (var li in logis)
                    {
                        UnityEngine.Object.Destroy(li);
                    }
                }
                // "Win" and "Lose" only set the winning or losing flags and their start time, and
                // pause the game.
                if (GUI.Button(new Rect(Screen.width - uilayout.menuButton.pixelInset.width - 180, 60, 80, 50), "Win"))
                {
                    mainMenu.playClick();
                    gameState.winning = true;
                    winTime = Time.time;
                    gameState.gamePaused = true;
                }
                if (GUI.Button(new Rect(Screen.width - uilayout.menuButton.pixelInset.width - 90, 60, 80, 50), "Lose"))
                {
                    mainMenu.playClick();
                    lostTime = Time.time;
                    loosing = true;
                    gameState.gamePaused = true;
                }
            }
        }
    }

    /// <summary>
    /// Acts on the selected unit's ShipScript and returns if there is none. Buttons 0–2 upgrade
    /// engine, shield and weapon, 3 repairs, 4 stops or rotates, 5 recycles, and 6 buys a detector
    /// on level 5. Every price is the base cost times difficultyMultiplier[difficulty], truncated
    /// to int; e.g. 100 * 1.5 gives 150.
    /// </summary>
    public virtual void processShipButtons(int buttonPressed)
    {
        ShipScript sh = null;
        int imoneyWorth;
        int price;
        if (selectedUnit != null)
        {
            sh = (ShipScript)selectedUnit.GetComponent(typeof(ShipScript));
        }
        if (!sh)
        {
            return;
        }
        // Engine upgrade needs enough money and a level below the maximum. The icon is taken from
        // HUDbtEngineUpgrade at the new level minus 1, and the button stays enabled only while
        // another level remains.
        if (buttonPressed == 0)
        {
            price = (int)(sh.engineUpdateCost * gameState.difficultyMultiplier[gameState.difficulty]);
            if ((money >= price) && sh.engineLevel < sh.engineMaxLevel)
            {
                money -= price;
                uilayout.updateMoney(money);
                sh.engineLevel = sh.engineLevel + 1;
                sh.setEngine();
                menuSoundPlayer.PlayOneShot(soundEffektUpgradeItem, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                uilayout.setDocButton(0, price.ToString(), HUDbtEngineUpgrade[sh.engineLevel - 1], sh.engineLevel < sh.engineMaxLevel, true);
                // The recycle value is half of the ship's money worth minus its repair cost,
                // truncated; e.g. worth 400 and repair 100 give 150. It is recomputed after the
                // level change, since getMoneyWorth receives the ship in its new state.
                imoneyWorth = (int)((getMoneyWorth(sh) - getRepairCost(sh)) * 0.5f);
                if (sh.sellable)
                {
                    uilayout.setDocButton(5, imoneyWorth.ToString(), HUDbtRecycle, true, true);
                }
                UnityEngine.Object.Instantiate(updateEffet, selectedUnit.transform.position, Quaternion.Euler(0, 0, 0));
                // autoDeselect defaults to 1, so the unit is deselected after a purchase unless
                // that preference was set to something else.
                if (PlayerPrefs.GetInt("autoDeselect", 1) == 1)
                {
                    deselectUnit();
                }
            }
            else
            {
                menuSoundPlayer.PlayOneShot(soundEffektNotEnoughMoney, PlayerPrefs.GetFloat("soundVolume", 0.8f));
            }
        }
        else
        {
            // A shield upgrade also repairs the hull fully, charging price and repair cost
            // together. For example, price 200 and repair 50 require 250, and with 240 nothing is
            // bought.
            if (buttonPressed == 1)
            {
                price = (int)(sh.shieldUpdateCost * gameState.difficultyMultiplier[gameState.difficulty]);
                var repC = getRepairCost(sh);
                if ((money >= price + repC) && sh.shieldLevel < sh.shieldMaxLevel)
                {
                    // The hull is filled before the recycle value is recomputed, so that value is
                    // based on an undamaged ship.
                    sh.hullPoints = sh.hullMaxPoints;
                    uilayout.setDocButton(3, "0", HUDbtRepair, false, true);
                    money = money - price - repC;
                    uilayout.updateMoney(money);
                    sh.shieldLevel = sh.shieldLevel + 1;
                    sh.setShield();
                    menuSoundPlayer.PlayOneShot(soundEffektUpgradeItem, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                    uilayout.setDocButton(1, price.ToString(), HUDbtShieldUpgrade[sh.shieldLevel - 1], sh.shieldLevel < sh.shieldMaxLevel, true);
                    imoneyWorth = (int)((getMoneyWorth(sh) - getRepairCost(sh)) * 0.5f);
                    if (sh.sellable)
                    {
                        uilayout.setDocButton(5, imoneyWorth.ToString(), HUDbtRecycle, true, true);
                    }
                    UnityEngine.Object.Instantiate(updateEffet, selectedUnit.transform.position, Quaternion.Euler(0, 0, 0));
                    repC = 0;
                    uilayout.setDocButton(3, repC.ToString(), HUDbtRepair, repC > 0, true);
                    if (PlayerPrefs.GetInt("autoDeselect", 1) == 1)
                    {
                        deselectUnit();
                    }
                }
                else
                {
                    menuSoundPlayer.PlayOneShot(soundEffektNotEnoughMoney, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                }
            }
            else
            {
                if (buttonPressed == 2)
                {
                    price = (int)(sh.weaponUpdateCost * gameState.difficultyMultiplier[gameState.difficulty]);
                    if ((money >= price) && sh.weaponLevel < sh.weaponMaxLevel)
                    {
                        money -= price;
                        uilayout.updateMoney(money);
                        sh.weaponLevel = sh.weaponLevel + 1;
                        sh.setWeapon();
                        menuSoundPlayer.PlayOneShot(soundEffektUpgradeItem, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                        uilayout.setDocButton(2, price.ToString(), HUDbtWeaponUpgrade[sh.weaponLevel - 1], sh.weaponLevel < sh.weaponMaxLevel, true);
                        imoneyWorth = (int)((getMoneyWorth(sh) - getRepairCost(sh)) * 0.5f);
                        if (sh.sellable)
                        {
                            uilayout.setDocButton(5, imoneyWorth.ToString(), HUDbtRecycle, true, true);
                        }
                        UnityEngine.Object.Instantiate(updateEffet, selectedUnit.transform.position, Quaternion.Euler(0, 0, 0));
                        if (PlayerPrefs.GetInt("autoDeselect", 1) == 1)
                        {
                            deselectUnit();
                        }
                    }
                    else
                    {
                        menuSoundPlayer.PlayOneShot(soundEffektNotEnoughMoney, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                    }
                }
                else
                {
                    // With too little money, all of it is spent on a partial repair:
                    // getRepairPoints turns the money into hull points, and the cost of the
                    // remaining damage is shown on the button. With enough money the hull is
                    // filled. If the shield object and its material for the current level exist
                    // but the shield is off, it is switched back on at a quarter of that level's
                    // maximum (e.g. 400 gives 100).
                    if (buttonPressed == 3)
                    {
                        var repairCost = getRepairCost(sh);
                        if (money < repairCost)
                        {
                            int maxHealing = getRepairPoints(money, sh);
                            money = 0;
                            sh.hullPoints = sh.hullPoints + maxHealing;
                            repairCost = getRepairCost(sh);
                        }
                        else
                        {
                            // shieldMaterial and shieldMaxPoints are indexed by shieldLevel - 1,
                            // so this path relies on shieldLevel being at least 1.
                            if ((sh.shield && sh.shieldMaterial[sh.shieldLevel - 1]) && !sh.shield.active)
                            {
                                sh.shieldPoints = sh.shieldMaxPoints[sh.shieldLevel - 1] / 4;
                                sh.shield.SetActiveRecursively(true);
                            }
                            money -= repairCost;
                            sh.hullPoints = sh.hullMaxPoints;
                            repairCost = 0;
                        }
                        uilayout.updateMoney(money);
                        menuSoundPlayer.PlayOneShot(soundEffektRepairItem, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                        // The repair button stays enabled only while some repair cost remains.
                        uilayout.setDocButton(3, repairCost.ToString(), HUDbtRepair, repairCost > 0, true);
                        if (PlayerPrefs.GetInt("autoDeselect", 1) == 1)
                        {
                            deselectUnit();
                        }
                    }
                    else
                    {
                        if (buttonPressed == 5)
                        {
                            // Recycling adds the same half-value formula shown on button 5 and
                            // destroys the ship; non-sellable ships ignore the press.
                            if (sh.sellable)
                            {
                                imoneyWorth = (int)((getMoneyWorth(sh) - getRepairCost(sh)) * 0.5f);
                                money += imoneyWorth;
                                uilayout.updateMoney(money);
                                menuSoundPlayer.PlayOneShot(soundEffektRecycleItem, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                                sh.destroyShip();
                            }
                        }
                        else
                        {
                            // For a flying ship, this clears its path and stops it on its current
                            // grid cell. The game map is row-major (index x + y*gameWidth, e.g. x
                            // 3, y 2, width 20 gives 43). A target cell holding 2 is reset to 0,
                            // and the current cell, if 0, is set to 2, so the mark moves from the
                            // destination to where the ship stops. A ship that is not flying but
                            // is rotateable is turned to heading 180 instead.
                            if (buttonPressed == 4)
                            {
                                mainMenu.playClick();
                                if (sh.flying)
                                {
                                    sh.wholePath = string.Empty;
                                    if (gameMap[getXPosFromPlaneX(sh.target.x, sh.target.z) + getYPosFromPlaneY(sh.target.x, sh.target.z) * gameWidth] == 2)
                                    {
                                        gameMap[getXPosFromPlaneX(sh.target.x, sh.target.z) + getYPosFromPlaneY(sh.target.x, sh.target.z) * gameWidth] = 0;
                                    }
                                    if (gameMap[getXPosFromGameObject(selectedUnit) + getYPosFromGameObject(selectedUnit) * gameWidth] == 0)
                                    {
                                        gameMap[getXPosFromGameObject(selectedUnit) + getYPosFromGameObject(selectedUnit) * gameWidth] = 2;
                                    }
                                    sh.stopNow(getXPosFromGameObject(selectedUnit), getYPosFromGameObject(selectedUnit), getXPlaneFromGameX(getXPosFromGameObject(selectedUnit)), getYPlaneFromGameY(getYPosFromGameObject(selectedUnit)));
                                }
                                else
                                {
                                    if (sh.rotateable)
                                    {
                                        sh.setHeadingAngle(180);
                                    }
                                }
                                // Button 4 is shown and enabled only for rotateable ships.
                                uilayout.setDocButton(4, string.Empty, HUDbtRotate, sh.rotateable, sh.rotateable);
                            }
                        }
                    }
                }
            }
        }
        // This check runs after the button chain, which has no case for 6. The detector can be
        // bought once per ship, after which button 6 is disabled.
        if ((gameState.level == 5) && (bauOptionenResearch > 1) && (buttonPressed == 6))
        {
            price = (int)(laurinDetectorCost * gameState.difficultyMultiplier[gameState.difficulty]);
            if ((money >= price) && !sh.laurinDetector)
            {
                money -= price;
                uilayout.updateMoney(money);
                sh.laurinDetector = true;
                menuSoundPlayer.PlayOneShot(soundEffektUpgradeItem, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                uilayout.setDocButton(6, price.ToString(), HUDbtFire, false, true);
                UnityEngine.Object.Instantiate(updateEffet, selectedUnit.transform.position, Quaternion.Euler(0, 0, 0));
                if (PlayerPrefs.GetInt("autoDeselect", 1) == 1)
                {
                    deselectUnit();
                }
            }
            else
            {
                menuSoundPlayer.PlayOneShot(soundEffektNotEnoughMoney, PlayerPrefs.GetFloat("soundVolume", 0.8f));
            }
        }
    }

    /// <summary>
    /// Maps HUD button indices to actions and ignores negative indices. Any accepted press first
    /// ends a doc-button blink.
    /// </summary>
    public virtual void processButtons(int buttonPressed)
    {
        if (buttonPressed < 0)
        {
            return;
        }
        if (blinkDocButtonCounter > 0)
        {
            uilayout.setDocButtonVisible(blinkDocButtonIndex, true);
            blinkDocButtonCounter = 0;
        }
        // While paused, only 16 (speed), 14 (menu), 10 and 11 (zoom) are handled. Any other press
        // cancels a pending placement, if there is one, and does nothing else.
        if ((gameState && gameState.gamePaused) && !((buttonPressed == 16) || ((buttonPressed == 14) || ((buttonPressed == 10) || (buttonPressed == 11)))))
        {
            if (placeMarker > 0)
            {
                cancelBuild();
            }
        }
        else
        {
            // Any press handled past the pause check closes the tutorial.
            if (tutorialMain.active)
            {
                tutorialMain.SetActiveRecursively(false);
            }
            // With a unit selected, indices 0–7 go only to the ship handler. Higher indices fall
            // through to the general handling below even while a unit is selected.
            if ((selectedUnit != null) && (buttonPressed <= 7))
            {
                processShipButtons(buttonPressed);
            }
            else
            {
                if ((gameState.level == 2) && (buttonPressed <= 7))
                {
                    // On level 2, indices 0–7 do nothing when no unit is selected.
                    return;
                }
                ShipScript sh = null;
                int price;
                // The number of build buttons is the number of unlocked options, except on levels
                // 5–7 where it is always 3, the number of slots the selector fills.
                int bauOpt = bauOptionenResearch;
                if ((gameState.level == 5) || (gameState.level == 6) || (gameState.level == 7))
                {
                    bauOpt = 3;
                }
                if (buttonPressed < bauOpt)
                {
                    // placeMarker holds the build index plus 1, so 0 means no placement is
                    // pending. Pressing any build button during a placement cancels it instead of
                    // starting another.
                    if (placeMarker > 0)
                    {
                        cancelBuild();
                        return;
                    }
                    sh = (ShipScript)buildObjects[buttonPressed].GetComponent(typeof(ShipScript));
                    price = (int)(sh.price * gameState.difficultyMultiplier[gameState.difficulty]);
                    // The price is charged when placement starts, not when the unit is placed.
                    // switchBuildPlateMarkup runs before buildPlateCount, and when no plate is
                    // counted the build is undone at once through cancelBuild.
                    if ((money >= price) && (curUnitCount < maxUnitCount))
                    {
                        money -= price;
                        uilayout.updateMoney(money);
                        switchBuildPlateMarkup();
                        if (buildPlateCount() > 0)
                        {
                            placeMarker = buttonPressed + 1;
                            uilayout.enableSingleDocButton(buttonPressed);
                            // With pauseOnBuild the game pauses during placement, so any press
                            // other than speed, menu or zoom cancels it through the paused branch.
                            if (pauseOnBuild)
                            {
                                gameState.gamePaused = true;
                            }
                            menuSoundPlayer.PlayOneShot(soundEffektBuildItem, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                        }
                        else
                        {
                            // cancelBuild refunds only a pending placement.
                            placeMarker = buttonPressed + 1;
                            cancelBuild();
                        }
                    }
                    else
                    {
                        // The same failure sound covers both too little money and a full unit
                        // count; only the full count also makes the unit counter blink.
                        if (curUnitCount >= maxUnitCount)
                        {
                            uilayout.blinkUnitCountNow();
                        }
                        menuSoundPlayer.PlayOneShot(soundEffektNotEnoughMoney, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                    }
                }
                // On level 1, button 3 removes one fire. activeFires is decremented first and then
                // used as the index, so fires go from the highest index down; e.g. 3 active
                // removes aetronFires[2] and posts "#aetronfire2". The button is cleared and
                // hidden once none remain.
                if ((buttonPressed == 3) && (gameState.level == 1))
                {
                    price = (int)(deleteFireCost * gameState.difficultyMultiplier[gameState.difficulty]);
                    if ((money >= price) && (activeFires > 0))
                    {
                        money -= price;
                        uilayout.updateMoney(money);
                        menuSoundPlayer.PlayOneShot(soundEffektMenuFireDeleted, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                        activeFires -= 1;
                        GameObject fx = (GameObject)UnityEngine.Object.Instantiate(aetronDeletedFire, aetronFires[activeFires].transform.position, aetronFires[activeFires].transform.localRotation);
                        fx.SetActiveRecursively(true);
                        aetronFires[activeFires].SetActiveRecursively(false);
                        messageInterface.addMessage(ts.translate("#aetronfire" + activeFires));
                        if (activeFires <= 0)
                        {
                            uilayout.setDocButton(3, string.Empty, null, false, false);
                        }
                    }
                    else
                    {
                        menuSoundPlayer.PlayOneShot(soundEffektNotEnoughMoney, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                    }
                }
                // On level 3, button 3 toggles moveAllUnits. Switching it on makes the button
                // blink 8 times, and the message is posted on both toggles.
                if ((buttonPressed == 3) && (gameState.level == 3))
                {
                    menuSoundPlayer.PlayOneShot(soundEffektMenuFireDeleted, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                    moveAllUnits = !moveAllUnits;
                    if (moveAllUnits)
                    {
                        blinkDocButtonIndex = 3;
                        blinkDocButtonCounter = 8;
                        blinkDocButtonTimer = 0;
                    }
                    messageInterface.addMessage(ts.translate("#moveallactive"));
                }
                // On level 4, button 3 repairs the base with the same partial or full logic as a
                // ship repair, but without deselecting anything.
                if ((buttonPressed == 3) && (gameState.level == 4) && @base)
                {
                    sh = (ShipScript)@base.GetComponent(typeof(ShipScript));
                    var repairCost = getRepairCost(sh);
                    if (money < repairCost)
                    {
                        int maxHealing = getRepairPoints(money, sh);
                        money = 0;
                        sh.hullPoints = sh.hullPoints + maxHealing;
                        repairCost = getRepairCost(sh);
                    }
                    else
                    {
                        if ((sh.shield && sh.shieldMaterial[sh.shieldLevel - 1]) && !sh.shield.active)
                        {
                            sh.shieldPoints = sh.shieldMaxPoints[sh.shieldLevel - 1] / 4;
                            sh.shield.SetActiveRecursively(true);
                        }
                        money -= repairCost;
                        sh.hullPoints = sh.hullMaxPoints;
                        repairCost = 0;
                    }
                    uilayout.updateMoney(money);
                    menuSoundPlayer.PlayOneShot(soundEffektRepairItem, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                    uilayout.setDocButton(3, repairCost.ToString(), HUDbtRepair, repairCost > 0, true);
                }
                // Toggles between normal and double Time.timeScale; any playspeed other than 1
                // goes back to 1.
                if (buttonPressed == 16)
                {
                    mainMenu.playClick();
                    if (playspeed == 1)
                    {
                        playspeed = 2;
                        Time.timeScale = 2;
                    }
                    else
                    {
                        playspeed = 1;
                        Time.timeScale = 1;
                    }
                    uilayout.setSpeed(playspeed);
                }
                // Opens the main menu with a back caption, hides the HUD and tutorial and pauses
                // the game; inMenu makes OnGUI route drawing to guiMenu.
                if (buttonPressed == 14)
                {
                    mainMenu.playClick();
                    inMenu = true;
                    mainMenu.backButtonText = ts.translate("#back");
                    mainMenu.showMenuNow();
                    uilayout.hideAll();
                    tutorialMain.SetActiveRecursively(false);
                    gameState.gamePaused = true;
                }
                if (buttonPressed == 13)
                {
                    mainMenu.playClick();
                    deselectUnit();
                }
                // Deselects the current unit, or reselects the previous one when nothing is
                // selected.
                if (buttonPressed == 15)
                {
                    mainMenu.playClick();
                    if (selectedUnit != null)
                    {
                        deselectUnit();
                    }
                    else
                    {
                        if (previousSelectedUnit != null)
                        {
                            selectUnit(previousSelectedUnit);
                        }
                    }
                }
                // Button 10 raises the zoom only from 0 or 1, so it stops at 2. Button 11 lowers
                // it from 1, 2 or 3, so it stops at 0. Both are also allowed while paused.
                if ((cameraZoom == 0) || (cameraZoom == 1))
                {
                    if (buttonPressed == 10)
                    {
                        setCameraZoom(cameraZoom + 1, true);
                        menuSoundPlayer.PlayOneShot(soundEffektZoom, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                    }
                }
                if (((cameraZoom == 1) || (cameraZoom == 2)) || (cameraZoom == 3))
                {
                    if (buttonPressed == 11)
                    {
                        setCameraZoom(cameraZoom - 1, true);
                        menuSoundPlayer.PlayOneShot(soundEffektZoom, PlayerPrefs.GetFloat("soundVolume", 0.8f));
                    }
                }
            }
        }
    }
}
