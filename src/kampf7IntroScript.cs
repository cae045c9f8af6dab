/*
 * Plays a scripted intro flight and then loads the "kampf7" level. In phase 0, Update moves this
 * object toward zielPlanet with rising speed and turns it once half the starting distance is
 * covered. Within 108 units it switches to zielCamera and places a double-size goodHope at
 * phase1source. In phase 1 goodHope moves at a fixed speed toward phase1target and stops short of
 * it in phase 2. StartThrust and StopThrust show or hide the triebwerke objects along the way. The
 * level loads when the dialog is done or when the next button is clicked.
 */
using UnityEngine;

[System.Serializable]
public class kampf7IntroScript : MonoBehaviour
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

    /// <summary>
    /// 0 flies toward zielPlanet, 1 moves goodHope toward phase1target, and 2 holds everything
    /// still; nothing sets it back.
    /// </summary>
    int phase;

    public GameObject[] triebwerke;

    public MessageScript messageInterface;

    public GUISkin menuSkin;

    bool levelLoading;
    public Texture levelNext;

    public kampf7IntroScript() {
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

            // v rises by a = 1 per second up to maxV = 10; the final step can pass 10 by up to
            // Time.deltaTime.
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

            // Within 108 units, goodHope loses its constant force and velocity and restarts at
            // phase1source with a fixed rotation and doubled scale. The main camera is disabled
            // and zielCamera activated, and v becomes 2.
            if(richtung.magnitude<=108) {
                phase = 1;

                StartThrust();
                goodHope.constantForce.enabled = false;
                
                resetGoodHope();

                Camera.mainCamera.enabled = false;
                zielCamera.SetActiveRecursively(true);

                goodHope.transform.position = phase1source.transform.position;
                Vector3 ang = new Vector3(330,0,190);
                Quaternion tr = goodHope.transform.localRotation;
                 tr.eulerAngles=ang;
                 goodHope.transform.localRotation = tr;
                goodHope.transform.localScale = new Vector3(2,2,2);

                v = 2;
                return;
            }
        } else if(phase == 1) {
            richtung = phase1target.transform.position - goodHope.transform.position;
            

            diff = richtung;
            diff.Normalize();

            goodHope.transform.position = goodHope.transform.position + diff*v*Time.deltaTime;

            // goodHope stops short of phase1target: thrust ends under 26 units, and phase 2
            // freezes it under 24.8, so it rests about 24.8 units away. At v 2, a 0.02 s frame
            // moves 0.04 units.
            if(richtung.magnitude<26) {
                StopThrust();
            }

            if(richtung.magnitude<24.8f) {
                phase = 2;
                StopThrust();
            }
        }

        // Checked in every phase, so the dialog can end the intro before goodHope arrives;
        // levelLoading keeps LoadLevel to one call.
        if(messageInterface.dialogDone() && !levelLoading) {
            levelLoading = true;
            Application.LoadLevel("kampf7");
            }
    }

    public virtual void Awake () {
        // mainMenu is fetched once here, so it stays usable after the main camera is disabled in
        // phase 1.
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
                Application.LoadLevel("kampf7");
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
