/*
 * Builds the chapter intro scenes in code. Each intro adds its script to a main camera and wires
 * GameObjects into the script's fields: message panels from MessagePanel, engines, planets,
 * waypoints, effects and objects that start inactive. Intros 3 to 9 share Rig, which hangs the
 * ship under the camera. Intros 6 to 9 go through TargetIntro, which fills the fields those four
 * scripts share through dynamic binding and returns the script so the caller can add more.
 */
using UnityEngine;

/// <summary>The chapter intros: kampf1Intro, kampf1Intro2 and kampf2Intro ... kampf9Intro.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Every panel built by MessagePanel is given this array of six names as speakerName.
    /// </summary>
    static readonly string[] Speakers = { "Commander", "Pilot", "Engineer", "Scientist", "Computer", "Stranger" };

    /// <summary>A message panel: the script, its voice player and a stack of text lines.</summary>
    static MessageScript MessagePanel(string name, GameObject parent, Vector3 position, int lines)
    {
        // Lines stack downward 1.5 units apart under the messages child: with 6 lines they sit at
        // y 0, -1.5 and so on down to -7.5, named name + Line + index.
        GameObject go = Obj(name, position, parent);
        MessageScript panel = go.AddComponent<MessageScript>();
        go.AddComponent<AudioSource>();
        panel.messages = Obj("messages", go);
        panel.messageLines = new GameObject[lines];
        for (int i = 0; i < lines; i++) panel.messageLines[i] = Text3D(name + "Line" + i, new Vector3(0, -1.5f * i, 0), panel.messages).gameObject;
        panel.speakerName = Speakers;
        return panel;
    }

    /// <summary>The main camera with the main menu's parts and the chapter's level.</summary>
    static GameObject IntroCamera(int level, Vector3 position)
    {
        GameObject camera = MainCamera(position).gameObject;
        MenuParts(camera, level);
        return camera;
    }

    static GameObject[] Engines(GameObject ship, int count)
    {
        var engines = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Engines are spread on x by i - count / 2 and placed 3 behind the ship. Two engines
            // sit at -1 and 0; three sit at -1.5, -0.5 and 0.5.
            engines[i] = Obj("triebwerk" + i, new Vector3(i - count / 2f, 0, -3), ship);
            engines[i].AddComponent<AudioSource>();
            engines[i].AddComponent<ThrusterSound>();
        }
        return engines;
    }

    static void Intro1()
    {
        GameObject camera = MainCamera(new Vector3(0, 0, -10)).gameObject;
        UILayout ui = camera.AddComponent<UILayout>();
        MenuParts(camera, 1);
        kampf1IntroScript intro = camera.AddComponent<kampf1IntroScript>();
        // This intro's UILayout gets empty doc arrays, and only the com screen and its portrait
        // are built.
        ui.docButton = new GUITexture[0];
        ui.docText = new GUIText[0];
        ui.comScreen = HudTexture("comScreen", 200, 260);
        ui.comScreenPerson = HudTexture("comScreenPerson", 150, 200);
        MessagePanel("messageInterface", camera, new Vector3(-5, 3, 10), 8);
        // Priority 0 is the highest AudioSource priority. With playOnAwake off, the voice starts
        // only when it is played.
        intro.sprecher = Obj("sprecher").AddComponent<AudioSource>();
        intro.sprecher.playOnAwake = false;
        intro.sprecher.priority = 0;
    }

    static void Intro1Part2()
    {
        Camera camera = MainCamera(new Vector3(5, 6, -8));
        camera.orthographic = true;
        camera.orthographicSize = 15;
        MenuParts(camera.gameObject, 1);
        kampf1Into2Script intro = camera.gameObject.AddComponent<kampf1Into2Script>();
        // Both message roots sit 10 units in front of MessageCamera at z -500. The assembler's
        // reference point is 10 to its right, and the list's is 10 to the left and 8 down.
        intro.MessageCamera = Obj("MessageCamera", new Vector3(0, 0, -500)).AddComponent<Camera>();
        intro.MessageCamera.orthographic = true;
        intro.MessageAssembler = Obj("MessageAssembler", new Vector3(0, 0, -490));
        intro.MessageAssemblerRef = Obj("MessageAssemblerRef", new Vector3(10, 0, 0), intro.MessageAssembler);
        intro.MessageListe = Obj("MessageListe", new Vector3(0, 0, -490));
        intro.MessageListeRef = Obj("MessageListeRef", new Vector3(-10, -8, 0), intro.MessageListe);
        intro.assemblerInterface = MessagePanel("assemblerInterface", intro.MessageAssembler, Vector3.zero, 12);
        intro.messageInterface = MessagePanel("messageInterface", intro.MessageListe, Vector3.zero, 6);
        intro.stardust = Obj("stardust", new Vector3(0, 0, -10));
        intro.stardust.AddComponent<Rigidbody>();
        intro.Triebwerk = Obj("Triebwerk", new Vector3(0, 0, -2), intro.stardust);
        intro.Triebwerk.AddComponent<Script_Thruster>();
        // x and z pair by index to give nine waypoints on the y = 0 plane, running from (0,0,20)
        // to (46,0,215).
        float[] x = { 0, 8, 20, 38, 58, 66, 62, 52, 46 }, z = { 20, 50, 75, 95, 140, 165, 185, 200, 215 };
        intro.waypoints = new GameObject[x.Length];
        for (int i = 0; i < x.Length; i++) intro.waypoints[i] = Obj("waypoint" + i, new Vector3(x[i], 0, z[i]));
        // The aetron and its explosion start inactive; the explosion's SelfDeactivate time is 2.
        intro.aetron = Obj("aetron", new Vector3(46, -20, 228));
        intro.aetron.AddComponent<AetronScript>();
        intro.aetron.active = false;
        intro.aetronExplosion = Obj("aetronExplosion", new Vector3(52, -10, 190));
        intro.aetronExplosion.AddComponent<SelfDeactivate>().time = 2;
        intro.aetronExplosion.active = false;
    }

    static void Intro2()
    {
        Camera camera = MainCamera(new Vector3(0, 100, 20));
        // Overhead view: 100 units up, looking straight down, orthographic size 40.
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.orthographic = true;
        camera.orthographicSize = 40;
        MenuParts(camera.gameObject, 2);
        kampf2IntroScript intro = camera.gameObject.AddComponent<kampf2IntroScript>();
        intro.messageInterface = MessagePanel("messageInterface", camera.gameObject, new Vector3(-20, -10, 30), 6);
        intro.waypointtime = new float[] { 3, 3, 3, 6, 6 };
        intro.aetron = Obj("aetron", new Vector3(0, 0, 40));
        intro.aetron.AddComponent<MeshRenderer>();
        intro.explosionen = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Five explosion points under the aetron, 8 apart on x from -16 to 16, all hidden at
            // the start.
            intro.explosionen[i] = Obj("explosionPoint" + i, new Vector3(i * 8 - 16, 0, 0), intro.aetron);
            intro.explosionen[i].active = false;
        }
        intro.explosionTemplate = Explosion("explosion");
        intro.megaExplosion = Obj("megaExplosion", new Vector3(0, 0, 40));
        intro.megaExplosion.AddComponent<SM_destroyThisTimed>().destroyTime = 3;
        intro.megaExplosion.AddComponent<MeshRenderer>();
        intro.megaExplosion.AddComponent<SM_TransRimShaderFader>();
        intro.megaExplosion.active = false;

        // Good Hope starts at (-60,0,-20). Its dock at (-20,0,10) is a separate object, not a
        // child of the ship.
        GameObject goodHope = Obj("goodHope", new Vector3(-60, 0, -20));
        kamp2IntroGoodHope hope = goodHope.AddComponent<kamp2IntroGoodHope>();
        intro.goodHope = goodHope;
        hope.flyTo = Obj("goodHopeDock", new Vector3(-20, 0, 10));
        hope.shield = Obj("shield", goodHope);
        // Index 0 holds the ship and indexes 1 and 2 hold the two lifeboats.
        intro.hyperJumpObjects = new GameObject[3];
        intro.hyperJumpObjects[0] = goodHope;
        intro.traktorStrahl = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Lifeboat 0 is at (-20,0,30) and lifeboat 1 at (-8,0,36). Each beam starts at the
            // dock position, fires from a point on the ship 1 unit left or right and 2 ahead, and
            // targets its own lifeboat.
            GameObject lifeboat = Obj("lifeboat" + i, new Vector3(-20 + 12 * i, 0, 30 + 6 * i));
            lifeboat.AddComponent<Rigidbody>();
            intro.hyperJumpObjects[i + 1] = lifeboat;
            GameObject beam = Obj("traktorstrahl" + i, new Vector3(-20, 0, 10));
            kampf2IntroTraktorstrahl pull = beam.AddComponent<kampf2IntroTraktorstrahl>();
            beam.AddComponent<LineRenderer>();
            pull.weapon = Obj("beamPoint" + i, new Vector3(i * 2 - 1, 0, 2), goodHope);
            pull.attackTarget = lifeboat;
            beam.active = false;
            intro.traktorStrahl[i] = beam;
        }
        hope.traktorstrahler = intro.traktorStrahl;
        // Deactivating the ship recursively also hides its shield and beam points. The beams are
        // not its children, so each one was switched off inside the loop.
        goodHope.SetActiveRecursively(false);
        intro.hyperJumpSound = Obj("hyperJumpSound");
        intro.hyperJumpSound.AddComponent<AudioSource>();
        intro.hyperJumpSound.AddComponent<AudioSourceVolumeAdjust>().damping = 2;
        intro.hyperJumpSound.active = false;
        intro.hyperJumpEffect1 = Obj("hyperJumpEffect1", new Vector3(-20, 0, 10));
        intro.hyperJumpEffect1.AddComponent<DisableTimed>().disabletime = 1;
        intro.hyperJumpEffect1.active = false;
        // The jump target is far off at (490, 0, 670) and starts inactive, like the jump sound and
        // effect.
        intro.hyperJumpTarget = Obj("hyperJumpTarget", new Vector3(490, 0, 670));
        intro.hyperJumpTarget.active = false;
        intro.ausfaelle = new[] { Obj("ausfall0", new Vector3(0, 5, 40)), Obj("ausfall1", new Vector3(10, 5, 40)) };
    }

    /// <summary>The camera rig of intros 3 to 9: the intro script on the main camera, the ship as its child.</summary>
    static GameObject Rig(int level, out GameObject goodHope, bool pushed)
    {
        // The ship is a child of the camera, 3 below and 12 ahead of it. When pushed is true, a
        // constant 0.2 force acts along the ship's own z axis.
        GameObject camera = IntroCamera(level, Vector3.zero);
        goodHope = Obj("goodHope", new Vector3(0, -3, 12), camera);
        goodHope.AddComponent<Rigidbody>();
        if (pushed) goodHope.AddComponent<ConstantForce>().relativeForce = new Vector3(0, 0, 0.2f);
        return camera;
    }

    static GameObject Wipe()
    {
        // GUITexture uses viewport coordinates, so x = -1 puts the 1024 by 768 wipe one screen
        // width to the left; it starts inactive.
        GUITexture wipe = HudTexture("wisch", 1024, 768);
        wipe.transform.position = new Vector3(-1, 0, 0);
        wipe.gameObject.AddComponent<WischScript>();
        wipe.gameObject.active = false;
        return wipe.gameObject;
    }

    static MessageScript IntroMessages(GameObject camera) { return MessagePanel("messageInterface", camera, new Vector3(-8, 4, 20), 6); }

    static GameObject Planet(string name, Vector3 position)
    {
        GameObject planet = Obj(name, position);
        planet.AddComponent<Planet_Rotation>();
        // The cloud layer is a child of the planet with its own rotation script.
        Obj(name + "Clouds", planet).AddComponent<Earth_Realistic_Clouds_Rotation>();
        return planet;
    }

    static void Intro3()
    {
        GameObject camera = Rig(3, out GameObject goodHope, false);
        kampf3IntroScript intro = camera.AddComponent<kampf3IntroScript>();
        intro.goodHope = goodHope;
        intro.messageInterface = IntroMessages(camera);
        intro.venus = Planet("venus", new Vector3(0, 0, 150));
        intro.triebwerke = Engines(goodHope, 2);
        intro.flightLight = Obj("flightLight");
        intro.flightLight.AddComponent<Light>();
        intro.planetLight = Obj("planetLight");
        intro.planetLight.AddComponent<Light>();
        intro.planetLight.active = false;
        // The shadow sits at (150, 0, -35) and starts inactive, like the planet light.
        intro.shadow = Obj("shadow", new Vector3(150, 0, -35));
        intro.shadow.active = false;
    }

    static void Intro4()
    {
        GameObject camera = Rig(4, out GameObject goodHope, false);
        kampf4IntroScript intro = camera.AddComponent<kampf4IntroScript>();
        intro.goodHope = goodHope;
        intro.messageInterface = IntroMessages(camera);
        intro.merkur = Planet("merkur", new Vector3(0, 0, 200));
        intro.triebwerke = Engines(goodHope, 2);
        intro.sun = Obj("sun");
        intro.sun.AddComponent<Light>();
        intro.wisch = Wipe();
        // The posbiFlotte object and the tractor beam start inactive. phase1target and the tractor
        // beam share one position.
        intro.posbiFlotte = Obj("posbiFlotte", new Vector3(10, 0, 200));
        intro.posbiFlotte.active = false;
        intro.phase1target = Obj("phase1target", new Vector3(36.5f, 13.6f, 152.7f));
        intro.traktorstrahl = Obj("traktorstrahl", new Vector3(36.5f, 13.6f, 152.7f));
        intro.traktorstrahl.active = false;
    }

    static void Intro5()
    {
        GameObject camera = Rig(5, out GameObject goodHope, false);
        kampf5IntroScript intro = camera.AddComponent<kampf5IntroScript>();
        intro.goodHope = goodHope;
        intro.messageInterface = IntroMessages(camera);
        intro.zielPlanet = Planet("zielPlanet", new Vector3(0, 0, 200));
        intro.triebwerke = Engines(goodHope, 2);
        intro.sun = Obj("sun");
        intro.sun.AddComponent<Light>();
        intro.wisch = Wipe();
        // The target fleet starts hidden, 20 to the side of the planet on x and 10 further on z.
        intro.zielFlotte = Obj("zielFlotte", new Vector3(20, 0, 210));
        intro.zielFlotte.active = false;
        intro.phase1target = Obj("phase1target", new Vector3(38.9f, 12.5f, 154.2f));
    }

    /// <summary>Intros 6 to 9: the rig with the ship pushed ahead, and a second camera at the target.</summary>
    static dynamic TargetIntro<T>(int level, float planetDistance, Vector3 source, Vector3 target) where T : MonoBehaviour, new()
    {
        GameObject camera = Rig(level, out GameObject goodHope, true);
        // dynamic looks up each field by name at run time. T must therefore have fields named
        // goodHope, messageInterface, zielPlanet, triebwerke, wisch, zielCamera, phase1source and
        // phase1target, or the assignment throws.
        dynamic intro = camera.AddComponent<T>();
        intro.goodHope = goodHope;
        intro.messageInterface = IntroMessages(camera);
        intro.zielPlanet = Planet("zielPlanet", new Vector3(0, 0, planetDistance));
        intro.triebwerke = Engines(goodHope, 3);
        intro.wisch = Wipe();
        // The second camera starts inactive at (0, 20, 150).
        GameObject view = Obj("zielCamera", new Vector3(0, 20, 150));
        view.AddComponent<Camera>();
        view.active = false;
        intro.zielCamera = view;
        intro.phase1source = Obj("phase1source", source);
        intro.phase1target = Obj("phase1target", target);
        // The script is returned as dynamic so callers can set fields that only their script has,
        // as Intro8 and Intro9 do with miniSonne.
        return intro;
    }

    static void Intro6() { TargetIntro<kampf6IntroScript>(6, 300, new Vector3(-12, 10, 184), new Vector3(0, 10, 190)); }

    static void Intro7()
    {
        TargetIntro<kampf7IntroScript>(7, 300, new Vector3(-45, 10, 200), new Vector3(0, 10, 200));
        // Three ships under a root 250 ahead, at local (60,0,0), (70,5,0) and (80,10,0), each
        // pushed by a world force of -4 on x.
        GameObject fleet = Obj("druufFleet", new Vector3(0, 0, 250));
        for (int i = 0; i < 3; i++)
        {
            GameObject ship = Obj("druuf" + i, new Vector3(60 + 10 * i, 5 * i, 0), fleet);
            ship.AddComponent<Rigidbody>();
            ship.AddComponent<ConstantForce>().force = new Vector3(-4, 0, 0);
            ship.AddComponent<kampf7IntroDruufScript>();
        }
    }

    static void Intro8()
    {
        TargetIntro<kampf8IntroScript>(8, 250, new Vector3(-40, 10, 170), new Vector3(0, 10, 190)).miniSonne = Obj("miniSonne", new Vector3(30, 30, 250));
    }

    static void Intro9()
    {
        dynamic intro = TargetIntro<kampf9IntroScript>(9, 250, new Vector3(-40, 10, 180), new Vector3(0, 10, 190));
        // Intro9 also places fantan and topsider 10 up on either side of x 0, near phase1target at
        // (0,10,190).
        intro.miniSonne = Obj("miniSonne", new Vector3(30, 30, 250));
        intro.fantan = Obj("fantan", new Vector3(5, 10, 195));
        intro.topsider = Obj("topsider", new Vector3(-5, 10, 195));
    }
}
