/*
 * Runs an intro screen. On wake it posts a translated intro message, sets the commander portrait,
 * and picks a narration clip and start delay by language. Each frame it adds elapsed time until
 * the delay passes, then plays the narration once. Its GUI, hidden while the main menu is active,
 * draws a logo scaled to half the screen width, a button that loads the next scene, and a menu
 * button.
 */
using System;
using UnityEngine;

[Serializable]
public class kampf1IntroScript : MonoBehaviour
{
    public Texture2D HUDcomPerson;

    private translateScript ts;

    private MessageScript messageInterface;

    private int HUDcomFlickerChange;

    private int HUDcomFlicker;

    private MainMenuScript mainMenu;

    public Texture logoTexture;

    public Texture levelNext;

    public Texture menuButton;

    public AudioSource sprecher;

    public AudioClip introGerman;

    public AudioClip introEnglish;

    private UILayout uilayout;

    private float timeGone;

    private bool started;

    private float initialDelay;

    public GUISkin menuSkin;

    private bool levelLoading;

    public kampf1IntroScript()
    {
        // Seconds to wait before narration starts. Awake raises it to 6 when the language is 1.
        this.initialDelay = 3f;
    }

    public virtual void Awake()
    {
        this.ts = (translateScript)this.gameObject.GetComponent(typeof(translateScript));
        this.messageInterface = (MessageScript)this.gameObject.GetComponentInChildren(typeof(MessageScript));
        this.messageInterface.clearMessages();
        this.messageInterface.addMessage(this.ts.translate("#introtext1"));
        this.uilayout = (UILayout)this.gameObject.GetComponent(typeof(UILayout));
        this.uilayout.setCommander(this.HUDcomPerson);
        // The main menu is looked up on the main camera rather than on this object, and OnGUI
        // calls it every frame.
        this.mainMenu = (MainMenuScript)Camera.mainCamera.GetComponent(typeof(MainMenuScript));
        Time.timeScale = 1f;
        if (this.ts.getCurrentLanguage() == 1)
        {
            this.sprecher.clip = this.introGerman;
            this.initialDelay = 6f;
        }
        else
        {
            this.sprecher.clip = this.introEnglish;
        }
        // The volume is the saved sound volume plus 0.2. The default of 0.8 gives 1.0, and a saved
        // 0 still plays at 0.2.
        this.sprecher.volume = PlayerPrefs.GetFloat("soundVolume", 0.8f) + 0.2f;
    }

    public virtual void Update()
    {
        this.timeGone += Time.deltaTime;
        if (this.timeGone > this.initialDelay)
        {
            // The started flag makes Play run only once, on the first frame after timeGone passes
            // the delay.
            if (!this.started)
            {
                this.sprecher.Play();
                this.started = true;
            }
        }
    }

    public virtual void OnGUI()
    {
        if (this.mainMenu.mainMenuActive())
        {
            return;
        }
        GUI.skin = this.menuSkin;
        // The scale is the smaller of the width and height ratios against 1024x768. For example,
        // 1920x1080 gives min(1.875, 1.406) = 1.406.
        float scale = Screen.width / 1024f;
        float scaleY = Screen.height / 768f;
        if (scaleY < scale)
        {
            scale = scaleY;
        }
        int logoWidth = this.logoTexture.width;
        int logoHeight = this.logoTexture.height;
        float logoScale = (float)(Screen.width / 2) / logoWidth;
        GUI.DrawTexture(new Rect((Screen.width - logoWidth * logoScale) / 2f, 0f, logoWidth * logoScale, logoHeight * logoScale), this.logoTexture, ScaleMode.ScaleToFit, true, 0f);
        if (this.levelLoading)
        {
            GUI.Label(new Rect(Screen.width - 200f * scale, Screen.height - 30f * scale, 200f, 30f), this.ts.translate("#loading"));
        }
        else
        {
            // GUI.skin is menuSkin itself, so this clears that skin's button background. The
            // buttons then show nothing, and the textures drawn after them provide the look.
            GUI.skin.button.normal.background = null;
            if (GUI.Button(new Rect(Screen.width - this.levelNext.width * scale, Screen.height - this.levelNext.height * scale, this.levelNext.width * scale, this.levelNext.height * scale), string.Empty))
            {
                // Once set, later frames show the loading label instead of the buttons, so the
                // load cannot be started twice.
                this.levelLoading = true;
                Application.LoadLevel("kampf1Intro2");
                this.mainMenu.playClick();
            }
            GUI.DrawTexture(new Rect(Screen.width - this.levelNext.width * scale, Screen.height - this.levelNext.height * scale, this.levelNext.width * scale, this.levelNext.height * scale), this.levelNext, ScaleMode.StretchToFill, true, 0f);
            if (GUI.Button(new Rect(Screen.width - this.menuButton.width * scale, 0f, this.menuButton.width * scale, this.menuButton.height * scale), string.Empty))
            {
                this.mainMenu.playClick();
                this.mainMenu.showMenuNow();
            }
            GUI.DrawTexture(new Rect(Screen.width - this.menuButton.width * scale, 0f, this.menuButton.width * scale, this.menuButton.height * scale), this.menuButton, ScaleMode.StretchToFill, true, 0f);
        }
    }
}
