/// <summary>
/// Runs an intro flight: the stardust ship flies through the waypoints while the camera follows,
/// and events fire at set waypoints. The next scene, kampf1, loads shortly after the last waypoint
/// is reached, or when the player presses the skip button. Awake fills and places the message
/// panels and sets up the flight. FixedUpdate turns the shared currentHeading and moves the camera,
/// and Update flies along that heading, banks, advances waypoints and times the scene load. OnGUI
/// draws the skip and menu buttons.
/// </summary>
[System.Serializable]
public class kampf1Into2Script : UnityEngine.MonoBehaviour {
    private translateScript ts;
    public UnityEngine.Camera MessageCamera;
    public UnityEngine.GameObject MessageAssembler;
    public UnityEngine.GameObject MessageAssemblerRef;
    public UnityEngine.GameObject MessageListe;
    public UnityEngine.GameObject MessageListeRef;
    public UnityEngine.GameObject Triebwerk;
    public UnityEngine.GameObject stardust;
    public UnityEngine.GameObject[] waypoints;
    public UnityEngine.GameObject aetron;
    public UnityEngine.GameObject aetronExplosion;
    private float waypointRadius;
    private float damping;
    private float speed;
    private UnityEngine.Vector3 targetHeading;
    private UnityEngine.Vector3 currentHeading;
    private int targetwaypoint;
    private UnityEngine.Transform xform;
    private UnityEngine.Rigidbody rigidmember;
    private bool stardustFlying;
    private int cameraTargetZoom;
    public MessageScript messageInterface;
    public MessageScript assemblerInterface;
    private MainMenuScript mainMenu;
    public UnityEngine.Texture menuButton;
    /// <summary>
    /// Zero while flying. It is set to 1 on arrival and then counted up, so the load starts about
    /// one second later, when it passes 2.
    /// </summary>
    private float wait30;
    public UnityEngine.GUISkin menuSkin;
    /// <summary>
    /// Keeps the scene from loading twice and switches the GUI to the loading label.
    /// </summary>
    private bool levelLoading;
    public UnityEngine.Texture levelNext;
    public kampf1Into2Script() {
        waypointRadius = 20;
        damping = 0.3f;
        speed = 12;
        stardustFlying = true;
        cameraTargetZoom = 15;
    }
    /// <summary>
    /// Starts only an inactive thruster; stopThruster acts only on an active one, so repeated calls
    /// change nothing.
    /// </summary>
    public virtual void startThruster() {
        Script_Thruster thruster = (Script_Thruster)Triebwerk.GetComponent("Script_Thruster");
        if (thruster && !thruster.isActive) thruster.startThruster();
    }
    public virtual void stopThruster() {
        Script_Thruster thruster = (Script_Thruster)Triebwerk.GetComponent("Script_Thruster");
        if (thruster && thruster.isActive) thruster.StartCoroutine(thruster.stopThruster());
    }
    public virtual void FixedUpdate() {
        if (!stardustFlying) return;
        // Zoom moves 0.25 per fixed step toward the target: going from 15 to 80 takes 260 steps.
        if (camera.orthographicSize < cameraTargetZoom) camera.orthographicSize = camera.orthographicSize + 0.25f;
        if (camera.orthographicSize > cameraTargetZoom) camera.orthographicSize = camera.orthographicSize - 0.25f;
        targetHeading = waypoints[targetwaypoint].transform.position - xform.position;
        targetHeading.Normalize();
        // The heading turns gradually, each step moving damping times the step time of the way
        // toward the target direction; with a 0.02 second step that is 0.006.
        currentHeading = UnityEngine.Vector3.Lerp(currentHeading, targetHeading, damping * UnityEngine.Time.deltaTime);
        // The camera rides at a fixed offset from the ship, higher and closer behind from waypoint
        // 8 on.
        if (targetwaypoint < 8) camera.transform.position = stardust.transform.position + new UnityEngine.Vector3(5, 6, -8); else camera.transform.position = stardust.transform.position + new UnityEngine.Vector3(5, 15, -3);
        camera.transform.LookAt(stardust.transform);
    }
    public virtual void Update() {
        if (wait30 > 0) {
            wait30 += UnityEngine.Time.deltaTime;
            if (wait30 > 2 && !levelLoading) {
                levelLoading = true;
                UnityEngine.Application.LoadLevel("kampf1");
            }
        } else {
            if (!stardustFlying) return;
            // Flight stops once every waypoint is done. stardustFlying is cleared in the same
            // frame, so FixedUpdate never indexes past the array.
            if (targetwaypoint >= waypoints.Length) return;
            rigidmember.velocity = currentHeading * speed;
            xform.LookAt(xform.position + currentHeading);
            // Banks the ship by the sideways heading error: a difference of 0.2 in x gives a roll
            // of 9 degrees.
            UnityEngine.Vector3 headingDelta = currentHeading - targetHeading;
            UnityEngine.Quaternion rotation = xform.rotation;
            UnityEngine.Vector3 euler = rotation.eulerAngles;
            euler.z = 45 * headingDelta.x;
            rotation.eulerAngles = euler;
            xform.rotation = rotation;
            if (UnityEngine.Vector3.Distance(xform.position, waypoints[targetwaypoint].transform.position) <= waypointRadius) {
                // Events are keyed by the index of the next waypoint. At 1 the thruster starts,
                // and at 4 the camera zooms out and aetron appears. From 5 to 7 the explosion
                // replays by being turned off and on; 5 also zooms back in and slows the ship to
                // 7. At 8 the speed drops to 2 and the radius to 1 for a precise final approach.
                targetwaypoint++;
                if (targetwaypoint == 1) startThruster();
                else if (targetwaypoint == 4) {
                    cameraTargetZoom = 80;
                    aetron.SetActiveRecursively(true);
                } else if (targetwaypoint == 5) {
                    cameraTargetZoom = 15;
                    aetronExplosion.SetActiveRecursively(false);
                    aetronExplosion.SetActiveRecursively(true);
                    speed = 7;
                } else if (targetwaypoint == 6) {
                    aetronExplosion.SetActiveRecursively(false);
                    aetronExplosion.SetActiveRecursively(true);
                } else if (targetwaypoint == 7) {
                    aetronExplosion.SetActiveRecursively(false);
                    aetronExplosion.SetActiveRecursively(true);
                } else if (targetwaypoint == 8) {
                    speed = 2;
                    waypointRadius = 1;
                }
                if (targetwaypoint >= waypoints.Length && wait30 == 0) {
                    stardustFlying = false;
                    rigidmember.velocity = new UnityEngine.Vector3(0, 0, 0);
                    stopThruster();
                    wait30 = 1;
                }
            }
            // Requires at least nine waypoints; the thruster is cut within 30 units of the ninth.
            if (UnityEngine.Vector3.Distance(xform.position, waypoints[8].transform.position) <= 30) stopThruster();
        }
    }
    /// <summary>
    /// Nudges o by 0.1 world units per axis per step until oRef appears within one pixel of the
    /// target screen point, giving up after about a hundred steps. It only gets closer if moving o
    /// also moves oRef on screen. Only the x and y of the screen point are compared; the depth is
    /// dropped.
    /// </summary>
    public virtual void positionToScreen(UnityEngine.GameObject o, UnityEngine.GameObject oRef, float targetX, float targetY) {
        UnityEngine.Vector2 screenPosition = MessageCamera.WorldToScreenPoint(oRef.transform.position);
        UnityEngine.Vector2 target = new UnityEngine.Vector2(targetX, targetY);
        int steps = 0;
        while (UnityEngine.Vector2.Distance(screenPosition, target) > 1) {
            UnityEngine.Vector3 position;
            if (screenPosition.x < target.x) {
                position = o.transform.position;
                position.x = o.transform.position.x + 0.1f;
                o.transform.position = position;
            }
            if (screenPosition.x > target.x) {
                position = o.transform.position;
                position.x = o.transform.position.x - 0.1f;
                o.transform.position = position;
            }
            if (screenPosition.y < target.y) {
                position = o.transform.position;
                position.y = o.transform.position.y + 0.1f;
                o.transform.position = position;
            }
            if (screenPosition.y > target.y) {
                position = o.transform.position;
                position.y = o.transform.position.y - 0.1f;
                o.transform.position = position;
            }
            screenPosition = MessageCamera.WorldToScreenPoint(oRef.transform.position);
            steps++;
            if (steps > 100) return;
        }
    }
    public virtual void Awake() {
        mainMenu = (MainMenuScript)UnityEngine.Camera.mainCamera.GetComponent(typeof(MainMenuScript));
        ts = (translateScript)gameObject.GetComponent(typeof(translateScript));
        messageInterface.clearMessages();
        messageInterface.addMessage(ts.translate("#introtext2"));
        assemblerInterface.clearMessages();
        assemblerInterface.addMessage(ts.translate("#introassembler"));
        xform = stardust.transform;
        currentHeading = xform.forward;
        targetwaypoint = 0;
        rigidmember = stardust.rigidbody;
        // Screen coordinates start at the bottom left, so the assembler panel goes to the middle
        // of the right edge and the list to the bottom-left corner.
        positionToScreen(MessageAssembler, MessageAssemblerRef, UnityEngine.Screen.width, UnityEngine.Screen.height / 2);
        positionToScreen(MessageListe, MessageListeRef, 0, 0);
        // Restores normal game speed even if an earlier scene left it changed.
        UnityEngine.Time.timeScale = 1f;
        messageInterface.setDialog("#introtextl", 0f, 0);
    }
    public virtual void OnGUI() {
        if (mainMenu.mainMenuActive()) return;
        UnityEngine.GUI.skin = menuSkin;
        // The UI scale keeps the 1024 by 768 layout inside the screen. At 1920 by 1080 the factors
        // are 1.875 and 1.406, and the smaller one, 1.406, is used.
        float scale = UnityEngine.Screen.width / 1024f;
        float scaleY = UnityEngine.Screen.height / 768f;
        if (scaleY < scale) scale = scaleY;
        if (levelLoading) UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width - 200 * scale, UnityEngine.Screen.height - 30 * scale, 200, 30), ts.translate("#loading")); else {
            // The buttons have no background or text; what the player sees is the texture drawn
            // over the same rectangle.
            UnityEngine.GUI.skin.button.normal.background = null;
            // Skipping loads kampf1, just as the end of the flight does.
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width - levelNext.width * scale, UnityEngine.Screen.height - levelNext.height * scale, levelNext.width * scale, levelNext.height * scale), string.Empty)) {
                levelLoading = true;
                UnityEngine.Application.LoadLevel("kampf1");
                mainMenu.playClick();
            }
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width - levelNext.width * scale, UnityEngine.Screen.height - levelNext.height * scale, levelNext.width * scale, levelNext.height * scale), levelNext, UnityEngine.ScaleMode.StretchToFill, true, 0f);
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(UnityEngine.Screen.width - menuButton.width * scale, 0, menuButton.width * scale, menuButton.height * scale), string.Empty)) {
                mainMenu.playClick();
                mainMenu.showMenuNow();
            }
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(UnityEngine.Screen.width - menuButton.width * scale, 0, menuButton.width * scale, menuButton.height * scale), menuButton, UnityEngine.ScaleMode.StretchToFill, true, 0f);
        }
    }
}
