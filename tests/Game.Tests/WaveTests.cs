/*
 * Battle tests on enemy waves: spawn timing and place, paths and linear jumps, the unlocking of
 * research after four waves, and picking three designs on the build selector. DestroyAll clears
 * every enemy except the first mother ship so that a wave ends without winning the battle. OnCell
 * compares an object's grid cell with x and y through Battle's position helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests : BattleTest
{
    static void DestroyAll()
    {
        foreach (EnemyScript enemy in Enemies().Where(e => e.gameObject != Battle.enemyMain1)) enemy.doDamage(5000, 5000, null);
    }

    [Fact]
    public void WavesSpawnBesideTheMotherShipAndHeadForTheBase()
    {
        StartBattle(1);
        Assert.Single(Enemies());
        Assert.True(WaitUntil(() => Hud("waveDisplay") == "001", 5));
        // Raiders appear one after another: two at first, still two 0.4 s later, three after
        // another 0.2 s.
        Assert.True(WaitUntil(() => Enemies().Count == 2, 6));
        Player.Wait(0.4f);
        Assert.Equal(2, Enemies().Count);
        Player.Wait(0.2f);
        Assert.Equal(3, Enemies().Count);
        Assert.All(Enemies(), e => Assert.InRange((e.transform.position - Battle.enemyMain1.transform.position).magnitude, 0, 20));
        Assert.True(WaitForMessage("Enemy raiders are leaving the mother ship."));
        Player.Wait(10);
        // Ten seconds after the message, every raider has moved to z between −130 and −50.
        Assert.All(Enemies().Where(e => e.gameObject != Battle.enemyMain1), e => Assert.InRange(e.transform.position.z, -130, -50));
        DestroyAll();
        Assert.True(WaitUntil(() => Hud("waveDisplay") == "002", 6));
        // The second wave brings four enemies, counting the mother ship.
        Assert.True(WaitUntil(() => Enemies().Count == 4, 8));
    }

    [Fact]
    public void WaveCharactersPickTheEnemyTemplates()
    {
        StartBattle(9);
        // The wave definition is replaced before the three designs are picked, so the first wave
        // comes from "8A".
        Battle.waveDefinition = new[] { "8A" };
        Player.Press("bauselektorButton0");
        Player.Press("bauselektorButton1");
        Player.Press("bauselektorButton2");
        Assert.True(WaitUntil(() => Enemies().Count == 8, 12));
        Assert.Contains(Enemies(), e => e.name.StartsWith("Haluter-Level1"));
        Assert.Contains(Enemies(), e => e.name.StartsWith("Druuf-Schiff"));
    }

    [Fact]
    public void ShipsWithALinearDriveJumpSeveralFields()
    {
        StartBattle(7, "Easy");
        // A jump counts when the linear-drive effect is active and start and target are more than
        // two fields apart, counted as x distance plus y distance.
        Assert.True(WaitUntil(() => Enemies().Any(e => e.linearDriveEffect && e.linearDriveEffect.active && Mathf.Abs(e.destMapX - e.startMapX) + Mathf.Abs(e.destMapY - e.startMapY) > 2), 15));
    }

    [Fact]
    public void AWaypointDrivenMotherShipTravelsFromWaypointToWaypointWithItsFields()
    {
        StartBattle(9, "Easy", 1);
        for (int i = 0; i < 3; i++) Player.Press("bauselektorButton" + i);
        EnemyScript mother = Battle.enemyMain3.GetComponent<EnemyScript>();
        Assert.True(OnCell(Battle.enemyWaypoints[0], mother.finalX, mother.finalY));
        Assert.True(WaitUntil(() => OnCell(Battle.enemyWaypoints[1], mother.finalX, mother.finalY), 20));
        // enemyBase3[1] has to sit on the mother ship's current cell, so it moves along with the
        // ship.
        Assert.True(OnCell(Battle.enemyBase3[1], Battle.getXPosFromGameObject(mother.gameObject), Battle.getYPosFromGameObject(mother.gameObject)));
    }

    static bool OnCell(GameObject go, int x, int y) { return Battle.getXPosFromGameObject(go) == x && Battle.getYPosFromGameObject(go) == y; }

    [Fact]
    public void ResearchAfterTheFourthWaveUnlocksTheNextDesign()
    {
        StartBattle(1);
        // Only one dock button shows a build texture at the start.
        Assert.Equal(1, Engine.Objects.Count(go => go.active && go.name.StartsWith("docButton") && go.GetComponent<GUITexture>().texture.name.StartsWith("HUDbtBuild")));
        for (int wave = 1; wave < 4; wave++)
        {
            // DestroyAll runs on every check, clearing enemies as they spawn, until the display
            // reads "00" plus the next wave number, e.g. "004" in the last pass; this string only
            // holds while that number has one digit.
            Assert.True(WaitUntil(() =>
            {
                DestroyAll();
                return Hud("waveDisplay") == "00" + (wave + 1);
            }, 25));
        }
        Assert.True(WaitUntil(() => State.gamePaused, 12));
        Assert.True(Named("researchObject1").active);
        Assert.StartsWith("New design ready: the corvette.", Named("introText2").GetComponent<TextMesh>().text);
        Player.Press("fingerPrintBack");
        // Pressing fingerPrintBack closes the research screen and resumes the game.
        Assert.False(State.gamePaused);
        Assert.Equal("HUDbtBuild1", Named("docButton1").GetComponent<GUITexture>().texture.name);
        Assert.Equal("500", Hud("docText1"));
    }

    [Fact]
    public void BuildSelectorTakesThreeDesignsForTheDock()
    {
        StartBattle(8, "Normal", 1);
        Assert.True(State.gamePaused);
        Assert.True(Drawn("Choose three designs."));
        Player.Press("bauselektorButton5");
        Player.Press("bauselektorButton4");
        Assert.True(State.gamePaused);
        Player.Press("bauselektorButton1");
        Assert.False(State.gamePaused);
        // The game stays paused until the third pick; the designs then follow button order 1, 4,
        // 5, not the press order 5, 4, 1.
        Assert.Equal(new[] { "Korvette", "SpaceJet", "LightningJet" }, Battle.buildObjects.Select(b => b.name));
        Assert.Equal("bauselektorButton1", Named("docButton0").GetComponent<GUITexture>().texture.name);
        Assert.Equal("bauselektorButton5", Named("docButton2").GetComponent<GUITexture>().texture.name);
    }
}
