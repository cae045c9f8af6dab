/*
 * Battle tests that end a chapter by damaging key objects and then follow the result screens. A
 * win against the mother ship raises levelavailable and stores a score record under the chapter's
 * keys, and the next-chapter button leads on. Losing the base or every unit shows a loss message
 * whose retry button reloads the chapter, and with several mother ships all of them must fall
 * before State.winning is set.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndOfBattleTests : BattleTest
{
    /// <summary>
    /// Applies damage far above any value the tests give a unit, through the enemy's own doDamage.
    /// </summary>
    static void Destroy(GameObject enemy) { enemy.GetComponent<EnemyScript>().doDamage(99999, 99999, null); }

    [Fact]
    public void DestroyingTheMotherShipWinsAndTheScoreLeadsToTheNextChapter()
    {
        string before = System.DateTime.Now.ToString("yyyy.MM.dd.hh.mm");
        StartBattle(1, "Hard");
        Player.Wait(1);
        // The reference is kept before the first hit so the same object can be hit a second time.
        GameObject mother = Battle.enemyMain1;
        Destroy(mother);
        Destroy(mother);
        Assert.True(State.winning);
        Player.Wait(3.5f);
        Assert.StartsWith("The mother ship is destroyed.", Named("introText").GetComponent<TextMesh>().text);
        // Winning chapter 1 raises levelavailable from its default of 1 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("levelavailable", 1));
        Player.Press("fingerPrintBack");
        string after = System.DateTime.Now.ToString("yyyy.MM.dd.hh.mm");
        Assert.True(Drawn("Chapter 1: The wreck - " + before) || Drawn("Chapter 1: The wreck - " + after));
        Assert.True(Drawn("3000 Points"));
        Player.Press("...");
        Player.Wait(0.1f);
        Player.Type("Anna");
        Assert.True(Drawn("Anna"));
        Player.Press("Continue");
        // Records are keyed per chapter: "savedDataCountv1-1" holds the count for chapter 1, and
        // the first record is stored under "savedDatav1-1.1".
        Assert.Equal(1, PlayerPrefs.GetInt("savedDataCountv1-1", 0));
        string[] record = PlayerPrefs.GetString("savedDatav1-1.1", "").Split('!');
        // Fields are split on '!'; field 1 holds the points (3000), field 5 the typed name, and
        // fields 2 and 3 are expected to read 3 and 0 for a Hard win in chapter 1.
        Assert.Equal(new[] { "3000", "3", "0", "Anna" }, new[] { record[1], record[2], record[3], record[5] });
        Assert.Equal("Anna", PlayerPrefs.GetString("Playername", ""));
        Player.Wait(1);
        Player.Press("menuButton");
        Player.Wait(1);
        Player.Press("Next chapter");
        Player.Wait(1.5f);
        Assert.Equal("kampf2Intro", Application.loadedLevelName);
    }

    [Fact]
    public void LosingTheBaseLosesAndRetryReloadsTheChapter()
    {
        StartBattle(1);
        ShipScript home = Battle.@base.GetComponent<ShipScript>();
        home.doDamage(99999, 0, null);
        Player.Wait(5.5f);
        Assert.StartsWith("The wreck is lost.", Named("introText").GetComponent<TextMesh>().text);
        Player.Press("fingerPrintBack");
        Player.Wait(1);
        Player.Press("Try again");
        Player.Wait(1.5f);
        Assert.Equal("kampf1", Application.loadedLevelName);
        // The reloaded chapter shows "Easy" although StartBattle was called without a difficulty.
        Assert.True(Drawn("Easy"));
    }

    [Fact]
    public void RetryKeepsItsCaptionAfterALanguageSwitch()
    {
        StartBattle(1);
        Battle.@base.GetComponent<ShipScript>().doDamage(99999, 0, null);
        Player.Wait(5.5f);
        Player.Press("fingerPrintBack");
        Player.Wait(1);
        Player.Press("Settings");
        Player.Wait(1.5f);
        Player.Press("Deutsch");
        Player.Wait(0.1f);
        Player.Press("Zurück");
        Player.Wait(1.5f);
        // After switching to German in Settings, the retry caption on the loss screen must come
        // out translated.
        Assert.True(Drawn("Nochmal versuchen"));
    }

    [Fact]
    public void EveryMotherShipMustFallToWin()
    {
        StartBattle(9, "Normal", 1);
        // Three designs have to be picked on the build selector before chapter 9 continues.
        for (int i = 0; i < 3; i++) Player.Press("bauselektorButton" + i);
        GameObject[] mothers = { Battle.enemyMain1, Battle.enemyMain2, Battle.enemyMain3, Battle.enemyMain4, Battle.enemyMain5, Battle.enemyMain6 };
        foreach (GameObject mother in mothers.Take(5))
        {
            Destroy(mother);
            Destroy(mother);
        }
        Assert.False(State.winning);
        // WaitForMessage is given 25 as its limit.
        Assert.True(WaitForMessage("The lizard base is destroyed.", 25));
        Destroy(mothers[5]);
        Destroy(mothers[5]);
        Assert.True(State.winning);
    }

    [Fact]
    public void TheFortressIsLostWhenNoUnitIsLeft()
    {
        StartBattle(3);
        // The damage loop runs twice over the units tagged "Friend", and the loss message is
        // checked 5.5 s later.
        foreach (GameObject unit in Tagged("Friend")) unit.GetComponent<ShipScript>().doDamage(99999, 99999, null);
        foreach (GameObject unit in Tagged("Friend")) unit.GetComponent<ShipScript>().doDamage(99999, 99999, null);
        Player.Wait(5.5f);
        Assert.StartsWith("All our units are lost.", Named("introText").GetComponent<TextMesh>().text);
    }
}
