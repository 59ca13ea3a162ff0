/*
 * Checks the menu scene: the saved best and stardust, the Play outro and its single scene load,
 * and one ad-service start per app run. It also covers muting, the objects that outlive a scene
 * load, the scrolling background, and saving and loading progress. Each case starts from Play's
 * fresh data folder, so a save written before host is first used is what the menu reads.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MenuShowsSavedBestScoreAndStardust()
    {
        // This is written before the host starts, so the menu reads it on its first load.
        Saved = new GameData { highScore = 42, money = 7 };
        Assert.Equal("42", Get<Text>("HighScore").text);
        Assert.Equal("7", Get<Text>("Stardust").text);
    }

    [Fact]
    public void NoSaveFileYetShowsZeroAndZero()
    {
        Assert.Equal("0", Get<Text>("HighScore").text);
        Assert.Equal("0", Get<Text>("Stardust").text);
    }

    [Fact]
    public void PlayWaitsForTheOutroThenLoadsOnceAndAdsStartOncePerRun()
    {
        host.Run("click Play");
        Assert.Equal("Outro", Get<Animator>("Transition").state);
        // The scene is still Menu at 0.9 seconds and is Game by 1.1, so Play waits for the outro.
        host.Wait(0.9f);
        Assert.Equal("Menu", host.engine.scene);
        host.Wait(0.2f);
        Assert.Equal("Game", host.engine.scene);
        SceneManager.LoadScene("Menu");
        host.Wait(0.1f);
        Assert.Equal("Menu", host.engine.scene);
        // Returning to the menu does not start the ad service again.
        Assert.Single(Regex.Matches(Output, "ads ready"));
    }

    [Fact]
    public void SoundButtonMutesAndItsIconFollowsAfterALoad()
    {
        host.Run("click Sound");
        Assert.Equal(0, AudioListener.volume);
        Assert.False(host.Find("SoundIcon").activeInHierarchy);
        // The mute state survives a reload, and the icon follows it instead of being reset to
        // shown.
        SceneManager.LoadScene("Menu");
        host.Wait(0.1f);
        Assert.False(host.Find("SoundIcon").activeInHierarchy);
        host.Run("click Sound");
        Assert.Equal(1, AudioListener.volume);
        Assert.True(host.Find("SoundIcon").activeInHierarchy);
    }

    [Fact]
    public void OneSaveSystemAudioAndBackgroundLiveOn()
    {
        host.Wait(0.1f);
        SaveSystem first = SaveSystem.saveSystem;
        SceneManager.LoadScene("Menu");
        host.Wait(0.1f);
        // The save system, audio and background each carry over the reload, with no second copy
        // made.
        Assert.Same(first, SaveSystem.saveSystem);
        Assert.Single(host.engine.Objects, o => o.GetComponent<SaveSystem>() != null);
        Assert.Single(host.engine.Objects, o => o.GetComponent<AudioControler>() != null);
        Assert.Single(host.engine.Objects, o => o.GetComponent<Background>() != null);
    }

    [Fact]
    public void BackgroundScrollsWhilePausedAndWrapsWithoutAGap()
    {
        host.Wait(0.1f);
        // With time stopped the layers still move, so the background ignores the time scale. Each
        // pair stays 12 apart, never passes 12, and has moved away from 0.
        Time.timeScale = 0;
        host.Wait(30);
        foreach (string layer in new[] { "SmallStars", "BigStars" })
        {
            float a = host.Find(layer + "1").transform.position.x, b = host.Find(layer + "2").transform.position.x;
            Assert.Equal(12, System.Math.Abs(a - b), 1);
            Assert.True(a <= 12 && b <= 12 && a != 0);
        }
    }

    [Fact]
    public void ProgressIsSavedAndLoadedBackAndFreshWithoutAFile()
    {
        host.Wait(0.1f);
        // With no save file the data starts fresh: the first playthrough is set and only the first
        // Earth skin is unlocked.
        Assert.True(SaveSystem.saveSystem.gameData.firstPlaythrough);
        Assert.Equal(new[] { true }, SaveSystem.saveSystem.gameData.unlockedEarthSkins);
        SaveSystem.saveSystem.gameData.money = 9;
        SaveSystem.saveSystem.gameData.unlockedMeteorSkins.Add(false);
        SaveSystem.saveSystem.Save();
        SaveSystem.saveSystem.Load();
        Assert.Equal(9, SaveSystem.saveSystem.gameData.money);
        Assert.Equal(new[] { true, false }, SaveSystem.saveSystem.gameData.unlockedMeteorSkins);
    }
}
