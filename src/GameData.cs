/*
 * Holds the saved progress: high score, money, a first-play flag, games since the last ad and one
 * unlocked flag per meteor and Earth skin.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    public int highScore;

    public int money;

    public bool firstPlaythrough;

    public int gamesSinceAd;

    public List<bool> unlockedMeteorSkins = new List<bool>();

    public List<bool> unlockedEarthSkins = new List<bool>();

    /// <summary>
    /// A fresh save unlocks only the skin at index 0 in each list.
    /// </summary>
    public GameData()
    {
        highScore = 0;
        money = 0;

        unlockedMeteorSkins = new List<bool>();
        unlockedMeteorSkins.Add(true);

        unlockedEarthSkins = new List<bool>();
        unlockedEarthSkins.Add(true);

        firstPlaythrough = true;
        gamesSinceAd = 0;
    }

    /// <summary>
    /// Counts the true flags, so padded false entries do not raise the price.
    /// </summary>
    public int UnlockedEarthCount()
    {
        int count = 0;
        for (int i = 0; i< unlockedEarthSkins.Count; i++)
        {
            if (unlockedEarthSkins[i])
                count++;
        }
        return count;
    }

    public int UnlockedMeteorCount()
    {
        int count = 0;
        for (int i = 0; i < unlockedMeteorSkins.Count; i++)
        {
            if (unlockedMeteorSkins[i])
                count++;
        }
        return count;
    }
}
