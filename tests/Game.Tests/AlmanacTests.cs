/*
 * Drives the almanac scene through Player and checks what its text panels, zoom controls and menu
 * show. Panel joins the text of every text mesh whose name starts with a panel prefix plus "Line",
 * so an assertion can search a whole panel at once. Each test starts the scene fresh and uses
 * Player.Wait before reading, because the panels fill in over frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AlmanacTests : PlayerTest
{
    static string Panel(string name)
    {
        return string.Join("\n", Engine.Objects.Where(go => go.name.StartsWith(name + "Line")).Select(go => go.GetComponent<TextMesh>().text));
    }

    [Fact]
    public void PagesShowTheirTextsAndWrapAround()
    {
        Player.Start("kampfAlmanach");
        Player.Wait(3);
        Assert.Contains("Light gunship", Panel("assemblerInterface"));
        Assert.Contains("Our standard defender", Panel("messageInterface"));
        Player.Press("nextButton");
        Player.Wait(1);
        Assert.Contains("Corvette", Panel("assemblerInterface"));
        // Two presses back from the first page land on the frame-rate page, so paging wraps from
        // first to last; one press forward from there wraps back to the first page.
        Player.Press("prevButton");
        Player.Press("prevButton");
        Player.Wait(2);
        Assert.Contains("Frame rate test", Panel("assemblerInterface"));
        Assert.True(Named("frameratespecial").active);
        Player.Press("nextButton");
        Player.Wait(2);
        Assert.Contains("Light gunship", Panel("assemblerInterface"));
    }

    [Fact]
    public void ZoomButtonsStepAndPinchStaysWithinBounds()
    {
        Player.Start("kampfAlmanach");
        // The size starts at 10, and one zoom-in step reaches the lower bound of 7, after which
        // the zoom-in button is no longer drawn. Three zoom-out steps reach the upper bound of 30.
        Assert.Equal(10, Camera.mainCamera.orthographicSize);
        Player.Press("zoomInButton");
        Assert.Equal(7, Camera.mainCamera.orthographicSize);
        Assert.False(Drawn("zoomInButton"));
        Player.Press("zoomOutButton");
        Player.Press("zoomOutButton");
        Player.Press("zoomOutButton");
        Assert.Equal(30, Camera.mainCamera.orthographicSize);
        Assert.False(Drawn("zoomOutButton"));
        // Ten pinches in clamp the size at 7, compared to three decimals. One pinch out must move
        // it into the range 7.5 to 30.
        for (int i = 0; i < 10; i++) Player.Pinch(300);
        Assert.Equal(7, Camera.mainCamera.orthographicSize, 3);
        Player.Pinch(-100);
        Assert.InRange(Camera.mainCamera.orthographicSize, 7.5f, 30);
    }

    [Fact]
    public void FrameRatePageReportsTheLowestFrameRate()
    {
        Player.Start("kampfAlmanach");
        Player.Press("prevButton");
        Player.Wait(6);
        // The frame-rate page needs several seconds of frames before its lowest-rate line shows
        // 50.
        Assert.Contains("Lowest frame rate so far: 50", Panel("messageInterface"));
    }

    [Fact]
    public void MenuLeavesTheAlmanacForTheChapterMenu()
    {
        Player.Start("kampfAlmanach");
        Player.Press("menuButton");
        Player.Wait(1);
        Assert.True(Player.Press("Leave almanac"));
        Assert.Equal("kampfMenu", Application.loadedLevelName);
    }
}
