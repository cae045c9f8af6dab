using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Starting a chapter's battle through its difficulty picker and fingerprint, and reading its HUD.</summary>
public abstract class BattleTest : PlayerTest
{
    protected static kampf1Script Battle { get { return OnCamera<kampf1Script>(); } }
    protected static GameState State { get { return OnCamera<GameState>(); } }

    /// <summary>Starts the chapter, with its tutorial marked done, and taps the fingerprint until the battle runs.</summary>
    protected static void StartBattle(int level, string difficulty = "Normal", int fingerprints = 2)
    {
        PlayerPrefs.SetInt("tutorialdone." + level, 1);
        Player.Start("kampf" + level);
        Player.Press(difficulty);
        Player.Wait(0.5f);
        for (int i = 0; i < fingerprints; i++)
        {
            Player.Press("fingerPrintBack");
            Player.Wait(0.6f);
        }
    }

    protected static string Hud(string name) { return Named(name).GetComponent<GUIText>().text; }
    protected static int Money() { return int.Parse(Hud("docMoney")); }

    protected static List<GameObject> Tagged(string tag)
    {
        return Engine.Objects.Where(go => go.active && go.tag == tag && go.transform.parent == null).ToList();
    }

    protected static GameObject First(string prefix) { return Engine.Objects.First(go => go.active && go.name.StartsWith(prefix)); }

    protected static void TapOn(GameObject go) { TapAt(go.transform.position); }

    protected static void TapAt(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Player.Tap(screen.x, screen.y);
    }

    protected static string Messages()
    {
        return string.Join("\n", Engine.Objects.Where(go => go.name.StartsWith("messageInterfaceLine")).Select(go => go.GetComponent<TextMesh>().text));
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    protected static bool WaitUntil(System.Func<bool> condition, float seconds)
    {
        for (float waited = 0; waited < seconds && !condition(); waited += 0.1f) Player.Wait(0.1f);
        return condition();
    }

    protected static List<EnemyScript> Enemies()
    {
        return Tagged("Enemy").Select(go => go.GetComponent<EnemyScript>()).Where(e => e).ToList();
    }

    /// <summary>Runs frames until the message panel has revealed the text, for at most the given seconds.</summary>
    protected static bool WaitForMessage(string text, float seconds = 15)
    {
        for (float waited = 0; waited < seconds && !Messages().Contains(text); waited += 0.5f) Player.Wait(0.5f);
        return Messages().Contains(text);
    }

    /// <summary>Builds the unit of a dock button on the first build plate; returns the plate's position.</summary>
    protected static Vector3 Build(string button)
    {
        Player.Press(button);
        Vector3 plate = Tagged("BuildField")[0].transform.position;
        TapAt(plate);
        Player.Wait(0.6f);
        return plate;
    }
}
