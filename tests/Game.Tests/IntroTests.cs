/*
 * Intro-scene tests that advance simulated time and check the message panel, the voice track,
 * camera moves, scene changes and MessageScript's dialog state. The message panel types a queued
 * message into its last line and then moves it up a line. The voice clip and its delay depend on
 * the language pref. Each chapter intro loads its battle scene after a set time or when its dialog
 * ends, and levelNext skips ahead at once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class IntroTests : PlayerTest
{
    static string Line(string name) { return Named(name).GetComponent<TextMesh>().text; }

    [Fact]
    public void MessagePanelRevealsAQueuedMessageLetterByLetterInItsLastLine()
    {
        Player.Start("kampf1Intro");
        Player.Wait(0.5f);
        string partial = Line("messageInterfaceLine7");
        // xUnit's StartsWith takes the expected prefix first, so this checks that the full message
        // begins with the text typed so far.
        Assert.StartsWith(partial, "Long-range scanners report a huge wreck at the edge of the system.");
        // Half a second in, between 3 and 10 letters must be shown.
        Assert.InRange(partial.Length, 3, 10);
        Player.Wait(6);
        Assert.Equal("Long-range scanners report a huge wreck at the edge of the system.", Line("messageInterfaceLine6"));
    }

    [Theory]
    [InlineData(1, "introEnglish", 3, "Back")]
    [InlineData(2, "introGerman", 6, "Zurück")]
    public void FirstIntroPlaysItsVoiceAfterTheDelayAndNextLeadsOn(int language, string clip, float delay, string back)
    {
        PlayerPrefs.SetInt("language", language);
        Player.Start("kampf1Intro");
        AudioSource voice = Named("sprecher").GetComponent<AudioSource>();
        Assert.Equal(clip, voice.clip.name);
        Player.Wait(delay - 0.2f);
        Assert.False(voice.isPlaying);
        Player.Wait(0.3f);
        Assert.True(voice.isPlaying);
        Player.Press("menuButton");
        // mainMenuActive is checked right after the press, with no wait.
        Assert.True(OnCamera<MainMenuScript>().mainMenuActive());
        Player.Wait(1);
        Player.Press(back);
        Player.Wait(1.5f);
        Player.Press("levelNext");
        Assert.Equal("kampf1Intro2", Application.loadedLevelName);
    }

    [Fact]
    public void SecondPartFliesAlongTheWaypointsAndLandsInTheBattle()
    {
        Player.Start("kampf1Intro2");
        Script_Thruster thruster = Named("Triebwerk").GetComponent<Script_Thruster>();
        Player.Wait(1);
        // Times add up from the scene start: thruster on at 1 s, flight into battle view at 12 s,
        // thruster off at 26 s, battle scene loaded at 41 s.
        Assert.True(thruster.isActive);
        Assert.True(Named("stardust").GetComponent<Rigidbody>().velocity.z > 10);
        Player.Wait(11);
        Assert.True(Named("aetron").active);
        // An orthographic size above 20 shows that the camera has zoomed out for the battle view.
        Assert.True(Camera.main.orthographicSize > 20);
        Assert.Equal("Scanner log", Line("assemblerInterfaceLine8"));
        Player.Wait(14);
        Assert.False(thruster.isActive);
        Player.Wait(15);
        Assert.Equal("kampf1", Application.loadedLevelName);
    }

    [Fact]
    public void SecondChapterIntroExplodesTheWreckRescuesTheBoatsAndJumps()
    {
        Player.Start("kampf2Intro");
        Player.Wait(9.5f);
        Assert.True(Engine.Objects.Count(go => go.active && go.name == "explosion(Clone)") >= 5);
        Assert.True(Named("goodHope").active);
        Player.Wait(4.5f);
        Assert.True(Named("traktorstrahl0").active);
        Assert.False(Named("shield").active);
        Player.Wait(3.5f);
        Assert.False(Named("aetron").active);
        Player.Wait(1.5f);
        // At 19 s the ship must sit exactly on the hyper-jump target with the lifeboats parented
        // to it, so they move along with it.
        Assert.Equal(Named("hyperJumpTarget").transform.position, Named("goodHope").transform.position);
        Assert.Equal(Named("goodHope").transform, Named("lifeboat0").transform.parent);
        Player.Wait(3);
        Assert.Equal("kampf2", Application.loadedLevelName);
    }

    [Fact]
    public void FourthChapterIntroTurnsAtHalfwayAndLoadsWhenTheDialogEnds()
    {
        Player.Start("kampf4Intro");
        MessageScript dialog = Named("messageInterface").GetComponent<MessageScript>();
        Player.Wait(17);
        // At 17 s the camera must be turned round to 180 degrees of local yaw, to one decimal
        // place.
        Assert.Equal(180, Camera.main.transform.localRotation.eulerAngles.y, 1);
        Player.Wait(7);
        Assert.True(Camera.main.orthographic);
        Assert.True(Named("posbiFlotte").active);
        // At 24 s the dialog is still running, and the battle scene loads only by 37 s.
        Assert.False(dialog.dialogDone());
        Player.Wait(13);
        Assert.Equal("kampf4", Application.loadedLevelName);
    }

    [Fact]
    public void NextSkipsTheIntro()
    {
        Player.Start("kampf6Intro");
        Player.Press("levelNext");
        Assert.Equal("kampf6", Application.loadedLevelName);
    }

    [Fact]
    public void DialogHeaderSetsTheWaitAndTheSpeakerAndAMissingIndexEndsIt()
    {
        Player.Start("kampf1Intro");
        MessageScript dialog = Named("messageInterface").GetComponent<MessageScript>();
        GUITexture person = Named("comScreenPerson").GetComponent<GUITexture>();
        // Starts a dialog by key prefix from index 0; each message key is the prefix followed by
        // its index.
        dialog.setDialog("#introtextl", 0, 0);
        Player.Wait(0.1f);
        Assert.Equal("speakerPicture1", person.texture.name);
        Assert.False(dialog.dialogDone());
        // The speaker picture is still the first one at 9.9 s and has changed by 10.1 s, so the
        // first message lasts about ten seconds.
        Player.Wait(9.8f);
        Assert.Equal("speakerPicture1", person.texture.name);
        Player.Wait(0.2f);
        Assert.Equal("speakerPicture3", person.texture.name);
        Player.Wait(20);
        Assert.True(dialog.dialogDone());
        // The dialog ends when no message exists under the next index, here 13, and the engine
        // output logs that key.
        Assert.Contains("log: no more dialog messages:#introtextl13", Output);
    }
}
