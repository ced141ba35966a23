/*
 * Checks the persistent scene manager and the audio settings: the defaults on a first start, a
 * duplicate manager removing itself, a scene button loading after a delay, volume steps being
 * saved, shown and applied, and the exit, reset and focus behaviour. Saved rereads the key=value
 * file that GameTest points PlayerPrefs at, so each check sees what has been written up to that
 * moment.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsTests : GameTest
{
    /// <summary>
    /// The manager is found by its "Manager" tag on every use.
    /// </summary>
    static GameSceneManager Manager => GameObject.FindGameObjectWithTag("Manager").GetComponent<GameSceneManager>();

    static string Saved => File.ReadAllText(PlayerPrefs.path);

    [Fact]
    public void AFirstStartWritesTheDefaults()
    {
        Game.Start();
        // A fresh file holds exactly these four lines in this order; a volume of 1 goes with an
        // indicator of 10.
        Assert.Equal(new[] { "MusicVolume=1", "MusicIndicator=10", "SFXVolume=1", "SFXIndicator=10" }, File.ReadAllLines(PlayerPrefs.path));
        // ScreenResolutionManager's object is active once the scene has started.
        Assert.True(Find("Canvas").GetComponent<ScreenResolutionManager>().TargetForActivation.activeSelf);
    }

    [Fact]
    public void ASecondManagerRemovesItself()
    {
        Game.Start();
        var first = GameObject.FindGameObjectWithTag("Manager");
        // Loading LanguageSelection again brings a second manager, which is gone within 0.04 s,
        // leaving only the first.
        SceneManager.LoadScene("LanguageSelection");
        Engine.Run(0.04f);
        Assert.Equal(new[] { first }, GameObject.FindGameObjectsWithTag("Manager"));
        // The removed copy no longer answers scene loads.
        Printed();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        // Exactly one "SceneLoadedCalled" line appears, so only the surviving manager reacts to
        // the load.
        Assert.Single(Regex.Matches(Printed(), "SceneLoadedCalled"));
    }

    [Fact]
    public void ASceneButtonClicksThenLoadsAfterTheDelayWithTheSavedLevels()
    {
        // The saved levels are written before the start so the game must read them: indicator 4
        // with volume 0.4, and 6 with 0.6.
        File.WriteAllLines(PlayerPrefs.path, new[] { "MusicVolume=0.4", "MusicIndicator=4", "SFXVolume=0.6", "SFXIndicator=6" });
        Game.Start();
        Click("Language");
        // The click sound plays at once, at the saved effects volume of 0.6.
        Assert.Contains("Sound: MenuInt at volume 0.6", Printed());
        // The scene is unchanged at 1.4 s and is MainMenu by 1.5 s, so the load happens between
        // those two times.
        Engine.Run(1.4f);
        Assert.Equal("LanguageSelection", SceneManager.GetActiveScene().name);
        Engine.Run(0.1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("4", Sprite("MusicLevel"));
        Assert.Equal("6", Sprite("SFXLevel"));
        Assert.Equal(0.4f, Manager.MusicSource.volume);
    }

    [Fact]
    public void MusicVolumeStepsBetweenZeroAndTenAndIsSavedShownAndApplied()
    {
        Open();
        // Eleven downs from 10 reach 0, and the last click leaves it there. The music volume is
        // the indicator divided by ten.
        Click("MusicDown", 11);
        Assert.Contains("MusicIndicator=0", Saved);
        Assert.Equal("0", Sprite("MusicLevel"));
        Assert.Equal(0f, Manager.MusicSource.volume, 3);
        Click("MusicUp", 11);
        Assert.Contains("MusicIndicator=10", Saved);
        // Changing the music level leaves the effects entry at its default.
        Assert.Contains("SFXIndicator=10", Saved);
        Assert.Equal("10", Sprite("MusicLevel"));
        Assert.Equal(1f, Manager.MusicSource.volume, 3);
    }

    [Fact]
    public void EffectsVolumeStepsBetweenZeroAndTenAndIsSavedShownAndApplied()
    {
        Open();
        Click("SFXDown", 11);
        Assert.Contains("SFXIndicator=0", Saved);
        Assert.Equal("0", Sprite("SFXLevel"));
        // Twelve ups from 0 stop at 10, and one down then gives 9. Both the menus source and the
        // questions source take 0.9.
        Click("SFXUp", 12);
        Click("SFXDown");
        Assert.Contains("SFXIndicator=9", Saved);
        Assert.Contains("MusicIndicator=10", Saved);
        Assert.Equal("9", Sprite("SFXLevel"));
        Assert.Equal(0.9f, Manager.MenusSource.volume, 3);
        Assert.Equal(0.9f, Manager.QuestionsSource.volume, 3);
    }

    [Fact]
    public void ExitPlaysTheClickThenQuits()
    {
        Open();
        // This clears what Open printed, so the check below sees only the exit click.
        Printed();
        Click("Exit");
        Assert.Contains("Sound: MenuInt", Printed());
        Assert.True(Engine.QuitCalled);
    }

    [Fact]
    public void ResetSettingsRemovesThemAndTheNextStartWritesTheDefaults()
    {
        File.WriteAllLines(PlayerPrefs.path, new[] { "MusicVolume=0.4", "MusicIndicator=4", "SFXVolume=0.6", "SFXIndicator=6" });
        Game.Start();
        Click("ResetSettings");
        Assert.Equal("", Saved);
        // After the reset leaves the file empty, the next start writes the defaults again.
        Game.Start();
        Assert.Equal(10, PlayerPrefs.GetInt("MusicIndicator"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("SFXVolume"));
    }

    [Fact]
    public void FocusStartsOnTheScenesFirstButtonAndMovesWhenAPanelOpens()
    {
        Game.Start();
        // The first scene's first button takes focus, and each panel that opens moves focus into
        // itself.
        Assert.Equal("Language", EventSystem.current.currentSelectedGameObject.name);
        Click("Language");
        Engine.Run(1.5f);
        Assert.Equal("LoneRider", EventSystem.current.currentSelectedGameObject.name);
        Click("Settings");
        Assert.Equal("MusicUp", EventSystem.current.currentSelectedGameObject.name);
        Click("CloseSettings");
        Click("Credits");
        Assert.Equal("CloseCredits", EventSystem.current.currentSelectedGameObject.name);
    }
}
