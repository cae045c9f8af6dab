/*
 * Builds two scenes in code. The almanac puts kampf1AlmanachScript...
 */
using UnityEngine;

/// <summary>The almanac of the units and the help scene.</summary>
public static partial class Scenes
{
    static void Almanac()
    {
        Camera camera = MainCamera(new Vector3(0, 2, 30));
        camera.orthographic = true;
        MenuParts(camera.gameObject, 1);
        kampfAlmanachScript almanac = camera.gameObject.AddComponent<kampfAlmanachScript>();
        // Each message camera has its root 10 units in front of it along z: the assembler at -490
        // for the camera at -500, and the list at -790 for the camera at -800.
        almanac.MessageCamera = Obj("MessageCamera", new Vector3(0, 0, -500)).AddComponent<Camera>();
        almanac.MessageCamera2 = Obj("MessageCamera2", new Vector3(0, 0, -800)).AddComponent<Camera>();
        almanac.MessageAssembler = Obj("MessageAssembler", new Vector3(0, 0, -490));
        almanac.MessageListe = Obj("MessageListe", new Vector3(0, 0, -790));
        almanac.assemblerInterface = MessagePanel("assemblerInterface", almanac.MessageAssembler, Vector3.zero, 20);
        almanac.messageInterface = MessagePanel("messageInterface", almanac.MessageListe, Vector3.zero, 6);
        almanac.background = Obj("background", new Vector3(0, -18, 5), almanac.MessageAssembler);
        almanac.mainObject = Obj("mainObject", new Vector3(0, 2, 50));
        almanac.mainObject.AddComponent<Rigidbody>().isKinematic = true;
        almanac.pageObjects = new GameObject[24];
        for (int p = 0; p < almanac.pageObjects.Length; p++)
        {
            GameObject page = Obj("page" + (p + 1), almanac.mainObject);
            // Pages get p % 3 + 1 sub objects, each with a shield child: page1 has one, page2 two,
            // page3 three, and page4 starts again at one.
            for (int s = 0; s < p % 3 + 1; s++) Obj("shield", Obj("sub" + s, page));
            almanac.pageObjects[p] = page;
        }
        almanac.frameratespecial = Obj("frameratespecial", new Vector3(0, 0, 40));
        almanac.frameratespecial.AddComponent<FPS>().alwayson = true;
        almanac.frameratespecial.AddComponent<GUIText>();
    }

    static void Help()
    {
        GameObject camera = MainCamera(Vector3.zero).gameObject;
        MenuParts(camera, 0);
        camera.AddComponent<kampfHelp>();
    }
}
