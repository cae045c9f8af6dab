/*
 * Plays a scripted intro flight and then loads the "kampf5" level. In phase 0, Update moves this
 * object toward zielPlanet with rising speed and turns it and the sun once half the starting
 * distance is covered. Within 50 units, Update rearranges the scene for phase 1, where goodHope
 * moves at a fixed speed to phase1target and halts in phase 2. StartThrust and StopThrust show or
 * hide the triebwerke objects along the way. In any phase, the level loads once messageInterface
 * reports its dialog done, or when the player clicks the next button that OnGUI draws.
 */
using UnityEngine;

[System.Serializable]
public class kampf5IntroScript : MonoBehaviour
{

    private translateScript ts;
    public GameObject zielPlanet;
    public GameObject goodHope;
    MainMenuScript mainMenu;

    public Texture menuButton;
    public GameObject sun;

    public GameObject zielFlotte;
    public GameObject phase1target;

    public GameObject wisch;

    float a;
    float v;
    float maxV;
    float initialDifference;

    int phase;

    public GameObject[] triebwerke;

    public MessageScript messageInterface;
    public GUISkin menuSkin;

    /// <summary>
    /// Set when a load starts, so the dialog check in Update does not call LoadLevel again, and
    /// OnGUI shows the loading label instead of the buttons.
    /// </summary>
    bool levelLoading;
    public Texture levelNext;

    public kampf5IntroScript() {
        a = 1;
        maxV = 10;
    }

    public virtual void StopThrust() {
        for(int i = 0; i < triebwerke.Length; i++) {
            if(triebwerke[i].active)
                triebwerke[i].SetActiveRecursively(false);
        }
    }

    public virtual void StartThrust() {
        for(int i = 0; i < triebwerke.Length; i++) {
            if(!triebwerke[i].active)
                triebwerke[i].SetActiveRecursively(true);
        }
    }

    public virtual void resetGoodHope() {
        goodHope.rigidbody.velocity = new Vector3(0,0,0);
        goodHope.rigidbody.angularVelocity = new Vector3(0,0,0);
    }

    public virtual void Update() {
        if(mainMenu.mainMenuActive())
                return;

        Vector3 richtung;
        Vector3 diff;

        if(phase == 0) {
            richtung = zielPlanet.transform.position - transform.position;

            // v grows by a per second until it reaches maxV. With a = 1 and maxV = 10 that takes
            // about 10 seconds and 50 units of travel, and the last step can pass maxV by up to
            // a*Time.deltaTime.
            if(v<maxV) {
                v += a*Time.deltaTime;
            }

            // Past half the starting distance, this object is set to y 180 and z 240 and the sun
            // to y 180, wisch appears, and thrust and goodHope's motion stop. The y<180 test keeps
            // this from repeating while the read-back y stays at 180 or more.
            if(richtung.magnitude<initialDifference/2) {
                if(transform.localRotation.eulerAngles.y<180) {
                    int y = 180;

                    Quaternion trot = transform.localRotation;
                    Vector3 t = trot.eulerAngles;
                    t.y = y;
                    trot.eulerAngles=t;
                    transform.localRotation = trot;

                    int y2 = 240;

                    Quaternion trot2 = transform.localRotation;
                    Vector3 t2 = trot2.eulerAngles;
                    t2.z = y2;
                    trot2.eulerAngles=t2;
                    transform.localRotation = trot2;

                    int y3 = 180;

                    Quaternion trot3 = sun.transform.localRotation;
                    Vector3 t3 = trot3.eulerAngles;
                    t3.y = y3;
                    trot3.eulerAngles=t3;
                    sun.transform.localRotation = trot3;

                    wisch.SetActiveRecursively(true);
                    StopThrust();
                    resetGoodHope();
                }
            }

            diff = richtung;
            diff.Normalize();

            transform.position = transform.position + diff*v*Time.deltaTime;

            // Within 50 units phase 1 begins: an orthographic camera of size 30, fixed rotations
            // and positions for this object, zielPlanet and goodHope, zielFlotte shown if
            // assigned, and v cut to 1.2. The return skips the dialog check for this frame.
            if(richtung.magnitude<=50) {
                phase = 1;
                StartThrust();
                Camera.mainCamera.orthographic = true;
                Camera.mainCamera.orthographicSize = 30;
                Vector3 ang = new Vector3(310,120,0);
                Quaternion tr = transform.localRotation;
                tr.eulerAngles=ang;
                transform.localRotation = tr;

                zielPlanet.transform.localPosition = new Vector3(27,51,5);

                Vector3 ang3 = new Vector3(320,0,0);
                Quaternion tr3 = goodHope.transform.localRotation;
                 tr3.eulerAngles=ang3;
                 goodHope.transform.localRotation = tr3;         

                if(zielFlotte)
                    zielFlotte.SetActiveRecursively(true);

                goodHope.transform.localPosition = new Vector3(-35.0f,-25.0f,30.0f);
                v = 1.2f;
                resetGoodHope();
                return;
            }
        } else if(phase == 1) {



            richtung = phase1target.transform.position - goodHope.transform.position;
            

            diff = richtung;
            diff.Normalize();

            goodHope.transform.position = goodHope.transform.position + diff*v*Time.deltaTime;

            if(richtung.magnitude<10) {
                StopThrust();
            }

            // Under 1 unit, goodHope's velocity is cleared and phase 2 ends all movement. At v
            // 1.2, a 0.02 s frame moves only 0.024 units, so the threshold is not stepped over.
            if(richtung.magnitude<1) {
                resetGoodHope();
                phase = 2;
                StopThrust();
            }
        }

        if(messageInterface.dialogDone() && !levelLoading) {
            levelLoading = true;
            Application.LoadLevel("kampf5");
            }
    }

