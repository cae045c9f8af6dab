/*
 * Plays a scripted intro flight and then loads the "kampf6" level. In phase 0, Update moves this
 * object toward zielPlanet with rising speed and turns it once half the starting distance is
 * covered. Within 108 units it hands over to zielCamera and places goodHope at phase1source. In
 * phase 1 goodHope moves at a fixed speed to phase1target until phase 2 stops it. StartThrust and
 * StopThrust show or hide the triebwerke objects along the way. The level loads once the dialog is
 * done or when the next button is clicked.
 */
using UnityEngine;

[System.Serializable]
public class kampf6IntroScript : MonoBehaviour
{

    private translateScript ts;
    public GameObject zielPlanet;
    public GameObject goodHope;
    public GameObject zielCamera;
    MainMenuScript mainMenu;

    public Texture menuButton;

    public GameObject phase1target;
    public GameObject phase1source;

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
    /// Set when a load starts, so LoadLevel is called once and OnGUI shows the loading label
    /// instead of the buttons.
    /// </summary>
    bool levelLoading;
    public Texture levelNext;

    public kampf6IntroScript() {
        a = 1;
        maxV = 10;
    }

     public virtual void resetGoodHope() {
        goodHope.rigidbody.velocity = new Vector3(0,0,0);
        goodHope.rigidbody.angularVelocity = new Vector3(0,0,0);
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

    public virtual void Update() {
        if(mainMenu.mainMenuActive())
                return;

        Vector3 richtung;
        Vector3 diff;

        if(phase == 0) {
            richtung = zielPlanet.transform.position - transform.position;

            // v rises by a = 1 per second up to maxV = 10, which takes about 10 seconds and 50
            // units of travel.
            if(v<maxV) {
                v += a*Time.deltaTime;
            }

            // Past half the starting distance, this object is set to y 180 and z 240, wisch
            // appears, and goodHope's motion and thrust stop. The y<180 test keeps this from
            // repeating while the read-back y stays at 180 or more.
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

                    wisch.SetActiveRecursively(true);

                    resetGoodHope();
                    StopThrust();
                }
            }

            diff = richtung;
            diff.Normalize();

            transform.position = transform.position + diff*v*Time.deltaTime;

            // Within 108 units, goodHope's constant force is switched off before its velocity is
            // cleared, so it stays put except for the transform steps below. The main camera is
            // disabled and zielCamera activated, and v drops to 1.2 for phase 1.
            if(richtung.magnitude<=108) {
                phase = 1;

                StartThrust();
                goodHope.constantForce.enabled = false;
                
                resetGoodHope();

                Camera.mainCamera.enabled = false;
                zielCamera.SetActiveRecursively(true);

                goodHope.transform.position = phase1source.transform.position;
                Vector3 ang = new Vector3(20,0,5);
                Quaternion tr = goodHope.transform.localRotation;
                 tr.eulerAngles=ang;
                 goodHope.transform.localRotation = tr;
                

                v = 1.2f;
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

            // Under 1 unit, phase 2 ends movement; goodHope's velocity is not cleared at this
            // point, unlike at the phase switch.
            if(richtung.magnitude<1) {
                phase = 2;
                StopThrust();
            }
        }

        if(messageInterface.dialogDone() && !levelLoading) {
            levelLoading = true;
            Application.LoadLevel("kampf6");
            }
    }

    public virtual void Awake () {
        // mainMenu is fetched once here, so Update and OnGUI keep using it after the main camera
        // is disabled in phase 1.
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
        // w is the smaller of the two factors against 1024x768; for example, 1920x1080 gives w =
        // 1.40625.
        float w = Screen.width/1024.0f;
        float h = Screen.height/768.0f;

        if(h<w)
            w=h;

        if(levelLoading) {

            GUI.Label(new Rect(Screen.width - 200*w,Screen.height - 30*w,200,30) , ts.translate("#loading"));

        } else {
            GUI.skin.button.normal.background = null;
            if(GUI.Button(new Rect(Screen.width - levelNext.width*w,Screen.height - levelNext.height*w,levelNext.width*w,levelNext.height*w),string.Empty)) {
                levelLoading = true;
                Application.LoadLevel("kampf6");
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
