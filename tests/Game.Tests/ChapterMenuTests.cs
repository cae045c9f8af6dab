/*
 * Checks the chapter menu: chapter titles, the camera sliding between chapters, the Locked and
 * Start buttons, score badges and cheat names. Chapter progress and saved records are written to
 * PlayerPrefs before the scene starts. The camera sits 40 units further along x for each chapter,
 * so chapter 2 is at 40 and chapter 9 at 40 × 8 = 320.
 */
using UnityEngine;
using Xunit;

public class ChapterMenuTests : PlayerTest
{
    static string Title() { return Named("kapitelText").GetComponent<TextMesh>().text; }

    [Fact]
    public void NextSlidesTheCameraToTheNextChapterAndShowsItsTitle()
    {
        Player.Start("kampfMenu");
        Assert.Equal("Chapter 1: The wreck", Title());
        Assert.True(Drawn("Start"));
        Assert.True(Player.Press("levelNext"));
        Player.Wait(2);
        Assert.Equal("Chapter 2: The refugees", Title());
        Assert.Equal(40, Camera.mainCamera.transform.position.x, 3);
        Assert.True(Drawn("Locked"));
        Assert.False(Drawn("Start"));
    }

    [Fact]
    public void NextOnTheLastChapterWrapsToTheFirst()
    {
        // Chapter 9 is the last one, so pressing next must wrap to chapter 1, with the camera at x
        // 0.
        PlayerPrefs.SetInt("currentlevel", 9);
        Player.Start("kampfMenu");
        Assert.Equal(320, Camera.mainCamera.transform.position.x, 3);
        Player.Press("levelNext");
        Player.Wait(2);
        Assert.Equal("Chapter 1: The wreck", Title());
        Assert.Equal(0, Camera.mainCamera.transform.position.x, 3);
    }

    [Fact]
    public void BestScoreOfTheChapterShowsAsABadge()
    {
        // Two saved records for chapter 1 are stored as !-separated fields. The badge must show
        // the higher score with its name, and the difficultyTexture2 badge must be drawn.
        PlayerPrefs.SetInt("savedDataCountv1-1", 2);
        PlayerPrefs.SetString("savedDatav1-1.1", "2036.01.01.10.00!500!2!0!125.5!Anna");
        PlayerPrefs.SetString("savedDatav1-1.2", "2036.01.02.11.00!900!3!0!60!Bob");
        Player.Start("kampfMenu");
        Assert.True(Drawn("Bob: 900"));
        Assert.True(Drawn("difficultyTexture2"));
    }

    [Theory]
    [InlineData("Zellaktivator9", 0)]
    [InlineData("RetterDesUniversums", 1)]
    public void CheatNamesOpenEveryChapter(string name, int testing)
    {
        // Either cheat name makes chapter 5's Start button appear; only the second one also sets
        // testing to 1.
        PlayerPrefs.SetString("Playername", name);
        PlayerPrefs.SetInt("currentlevel", 5);
        Player.Start("kampfMenu");
        Assert.True(Drawn("Start"));
        Assert.Equal(testing, PlayerPrefs.GetInt("testing", 0));
    }

    [Fact]
    public void StartSavesTheChapterAndLoadsItsIntro()
    {
        // With three chapters open and chapter 2 current, one step next followed by Start must
        // store 3 and load that chapter's intro scene.
        PlayerPrefs.SetInt("levelavailable", 3);
        PlayerPrefs.SetInt("currentlevel", 2);
        Player.Start("kampfMenu");
        Player.Press("levelNext");
        Player.Wait(1);
        Player.Press("Start");
        Assert.Equal(3, PlayerPrefs.GetInt("currentlevel", 0));
        Assert.Equal("kampf3Intro", Application.loadedLevelName);
    }
}