    public virtual void Awake () {
        mainMenu = Camera.mainCamera.GetComponent(typeof(MainMenuScript)) as MainMenuScript;
        ts = gameObject.GetComponent(typeof(translateScript)) as translateScript;
        Time.timeScale = 1f;
        initialDifference = (zielPlanet.transform.position - transform.position).magnitude;
        messageInterface.setDialog("#introtextl",0f,0);
        StartThrust();
    }

    public virtual void OnGUI () {
        if(mainMenu.mainMenuActive())
                return;

        GUI.skin = menuSkin;
        // w becomes the smaller of the two factors against a 1024x768 layout, which keeps the
        // aspect ratio. At 1920x1080 the factors are 1.875 and 1.40625, so w = 1.40625.
        float w = Screen.width/1024.0f;
        float h = Screen.height/768.0f;

        if(h<w)
            w=h;

        if(levelLoading) {

            GUI.Label(new Rect(Screen.width - 200*w,Screen.height - 30*w,200,30) , ts.translate("#loading"));

        } else {
            // This writes into menuSkin itself, since GUI.skin now refers to it. The empty buttons
            // below then draw no background, and the texture drawn on the same rectangle shows
            // instead.
            GUI.skin.button.normal.background = null;
            if(GUI.Button(new Rect(Screen.width - levelNext.width*w,Screen.height - levelNext.height*w,levelNext.width*w,levelNext.height*w),string.Empty)) {
                levelLoading = true;
                Application.LoadLevel("kampf5");
                mainMenu.playClick();
            }
            GUI.DrawTexture(new Rect(Screen.width - levelNext.width*w,Screen.height - levelNext.height*w,levelNext.width*w,levelNext.height*w), levelNext);


            if(GUI.Button(new Rect(Screen.width - menuButton.width*w,0,menuButton.width*w,menuButton.height*w),string.Empty)) {
                mainMenu.playClick();
                mainMenu.showMenuNow();
            }
            GUI.DrawTexture(new Rect(Screen.width - menuButton.width*w,0,menuButton.width*w,menuButton.height*w), menuButton);
                }
    }
}
