/*
 * Base for the scene tests: it collects the engine's output lines into Output and gives helpers to
 * find objects, check drawn GUI text and tap sliders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with empty PlayerPrefs and fails on any error the engine reports.</summary>
public abstract class PlayerTest : IDisposable
{
    protected readonly List<string> Output = new List<string>();

    protected PlayerTest()
    {
        PlayerPrefs.DeleteAll();
        Engine.Output = Output.Add;
    }

    protected static T OnCamera<T>() where T : Component { return Camera.mainCamera.GetComponent<T>(); }

    protected static GameObject Named(string name)
    {
        // Returns the first object with that name whether active or not, and null if none exists.
        foreach (GameObject go in Engine.Objects) if (go.name == name) return go;
        return null;
    }

    protected static bool Drawn(string text) { return Engine.Drawn.Exists(r => r.text == text); }

    protected static void TapSlider(int index, float fraction)
    {
        // index counts drawn sliders in drawing order, so it has to match the order the page lays
        // them out.
        GUIRecord slider = Engine.Drawn.FindAll(r => r.kind == "slider")[index];
        // GUI rects start at the top of the screen while taps count from the bottom, so y is
        // flipped at the slider's vertical middle; for a rect at y 100, height 20 on a 768-high
        // screen the tap lands at 658.
        Player.Tap(slider.rect.x + slider.rect.width * fraction, Screen.height - slider.rect.y - slider.rect.height / 2);
    }

    public void Dispose() { Assert.DoesNotContain(Output, line => line.StartsWith("error:")); }
}
