/*
 * Lays out and drives a GUITexture/GUIText heads-up display whose sizes scale with screen width.
 * Awake computes a scale factor between 0.4 and 1 and places every element, chaining each top-bar
 * item off the one before it. After that, setters update texts, textures and colours, and
 * checkForClick maps a screen point to an integer button code. setDocButtonVisible accepts the
 * same codes. Update and FixedUpdate animate the com-screen flicker, the unit-count blink, the
 * click highlight and the temporary commander picture. Awake must run before the setters, because
 * it allocates the state arrays and sets the doc-text offsets that setDocButton centres on.
 */
using System;
using UnityEngine;


    [Serializable]
    public class UILayout : MonoBehaviour
    {
        /// <summary>
        /// Switched off recursively by hideAll and back on by showAll.
        /// </summary>
        public GameObject disableWhileInMenu;

        public Texture docPanelNormal;

        public Texture docPanelUpgrade;

        public GUITexture docPanel;

        public GUITexture comScreen;

        public GUITexture comScreenPerson;

        public GUITexture comScreenFlicker;

        public GUITexture[] docButton;

        public GUIText[] docText;

        public GUIText docMoney;

        public GUIText docUnitcount;

        public GUITexture zoomInButton;

        public GUITexture zoomOutButton;

        public GUITexture menuButton;

        public GUITexture nextButton;

        public GUITexture backButton;

        public Texture backButtonT1;

        public Texture backButtonT2;

        public GUITexture highlight;

        public GUITexture speedButton;

        public GUITexture waveTimer;

        public Texture[] speedTextures;

        /// <summary>
        /// Picks the speed icon by index, so speed must be a valid index into speedTextures.
        /// </summary>
        public virtual void  setSpeed(int speed)
        {
            speedButton.texture = speedTextures[speed];
        }

        public virtual void  setDifficult(Texture dif)
        {
            uitopdifficult.texture = dif;
        }

        public virtual void  setDocNormal()
        {
            docPanel.texture = docPanelNormal;
        }

        public virtual void  setDocUpgrade()
        {
            docPanel.texture = docPanelUpgrade;
        }

        /// <summary>
        /// When true, Awake pins the com screen to the top-left corner instead of placing it
        /// relative to the doc panel.
        /// </summary>
        public bool comScreenUpperLeft = false;

        public Texture2D[] flicker;

        /// <summary>
        /// Seconds gathered since the last flicker frame change; Update resets it once it passes
        /// 0.2.
        /// </summary>
        private float HUDcomFlickerChange;

        public GUITexture uitopback;

        public GUITexture uitopdifficult;

        public GUITexture uitopenemy;

        public GUIText uitopenemycount;

        public GUIText uitoppoints;

        public GUIText uitoptime;

        public GUITexture uitopmoneysymbol;

        public GUITexture uitoppointssymbol;

        public GUITexture uiunitsymbol;

        public virtual void  setPoints(int points)
        {
            if (uitoppoints)
                uitoppoints.text = points.ToString();
        }

        public virtual void  setEnemyCount(int ec)
        {
            if (uitopenemycount)
                uitopenemycount.text = ec.ToString();
        }

        /// <summary>
        /// Formats elapsed seconds as two-digit minutes and seconds. For example, 125.7 gives
        /// minutes 2 and seconds 5, shown as "02:05". Minutes are not capped, so 6000 seconds shows
        /// as "100:00".
        /// </summary>
        public virtual void  setTime(float timeGone)
        {
            if (uitoptime)
            {
                int minutes = (int) (timeGone / 60);
                int seconds = (int) (timeGone - minutes * 60);
                uitoptime.text = string.Format("{0:00}", minutes) + ":" + string.Format("{0:00}", seconds);
            }
        }

        /// <summary>
        /// Raised in Awake to the highest top edge of any doc button; it is never lowered here, so
        /// it keeps any larger value set beforehand.
        /// </summary>
        public float UIButtonLineY;

        /// <summary>
        /// Number of button slots the spacing formula in Awake reserves room for, whatever
        /// docButton.Length is.
        /// </summary>
        private int maxDocButtonUsed = 7;

        /// <summary>
        /// Per-slot clickable flag written by setDocButton and read by checkForClick and
        /// getDocButtonEnabled; it is allocated at the end of Awake.
        /// </summary>
        private bool[] docButtonEnabled;

        /// <summary>
        /// Layout scale taken from Screen.width / 1600 and clamped to [0.4, 1]. For example, 1024
        /// px gives 0.64, 480 px gives 0.4 and 1920 px gives 1.
        /// </summary>
        private float zoomfaktor;

        private float buttonClickStartTime;

        private GUITexture clickedButton;

        /// <summary>
        /// Which doc buttons and texts were active when hideAll ran, so that showAll can restore
        /// them; sized one larger than docButton.
        /// </summary>
        private bool[] docButtonMemory;

        private bool[] docTextMemory;

        private GameState gameState;

        /// <summary>
        /// Hides the HUD controls and records each doc slot's visibility first. Calling it twice
        /// before showAll records every slot as hidden, and showAll would then leave them all
        /// hidden. docText must be at least as long as docButton.
        /// </summary>
        public virtual void  hideAll()
        {
            zoomInButton.active = false;
            zoomOutButton.active = false;
            speedButton.active = false;
            waveTimer.active = false;
            menuButton.active = false;
            nextButton.active = false;
            if (backButton)
                backButton.active = false;
            for (int i = 0; i < docButton.Length; i++)
            {
                docButtonMemory[i] = false;
                docTextMemory[i] = false;
                if (docButton[i] && docButton[i].active)
                {
                    docButton[i].active = false;
                    docButtonMemory[i] = true;
                }
                if (docText[i] && docText[i].active)
                {
                    docText[i].active = false;
                    docTextMemory[i] = true;
                }
            }
            disableWhileInMenu.SetActiveRecursively(false);
        }

        /// <summary>
        /// Shows the controls again, hiding zoom-in at zoom levels 2 and 3 and zoom-out at level 0.
        /// It restores the doc slots from the memory saved by hideAll. The next button stays
        /// hidden, the points symbol stays disabled and waveTimer is not re-shown.
        /// </summary>
        public virtual void  showAll()
        {
            zoomInButton.active = true;
            zoomOutButton.active = true;
            if (gameState.zoomLevel == 3)
                zoomInButton.active = false;
            if (gameState.zoomLevel == 2)
                zoomInButton.active = false;
            if (gameState.zoomLevel == 0)
                zoomOutButton.active = false;
            menuButton.active = true;
            nextButton.active = false;
            if (backButton)
                backButton.active = true;
            speedButton.active = true;
            for (int i = 0; i < docButton.Length; i++)
            {
                if (docButton[i])
                    docButton[i].active = docButtonMemory[i];
                if (docText[i])
                    docText[i].active = docTextMemory[i];
            }
            disableWhileInMenu.SetActiveRecursively(true);
            if (uitoppointssymbol)
                uitoppointssymbol.enabled = false;
        }

        /// <summary>
        /// Nudges world object o until the screen point of oRef, seen through MessageCamera, lies
        /// within 1 pixel of the target. Each pass moves o by 0.1 world units on each axis that is
        /// off target.
        /// </summary>
        public virtual void  positionToScreen(GameObject o, GameObject oRef, float targetX, float targetY)
        {
            Vector2 current = MessageCamera.WorldToScreenPoint(oRef.transform.position);
            Vector2 target = new Vector2(targetX, targetY);
            // The pass cap ends the loop after 101 passes. The loop cannot otherwise end if the
            // 0.1 step keeps overshooting, or if oRef does not move along with o.
            int passes = 0;
            while (Vector2.Distance(current, target) > 1)
            {
                if (!(current.x >= target.x))
                {
                    Vector3 position = o.transform.position;
                    position.x = o.transform.position.x + 0.1f;
                    o.transform.position = position;
                }
                if (!(current.x <= target.x))
                {
                    Vector3 position = o.transform.position;
                    position.x = o.transform.position.x - 0.1f;
                    o.transform.position = position;
                }
                if (!(current.y >= target.y))
                {
                    Vector3 position = o.transform.position;
                    position.y = o.transform.position.y + 0.1f;
                    o.transform.position = position;
                }
                if (!(current.y <= target.y))
                {
                    Vector3 position = o.transform.position;
                    position.y = o.transform.position.y - 0.1f;
                    o.transform.position = position;
                }
                current = MessageCamera.WorldToScreenPoint(oRef.transform.position);
                if (++passes > 100)
                    return;
            }
        }

        private FontManagerScript fs;

        public virtual void  Awake()
        {
            // Both components are fetched from the main camera; the font manager supplies every
            // font set below.
            fs =
                (FontManagerScript)
                    UnityEngine.Camera.mainCamera.GetComponent(typeof (FontManagerScript));
            gameState =
                (GameState) UnityEngine.Camera.mainCamera.GetComponent(typeof (GameState));
            // The extra slot is unused by hideAll and showAll, which index only up to
            // docButton.Length - 1.
            docButtonMemory = new bool[docButton.Length + 1];
            docTextMemory = new bool[docButton.Length + 1];
            zoomfaktor = Screen.width / 1600.0f;
            if (!(zoomfaktor <= 1))
                zoomfaktor = 1;
            if (!(zoomfaktor >= 0.4f))
                zoomfaktor = 0.4f;
            Rect inset;
            Vector2 offset;
            // The top bar is laid out left to right. Each item's x is derived from the previous
            // item's position, so changing one element shifts everything after it.
            if (uitopback)
            {
                float a = 20.0f;
                float b = 130.0f;

                inset = uitopback.pixelInset;
                // The background is widened by 130 before scaling and centred horizontally. Its y
                // leaves only the lower two thirds on screen: a scaled height of 60 gives y =
                // height - 40, so 20 px extend past the top edge.
                inset.width = (inset.width + 130.0f) * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = (Screen.width - inset.width) / 2;
                inset.y = Screen.height - inset.height / 3 * 2;
                uitopback.pixelInset = inset;

                inset = uitopdifficult.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = uitopback.pixelInset.x + 30 * zoomfaktor;
                inset.y = Screen.height - inset.height;
                uitopdifficult.pixelInset = inset;

                inset = uitopmoneysymbol.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = uitopdifficult.pixelInset.x + uitopdifficult.pixelInset.width + a * zoomfaktor;
                inset.y = Screen.height - inset.height;
                uitopmoneysymbol.pixelInset = inset;

                offset = docMoney.pixelOffset;
                offset.x = uitopmoneysymbol.pixelInset.x + uitopmoneysymbol.pixelInset.width + a * zoomfaktor;
                offset.y = Screen.height - 10 * zoomfaktor;
                docMoney.pixelOffset = offset;
                // Placeholder text until updateMoney is called.
                docMoney.text = "1000";
                docMoney.font = fs.getFontsLabelSmall();
                docMoney.material = docMoney.font.material;
                docMoney.material.color = new Color(0.047058824f, 0.6313726f, 0.7372549f, 1.0f);

                inset = uitopenemy.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = docMoney.pixelOffset.x + b * zoomfaktor;
                // Centres the enemy icon vertically in the band between the bar background's
                // bottom edge and the screen top: y = backY + (height - backY - h) / 2 in
                // rearranged form.
                inset.y = Screen.height -
                          inset.height -
                          (Screen.height - uitopback.pixelInset.y - inset.height)
                          /
                          2;
                uitopenemy.pixelInset = inset;

                offset = uitopenemycount.pixelOffset;
                offset.x = uitopenemy.pixelInset.x + uitopenemy.pixelInset.width * 0.9f;
                offset.y = Screen.height - 10 * zoomfaktor;
                uitopenemycount.pixelOffset = offset;
                uitopenemycount.font = fs.getFontsLabelSmall();
                uitopenemycount.material = uitopenemycount.font.material;
                uitopenemycount.material.color = new Color(1, 1, 1, 1.0f);
                // The points symbol is kept disabled here and again in showAll.
                uitoppointssymbol.enabled = false;

                inset = uiunitsymbol.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = uitopenemycount.pixelOffset.x + 70 * zoomfaktor;
                inset.y = Screen.height - inset.height;
                uiunitsymbol.pixelInset = inset;

                offset = docUnitcount.pixelOffset;
                offset.x = uiunitsymbol.pixelInset.x + uiunitsymbol.pixelInset.width * 0.9f;
                offset.y = Screen.height - 10 * zoomfaktor;
                docUnitcount.pixelOffset = offset;
                // Placeholder until updateUnitcount is called; the colour set here is white,
                // matching the below-limit state.
                docUnitcount.text = "0/15";
                docUnitcount.font = fs.getFontsLabelSmall();
                docUnitcount.material = docUnitcount.font.material;
                docUnitcount.material.color = new Color(1, 1, 1, 1.0f);

                offset = uitoptime.pixelOffset;
                offset.x = docUnitcount.pixelOffset.x + b * zoomfaktor;
                offset.y = Screen.height - 10 * zoomfaktor;
                uitoptime.pixelOffset = offset;
                uitoptime.font = fs.getFontsLabelSmall();
                uitoptime.material = uitoptime.font.material;
                uitoptime.material.color = new Color(1, 0, 0, 1.0f);

                offset = uitoppoints.pixelOffset;
                offset.x = uitoptime.pixelOffset.x + (b + a) * zoomfaktor;
                offset.y = Screen.height - 10 * zoomfaktor;
                uitoppoints.pixelOffset = offset;
                uitoppoints.font = fs.getFontsLabelSmall();
                uitoppoints.material = uitoppoints.font.material;
                uitoppoints.material.color = new Color(1, 0.7529412f, 0, 1.0f);
            }
            if (docPanel)
            {
                // Stretches the doc panel across the full screen width along the bottom edge,
                // scaling only its height.
                inset = docPanel.pixelInset;
                inset.width = Screen.width;
                inset.height = inset.height * zoomfaktor;
                inset.x = 0;
                inset.y = 0;
                docPanel.pixelInset = inset;
            }
            if (comScreen)
            {
                inset = comScreen.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = 0;
                // The com screen sits halfway up the doc panel, at a quarter of the screen height
                // when there is no panel, or flush with the top when comScreenUpperLeft is set.
                if (docPanel)
                    inset.y = docPanel.pixelInset.height / 2;
                else
                    inset.y = Screen.height / 4;
                if (comScreenUpperLeft)
                    inset.y = Screen.height - inset.height;
                comScreen.pixelInset = inset;
            }
            if (comScreenPerson)
            {
                inset = comScreenPerson.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                // Centres the portrait horizontally within the com screen and raises it 12 scaled
                // pixels above the com screen's bottom.
                inset.x = (comScreen.pixelInset.width - inset.width) / 2;
                inset.y = comScreen.pixelInset.y + 12 * zoomfaktor;
                comScreenPerson.pixelInset = inset;
            }
            if (comScreenFlicker)
            {
                inset = comScreenFlicker.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = (comScreen.pixelInset.width - comScreenPerson.pixelInset.width) / 2;
                inset.y = comScreen.pixelInset.y;
                comScreenFlicker.pixelInset = inset;
            }
            if (zoomInButton)
            {
                inset = zoomInButton.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = 0;
                // GUI y grows upward, so zoom-out ends up directly above zoom-in, the two touching
                // at the centre line. Screens under 500 px tall move that centre line up to height
                // / 1.7.
                inset.y = Screen.height / 2 - inset.height / 2;
                if (Screen.height < 500)
                    inset.y = Screen.height / 1.7f - inset.height / 2;
                zoomInButton.pixelInset = inset;
            }
            if (zoomOutButton)
            {
                inset = zoomOutButton.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = 0;
                inset.y = Screen.height / 2 + inset.height / 2;
                if (Screen.height < 500)
                    inset.y = Screen.height / 1.7f + inset.height / 2;
                zoomOutButton.pixelInset = inset;
            }
            if (speedButton)
            {
                inset = speedButton.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = 0;
                inset.y = Screen.height - inset.height;
                speedButton.pixelInset = inset;

                // The wave timer bar starts with zero width. It sits just above the bottom of the
                // speed button, with a height of 20% of the scaled speed-button height, scaled
                // again by zoomfaktor.
                inset = waveTimer.pixelInset;
                inset.width = 0;
                inset.height = speedButton.pixelInset.height * zoomfaktor * 0.2f;
                inset.x = 5;
                inset.y = speedButton.pixelInset.y + inset.height;
                waveTimer.pixelInset = inset;
            }
            if (menuButton)
            {
                inset = menuButton.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                inset.x = Screen.width - inset.width;
                inset.y = Screen.height - inset.height;
                menuButton.pixelInset = inset;
            }
            if (nextButton)
            {
                inset = nextButton.pixelInset;
                inset.width = inset.width * zoomfaktor;
                inset.height = inset.height * zoomfaktor;
                // Two thirds of the next button extend past the com screen's right edge. It is
                // vertically centred on the com screen and hidden until something activates it.
                inset.x = comScreen.pixelInset.width - inset.width / 3 * 2;
                inset.y = comScreen.pixelInset.y + comScreen.pixelInset.height / 2 -
                          inset.height / 2;
                nextButton.pixelInset = inset;
                nextButton.active = false;
                if (backButton)
                {
                    inset = backButton.pixelInset;
                    inset.width = inset.width * zoomfaktor;
                    inset.height = inset.height * zoomfaktor;
                    // The back button is centred under the com screen at the bottom edge of the
                    // screen.
                    inset.x = comScreen.pixelInset.x +
                              (comScreen.pixelInset.width - inset.width) / 2;
                    inset.y = 0;
                    backButton.pixelInset = inset;
                }
                int i;
                // The gap between doc buttons splits the width left of the next button's right
                // edge into maxDocButtonUsed + 1 gaps, with a floor of 1. For example, width 1280,
                // next button ending at 200 and seven buttons of 80 scaled pixels give (1280 - 200
                // - 560) / 8 = 65.
                float c = (Screen.width -
                           nextButton.pixelInset.x -
                           nextButton.pixelInset.width -
                           maxDocButtonUsed*docButton[0].pixelInset.width*zoomfaktor)/(maxDocButtonUsed + 1);
                if (!(c >= 1))
                    c = 1;
                for (i = 0; i < docButton.Length; i++)
                {
                    // docButton[0] must exist here, and docText and docPanel must be set, because
                    // they are used without checks.
                    inset = docButton[i].pixelInset;
                    inset.width = inset.width * zoomfaktor;
                    inset.height = inset.height * zoomfaktor;
                    inset.x = nextButton.pixelInset.x +
                              nextButton.pixelInset.width +
                              i*inset.width +
                              i*c;
                    inset.y = inset.height / 4;
                    docButton[i].pixelInset = inset;
                    if (!(docButton[i].pixelInset.y + docButton[i].pixelInset.height <= UIButtonLineY))
                        UIButtonLineY = docButton[i].pixelInset.y + docButton[i].pixelInset.height;
                    offset = docText[i].pixelOffset;
                    // Each label is centred on its button's horizontal middle; setDocButton later
                    // re-centres the button on this x.
                    offset.x = docButton[i].pixelInset.x + docButton[i].pixelInset.width / 2;
                    offset.y = docPanel.pixelInset.height / 5;
                    docText[i].pixelOffset = offset;
                    docText[i].text = "100";
                    docText[i].font = fs.getFontsLabelBig();
                    docText[i].material = docText[i].font.material;
                }
                // With a next button, MessageListe is moved until its reference object lands at a
                // point derived from the com screen and portrait. Without one, MessageListe serves
                // as its own reference and is placed just right of the com screen near the top.
                if (MessageListe)
                    positionToScreen(MessageListe,
                                     MessageListeRef,
                                     (comScreenPerson.pixelInset.x + comScreen.pixelInset.width)*0.7f,
                                     (comScreenPerson.pixelInset.y + comScreen.pixelInset.height)*0.5f);
            }
            else if (MessageListe)
                positionToScreen(MessageListe,
                                 MessageListe,
                                 comScreen.pixelInset.width + 10,
                                 Screen.height - 20);
            // Every slot starts not clickable until setDocButton enables it.
            docButtonEnabled = new bool[docButton.Length];
        }

        public GameObject MessageListe;

        public GameObject MessageListeRef;

        public Camera MessageCamera;

        private Texture2D currentCommander;

        private bool tempCommanderActive = false;

        private float tempCommanderActiveTime;

        /// <summary>
        /// Default duration; setTempCommander replaces it with each call's tempTime.
        /// </summary>
        private float tempCommanderMaxActiveTime = 20.0f;

        /// <summary>
        /// Sets the lasting portrait. A temporary portrait that later expires is replaced by this
        /// one.
        /// </summary>
        public virtual void  setCommander(Texture2D picture)
        {
            comScreenPerson.texture = picture;
            currentCommander = picture;
        }

        public virtual void  updateMoney(int money)
        {
            // Caps the display at five digits; values below zero are shown as they are.
            if (money > 99999)
                money = 99999;
            docMoney.text = money.ToString();
        }

        public virtual void  updateUnitcount(int c, int max, bool bEnabled)
        {
            docUnitcount.text = c.ToString() + "/" + max.ToString();
            // The count is white while below the limit and red at or above it.
            if (c < max)
                docUnitcount.material.color = new Color(1, 1, 1, 1.0f);
            else
                docUnitcount.material.color = new Color(1, 0, 0, 1.0f);
        }

        /// <summary>
        /// Shows a portrait for tempTime seconds without changing currentCommander. FixedUpdate
        /// switches back once that time has passed.
        /// </summary>
        public virtual void  setTempCommander(Texture2D picture, float tempTime)
        {
            comScreenPerson.texture = picture;
            tempCommanderActiveTime = Time.time;
            tempCommanderMaxActiveTime = tempTime;
            tempCommanderActive = true;
        }

        public virtual bool  getDocButtonEnabled(int index)
        {
            // Indices past the array, such as the fixed-control codes 10 to 16, count as enabled;
            // a negative index throws.
            return index < docButtonEnabled.Length ? docButtonEnabled[index] : true;
        }

        private Color docDisabledColor = new Color(0.2f, 0.2f, 0.2f, 0.5f);

        /// <summary>
        /// Sets up one doc slot. Hiding it also makes it unclickable. Showing it resizes the button
        /// to the image's pixel size times zoomfaktor and centres it on its label's x.
        /// </summary>
        public virtual void  setDocButton(int index, string label, Texture2D image, bool enabled, bool visible)
        {
            if (!visible)
            {
                docButton[index].active = false;
                docText[index].active = false;
                docButtonEnabled[index] = false;
            }
            else
            {
                docButton[index].active = true;
                docText[index].active = true;
                docText[index].text = label;
                // A negative width is turned into the same area with positive width. Shifting x by
                // the width keeps the covered pixels unchanged before the resize below.
                if (!(docButton[index].pixelInset.width >= 0))
                {
                    Rect flipped = docButton[index].pixelInset;
                    flipped.x = flipped.x + flipped.width;
                    flipped.width = -flipped.width;
                    docButton[index].pixelInset = flipped;
                }
                docButton[index].texture = image;
                Rect inset = docButton[index].pixelInset;
                inset.width = image.width * zoomfaktor;
                inset.height = image.height * zoomfaktor;
                inset.y = inset.height / 4;
                inset.x = docText[index].pixelOffset.x - inset.width / 2;
                docButton[index].pixelInset = inset;
                docButtonEnabled[index] = enabled;
                // A disabled slot gets the dark tint and an empty label. An enabled slot gets the
                // mid-grey tint and a white label.
                if (!enabled)
                {
                    docButton[index].color = docDisabledColor;
                    docText[index].text = string.Empty;
                }
                else
                {
                    docButton[index].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                    docText[index].material.color = new Color(1, 1, 1, 1);
                }
            }
        }

        /// <summary>
        /// Uses the same codes as checkForClick: 10 zoom in, 11 zoom out, 14 menu, 15 back and 16
        /// speed. Any other value is treated as a doc slot index.
        /// </summary>
        public virtual void  setDocButtonVisible(int index, bool visible)
        {
            if (index == 10)
                zoomInButton.active = visible;
            else
            {
                if (index == 11)
                    zoomOutButton.active = visible;
                else
                {
                    if (index == 14)
                        menuButton.active = visible;
                    else
                    {
                        if (index == 16)
                            speedButton.active = visible;
                        else
                        {
                            if (index == 15)
                            {
                                if (backButton)
                                    backButton.active = visible;
                            }
                            else
                            {
                                if (!visible)
                                {
                                    docButton[index].active = false;
                                    docText[index].active = false;
                                }
                                else
                                {
                                    docButton[index].active = true;
                                    docText[index].active = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        public virtual void  setBackButtonTexture(int textureNumber)
        {
            if (!backButton)
                return;
            // Value 1 selects the first texture; every other value selects the second.
            if (textureNumber == 1)
                backButton.texture = backButtonT1;
            else
                backButton.texture = backButtonT2;
        }

        /// <summary>
        /// Index of the only doc slot that accepts clicks, or -1 when all enabled slots do.
        /// </summary>
        private int singleDocButtonActive = -1;

        /// <summary>
        /// Restricts clicks to one slot and dims all others. docButtonEnabled is untouched, so a
        /// disabled slot stays unclickable even if chosen here.
        /// </summary>
        public virtual void  enableSingleDocButton(int index)
        {
            singleDocButtonActive = index;
            for (int i = 0; i < docButton.Length; i++)
            {
                if (i == index)
                {
                    docButton[i].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                    docText[i].material.color = new Color(1, 1, 1, 1);
                }
                else
                {
                    docButton[i].color = docDisabledColor;
                    docText[i].material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                }
            }
        }

        /// <summary>
        /// Resets every slot to the normal tint, including slots setDocButton marked disabled.
        /// Their docButtonEnabled flags are unchanged, so those slots still cannot be clicked.
        /// </summary>
        public virtual void  enableAllDocButtons()
        {
            singleDocButtonActive = -1;
            for (int i = 0; i < docButton.Length; i++)
            {
                docButton[i].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                docText[i].material.color = new Color(1, 1, 1, 1);
            }
        }

        /// <summary>
        /// Copies the button's rectangle into the highlight and starts its timer; FixedUpdate then
        /// shrinks it and hides it.
        /// </summary>
        public virtual void  clickThisButton(GUITexture button)
        {
            buttonClickStartTime = Time.time;
            Rect inset = highlight.pixelInset;
            inset.x = button.pixelInset.x;
            inset.y = button.pixelInset.y;
            inset.width = button.pixelInset.width;
            inset.height = button.pixelInset.height;
            highlight.pixelInset = inset;
            highlight.active = true;
        }

        /// <summary>
        /// Tests controls in a fixed priority order and returns the first hit: the doc slot index,
        /// 10 zoom in, 11 zoom out, 14 menu, 16 speed, 15 back, 13 com screen, 100 doc panel, or -1
        /// for nothing.
        /// </summary>
        public virtual int checkForClick(Vector3 checkPosition)
        {
            int result;
            int i;
            for (i = 0; i < docButton.Length; i++)
            {
                // A disabled slot, or one excluded by single-slot mode, falls through. The click
                // can then still match a later control, for example 100 when the doc panel lies
                // underneath.
                if (docButton[i] && docButton[i].HitTest(checkPosition) && docButtonEnabled[i])
                {
                    if (singleDocButtonActive != -1 && i != singleDocButtonActive)
                        continue;
                    clickThisButton(docButton[i]);
                    return i;
                }
            }
            if (zoomInButton && zoomInButton.HitTest(checkPosition))
            {
                clickThisButton(zoomInButton);
                result = 10;
            }
            else
            {
                if (zoomOutButton && zoomOutButton.HitTest(checkPosition))
                {
                    clickThisButton(zoomOutButton);
                    result = 11;
                }
                else
                {
                    if (menuButton && menuButton.HitTest(checkPosition))
                    {
                        clickThisButton(menuButton);
                        result = 14;
                    }
                    else
                    {
                        // Only the speed button checks its active flag, so the other controls are
                        // tested against their rectangles even while hidden.
                        if (speedButton && speedButton.active && speedButton.HitTest(checkPosition))
                        {
                            clickThisButton(speedButton);
                            result = 16;
                        }
                        else
                        {
                            if (backButton && backButton.HitTest(checkPosition))
                            {
                                clickThisButton(backButton);
                                result = 15;
                            }
                            else
                            {
                                // Hitting the com screen returns a code without triggering the
                                // highlight.
                                if (comScreenFlicker && comScreenFlicker.HitTest(checkPosition))
                                {
                                    result = 13;
                                }
                                else
                                {
                                    if (docPanel && docPanel.HitTest(checkPosition))
                                        result = 100;
                                    else
                                        result = -1;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public virtual void  FixedUpdate()
        {
            // The temporary portrait expires once more than tempCommanderMaxActiveTime seconds
            // have passed since setTempCommander.
            if (tempCommanderActive && !(Time.time - tempCommanderActiveTime <= tempCommanderMaxActiveTime))
            {
                tempCommanderActive = false;
                comScreenPerson.texture = currentCommander;
            }
            if (docButton.Length < 1)
                return;
            if (highlight.active)
            {
                Rect inset = highlight.pixelInset;
                // The highlight shrinks by 2 px on every side each fixed step. It disappears when
                // the width reaches 0, the height is 5 or less, or more than 0.1 s have passed
                // since the click. A 64 px square lasts at most 15 steps.
                inset.x = inset.x + 2;
                inset.y = inset.y + 2;
                inset.width = inset.width - 4;
                inset.height = inset.height - 4;
                highlight.pixelInset = inset;
                if (highlight.pixelInset.width <= 0 || !(highlight.pixelInset.height > 5))
                    highlight.active = false;
                if (!(Time.time - buttonClickStartTime <= 0.1f))
                    highlight.active = false;
            }
        }

        /// <summary>
        /// Number of visibility toggles left; -1 means idle and 0 means restore visibility on the
        /// next tick.
        /// </summary>
        private int blinkUnitCount = -1;

        public virtual void  blinkUnitCountNow()
        {
            // Eight toggles are an even number, so the blink ends in the starting state before the
            // final tick forces it visible.
            blinkUnitCount = 8;
        }

        public virtual void  Update()
        {
            // Returning while paused freezes both the flicker and the unit-count blink.
            if (gameState && gameState.gamePaused)
                return;
            HUDcomFlickerChange += Time.deltaTime;
            // Both the flicker and the blink advance only on these ticks of just over 0.2 s, and
            // only when comScreenFlicker is set. flicker must then hold at least one texture.
            if (comScreenFlicker && !(HUDcomFlickerChange <= 0.2f))
            {
                HUDcomFlickerChange = 0;
                // Random.Range with integer bounds excludes the upper bound, so every texture in
                // the array can be picked.
                comScreenFlicker.texture =
                    flicker[UnityEngine.Random.Range(0, flicker.Length)];
                if (docUnitcount)
                {
                    if (blinkUnitCount > 0)
                    {
                        blinkUnitCount--;
                        docUnitcount.active = !docUnitcount.active;
                    }
                    else
                    {
                        if (blinkUnitCount == 0)
                        {
                            blinkUnitCount--;
                            docUnitcount.active = true;
                        }
                    }
                }
            }
        }
    }
