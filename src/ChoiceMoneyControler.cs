/*
 * Runs the unlock shop on the selection screen. Start reads the high score, money and unlocked
 * counts from the save data, works out both prices and passes them to ChoiceVisuals, which turns
 * each unlock button on only when it can be afforded and locked skins remain. An unlock raises the
 * count, updates the price and visuals, marks a random locked skin as true, shows the buy
 * animation with that skin's sprite, refreshes the scroll and saves. A finished rewarded ad adds
 * money and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
public class ChoiceMoneyControler : MonoBehaviour
{
    [Header("Values:")]

    [SerializeField]
    private int baseScoreCost;

    [SerializeField]
    private int scoreCostMod;
    [SerializeField]
    private int baseMoneyCost;

    [SerializeField]
    private int moneyCostMod;

    [SerializeField]
    private int moneyForAd = 5;

    [Header("References:")]

    [SerializeField]
    private ChoiceVisuals visuals;

    [SerializeField]
    private SnapScroll meteorScroll;

    [SerializeField]
    private SnapScroll earthScroll;

    [SerializeField]
    private SkinList meteorSkins;

    [SerializeField]
    private SkinList earthSkins;

    [SerializeField]
    private GameObject buyAnimation;

    [SerializeField]
    private SpriteRenderer buyAnimationSprite;

    private int highScore;

    private int money;

    private int unlockedMeteorCount;

    private int unlockedEarthCount;

    private int scoreCost;

    private int moneyCost;

    private void Start()
    {
        highScore = SaveSystem.saveSystem.gameData.highScore;
        unlockedMeteorCount = SaveSystem.saveSystem.gameData.UnlockedMeteorCount();

        money = SaveSystem.saveSystem.gameData.money;
        unlockedEarthCount = SaveSystem.saveSystem.gameData.UnlockedEarthCount();

        scoreCost = ComputeScoreCost();
        moneyCost = ComputeMoneyCost();

        bool unlockMeteor = (highScore >= scoreCost && unlockedMeteorCount < meteorSkins.skins.Count);
        bool unlockEarth = (money >= moneyCost && unlockedEarthCount < earthSkins.skins.Count);

        visuals.UpdateTexts(money, moneyCost, highScore, scoreCost, unlockMeteor, unlockEarth);
    }

    private int ComputeMoneyCost()
    {
        // The price rises by moneyCostMod for each unlocked skin beyond the first; with base 10,
        // mod 5 and 3 unlocked, the cost is 10 + 2 × 5 = 20.
        return baseMoneyCost + (unlockedEarthCount-1) * moneyCostMod;
    }

    private int ComputeScoreCost()
    {
        // Same formula, so while only the starting skin is unlocked the cost is just
        // baseScoreCost.
        return baseScoreCost + (unlockedMeteorCount-1) * scoreCostMod;
    }

    private void UpdateVisuals()
    {
        bool canUnlockMeteor = (highScore >= scoreCost && unlockedMeteorCount < meteorSkins.skins.Count);
        bool canUnlockEarth = (money >= moneyCost && unlockedEarthCount < earthSkins.skins.Count);

        visuals.UpdateTexts(money, moneyCost, highScore, scoreCost, canUnlockMeteor, canUnlockEarth);
    }

    public void UnlockEarth()
    {
        unlockedEarthCount++;   
        // The old price is charged because the cost is only recomputed on the next line.
        money -= moneyCost;

        SaveSystem.saveSystem.gameData.money = money;

        moneyCost = ComputeMoneyCost();
        UpdateVisuals();

        int newlyUnlocked = GetRandomLockedSkinIndex(earth: true);
        SaveSystem.saveSystem.gameData.unlockedEarthSkins[newlyUnlocked] = true;

        buyAnimationSprite.sprite = earthSkins.skins[newlyUnlocked].unlockedSprite;
        buyAnimation.SetActive(true);

        earthScroll.UpdateImages();
        SaveSystem.saveSystem.Save();
    }

    public void UnlockMeteor()
    {
        // The high score acts only as a threshold here and is never reduced.
        unlockedMeteorCount++;
        scoreCost = ComputeScoreCost();
        UpdateVisuals();

        int newlyUnlocked = GetRandomLockedSkinIndex(earth: false);
        SaveSystem.saveSystem.gameData.unlockedMeteorSkins[newlyUnlocked] = true;

        buyAnimationSprite.sprite = meteorSkins.skins[newlyUnlocked].unlockedSprite;
        buyAnimation.SetActive(true);

        meteorScroll.UpdateImages();
        SaveSystem.saveSystem.Save();
    }

    /// <summary>
    /// Chooses evenly among the indexes still false. Callers depend on at least one locked entry
    /// existing, which follows from the button check together with the list padding done in
    /// ChoiceControler.
    /// </summary>
    private int GetRandomLockedSkinIndex(bool earth)
    {
        List<bool> skinList = earth ? (SaveSystem.saveSystem.gameData.unlockedEarthSkins) : (SaveSystem.saveSystem.gameData.unlockedMeteorSkins);

        List<int> lockedSkinsIndexes = new List<int>();
        for (int i = 0; i < skinList.Count; i++)
        {
            if (!skinList[i])
                lockedSkinsIndexes.Add(i);
        }
        // The integer overload of Random.Range excludes its upper bound, so every result is a
        // valid position.
        return lockedSkinsIndexes[Random.Range(0, lockedSkinsIndexes.Count)];
    }

    public void GetStardust()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Only a fully watched ad adds money; a skipped or failed ad only logs.
                money += moneyForAd;
                SaveSystem.saveSystem.gameData.money = money;
                SaveSystem.saveSystem.Save();
                UpdateVisuals();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
