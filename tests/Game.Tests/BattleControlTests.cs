/*
 * Checks the battle's camera, speed, menu, tutorial and cheat controls once BattleTest.StartBattle
 * has passed the difficulty picker and the fingerprint screens. Each test drives input through
 * Player, then reads back the main camera, Time.timeScale, GameState flags or named objects. The
 * waits let camera moves, tutorial timers and end-of-level texts finish before the asserts run.
 */
using UnityEngine;
using Xunit;

public class BattleControlTests : BattleTest
{
    static Vector3 CameraAt { get { return Camera.main.transform.position; } }

    [Fact]
    public void DragPansWithinBoundsPinchZoomsAndButtonsStep()
    {
        StartBattle(1);
        // A 200-pixel drag to the left puts the camera at x 26. Three large diagonal drags then
        // pin it at the pan limit (-55, 100, -15).
        Player.Drag(500, 400, 300, 400);
        Assert.Equal(26, CameraAt.x, 0);
        for (int i = 0; i < 3; i++) Player.Drag(500, 400, 900, 100);
        Assert.Equal(new Vector3(-55, 100, -15), CameraAt);
        // One pinch gives a size between 30 and 45, and three more clamp it at the minimum of 10.
        // In battle, the zoom-in button raises the size to 20 and zoom-out lowers it back to 10,
        // each over half a second.
        Player.Pinch(300);
        Assert.InRange(Camera.main.orthographicSize, 30, 45);
        for (int i = 0; i < 3; i++) Player.Pinch(300);
        Assert.Equal(10, Camera.main.orthographicSize);
        Player.Press("zoomInButton");
        Player.Wait(0.5f);
        Assert.Equal(20, Camera.main.orthographicSize);
        Player.Press("zoomOutButton");
        Player.Wait(0.5f);
        Assert.Equal(10, Camera.main.orthographicSize);
        Player.Pinch(-300);
        Assert.True(Camera.main.orthographicSize > 10);
    }

    [Fact]
    public void SpeedButtonTogglesDoubleSpeed()
    {
        StartBattle(1);
        Player.Press("speedButton");
        Assert.Equal(2, Time.timeScale);
        Assert.Equal("speedTextures2", Named("speedButton").GetComponent<GUITexture>().texture.name);
        // At double speed the button is pressed under its second texture's name, and that press
        // returns the time scale to 1.
        Player.Press("speedTextures2");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MenuPausesAndBackResumesAtNormalSpeed()
    {
        StartBattle(1);
        // Double speed is set first so the test can check that leaving the menu through Back
        // resets both the time scale and the button texture.
        Player.Press("speedButton");
        Player.Press("menuButton");
        Player.Wait(1);
        Assert.True(State.gamePaused);
        Assert.True(Drawn("Help"));
        Player.Press("Back");
        Player.Wait(1.5f);
        Assert.False(State.gamePaused);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("speedTextures1", Named("speedButton").GetComponent<GUITexture>().texture.name);
    }

    [Fact]
    public void TutorialShowsItsStepsAndATapDismissesThem()
    {
        StartBattle(1);
        // StartBattle marked the tutorial done, so clearing the flag here makes the chapter-1
        // tutorial appear. After six seconds its first step shows, a tap hides it, and eight
        // seconds later the next step shows.
        PlayerPrefs.SetInt("tutorialdone.1", 0);
        Player.Wait(6);
        Assert.True(Named("tutorialMain").active);
        Assert.Equal("Welcome, commander. The enemy is coming from the north.", Named("tutorialText").GetComponent<TextMesh>().text);
        Player.Tap(700, 400);
        Assert.False(Named("tutorialMain").active);
        Player.Wait(8);
        Assert.True(Named("tutorialMain").active);
        Assert.StartsWith("Tap the blinking button", Named("tutorialText").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void CheatsGiveMoneyShowTheMapAndForceAWin()
    {
        // The testing flag is set before the battle starts; the cheat buttons +1000, Debug, Win
        // and Lose are pressed afterwards.
        PlayerPrefs.SetInt("testing", 1);
        StartBattle(1);
        Player.Press("+1000");
        // Normal difficulty starts with 750, so the +1000 cheat gives 1750.
        Assert.Equal(1750, Money());
        Player.Press("Debug");
        Player.Wait(0.4f);
        Assert.NotEmpty(Tagged("Testlog"));
        Player.Press("Win");
        Player.Wait(3.5f);
        Assert.StartsWith("The mother ship is destroyed.", Named("introText").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void CheatLoseEndsTheLevel()
    {
        PlayerPrefs.SetInt("testing", 1);
        StartBattle(1);
        Player.Press("Lose");
        Player.Wait(4.5f);
        Assert.StartsWith("The wreck is lost.", Named("introText").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void ArrivalFreesTheStartFieldAndHoldsTheNewOne()
    {
        PlayerPrefs.SetInt("testing", 1);
        StartBattle(1);
        Player.Press("+1000");
        GameObject unit = First("Gladiator");
        Vector3 start = unit.transform.position;
        TapOn(unit);
        Player.Press("HUDbtEngineUpgrade0");
        TapOn(unit);
        // -10.825 on x is two columns of 5.4125, the column width that BattleTests.CellOf uses.
        // The unit first gets the engine upgrade so it can fly. After it arrives, the build plates
        // must include its old field and must not include the new one.
        Vector3 target = start + new Vector3(-10.825f, 0, 0);
        TapAt(target);
        Player.Wait(8);
        Player.Press("HUDbtBuild0");
        Assert.Contains(Tagged("BuildField"), p => (p.transform.position - new Vector3(start.x, 0, start.z)).magnitude < 0.1f);
        Assert.DoesNotContain(Tagged("BuildField"), p => (p.transform.position - new Vector3(target.x, 0, target.z)).magnitude < 0.1f);
    }
}
