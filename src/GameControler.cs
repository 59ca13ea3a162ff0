/*
 * Controls a run. Awake loads the save, and Start keeps the game frozen for waitTime in real
 * seconds before it lets play begin. Lose freezes play and hides the UI, then counts the game
 * toward an ad, saves and opens the end menu with the scores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class GameControler : MonoBehaviour
{
    [Header("Gamplay:")]

    [SerializeField]
    private float waitTime;

    [Header("References:")]

    [SerializeField]
    private Spawner spawner;

    [SerializeField]
    private EarthMovementControler earthMovementControler;

    [SerializeField]
    private EarthControler earthControler;

    [SerializeField]
    private GameObject endMenu;

    [SerializeField]
    private ScoreControler scoreControler;

    [SerializeField]
    private UI ui;

    private int gamesToAd;

    [SerializeField]
    private int gamesPerAd = 4;

    public void Lose()
    {
        StartCoroutine(FinishGame(waitTime));
    }

    void Awake()
    {
        SaveSystem.saveSystem.Load();
        // The first ad threshold comes from gamesPerAd, and later thresholds are chosen at random.
        gamesToAd = gamesPerAd;
    }

    void Start()
    {
        StartCoroutine(StartGame(waitTime));
    }

    public void PauseGame()
    {
        spawner.enabled = false;
        earthMovementControler.enabled = false;
        // A time scale of 0 stops physics and scaled time, so the coroutines wait in real time.
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        spawner.enabled = true;
        earthMovementControler.enabled = true;
    }

    IEnumerator StartGame(float waitTime)
    {
        PauseGame();
        yield return new WaitForSecondsRealtime(waitTime);
        ResumeGame();
    }

    IEnumerator FinishGame(float waitTime)
    {
        PauseGame();
        ui.HideUI();
        // The end menu appears sooner than the start delay, at about 77% of waitTime.
        yield return new WaitForSecondsRealtime(waitTime/1.3f);

        SaveSystem.saveSystem.gameData.gamesSinceAd++;
		// If no ad is ready, the count keeps growing and the ad is shown at the next ready finish.
		if (SaveSystem.saveSystem.gameData.gamesSinceAd >= gamesToAd && Advertisement.IsReady("video"))
		{
            SaveSystem.saveSystem.gameData.gamesSinceAd = 0;
            // The integer Random.Range gives 4 or 5.
            gamesToAd = Random.Range(4, 6);
			Advertisement.Show("video");
		}

        SaveSystem.saveSystem.Save();

        endMenu.SetActive(true);
        endMenu.GetComponent<EndMenu>().Initialize(scoreControler.GetScore(), scoreControler.GetHighScore());
    }

}
