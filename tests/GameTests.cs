/*
 * Plays the Game scene through the host's text commands and timed waits, and checks score chains,
 * hits, stars, the end menu, ads, pausing, skins, the tutorial and the Earth's idle animation.
 * Most cases reach a run through StartRun, which clicks a menu button, waits out the load and the
 * starting pause, and turns the spawner off. They then fly meteors or stars with Launch and read
 * the results from texts, components, private fields, the save file and the printed output.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    /// <summary>
    /// From the menu into a run, past its starting pause, with the spawner stopped so that only
    /// the test's meteors fly.
    /// </summary>
    void StartRun(string button = "Play")
    {
        host.Run("click " + button);
        host.Wait(3.2f);
        Get<Spawner>("Spawner").enabled = false;
    }

    /// <summary>
    /// Clones the prefab held in the Spawner's private field of that name, so the name must match
    /// the field. It sends the clone toward the given point and waits 1.5 seconds before the caller
    /// checks the outcome.
    /// </summary>
    GameObject Launch(string prefab, float x, float y, float toX, float toY)
    {
        GameObject o = Object.Instantiate(Field<GameObject>(Get<Spawner>("Spawner"), prefab), new Vector3(x, y, 0), Quaternion.identity);
        o.GetComponent<Meteor>().Launch(new Vector3(toX, toY, 0), 3);
        host.Wait(1.5f);
        return o;
    }

    [Fact]
    public void RunStartsPausedThenSpawnsFasterAsTheLevelGoesOn()
    {
        host.Run("click Play");
        // At 1.1 seconds the run is in its paused start, with time stopped and the spawner off. By
        // 4.6 seconds time runs and exactly one meteor exists, as Single requires.
        host.Wait(1.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Get<Spawner>("Spawner").enabled);
        host.Wait(3.5f);
        Assert.Equal(1, Time.timeScale);
        Meteor first = host.engine.Objects.Select(o => o.GetComponent<Meteor>()).Single(m => m != null);
        // Moving the Earth far off keeps meteors from hitting it, which would end the run, so 20
        // seconds of spawning can pass.
        host.Find("Earth").transform.position = new Vector3(100, 0, 0);
        host.Wait(20);
        Meteor last = host.engine.Objects.Select(o => o.GetComponent<Meteor>()).Last(m => m != null);
        // speed is a private field read by reflection; the last meteor in the object list must be
        // faster than the first.
        Assert.True(Field<float>(last, "speed") > Field<float>(first, "speed"));
    }

    [Fact]
    public void DraggingTurnsTheEarth()
    {
        StartRun();
        host.Run("touch 370 480");
        host.Run("move 270 580");
        // Turn of (0, 1) by 90 degrees gives (-1, 0), so an up with x of -1 means the Earth stands
        // at 90 degrees; the expected angular velocity uses that same 90, times 60.
        Assert.Equal(90 * 60, Get<Rigidbody2D>("Earth").angularVelocity, 1);
        Assert.Equal(-1, host.Find("Earth").transform.up.x, 2);
    }

    [Fact]
    public void PassedMeteorsScoreAChainAndAreRemovedOffScreen()
    {
        StartRun();
        // Each pass in a chain scores one more than the one before. The two passed meteors give 1
        // + 2 = 3 with a combo of +2, while the one at y -4 is not passed and scores nothing.
        Launch("meteor", -4, -2, 4, -2);
        GameObject second = Launch("meteor", -4, 2, 4, 2);
        GameObject unpassed = Launch("meteor", -4, -4, 4, -4);
        Assert.Equal("3", Get<Text>("Score").text);
        Assert.Equal("+2", Get<Text>("Combo").text);
        Assert.Contains("sound Score pitch 1.1", Output);
        Assert.Equal(3, SaveSystem.saveSystem.gameData.highScore);
        Assert.True(second.GetComponent<Meteor>().passed);
        // A passed meteor is gone a second later, while the unpassed one is still there.
        host.Wait(1);
        Assert.DoesNotContain(second, host.engine.Objects);
        Assert.Contains(unpassed, host.engine.Objects);
    }

    [Fact]
    public void ATouchBreaksTheChain()
    {
        StartRun();
        Launch("meteor", -4, -2, 4, -2);
        Launch("meteor", -4, -2, 4, -2);
        // Touching between passes restarts the chain, so the third pass gives 1 and the total is 1
        // + 2 + 1 = 4.
        host.Run("touch 270 480");
        host.Run("release");
        Launch("meteor", -4, -2, 4, -2);
        Assert.Equal(4, Get<ScoreControler>("ScoreZone").GetScore());
    }

    [Fact]
    public void ACollectedStarGivesStardustAndExplodes()
    {
        StartRun();
        GameObject star = Launch("star", 0, -4, 0, 0);
        // The star is removed on collection and gives one stardust, which is saved and shown; the
        // score stays at 0.
        Assert.DoesNotContain(star, host.engine.Objects);
        Assert.Equal(1, SaveSystem.saveSystem.gameData.money);
        Assert.Equal("1", Get<Text>("Money").text);
        Assert.NotNull(host.Find("Explosion(Clone)"));
        Assert.Equal("0", Get<Text>("Score").text);
    }

    [Fact]
    public void AHitEndsTheRunAndTheEndMenuShowsTheBestOnATieOrANewBest()
    {
        Saved = new GameData { highScore = 1, firstPlaythrough = false };
        StartRun();
        // The hitting meteor also passes once and scores 1. That ties the saved best of 1, so the
        // end menu shows the best and no new-best text.
        Launch("meteor", 0, 4, 0, 0);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("HideUI", Get<Animator>("UI").state);
        Assert.NotNull(host.Find("Explosion(Clone)"));
        host.Wait(1);
        Assert.True(host.Find("EndMenu").activeInHierarchy);
        Assert.Equal("1", Get<Text>("EndHighScore").text);
        Assert.False(Get<Text>("NewBest").enabled);
        // After one finished run the saved counter is 1, too few for the interstitial.
        Assert.Equal(1, Saved.gamesSinceAd);
        Assert.DoesNotContain("ad video", Output);

        StartRun("Retry");
        // In the retry the chain gives 1, 2 and then 3 for the hitting meteor's pass, so the new
        // best is 6.
        Launch("meteor", -4, -2, 4, -2);
        Launch("meteor", -4, 2, 4, 2);
        Launch("meteor", 0, 4, 0, 0);
        host.Wait(1);
        Assert.True(Get<Text>("NewBest").enabled);
        Assert.False(Get<Text>("EndHighScore").enabled);
        Assert.Equal(6, Saved.highScore);
    }

    [Fact]
    public void RetryAndMenuPlayTheOutroAndLoadOnceWithTimeRunning()
    {
        StartRun();
        Launch("meteor", 0, 4, 0, 0);
        host.Wait(1);
        // Menu is clicked first, so Retry does not load a second time; after the outro the Menu
        // scene is loaded and time runs again.
        host.Run("click Menu");
        host.Run("click Retry");
        Assert.Equal("Outro", Get<Animator>("EndTransition").state);
        host.Wait(1.1f);
        Assert.Equal("Menu", host.engine.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 4)]
    public void InterstitialShowsOnceEnoughRunsPassedElseTheCounterWaitsForAReadyAd(bool ready, int counter)
    {
        // From a saved counter of 3 the run makes 4. With a ready ad the video shows and the
        // counter goes back to 0; without one it stays at 4 for a later run.
        if (!ready) NoAds();
        Saved = new GameData { gamesSinceAd = 3 };
        StartRun();
        Launch("meteor", 0, 4, 0, 0);
        host.Wait(1);
        Assert.Equal(ready, Output.Contains("ad video"));
        Assert.Equal(counter, Saved.gamesSinceAd);
    }

    [Fact]
    public void PauseStopsSpawnerControlAndTimeAndResumeStartsThem()
    {
        StartRun();
        Get<Spawner>("Spawner").enabled = true;
        host.Run("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Get<Spawner>("Spawner").enabled || Get<EarthMovementControler>("Earth").enabled);
        Assert.True(host.Find("PausePanel").activeInHierarchy);
        host.Run("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<Spawner>("Spawner").enabled && Get<EarthMovementControler>("Earth").enabled);
        Assert.False(host.Find("PausePanel").activeInHierarchy);
    }

    [Fact]
    public void ChosenSkinsAreUsedInTheRun()
    {
        // The saved choices 2 and 1 are unlocked in these lists, so their sprites are used.
        Saved = new GameData { unlockedEarthSkins = new List<bool> { true, false, true }, unlockedMeteorSkins = new List<bool> { true, true } };
        PlayerPrefs.SetInt("EarthIndex", 2);
        PlayerPrefs.SetInt("MeteorIndex", 1);
        StartRun();
        Assert.Equal("Earth2", Get<SpriteRenderer>("Earth").sprite.name);
        Assert.Equal("Meteor1", Get<Spawner>("Spawner").meteorSprite.name);
    }

    [Fact]
    public void ALockedSavedChoiceGivesSkinZero()
    {
        // Index 1 is locked here, so the Earth falls back to skin 0.
        Saved = new GameData { unlockedEarthSkins = new List<bool> { true, false } };
        PlayerPrefs.SetInt("EarthIndex", 1);
        StartRun();
        Assert.Equal("Earth0", Get<SpriteRenderer>("Earth").sprite.name);
    }

    [Fact]
    public void TutorialShowsOnTheFirstRunOnlyAndClosingItClearsTheFlag()
    {
        StartRun();
        Assert.NotNull(host.Find("Tutorial"));
        host.Run("click CloseTutorial");
        Assert.Null(host.Find("Tutorial"));
        Assert.False(SaveSystem.saveSystem.gameData.firstPlaythrough);
        // The cleared flag is saved before the Game scene reloads, and the reloaded run shows no
        // tutorial.
        SaveSystem.saveSystem.Save();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
        host.Wait(0.1f);
        Assert.Null(host.Find("Tutorial"));
    }

    [Fact]
    public void EarthIdleAnimationPlaysAtRandomIntervals()
    {
        StartRun();
        Animator animator = Get<Animator>("Earth");
        Assert.Equal("DiploIdle", animator.state);
        // Clearing the state shows whether the animation plays again: it does not within 1.5
        // seconds, but it does within the next 8.
        animator.state = null;
        host.Wait(1.5f);
        Assert.Null(animator.state);
        host.Wait(8);
        Assert.Equal("DiploIdle", animator.state);
    }
}
