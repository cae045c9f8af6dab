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
        foreach (GameObject go in Engine.Objects) if (go.name == name) return go;
        return null;
    }

    protected static bool Drawn(string text) { return Engine.Drawn.Exists(r => r.text == text); }

    public void Dispose() { Assert.DoesNotContain(Output, line => line.StartsWith("error:")); }
}
