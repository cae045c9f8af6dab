/*
 * Covers how a chapter battle starts, building units on plates around the base, and moving
 * selected units over the map. CellOf turns a world position into a map cell: 5.4125 world units
 * per column, 3.125 per row, with cell (12,20) at x 0, z -130. HexDistance counts steps between
 * two cells, so the plate test can check that every plate lies two steps from the base cell.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : BattleTest
{
    static string IntroText(string name) { return Named(name).GetComponent<TextMesh>().text; }

    /// <summary>Map cell of a world position on the battle map (cell (12,20) at (0,0,-130)).</summary>
    static int[] CellOf(Vector3 p) { return new[] { Mathf.RoundToInt(p.x / 5.4125f) + 12, Mathf.RoundToInt((p.z + 130) / 3.125f) + 20 }; }

    /// <summary>
    /// Counts the column steps, then adds half of any row difference those steps leave over, using
    /// integer division. For example, (12,20) to (13,23) gives dx 1 and dy 3, so the result is 1 +
    /// (3 - 1) / 2 = 2.
    /// </summary>
    static int HexDistance(int[] a, int[] b)
    {
        int dx = System.Math.Abs(a[0] - b[0]), dy = System.Math.Abs(a[1] - b[1]);
        return dx + System.Math.Max(0, (dy - dx) / 2);
    }

    [Fact]
    public void DifficultyStartTextAndFingerprintStartTheLevel()
    {
        Player.Start("kampf1");
        Assert.True(Drawn("Easy") && Drawn("Normal"));
        Player.Press("Hard");
        Assert.Equal(3, State.difficulty);
        Assert.Equal("diffHard", Named("uitopdifficult").GetComponent<GUITexture>().texture.name);
        // Picking Hard sets difficulty 3 and its top texture. Each fingerprint press moves to the
        // next intro text, and the second press unpauses the battle with 750 money and one unit.
        Assert.StartsWith("The wreck is on fire", IntroText("introText"));
        Player.Press("fingerPrintBack");
        Assert.StartsWith("New design ready: the light gunship", IntroText("introText2"));
        Player.Press("fingerPrintBack");
        Assert.False(State.gamePaused);
        Assert.Equal("750", Hud("docMoney"));
        Assert.Equal("1/30", Hud("docUnitcount"));
        Assert.True(WaitForMessage("Mission: destroy the enemy mother ship in the north."));
    }

    [Fact]
    public void BuildChargesByDifficultyPlacesTheUnitAndCancelRefunds()
    {
        StartBattle(1, "Hard");
        // On Hard the first design costs 450 (750 down to 300) and shows plates. Pressing again
        // cancels, refunds back to 750 and removes the plates. After a real build, a press with
        // only 300 left neither charges nor shows plates.
        Player.Press("HUDbtBuild0");
        Assert.Equal(300, Money());
        Assert.NotEmpty(Tagged("BuildField"));
        Player.Press("HUDbtBuild0");
        Assert.Equal(750, Money());
        Assert.Empty(Tagged("BuildField"));
        Vector3 plate = Build("HUDbtBuild0");
        Assert.Equal(300, Money());
        Assert.Contains(Tagged("Friend"), f => (f.transform.position - plate).magnitude < 0.1f && f.name.StartsWith("Gladiator"));
        Assert.Equal("2/30", Hud("docUnitcount"));
        Player.Press("HUDbtBuild0");
        Assert.Equal(300, Money());
        Assert.Empty(Tagged("BuildField"));
    }

    [Fact]
    public void BuildWithNoFreePlateRefundsThePrice()
    {
        StartBattle(5);
        // Once isBuildBase is cleared, the press shows no plates and refunds the full 750.
        Battle.@base.GetComponent<ShipScript>().isBuildBase = false;
        Player.Press("HUDbtBuild0");
        Assert.Empty(Tagged("BuildField"));
        Assert.Equal(750, Money());
    }

    [Fact]
    public void BuildPlatesLieTwoRingsAroundTheBase()
    {
        StartBattle(1, "Easy");
        // On Easy the first design's price label reads 150, and eleven plates must appear, each
        // two hex steps from the base cell.
        Assert.Equal("150", Hud("docText0"));
        Player.Press("HUDbtBuild0");
        var plates = Tagged("BuildField");
        Assert.Equal(11, plates.Count);
        Assert.All(plates, p => Assert.Equal(2, HexDistance(CellOf(p.transform.position), new[] { 12, 20 })));
    }

    [Fact]
    public void UnitCapRefusesToBuild()
    {
        // Chapter 3 starts at its unit cap of 2/2, so the build press must leave the money at 750
        // and show no plates.
        StartBattle(3);
        Assert.Equal("2/2", Hud("docUnitcount"));
        Player.Press("HUDbtBuild0");
        Assert.Equal(750, Money());
        Assert.Empty(Tagged("BuildField"));
    }

    [Fact]
    public void SelectedUnitMovesOverTheMapOnceItCanFly()
    {
        StartBattle(1);
        GameObject unit = First("Gladiator");
        TapOn(unit);
        Assert.Single(Tagged("WeaponRangeField"));
        Assert.Equal("HUDbtEngineUpgrade0", Named("docButton0").GetComponent<GUITexture>().texture.name);
        // The target is three columns left and nine rows up: -16.2375 = 3 × 5.4125 and 28.125 = 9
        // × 3.125. Before the engine upgrade the move is refused with a message. After it, the
        // unit flies and ends within 1 unit of the target after twenty seconds.
        Vector3 target = unit.transform.position + new Vector3(-16.2375f, 0, 28.125f);
        TapAt(target);
        Assert.True(WaitForMessage("This unit cannot fly yet."));
        Player.Press("HUDbtEngineUpgrade0");
        Assert.True(unit.GetComponent<ShipScript>().canFly);
        TapOn(unit);
        TapAt(target);
        Assert.True(unit.GetComponent<ShipScript>().flying);
        Player.Wait(20);
        Assert.Equal(0, (unit.transform.position - target).magnitude, 1);
    }

    [Fact]
    public void UnreachableTargetIsRefusedWithErrorFields()
    {
        PlayerPrefs.SetInt("testing", 1);
        StartBattle(1);
        GameObject unit = First("Gladiator");
        TapOn(unit);
        Player.Press("HUDbtEngineUpgrade0");
        TapOn(unit);
        // Tapping this offset from asteroid0 must show two error fields, leave the unit not flying
        // and post the unreachable message.
        Vector3 enclosed = Named("asteroid0").transform.position + new Vector3(-1, -1, -7.25f);
        TapAt(enclosed);
        Assert.Equal(2, Tagged("ErrorField").Count);
        Assert.False(unit.GetComponent<ShipScript>().flying);
        Assert.True(WaitForMessage("This destination cannot be reached."));
    }
}
