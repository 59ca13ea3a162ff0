/*
 * Runs the skin selection screen. On wake it points both snap scrolls at the saved choices, loads
 * the save data and pads both unlocked-skin lists with false so they cover every skin in the
 * lists. On exit it stores each scrolled-to index only if that skin is unlocked, plays the outro
 * and loads the next scene after a real-time delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChoiceControler : MonoBehaviour
{
    [Header("Gameplay:")]

    [SerializeField]
    private float exitWaitTime;

    [Header("References:")]

    [SerializeField]
    private SnapScroll meteorScroll;

    [SerializeField]
    private SnapScroll earthScroll;

    [SerializeField]
    private Animator ioAnimator;

    [SerializeField]
    private SkinList earthSkinList;

    [SerializeField]
    private SkinList meteorSkinList;

    private int lastMeteorIndex;

    private int lastEarthIndex;

    void Awake()
    {
        // Defaults to 0, the skin that GameData unlocks from the start.
        lastMeteorIndex = PlayerPrefs.GetInt("MeteorIndex", 0);
        meteorScroll.startingElementIndex = lastMeteorIndex;

        lastEarthIndex = PlayerPrefs.GetInt("EarthIndex", 0);
        earthScroll.startingElementIndex = lastEarthIndex;

        // Loading happens before padding, so the padding applies to the loaded data and not to
        // whatever was held before.
        SaveSystem.saveSystem.Load();


        // With 2 saved flags and 5 skins, indexes 2 to 4 are added as false; this lets Exit and
        // the shop index any skin without going out of range.
        int savedSkinCount = SaveSystem.saveSystem.gameData.unlockedMeteorSkins.Count;
        if (savedSkinCount < meteorSkinList.skins.Count)
            for (int i = SaveSystem.saveSystem.gameData.unlockedMeteorSkins.Count; i < meteorSkinList.skins.Count; i++)
                SaveSystem.saveSystem.gameData.unlockedMeteorSkins.Add(false);

        savedSkinCount = SaveSystem.saveSystem.gameData.unlockedEarthSkins.Count;
        if (savedSkinCount < earthSkinList.skins.Count)
            for (int i = SaveSystem.saveSystem.gameData.unlockedEarthSkins.Count; i < earthSkinList.skins.Count; i++)
                SaveSystem.saveSystem.gameData.unlockedEarthSkins.Add(false);
    }

    public void Exit(string sceneToLoad)
    {
        int meteorIndex = meteorScroll.closestElementIndex;
        // A locked skin leaves the previous saved index in place.
        if (SaveSystem.saveSystem.gameData.unlockedMeteorSkins[meteorIndex])
            PlayerPrefs.SetInt("MeteorIndex", meteorScroll.closestElementIndex);

        int earthIndex = earthScroll.closestElementIndex;
        if (SaveSystem.saveSystem.gameData.unlockedEarthSkins[earthIndex])
            PlayerPrefs.SetInt("EarthIndex", earthScroll.closestElementIndex);

        ioAnimator.Play("Outro");

        StartCoroutine(LoadSceneAfter(sceneToLoad, exitWaitTime));
    }

    IEnumerator LoadSceneAfter(string sceneName, float waitTime)
    {
        // Real-time waiting still counts down when the time scale is 0.
        yield return new WaitForSecondsRealtime(waitTime);
        SceneManager.LoadScene(sceneName);
    }
}
