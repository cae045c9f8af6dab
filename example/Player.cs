/*
 * Drives the engine for a text-command host. Start hooks Scenes.Build into the engine, loads a
 * scene and runs one frame. Command then parses each line into calls that feed the engine frames
 * carrying synthetic touches, typed text or a Return press. Show and Find read the engine's drawn
 * GUI records and object list back as text. Each input command returns only after running the
 * frames it needs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part: runs frames and turns the typed commands into touches, typed text and reports.
/// </summary>
public static class Player
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void Start(string scene)
    {
        Engine.BuildScene = Scenes.Build;
        Engine.Reset();
        Engine.Load(scene);
        Engine.Frame();
    }

    /// <summary>Runs one command line; returns what it prints (show, find, or a complaint).</summary>
    public static string Command(string line)
    {
        // Splits at the first space only: the command word, and the rest that press, type and find
        // take as text.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        float[] n = Numbers(rest);
        switch (words[0])
        {
            case "": return string.Empty;
            case "wait": Wait(n[0]); return string.Empty;
            case "tap": Tap(n[0], n[1]); return string.Empty;
            case "press": return Press(rest) ? string.Empty : "nothing named " + rest;
            case "drag": Drag(n[0], n[1], n[2], n[3]); return string.Empty;
            case "pinch": Pinch(n[0]); return string.Empty;
            case "type": Type(rest); return string.Empty;
            case "show": return Show();
            case "find": return Find(rest);
            default: return "unknown command: " + words[0];
        }
    }

    /// <summary>
    /// Tokens that are not numbers are skipped, and the list is padded with zeros to at least four,
    /// so n[0] to n[3] never fail: "tap 10" taps (10, 0).
    /// </summary>
    static float[] Numbers(string text)
    {
        var numbers = new List<float>();
        foreach (string part in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            if (float.TryParse(part, NumberStyles.Float, Invariant, out float value)) numbers.Add(value);
        while (numbers.Count < 4) numbers.Add(0);
        return numbers.ToArray();
    }

    public static void Wait(float seconds)
    {
        // Runs round(seconds / FrameTime) frames and stops early once a quit is requested; zero or
        // negative seconds run none.
        for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0 && !Engine.QuitRequested; i--) Engine.Frame();
    }

    static Touch Finger(int id, float x, float y, TouchPhase phase, Vector2 delta = default(Vector2))
    {
        return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase, deltaPosition = delta };
    }

    /// <summary>
    /// A finger touches in one frame and lifts in the next, and one more frame shows what the GUI
    /// made of it; screen pixels from the bottom-left.
    /// </summary>
    public static void Tap(float x, float y)
    {
        Engine.Frame(Finger(0, x, y, TouchPhase.Began));
        Engine.Frame(Finger(0, x, y, TouchPhase.Ended));
        Engine.Frame();
    }

    /// <summary>Taps the middle of the last drawn GUI button or texture, or active GUITexture, of that name.</summary>
    public static bool Press(string name)
    {
        List<GUIRecord> drawn = Engine.Drawn;
        // Searches the drawn records from last to first, so the last drawn match wins.
        for (int i = drawn.Count - 1; i >= 0; i--)
            if ((drawn[i].kind == "button" || drawn[i].kind == "texture") && drawn[i].text == name)
            {
                Rect r = drawn[i].rect;
                // GUI rects count y from the top, so the centre is flipped into bottom-left screen
                // coordinates; the GUITexture path below uses Engine.ScreenRect as it is.
                Tap(r.x + r.width / 2, Screen.height - (r.y + r.height / 2));
                return true;
            }
        foreach (GameObject go in Engine.Objects)
        {
            GUITexture gui = go.GetComponent<GUITexture>();
            if (!go.active || gui == null || !gui.enabled) continue;
            // A GUITexture matches by its texture name or its object name; inactive objects and
            // disabled or missing GUITextures are skipped.
            if ((gui.texture != null && gui.texture.name == name) || go.name == name)
            {
                Rect r = Engine.ScreenRect(gui);
                Tap(r.x + r.width / 2, r.y + r.height / 2);
                return true;
            }
        }
        return false;
    }

    const int Steps = 10;

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Engine.Frame(Finger(0, x1, y1, TouchPhase.Began));
        // Ten Moved frames each advance a tenth of the way: dragging (0, 0) to (100, 50) moves 10,
        // 5 per frame, 12 frames in all.
        float dx = (x2 - x1) / Steps, dy = (y2 - y1) / Steps;
        for (int i = 1; i <= Steps; i++) Engine.Frame(Finger(0, x1 + dx * i, y1 + dy * i, TouchPhase.Moved, new Vector2(dx, dy)));
        Engine.Frame(Finger(0, x2, y2, TouchPhase.Ended));
    }

    /// <summary>Two fingers about the middle of the screen spread (d &gt; 0) or close by d pixels.</summary>
    public static void Pinch(float d)
    {
        // start keeps the final gap, start + d, at 50 pixels or more: d = 100 goes from 200 to
        // 300, while d = -300 starts at 350 and ends at 50.
        float cx = Screen.width / 2f, cy = Screen.height / 2f, start = Math.Max(200f, -d + 50f);
        for (int i = 0; i <= Steps + 1; i++)
        {
            // Steps + 2 frames: Began at i = 0, Ended at i = 11, Moved in between. The gap changes
            // by d / 11 per frame, and each finger stays half the gap from the centre.
            TouchPhase phase = i == 0 ? TouchPhase.Began : i > Steps ? TouchPhase.Ended : TouchPhase.Moved;
            float half = (start + d * i / (Steps + 1)) / 2;
            Engine.Frame(Finger(0, cx - half, cy, phase), Finger(1, cx + half, cy, phase));
        }
    }

    /// <summary>Types into the focused text field, then presses Return.</summary>
    public static void Type(string text)
    {
        Engine.Type(text);
        // Gives the engine up to ten frames to take the text while Engine.Typing holds, then sends
        // Return and one frame.
        for (int i = 0; i < Steps && Engine.Typing; i++) Engine.Frame();
        Engine.PressReturn();
        Engine.Frame();
    }

    static string Quote(string text) { return "\"" + text.Replace("\n", "\\n") + "\""; }

    public static string Show()
    {
        var report = new StringBuilder("scene " + Application.loadedLevelName);
        // Texture records show their text bare; all other records are quoted, with newlines
        // escaped by Quote.
        foreach (GUIRecord r in Engine.Drawn) report.Append("\n" + r.kind + " " + (r.kind == "texture" ? r.text : Quote(r.text)) + " " + r.rect);
        foreach (GameObject go in Engine.Objects)
        {
            // Only active objects count. Empty text meshes, disabled or empty GUI texts and
            // GUITextures that are disabled or have no texture are left out.
            if (!go.active) continue;
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null && mesh.text.Length > 0) report.Append("\ntext " + Quote(mesh.text) + " on " + go.name);
            GUIText text = go.GetComponent<GUIText>();
            if (text != null && text.enabled && text.text.Length > 0) report.Append("\nguitext " + Quote(text.text) + " on " + go.name);
            GUITexture image = go.GetComponent<GUITexture>();
            if (image != null && image.enabled && image.texture != null) report.Append("\nguitexture " + image.texture.name + " on " + go.name + " " + Engine.ScreenRect(image));
        }
        return report.ToString();
    }

    public static string Find(string word)
    {
        var report = new StringBuilder();
        // Matches an exact tag or a name prefix, compared ordinally.
        foreach (GameObject go in Engine.Objects)
            if (go.active && (go.tag == word || go.name.StartsWith(word, StringComparison.Ordinal)))
            {
                Transform t = go.transform;
                report.Append((report.Length > 0 ? "\n" : string.Empty) + go.name + " tag=" + go.tag + " pos=" + t.position + " rot=" + t.eulerAngles + " scale=" + t.localScale);
                if (go.camera != null) report.Append(" size=" + go.camera.orthographicSize.ToString(Invariant));
                Camera view = Camera.main;
                // Non-camera objects also report their screen point through Camera.main, rounded
                // to whole pixels; without a main camera this part is left out.
                if (view != null && go.camera == null)
                {
                    Vector3 screen = view.WorldToScreenPoint(t.position);
                    report.Append(" screen=(" + screen.x.ToString("F0", Invariant) + ", " + screen.y.ToString("F0", Invariant) + ")");
                }
            }
        return report.Length > 0 ? report.ToString() : "none: " + word;
    }
}
