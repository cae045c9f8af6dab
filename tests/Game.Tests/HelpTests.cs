/*
 * Help-scene test: with helpfrom naming the almanac scene, the pages wrap backwards from the first
 * to the last, and the menu button loads the scene named in helpfrom and sets continueGame to 1.
 */
using UnityEngine;
using Xunit;

public class HelpTests : PlayerTest
{
    [Fact]
    public void TenPagesWrapAndTheMenuButtonReturnsToTheSceneNamedInHelpfrom()
    {
        PlayerPrefs.SetString("helpfrom", "kampfAlmanach");
        Player.Start("kampfHelp");
        Assert.True(Drawn("Your mission"));
        Assert.True(Drawn("h0"));
        // Going back from the first page wraps to the "Research" page with its h31 image; two
        // presses of next from there reach "Building units".
        Player.Press("prevButton");
        Assert.True(Drawn("Research"));
        Assert.True(Drawn("h31"));
        Player.Press("nextButton");
        Player.Press("nextButton");
        Assert.True(Drawn("Building units"));
        Player.Press("menuButton");
        Assert.Equal("kampfAlmanach", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("continueGame", 0));
    }
}
