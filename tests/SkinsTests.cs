/*
 * Drives the Skins scene: the scrolling Earth and Meteor lists, snapping to the nearest skin, and
 * saving the chosen skin on leaving. It also covers unlocking skins with stardust or the best
 * score, and the rewarded ad. OpenSkins writes the save before the host first starts, then clicks
 * Skins. Sprites and Content read each list's element sprites and content offset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkinsTests : Play
{
    void OpenSkins(GameData saved)
    {
        Saved = saved;
        host.Run("click Skins");
        // 1.2 seconds covers the menu's outro, which loads the next scene after about a second.
        host.Wait(1.2f);
    }

    static GameData Data(int money, int highScore, List<bool> earth, List<bool> meteor) => new GameData { money = money, highScore = highScore, unlockedEarthSkins = earth, unlockedMeteorSkins = meteor };

    /// <summary>
    /// Sprite names come in the order of the engine's object list; a locked skin's sprite name ends
    /// in Locked.
    /// </summary>
    string[] Sprites(string kind) => host.engine.Objects.Where(o => o.name == kind + "Element(Clone)").Select(o => o.GetComponent<Image>().sprite.name).ToArray();

    float Content(string kind) => ((RectTransform)host.Find(kind + "Content").transform).anchoredPosition.x;

    [Fact]
    public void ListsShowEverySkinCentredOnTheSavedChoice()
    {
        PlayerPrefs.SetInt("EarthIndex", 2);
        OpenSkins(Data(0, 0, new List<bool> { true, false, true }, new List<bool> { true }));
        Assert.Equal(new[] { "Earth0", "Earth1Locked", "Earth2", "Earth3Locked" }, Sprites("Earth"));
        Assert.Equal(new[] { "Meteor0", "Meteor1Locked", "Meteor2Locked", "Meteor3Locked" }, Sprites("Meteor"));
        // Elements sit 120 apart and skin 0 centres at 180, so index 2 gives 180 - 2 times 120 =
        // -60. The meteor list has no saved choice and stays at 180.
        Assert.Equal(-60, Content("Earth"));
        Assert.Equal(180, Content("Meteor"));
        // Short saved lists are padded to the four skins, here from 3 entries to 4.
        Assert.Equal(4, SaveSystem.saveSystem.gameData.unlockedEarthSkins.Count);
    }

    [Fact]
    public void DraggingScrollsAndSnapsToTheNearestSkinWhichGrows()
    {
        OpenSkins(new GameData());
        host.Run("drag EarthScroll -100");
        // A -100 drag moves the content from 180 to 80. It then snaps to 60, skin 1, which grows
        // to scale 1.3 while skin 0 stays at 1.
        Assert.Equal(80, Content("Earth"), 0);
        host.Wait(2);
        Assert.Equal(60, Content("Earth"), 0);
        Assert.Equal(1, host.Find("EarthScroll").GetComponent<SnapScroll>().closestElementIndex);
        GameObject[] elements = host.engine.Objects.Where(o => o.name == "EarthElement(Clone)").ToArray();
        Assert.Equal(1.3f, elements[1].transform.localScale.x, 2);
        Assert.Equal(1, elements[0].transform.localScale.x);
        Assert.Equal(2, Output.Split("sound EarthChoose").Length - 1);
    }

    [Fact]
    public void ClosestSkinIsClampedPastEitherEnd()
    {
        OpenSkins(new GameData());
        host.Run("drag EarthScroll -2000");
        host.Wait(3);
        // Dragging far past either end snaps to the last skin at -180 or the first at 180.
        Assert.Equal(-180, Content("Earth"), 0);
        host.Run("drag EarthScroll 2000");
        host.Wait(3);
        Assert.Equal(180, Content("Earth"), 0);
    }

    [Fact]
    public void BackSavesAnUnlockedChoicePlaysTheOutroAndLoadsTheMenu()
    {
        OpenSkins(Data(0, 0, new List<bool> { true, true }, new List<bool> { true }));
        // A -120 drag centres skin 1, which is unlocked, so Back saves 1.
        host.Run("drag EarthScroll -120");
        host.Wait(1);
        host.Run("click Back");
        Assert.Equal("Outro", Get<Animator>("Transition").state);
        host.Wait(1.1f);
        Assert.Equal("Menu", host.engine.scene);
        Assert.Equal(1, PlayerPrefs.GetInt("EarthIndex"));
    }

    [Fact]
    public void LeavingWithALockedSkinCentredKeepsTheSavedChoice()
    {
        PlayerPrefs.SetInt("MeteorIndex", 1);
        OpenSkins(Data(0, 0, new List<bool> { true }, new List<bool> { true, true }));
        // The meteor list opens on saved skin 1, and -120 centres skin 2. That skin is locked
        // after padding, so the saved 1 stays.
        host.Run("drag MeteorScroll -120");
        host.Wait(1);
        host.Run("click Back");
        Assert.Equal(1, PlayerPrefs.GetInt("MeteorIndex"));
    }

    [Fact]
    public void UnlockEarthPaysShowsTheBuyAnimationAndRaisesThePrice()
    {
        OpenSkins(Data(45, 0, new List<bool> { true }, new List<bool> { true }));
        // With 45 stardust and a price of 20, unlocking leaves 25 and the price rises to 30. The
        // new skin is found as the first true after index 0.
        Assert.Equal("20", Get<Text>("MoneyCost").text);
        host.Run("click UnlockEarth");
        Assert.Equal("25", Get<Text>("Money").text);
        Assert.Equal("30", Get<Text>("MoneyCost").text);
        GameData saved = Saved;
        Assert.Equal(25, saved.money);
        int unlocked = saved.unlockedEarthSkins.IndexOf(true, 1);
        Assert.Equal("Earth" + unlocked, Get<SpriteRenderer>("BuyAnimation").sprite.name);
        Assert.Equal("Earth" + unlocked, Sprites("Earth")[unlocked]);
        host.Wait(2);
        Assert.Contains("sound Move pitch 1\nsound Brake pitch 1", Output.Replace("\r", ""));
        Assert.False(host.Find("BuyAnimation").activeInHierarchy);
    }

    [Fact]
    public void UnlocksPickOnlyLockedSkins()
    {
        // Of the four padded entries, indexes 1 and 3 are locked, so two unlocks leave none
        // locked.
        OpenSkins(Data(1000, 0, new List<bool> { true, false, true }, new List<bool> { true }));
        host.Run("click UnlockEarth");
        host.Run("click UnlockEarth");
        Assert.Equal(new[] { true, true, true, true }, Saved.unlockedEarthSkins);
    }

    [Fact]
    public void UnlockMeteorComparesTheBestScoreWithoutSpendingIt()
    {
        // A best of 15 unlocks a meteor skin yet stays at 15, and the next score price is 20.
        OpenSkins(Data(0, 15, new List<bool> { true }, new List<bool> { true }));
        host.Run("click UnlockMeteor");
        Assert.Equal(2, Saved.UnlockedMeteorCount());
        Assert.Equal(15, Saved.highScore);
        Assert.Equal("15", Get<Text>("HighScore").text);
        Assert.Equal("20", Get<Text>("ScoreCost").text);
    }

    [Fact]
    public void AFinishedAdGivesStardustSavedAtOnce()
    {
        // A finished ad adds 5, taking the stardust from 3 to 8, and saves it at once.
        OpenSkins(Data(3, 0, new List<bool> { true }, new List<bool> { true }));
        host.Run("click Stardust");
        Assert.Equal(8, Saved.money);
        Assert.Equal("8", Get<Text>("Money").text);
    }

    [Fact]
    public void AFailedAdGivesNothing()
    {
        NoAds();
        OpenSkins(Data(3, 0, new List<bool> { true }, new List<bool> { true }));
        host.Run("click Stardust");
        Assert.Equal("3", Get<Text>("Money").text);
        Assert.Contains("The ad failed to be shown.", Output);
    }

    [Fact]
    public void UnlockButtonsWorkOnlyWhenPaidForAndASkinIsLocked()
    {
        // Every Earth skin is unlocked and a best of 5 is short of the meteor price, so both
        // buttons are off and clicking one changes nothing.
        OpenSkins(Data(100, 5, new List<bool> { true, true, true, true }, new List<bool> { true }));
        Assert.False(Get<Button>("UnlockEarth").interactable);
        Assert.False(Get<Button>("UnlockMeteor").interactable);
        host.Run("click UnlockMeteor");
        Assert.Contains("UnlockMeteor can't be pressed", Output);
        Assert.Equal(1, SaveSystem.saveSystem.gameData.UnlockedMeteorCount());
    }
}
