/*
 * Translation tests that select a language through the "language" pref, start the start screen and
 * use its translateScript. Pref 1 gives English and 2 German, while getCurrentLanguage counts from
 * 0. With pref 0 the system UI culture decides. Missing keys fall back to English, then to the key
 * without its "#".
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class TranslationTests : PlayerTest
{
    static translateScript Start(int language)
    {
        PlayerPrefs.SetInt("language", language);
        Player.Start("startscreen");
        return OnCamera<translateScript>();
    }

    [Fact]
    public void LanguageOneIsEnglishAndTwoIsGerman()
    {
        translateScript ts = Start(1);
        Assert.Equal("Back", ts.translate("#back"));
        Assert.Equal(0, ts.getCurrentLanguage());
        PlayerPrefs.SetInt("language", 2);
        // reread picks up the changed pref without restarting the scene.
        ts.reread();
        Assert.Equal("Zurück", ts.translate("#back"));
        Assert.Equal(1, ts.getCurrentLanguage());
    }

    [Fact]
    public void SystemLanguageIsUsedWhenNoneIsChosen()
    {
        CultureInfo before = CultureInfo.CurrentUICulture;
        // The culture is set for this thread only and restored in finally, so German does not leak
        // into later tests.
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        try
        {
            translateScript ts = Start(0);
            Assert.Equal("Zurück", ts.translate("#back"));
            Assert.Equal(1, ts.getCurrentLanguage());
        }
        finally { CultureInfo.CurrentUICulture = before; }
    }

    [Fact]
    public void MissingKeyFallsBackToEnglishThenToTheBareKey()
    {
        translateScript ts = Start(2);
        // Removing the key from the loaded German table forces the English fallback.
        ts.stringTable.Remove("#back");
        Assert.Equal("Back", ts.translate("#back"));
        Assert.Equal("nosuchkey", ts.translate("#nosuchkey"));
    }

    [Fact]
    public void LastEntryOfATableIsRead()
    {
        translateScript ts = Start(1);
        string[] lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "English.txt"));
        // The table alternates a key line and a text line, so the last line is the text for the
        // key just above it.
        Assert.Equal(lines[lines.Length - 1], ts.translate(lines[lines.Length - 2]));
    }
}
