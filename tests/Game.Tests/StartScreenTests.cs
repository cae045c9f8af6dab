/*
 * Start-screen test: "Loading..." is shown until five seconds pass, then kampfMenu loads; it is
 * checked at 4.9 s and 5.1 s.
 */
using UnityEngine;
using Xunit;

public class StartScreenTests : PlayerTest
{
    [Fact]
    public void ShowsLoadingThenOpensTheChapterMenuAfterFiveSeconds()
    {
        Player.Start("startscreen");
        Player.Wait(4.9f);
        Assert.Equal("startscreen", Application.loadedLevelName);
        Assert.True(Drawn("Loading..."));
        Player.Wait(0.2f);
        Assert.Equal("kampfMenu", Application.loadedLevelName);
    }
}
