/*
 * Builds the main scene. One camera, high above and behind the origin, carries MainScript, whose
 * fields get two sound players, a four-line message block, the background objects, a hint and a
 * destination-cursor prefab.
 */
using UnityEngine;

/// <summary>The scene "main": MainScript on the main camera with its HUD art and players.</summary>
public static partial class Scenes
{
    static void MainScene()
    {
        GameObject camera = MainCamera(new Vector3(0, 500, -600)).gameObject;
        camera.AddComponent<translateScript>();
        MainScript main = camera.AddComponent<MainScript>();
        main.menuSoundPlayer = Obj("menuSoundPlayer").AddComponent<AudioSource>();
        main.backgroundPlayer = Obj("backgroundPlayer").AddComponent<AudioSource>();
        main.backgroundPlayer.loop = true;
        main.messages = Obj("messages");
        main.messageLines = new GameObject[4];
        // Four message lines stacked one unit apart downward under the messages object.
        for (int i = 0; i < 4; i++) main.messageLines[i] = Text3D("messageLine" + i, new Vector3(0, -i, 0), main.messages).gameObject;
        main.stardust = Obj("stardust", new Vector3(0, 0, -200));
        main.aetron = Obj("aetron", new Vector3(0, 0, 400));
        main.aetron.AddComponent<AetronScript>();
        main.aetronSchleuse = Obj("aetronSchleuse", new Vector3(0, -20, 380), main.aetron);
        main.hint1 = Obj("hint1");
        main.destinationCursor = Prefab(Obj("destinationCursor"));
        main.destinationCursor.AddComponent<AnimateDestinationCursor>();
        // An empty build list rather than null.
        main.buildObjects = new GameObject[0];
    }
}
