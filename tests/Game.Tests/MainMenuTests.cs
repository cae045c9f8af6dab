/*
 * Main-menu tests that open the menu from the chapter menu and drive its pages through
 * Player.Press and Player.Tap. They check that the menu opens and closes, that a tap during the
 * slide-in still counts, and that the settings sliders and language buttons take effect. The
 * points table is checked from score records written into PlayerPrefs beforehand, along with the
 * almanac, about, quit and help pages.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : PlayerTest
{
    static void Open()
    {
        Player.Start("kampfMenu");
        Player.Press("menuButton");
        // The one-second wait lets the menu finish sliding in before a test presses its buttons.
        Player.Wait(1);
    }

    [Fact]
    public void MenuButtonOpensTheMenuAndBackClosesIt()
    {
        Open();
        MainMenuScript menu = OnCamera<MainMenuScript>();
        Assert.True(menu.mainMenuActive());
        Assert.True(Drawn("Almanac"));
        // While the menu is open the chapter menu's "Start" is not drawn, and it comes back once
        // Back has been pressed and the menu has closed.
        Assert.False(Drawn("Start"));
        Player.Press("Back");
        Player.Wait(1.5f);
        Assert.False(menu.mainMenuActive());
        Assert.True(Drawn("Start"));
    }

    [Fact]
    public void AButtonTappedWhileTheMenuSlidesInStillRunsItsAction()
    {
        Player.Start("kampfMenu");
        Player.Press("menuButton");
        // The tap comes 0.45 s after the press, while the menu is still sliding in; the settings
        // page's "Music volume" label shows that it still hit the button there.
        Player.Wait(0.45f);
        Player.Tap(770, 553);
        Player.Wait(1);
        Assert.True(Drawn("Music volume"));
    }

    [Fact]
    public void SlidersSaveVolumesAndGamma()
    {
        Open();
        Player.Press("Settings");
        Player.Wait(1.5f);
        // Slider 0 sets the music volume and slider 2 the gamma; each tap lands at the given
        // fraction of the slider's width.
        TapSlider(0, 0.25f);
        TapSlider(2, 0.75f);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("musicVolume", 0), 2);
        Assert.Equal(0.25f, Named("music").GetComponent<AudioSource>().volume, 2);
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("gammaAdjust", 0), 2);
        // A gamma of 0.75 must give an ambient red of 0.8.
        Assert.Equal(0.8f, RenderSettings.ambientLight.r, 2);
    }

    [Fact]
    public void LanguageButtonsSwitchEveryText()
    {
        Open();
        Player.Press("Settings");
        Player.Wait(1.5f);
        Player.Press("Deutsch");
        Player.Wait(0.1f);
        Assert.True(Drawn("Einstellungen"));
        // The language pref counts from 1, so German is stored as 2.
        Assert.Equal(2, PlayerPrefs.GetInt("language", 0));
        Player.Press("English");
        Player.Wait(0.1f);
        Assert.True(Drawn("Settings"));
        Player.Press("Deutsch");
        Player.Wait(0.1f);
        Assert.True(Player.Press("Zurück"));
        Player.Wait(1.5f);
        // After leaving Settings in German, the page behind it also shows German text ("Punkte").
        Assert.True(Drawn("Punkte"));
    }

    [Fact]
    public void AboutShowsItsTextAndQuitEndsTheGame()
    {
        Open();
        Player.Press("About");
        Player.Wait(0.1f);
        Assert.True(Drawn("About this game"));
        Player.Press("Back");
        Player.Wait(0.1f);
        Player.Press("Quit");
        Assert.True(Engine.QuitRequested);
        Assert.Contains("quit", Output);
    }

    [Fact]
    public void PointsTableListsAChaptersRecordsBestFirst()
    {
        // Each record reads date!points!?!?!seconds!name, under "savedDatav1-" plus chapter, "."
        // and a 1-based index, with the count under "savedDataCountv1-" plus chapter.
        PlayerPrefs.SetInt("levelavailable", 2);
        PlayerPrefs.SetInt("savedDataCountv1-1", 2);
        PlayerPrefs.SetString("savedDatav1-1.1", "2036.01.01.10.00!500!2!0!125.5!Anna");
        PlayerPrefs.SetString("savedDatav1-1.2", "2036.01.02.11.00!900!1!0!60!Bob");
        PlayerPrefs.SetInt("savedDataCountv1-2", 1);
        PlayerPrefs.SetString("savedDatav1-2.1", "2036.01.03.12.00!1500!1!1!30!Cleo");
        Open();
        Player.Press("Points");
        Player.Wait(2);
        int bob = Engine.Drawn.FindIndex(r => r.text == "Bob"), anna = Engine.Drawn.FindIndex(r => r.text == "Anna");
        // Bob's 900 points must be listed above Anna's 500, although Anna's record is stored
        // first.
        Assert.True(bob >= 0 && bob < anna);
        // Anna's 125.5 seconds appear as "2m 5s": two full minutes plus 5 seconds, with the
        // fraction dropped.
        Assert.True(Drawn("2m 5s"));
        Assert.False(Drawn("Cleo"));
        // The first chapter shows no levelPrev button, and chapter 2, the last one available,
        // shows no levelNext.
        Assert.False(Drawn("levelPrev"));
        Player.Press("levelNext");
        Player.Wait(0.1f);
        Assert.True(Drawn("Cleo"));
        Assert.False(Drawn("levelNext"));
        // Raising levelavailable while the page is open makes levelNext appear again and leads to
        // a chapter without records.
        PlayerPrefs.SetInt("levelavailable", 3);
        Player.Wait(0.1f);
        Player.Press("levelNext");
        Player.Wait(0.1f);
        Assert.True(Drawn("No results yet"));
        Player.Press("Back");
        Player.Wait(2);
        Player.Press("Back");
        Player.Wait(1.5f);
        // Back at the chapter menu, Bob's 900 shows as the top score.
        Assert.True(Drawn("Bob: 900"));
    }

    [Fact]
    public void AlmanacButtonRemembersTheMenuAndOpensTheAlmanac()
    {
        Open();
        Player.Press("Almanac");
        // The almanachbacktomenu flag is set before the almanac scene loads.
        Assert.Equal(1, PlayerPrefs.GetInt("almanachbacktomenu", 0));
        Assert.Equal("kampfAlmanach", Application.loadedLevelName);
    }

    [Fact]
    public void HelpPagesWrapAroundThirteenPages()
    {
        Player.Start("kampf1Intro");
        Player.Press("menuButton");
        Player.Wait(1);
        Player.Press("Help");
        Player.Wait(1.5f);
        Assert.True(Drawn("Your mission"));
        Assert.True(Drawn("Money pays for new units, upgrades and repairs."));
        Assert.True(Drawn("h2"));
        Player.Press("prevButton");
        Assert.True(Drawn("Chapters"));
        Assert.True(Drawn("Harder settings cost more but score more points."));
        // Going back from the first page wraps to "Chapters", a page with no "h" picture drawn.
        Assert.DoesNotContain(Engine.Drawn, r => r.kind == "texture" && r.text.StartsWith("h"));
        Player.Press("nextButton");
        Player.Press("nextButton");
        Assert.True(Drawn("Building units"));
        Player.Press("menuButton");
        // The help page's menu button returns to the menu, where "Help" is drawn again.
        Assert.True(Drawn("Help"));
    }
}
