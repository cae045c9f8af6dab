/*
 * Builds a scene's objects by name instead of loading a file. Build clears the list of created
 * objects and runs the builder for the name. It then fills unassigned art fields on every script
 * of every object the builder created. Every object is made through Obj, which records it in built
 * so the placeholder pass reaches it. Unknown names throw ArgumentException, which Program
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What each scene file would hold: the objects the scripts look up or dereference, their
/// components and public fields, and the prefabs they instantiate. Art is blank placeholders.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Objects made since the last Build; only these get placeholders.
    /// </summary>
    static readonly List<GameObject> built = new List<GameObject>();

    public static void Build(string scene)
    {
        built.Clear();
        switch (scene)
        {
            case "startscreen": StartScreen(); break;
            case "kampfMenu": ChapterMenu(); break;
            case "kampfAlmanach": Almanac(); break;
            case "kampfHelp": Help(); break;
            case "main": MainScene(); break;
            case "kampf1Intro": Intro1(); break;
            case "kampf1Intro2": Intro1Part2(); break;
            case "kampf2Intro": Intro2(); break;
            case "kampf3Intro": Intro3(); break;
            case "kampf4Intro": Intro4(); break;
            case "kampf5Intro": Intro5(); break;
            case "kampf6Intro": Intro6(); break;
            case "kampf7Intro": Intro7(); break;
            case "kampf8Intro": Intro8(); break;
            case "kampf9Intro": Intro9(); break;
            default:
                // Any other six-character name made of kampf plus one digit is a battle, so kampf3
                // runs Battle(3); names such as kampf10 or kampfX throw.
                if (scene.Length == 6 && scene.StartsWith("kampf") && char.IsDigit(scene[5])) Battle(scene[5] - '0');
                else throw new ArgumentException("no scene named " + scene);
                break;
        }
        // Placeholders run after the whole scene is built, so fields a builder assigned are kept.
        foreach (GameObject go in built)
            foreach (Component c in go.GetComponents(typeof(Component))) Placeholders(c);
    }

    static GameObject Obj(string name, Vector3 position, GameObject parent = null, string tag = null, int layer = 0)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so the position counts from the parent; the cell
        // subtraction in the level builders relies on this.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        if (tag != null) go.tag = tag;
        go.layer = layer;
        built.Add(go);
        return go;
    }

    static GameObject Obj(string name, GameObject parent = null, string tag = null) { return Obj(name, Vector3.zero, parent, tag); }

    static Camera MainCamera(Vector3 position)
    {
        // The MainCamera tag is what Camera.main looks up, and Find uses that for screen points.
        Camera camera = Obj("Main Camera", position, null, "MainCamera").AddComponent<Camera>();
        return camera;
    }

    /// <summary>Takes an object out of the scene: a prefab for the scripts to instantiate.</summary>
    static GameObject Prefab(GameObject go) { return Engine.Prefab(go); }

    static GUITexture HudTexture(string name, float width, float height, GameObject parent = null, string tag = null)
    {
        GUITexture gui = Obj(name, parent, tag).AddComponent<GUITexture>();
        // The texture carries the object's name, which Press and Show match on, and the inset
        // covers it from the corner at (0, 0).
        gui.texture = new Texture2D((int)width, (int)height) { name = name };
        gui.pixelInset = new Rect(0, 0, width, height);
        return gui;
    }

    static GUIText HudText(string name, GameObject parent = null)
    {
        return Obj(name, parent).AddComponent<GUIText>();
    }

    static TextMesh Text3D(string name, Vector3 position, GameObject parent = null)
    {
        GameObject go = Obj(name, position, parent);
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<TextMesh>();
    }

    static readonly Type[] AssetTypes = { typeof(Texture), typeof(AudioClip), typeof(Font), typeof(GUISkin), typeof(Material), typeof(AnimationClip) };

    static bool IsAsset(Type type) { return Array.Exists(AssetTypes, t => t.IsAssignableFrom(type)); }

    static UnityEngine.Object Placeholder(Type type, string name)
    {
        UnityEngine.Object asset;
        // Any Texture field gets a 128 x 128 Texture2D and a Material gets one with a null shader;
        // other asset types are made with their parameterless constructor.
        if (typeof(Texture).IsAssignableFrom(type)) asset = new Texture2D(128, 128);
        else if (type == typeof(Material)) asset = new Material((Shader)null);
        else asset = (UnityEngine.Object)Activator.CreateInstance(type);
        asset.name = name;
        return asset;
    }

    /// <summary>Blank art, named after the field, for every asset field a scene left unassigned.</summary>
    static void Placeholders(Component c)
    {
        // Only script components are filled; fields of built-in components are left alone.
        if (!(c is MonoBehaviour)) return;
        foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            object value = field.GetValue(c);
            // The Unity object test is false for null and for destroyed objects, so either counts
            // as unassigned; a null GUIStyle gets a fresh style.
            if (IsAsset(type) && !(UnityEngine.Object)value) field.SetValue(c, Placeholder(type, field.Name));
            else if (type == typeof(GUIStyle) && value == null) field.SetValue(c, new GUIStyle());
            else if (type.IsArray && IsAsset(type.GetElementType()) && value == null)
            {
                // A null asset array gets six placeholders named after the field with 0 to 5
                // appended; an empty but non-null array is left as it is.
                Array assets = Array.CreateInstance(type.GetElementType(), 6);
                for (int i = 0; i < assets.Length; i++) assets.SetValue(Placeholder(type.GetElementType(), field.Name + i), i);
                field.SetValue(c, assets);
            }
        }
    }

    static void StartScreen()
    {
        Camera camera = MainCamera(Vector3.zero);
        startscreenScript start = camera.gameObject.AddComponent<startscreenScript>();
        camera.gameObject.AddComponent<translateScript>();
        camera.gameObject.AddComponent<CryptScript>();
        start.starttexture = HudTexture("starttexture", 1024, 768);
    }

    /// <summary>
    /// The main menu's parts on the main camera, in waking order, and the HelpTexture objects it
    /// takes its arrows and help icons from.
    /// </summary>
    static MainMenuScript MenuParts(GameObject camera, int level)
    {
        camera.AddComponent<GameState>().level = level;
        camera.AddComponent<StatistikScript>();
        camera.AddComponent<translateScript>();
        camera.AddComponent<FontManagerScript>();
        MainMenuScript menu = camera.AddComponent<MainMenuScript>();
        // beendenButton is true only when the level name current during the build is kampfMenu.
        menu.beendenButton = Application.loadedLevelName == "kampfMenu";
        HelpTextures();
        return menu;
    }

    static void HelpTextures()
    {
        string[] arrows = { "menuButton", "prevButton", "nextButton" };
        // Makes 35 icons. i from -3 to -1 gives h100 to h102 with the texture names menuButton,
        // prevButton and nextButton, and i from 0 to 31 gives h0 to h31 with matching texture
        // names; all start disabled.
        for (int i = -3; i < 32; i++)
        {
            GUITexture icon = HudTexture(i < 0 ? "h" + (103 + i) : "h" + i, 128, 128, null, "HelpTexture");
            if (i < 0) icon.texture.name = arrows[i + 3];
            icon.enabled = false;
        }
    }

    static void ChapterMenu()
    {
        GameObject camera = MainCamera(new Vector3(0, 5, -40)).gameObject;
        MenuParts(camera, 0);
        AudioSource music = Obj("music", camera).AddComponent<AudioSource>();
        music.loop = true;
        MenuScript menu = camera.AddComponent<MenuScript>();
        menu.kapitelText = Text3D("kapitelText", new Vector3(0, -8, 20), camera).gameObject;
        menu.rotateTarget = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            // Nine chapter models 40 apart along X, each with a rotating planet child at offset
            // (8, -3, 10).
            menu.rotateTarget[i] = Obj("chapterModel" + (i + 1), new Vector3(i * 40, 0, 0));
            Obj("chapterPlanet" + (i + 1), new Vector3(8, -3, 10), menu.rotateTarget[i]).AddComponent<RotateObjectScript>();
        }
        Ast_moveThis stars = Obj("stars", new Vector3(0, 0, 200)).AddComponent<Ast_moveThis>();
        stars.translationSpeedY = 0;
        stars.translationSpeedX = 0.5f;
    }
}
