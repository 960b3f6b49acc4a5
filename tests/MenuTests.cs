/*
 * Tests the menu on its own, without a run: the volume and stars applied at launch, windows that
 * open one at a time, settings saved to PlayerPrefs, and the tutorial's pages. Relaunch rebuilds
 * the scene but keeps PlayerPrefs, so the checks after it prove that values persist.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void LaunchAppliesTheSavedVolumeAndShowsTheStars()
    {
        // The stars are set before the first frame, so the menu shows them on that frame. The
        // expected 0.5 volume comes from the launch, because the GameTest constructor set the
        // volume to 1 and deleted all saved prefs.
        Globals.StarsToDisplay = 2;
        Engine.Frame();
        Assert.Equal(0.5f, AudioListener.volume);
        // Two stars give gold, gold, black.
        Assert.Equal(new[] { "GoldStar", "GoldStar", "BlackStar" }, new[] { Scene.MainMenu.FirstStar, Scene.MainMenu.SecondStar, Scene.MainMenu.ThirdStar }.Select(s => s.sprite.name));

        PlayerPrefs.SetFloat("GameVolume", 0.3f);
        Relaunch();
        Assert.Equal(0.3f, AudioListener.volume);
    }

    [Fact]
    public void EachMenuWindowOpensAlone()
    {
        MainMenu menu = Scene.MainMenu;
        MonoBehaviour[] windows = { menu, Scene.Settings, Scene.Tutorial, Scene.LeaderBoard, Scene.CreditsWindow };
        Engine.Frame();
        // After each open, exactly one of the five windows must be active, and the credits window
        // is the last one left open.
        foreach (Action open in new Action[] { menu.ShowSettings, menu.ShowHelp, menu.ShowLeaderboard, menu.ShowCredits })
        {
            open();
            Assert.Single(windows, w => w.gameObject.activeSelf);
        }
        Assert.True(Scene.CreditsWindow.gameObject.activeSelf);
    }

    [Fact]
    public void SettingsShowAndSaveTheVolumeAndHideTheAdsButton()
    {
        Engine.Frame();
        Scene.MainMenu.ShowSettings();
        Assert.Equal(0.5f, Scene.Settings.VolumeSlider.value);

        Scene.Settings.VolumeSlider.value = 0.8f;
        Scene.Settings.SetVolume();
        Assert.Equal(0.8f, AudioListener.volume);
        Assert.Contains("GameVolume=0.8", File.ReadAllText("PlayerPrefs.txt"));
        Relaunch();
        Assert.Equal(0.8f, AudioListener.volume);
        Scene.MainMenu.ShowSettings();
        Assert.Equal(0.8f, Scene.Settings.VolumeSlider.value);

        // The "remove_ads" callback must hide the ads button.
        Scene.Settings.AddsCallback("remove_ads");
        Assert.False(Scene.Settings.ShowAddsButton.activeSelf);
    }

    [Fact]
    public void TutorialOpensOnItsFirstPageAndClosingSavesTheFlag()
    {
        Engine.Frame();
        Scene.MainMenu.ShowHelp();
        Assert.Equal(new[] { true, false, false }, Scene.Tutorial.Pages.Select(p => p.activeSelf));
        // The test moves to page 1 before closing, so reopening the tutorial has to reset it to
        // page 0.
        Scene.Tutorial.Pages[0].SetActive(false);
        Scene.Tutorial.Pages[1].SetActive(true);

        Scene.Tutorial.CloseTutorial();
        Assert.False(Scene.Tutorial.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Scene.MainMenu.ShowHelp();
        Assert.True(Scene.Tutorial.Pages[0].activeSelf);
    }

    /// <summary>
    /// The volume is reset to 1 so that any other value must come from the launch. PlayerPrefs are
    /// not deleted here, unlike in the GameTest constructor.
    /// </summary>
    void Relaunch()
    {
        AudioListener.volume = 1;
        Engine.Clear();
        Scene = GameScene.Build();
        Engine.Frame();
    }
}
