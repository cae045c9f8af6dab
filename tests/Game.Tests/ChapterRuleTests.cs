/*
 * Checks the rules that differ between chapters 2 and 9. Each test starts the battle, then forces
 * a situation through public fields and methods of the battle script, ships and enemies, rather
 * than waiting for it to arise in play. Kill, ChooseForChapter4 and CellIs are shared setup:
 * ChooseForChapter4 picks chapter 4's two extra designs and checks the build list that results,
 * and CellIs repeats the grid mapping of BattleTests.CellOf. Long waits go through WaitUntil with
 * a time limit, so a rule that never holds fails the test instead of stalling it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChapterRuleTests : BattleTest
{
    /// <summary>
    /// Hits the enemy twice with 99999 for both damage values and no source object; the chapter-2
    /// scoring test uses it on both mother ships.
    /// </summary>
    static void Kill(GameObject enemy)
    {
        enemy.GetComponent<EnemyScript>().doDamage(99999, 99999, null);
        enemy.GetComponent<EnemyScript>().doDamage(99999, 99999, null);
    }

    [Fact]
    public void Chapter2StartsDamagedAndIsLostWhenRefugeesEscape()
    {
        // Chapter 2 has a single fingerprint screen. On Hard the base starts at 1500 hull and the
        // gunship at 1000 / 1.2 ≈ 833.3, and the build button shows no plates.
        StartBattle(2, "Hard", 1);
        Assert.Equal(1500, Battle.@base.GetComponent<ShipScript>().hullPoints);
        Assert.Equal(1000 / 1.2f, First("Gladiator").GetComponent<ShipScript>().hullPoints, 1);
        Assert.Equal("Escaped: 0/5", Hud("specialMessage"));
        Player.Press("HUDbtBuild0");
        Assert.Empty(Tagged("BuildField"));
        // With every friendly unit except the base destroyed, the escape counter must reach 5/5
        // within 200 seconds, and the losing text follows five seconds later.
        foreach (GameObject unit in Tagged("Friend").Where(f => f != Battle.@base)) unit.GetComponent<ShipScript>().destroyShip();
        Assert.True(WaitUntil(() => Hud("specialMessage") == "Escaped: 5/5", 200));
        Player.Wait(5);
        Assert.StartsWith("Too many ships have reached the planet.", Named("introText").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void Chapter2ScoresTheRefugeesThatStayed()
    {
        StartBattle(2, "Easy", 1);
        Player.Wait(1);
        // Killing both mother ships at once ends the Easy level. After the fingerprint press, the
        // score screen must show 0/15 and 17000 points.
        Kill(Battle.enemyMain1);
        Kill(Battle.enemyMain2);
        Player.Wait(3.5f);
        Player.Press("fingerPrintBack");
        Assert.True(Drawn("0/15"));
        Assert.True(Drawn("17000 Points"));
    }

    [Fact]
    public void Chapter3ClearsFogAroundUnitsAndItsHallsPayPerRobot()
    {
        StartBattle(3, "Easy");
        GameObject scout = First("Korvette");
        // No fog object may lie within 20 units of the scout, while fog must still exist at z
        // above -100.
        Assert.DoesNotContain(Tagged("sichtschutz"), fog => (fog.transform.position - scout.transform.position).magnitude < 20);
        Assert.Contains(Tagged("sichtschutz"), fog => fog.transform.position.z > -100);
        TapOn(scout);
        TapAt(Named("trigger").transform.position);
        // Sending the scout to the trigger must raise the count to 2/5 and add 2400 to the
        // starting 750.
        Assert.True(WaitUntil(() => Hud("docUnitcount") == "2/5", 20));
        Assert.Equal(750 + 2400, Money());
        Assert.True(WaitForMessage("The robots of this hall join us."));
        Player.Press("HUDbtMoveAll");
        Player.Tap(512, 650);
        Assert.True(WaitForMessage("All units are on their way."));
    }

    [Fact]
    public void Chapter3IsWonAtTheFinalGoal()
    {
        StartBattle(3, "Easy");
        GameObject scout = First("Korvette");
        GameObject goal = Engine.Objects.Single(go => go.name == "trigger" && go.transform.parent.tag == "FinalGoal");
        // The scout is placed two rows before the goal in z (6.25 = 2 × 3.125) and 0.2 higher. The
        // winning flag must then come within 15 seconds, and the winning text 7.5 seconds after
        // that.
        scout.transform.position = goal.transform.position + new Vector3(0, 0.2f, -6.25f);
        TapOn(scout);
        TapAt(goal.transform.position);
        Assert.True(WaitUntil(() => State.winning, 15));
        Player.Wait(7.5f);
        Assert.StartsWith("The fortress has fallen.", Named("introText").GetComponent<TextMesh>().text);
    }

    static void ChooseForChapter4()
    {
        StartBattle(4, "Easy", 1);
        Assert.True(Drawn("Choose two more designs."));
        Player.Press("bauselektorButton0");
        Assert.True(Drawn("The gunship is needed for this mission."));
        Player.Press("bauselektorButton3");
        Player.Press("bauselektorButton1");
        // The final build list holds the required gunship first, followed by the two designs
        // picked with buttons 3 and 1.
        Assert.Equal(new[] { "Gladiator", "Korvette", "Waffenplattform" }, Battle.buildObjects.Select(b => b.name));
        Player.Wait(0.6f);
    }

    [Fact]
    public void Chapter4GunFiresAtAggressorsAndSpawnFieldsStayFree()
    {
        ChooseForChapter4();
        // After the choice, button 0 acts as a build button. Every plate must stay at least 1 unit
        // away from every enemy spawn field.
        Assert.True(Player.Press("bauselektorButton0"));
        Assert.NotEmpty(Tagged("BuildField"));
        Assert.DoesNotContain(Tagged("BuildField"), p => Tagged("EnemySpawnField").Any(f => (f.transform.position - p.transform.position).magnitude < 1));
        Player.Press("bauselektorButton0");
        GameObject gunship = First("Gladiator");
        // Once the gunship is marked an aggressor, posbiCounter0 must appear within 2 seconds, the
        // gunship must be destroyed within 35, and three enemies must then remain.
        gunship.GetComponent<ShipScript>().setAggressor();
        Assert.True(WaitUntil(() => Named("posbiCounter0").active, 2));
        Assert.True(WaitUntil(() => !gunship, 35));
        Assert.True(WaitUntil(() => Tagged("Enemy").Count == 3, 5));
        ShipScript home = Battle.@base.GetComponent<ShipScript>();
        // With the base lowered to 2000 hull, the repair label must read 41 after a second, and
        // the repair button must bring the hull back to 3000.
        home.hullPoints = 2000;
        Player.Wait(1.1f);
        Assert.Equal("41", Hud("docText3"));
        Player.Press("HUDbtRepair");
        Assert.Equal(3000, home.hullPoints);
    }

    [Fact]
    public void Chapter4IsWonByAPeacefulGunshipOnASpawnField()
    {
        ChooseForChapter4();
        GameObject peaceful = First("Gladiator");
        GameObject field = Tagged("EnemySpawnField")[1];
        peaceful.transform.position = field.transform.position + new Vector3(0, 0, -6.25f);
        // Engine level 2, applied through setEngine, lets the gunship fly. Moved two rows from
        // spawn field 1 and sent onto it, the gunship wins the chapter and ends up scaled to 1.5.
        peaceful.GetComponent<ShipScript>().engineLevel = 2;
        peaceful.GetComponent<ShipScript>().setEngine();
        TapOn(peaceful);
        TapAt(field.transform.position);
        Assert.True(WaitUntil(() => State.winning, 15));
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), peaceful.transform.localScale);
    }

    [Fact]
    public void Chapter4MachinesOfEachKindStayPutUntilAttacked()
    {
        ChooseForChapter4();
        // One machine of kind 0 and one of kind 1 are created. Neither may move in 60 seconds;
        // after one point of damage from the gunship, both must move within 10 seconds.
        GameObject[] machines = { Battle.createEnemy(6, 30, 0), Battle.createEnemy(18, 30, 1) };
        Vector3[] start = machines.Select(m => m.transform.position).ToArray();
        Player.Wait(60);
        Assert.Equal(start, machines.Select(m => m.transform.position));
        foreach (GameObject machine in machines) machine.GetComponent<EnemyScript>().doDamage(1, 0, First("Gladiator"));
        Assert.True(WaitUntil(() => machines[0].transform.position != start[0] && machines[1].transform.position != start[1], 10));
    }

    [Fact]
    public void Chapter4IsLostWhenTheBaseIsGone()
    {
        ChooseForChapter4();
        // Damage beyond the base's hull, with no source object, must bring up chapter 4's losing
        // text within 5.5 seconds.
        Battle.@base.GetComponent<ShipScript>().doDamage(99999, 0, null);
        Player.Wait(5.5f);
        Assert.StartsWith("The base or the whole fleet is lost.", Named("introText").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void Chapter5HidesEnemiesUntilTappedOrDetected()
    {
        StartBattle(5, "Easy");
        Assert.Equal("HUDbtBuild2", Named("docButton2").GetComponent<GUITexture>().texture.name);
        // Waits for a hidden enemy below z -70; its invisible material and a false isHitable mean
        // the turret cannot target it. A tap reveals it, and after 3.5 seconds it is hidden again.
        Assert.True(WaitUntil(() => Enemies().Any(e => e.isInvisible && e.transform.position.z < -70), 40));
        EnemyScript hidden = Enemies().First(e => e.isInvisible && e.name.StartsWith("Laurin-Jaeger"));
        Assert.Equal("materialInvisble", hidden.rendererVisible.sharedMaterial.name);
        WeaponPointScript turret = First("Gladiator").GetComponentInChildren<WeaponPointScript>();
        Assert.False(turret.isHitable(1, hidden.gameObject));
        TapOn(hidden.gameObject);
        Assert.False(hidden.isInvisible);
        Assert.True(turret.isHitable(1, hidden.gameObject));
        Assert.Equal("materialVisible", hidden.rendererVisible.sharedMaterial.name);
        Player.Wait(3.5f);
        Assert.True(hidden.isInvisible);
    }

    [Fact]
    public void Chapter6ArmourFallsOffAndResearchLetsATapStripIt()
    {
        StartBattle(6, "Easy");
        Assert.True(WaitUntil(() => Enemies().Any(e => e.name.StartsWith("Blues-Level1")), 20));
        EnemyScript blue = Enemies().First(e => e.name.StartsWith("Blues-Level1"));
        // 400 damage must make the enemy drop one molkexDebris piece. Six calls to debrisRecovered
        // then lead to a research pause. After that pause, a tap removes the enemy's molkex, sets
        // its hull maximum to 90 and switches its debris to the battle's bluesDebris.
        blue.doDamage(400, 0, First("Gladiator"));
        Assert.True(WaitUntil(() => blue.molkexSpawnCounter == 1, 5));
        Assert.True(WaitUntil(() => Tagged("Debris").Any(d => d.name.StartsWith("molkexDebris")), 1));
        var debris = (kampf1Script)Battle;
        for (int i = 0; i < 6; i++) debris.debrisRecovered(Tagged("Debris")[0], Tagged("Debris")[0].transform.position, 100);
        Assert.False(Named("specialMessage").active);
        Assert.True(WaitUntil(() => State.gamePaused, 12));
        Player.Press("fingerPrintBack");
        Player.Wait(0.6f);
        TapOn(blue.gameObject);
        Assert.False(blue.molkex.active);
        Assert.Equal(90, blue.hullMaxPoints);
        Assert.Equal(Battle.bluesDebris, blue.debris);
    }

    [Fact]
    public void Chapter7EnemiesAtTheirGoalTurnOnARandomUnit()
    {
        StartBattle(7, "Easy");
        Assert.True(WaitUntil(() => Enemies().Count > 1, 15));
        EnemyScript stranger = Enemies().First(e => e.name.StartsWith("Druuf-Schiff"));
        // Sets the enemy's final destination to its current destination cell. Within 5 seconds,
        // some friendly unit must stand on the enemy's final cell.
        stranger.setFinalDestination(stranger.destMapX, stranger.destMapY);
        Assert.True(WaitUntil(() => Tagged("Friend").Any(f => CellIs(f, stranger.finalX, stranger.finalY)), 5));
    }

    /// <summary>
    /// Applies the same mapping as BattleTests.CellOf and compares the result with one cell. For
    /// example, x 10.825, z -130 maps to (2 + 12, 0 + 20) = (14,20).
    /// </summary>
    static bool CellIs(GameObject go, int x, int y)
    {
        Vector3 p = go.transform.position;
        return Mathf.RoundToInt(p.x / 5.4125f) + 12 == x && Mathf.RoundToInt((p.z + 130) / 3.125f) + 20 == y;
    }

    [Theory]
    [InlineData("Easy", 2)]
    [InlineData("Normal", 0)]
    public void Chapter8PlacesUnitsInAdvanceOnEasyOnly(string difficulty, int units)
    {
        StartBattle(8, difficulty, 1);
        // One is subtracted for the base: Easy must start with two units already placed and Normal
        // with none.
        Assert.Equal(units, Tagged("Friend").Count - 1);
        Assert.True(Drawn("Choose three designs."));
    }

    [Fact]
    public void Chapter9NamesEachFactionAndAlwaysLetsArmourBeStripped()
    {
        StartBattle(9, "Easy", 1);
        // The wave definition is replaced before the three design picks. The test then expects
        // three of each named enemy kind and the message about the warrior.
        Battle.waveDefinition = new[] { "8888999" };
        for (int i = 0; i < 3; i++) Player.Press("bauselektorButton" + i);
        Assert.True(WaitUntil(() => Enemies().Count(e => e.name.StartsWith("Blues-Level9")) == 3, 20));
        Assert.Equal(3, Enemies().Count(e => e.name.StartsWith("Haluter-Level1")));
        Assert.True(WaitForMessage("A giant warrior joins the battle."));
        EnemyScript blue = Enemies().First(e => e.name.StartsWith("Blues-Level9"));
        // No research step comes before this tap, yet the molkex must come off at once.
        TapOn(blue.gameObject);
        Assert.False(blue.molkex.active);
    }
}
