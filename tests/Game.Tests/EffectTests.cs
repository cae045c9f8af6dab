/*
 * Scene tests that start a scene through Player, advance simulated time with Player.Wait and then
 * read object state from Engine.Objects. They cover drifting stars, turning planets, effects that
 * remove, hide or show themselves on a schedule, a fading shader value, and the main scene's
 * screens and volume sliders. Waits inside one test add up, so each assertion belongs to a point
 * in time measured from the scene start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : PlayerTest
{
    /// <summary>
    /// Counts only active objects whose name matches exactly; Unity names instantiated copies with
    /// a "(Clone)" suffix, so prefab copies must be counted by that full name.
    /// </summary>
    static int Count(string name) { return Engine.Objects.Count(go => go.active && go.name == name); }

    [Fact]
    public void PlanetsAndModelsTurnAndStarsDrift()
    {
        Player.Start("kampfMenu");
        Vector3 stars = Named("stars").transform.position;
        float planet = Named("chapterPlanet1").transform.localEulerAngles().y;
        Player.Wait(2);
        // The last argument of xUnit's float Assert.Equal is the number of decimal places both
        // values are rounded to before comparing, so the stars must move about one unit along x in
        // two seconds.
        Assert.Equal(stars.x + 1, Named("stars").transform.position.x, 1);
        Assert.NotEqual(planet, Named("chapterPlanet1").transform.localEulerAngles().y);
        Player.Start("kampf3Intro");
        Player.Wait(2);
        // Both values are compared as whole degrees.
        Assert.Equal(350, Named("venus").transform.eulerAngles.y, 0);
        Assert.Equal(354, Named("venusClouds").transform.localEulerAngles().y, 0);
    }

    [Fact]
    public void EffectsDestroyDisableAndEnableThemselvesInTime()
    {
        Player.Start("kampf2Intro");
        // The waits add up: the assertions run at 9.2 s, 9.6 s, 10.8 s, 12.8 s, 15.2 s and 16.3 s
        // after the scene starts.
        Player.Wait(9.2f);
        Assert.True(Count("explosion(Clone)") >= 5);
        Assert.True(Named("megaExplosion").active);
        Player.Wait(0.4f);
        Assert.Contains(Engine.Objects, go => go.active && go.name == "smoke");
        Player.Wait(1.2f);
        Assert.Equal(0, Count("explosion(Clone)"));
        Player.Wait(2);
        // Named also finds inactive objects, so a null result means the object is gone from
        // Engine.Objects, not merely hidden.
        Assert.Null(Named("megaExplosion"));
        Player.Wait(2.4f);
        Assert.True(Named("hyperJumpEffect1").active);
        Player.Wait(1.1f);
        Assert.False(Named("hyperJumpEffect1").active);
    }

    [Fact]
    public void FaderLowersItsMaterialsPower()
    {
        Player.Start("kampf2Intro");
        Player.Wait(9.2f);
        // The shader property is read once and then again 0.1 s later, so the test only needs it
        // to fall, not to reach a given value.
        float power = Named("megaExplosion").GetComponent<MeshRenderer>().material.GetFloat("_AllPower");
        Player.Wait(0.1f);
        Assert.True(Named("megaExplosion").GetComponent<MeshRenderer>().material.GetFloat("_AllPower") < power);
    }

    [Fact]
    public void FiresFaceTheCameraAndTheFrameRateShowsWhenTesting()
    {
        // The test sets both prefs before Start; the "testing" flag has to be in place when the
        // scene starts for the fps label to be shown at all.
        PlayerPrefs.SetInt("testing", 1);
        PlayerPrefs.SetInt("tutorialdone.1", 1);
        Player.Start("kampf1");
        Player.Wait(1);
        // Fire sprites are expected to copy the main camera's rotation exactly.
        Assert.Equal(Camera.main.transform.eulerAngles, Named("aetronFire0").transform.eulerAngles);
        Assert.Equal("50.00", Named("fps").GetComponent<GUIText>().text);
        PlayerPrefs.SetInt("testing", 0);
        // After "testing" is set back to 0 and the scene is restarted, the fps object still exists
        // but stays inactive.
        Player.Start("kampf1");
        Assert.False(Named("fps").active);
    }

    [Fact]
    public void MainOpensOnItsScoreScreenWhoseButtonQuits()
    {
        Player.Start("main");
        Assert.True(Drawn("Back to main"));
        Player.Press("Back to main");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MainResumesIntoTheGameScreenAndRetryStartsAfterATap()
    {
        Player.Start("main");
        MainScript main = OnCamera<MainScript>();
        // Switching the app state directly goes straight to the screen under test without tapping
        // through the score screen first.
        main.switchAppState(0);
        Player.Wait(0.1f);
        Assert.True(Player.Press("Resume game"));
        Assert.True(Drawn("1000"));
        main.switchAppState(4);
        Player.Wait(0.1f);
        Assert.True(Player.Press("Retry"));
        // After Retry, "1000" stays hidden until a tap at (512, 384) starts play again.
        Assert.False(Drawn("1000"));
        Player.Tap(512, 384);
        Player.Wait(0.1f);
        Assert.True(Drawn("1000"));
    }

    [Fact]
    public void MainVolumesBelowTheMaximumStillPlayAndMusicFadesBackToItsVolume()
    {
        Player.Start("main");
        OnCamera<MainScript>().switchAppState(2);
        Player.Wait(0.1f);
        // Both sliders are first tapped at their left end and then at their midpoint, so each
        // volume passes through zero and ends at 0.5.
        foreach (float fraction in new[] { 0f, 0.5f })
            for (int i = 0; i < 2; i++)
                TapSlider(i, fraction);
        Player.Wait(3);
        Assert.True(Named("menuSoundPlayer").GetComponent<AudioSource>().enabled);
        AudioSource music = Named("backgroundPlayer").GetComponent<AudioSource>();
        Assert.True(music.enabled);
        // After three seconds the music volume has to be back at 0.5, the slider's final value.
        Assert.Equal(0.5f, music.volume, 2);
    }
}

static class TransformExtensions
{
    /// <summary>
    /// Reads the angles from localRotation; Quaternion.eulerAngles gives each axis in the 0 to 360
    /// range.
    /// </summary>
    public static Vector3 localEulerAngles(this Transform t) { return t.localRotation.eulerAngles; }
}
