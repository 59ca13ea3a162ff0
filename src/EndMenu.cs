using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndMenu : MonoBehaviour
{
    [Header("Gameplay:")]

    [SerializeField]
    private float exitWaitTime;

    [Header("References:")]

    [SerializeField]
    private Text scoreTxt;

    [SerializeField]
    private Text highScoreText;

    [SerializeField]
    private Text highScoreLbl;

    [SerializeField]
    private Text highScore1;

    [SerializeField]
    private Animator ioAnimator;

    private bool exiting = false;

    /// <summary>
    /// Shows the new-best label when the score beats the high score the run started with; the
    /// stored one was already raised during the run. Otherwise it shows the stored best.
    /// </summary>
    public void Initialize(int score, int startHighScore)
    {
        int highScore = SaveSystem.saveSystem.gameData.highScore;
        scoreTxt.text = score.ToString();

        if (startHighScore < score)
        {
            highScore1.enabled = true;
            highScoreText.enabled = false;
        }
        else
        {
            highScore1.enabled = false;
            highScoreText.enabled = true;
            highScoreLbl.enabled = true;
            highScoreText.text = highScore.ToString();
        }
    }

    public void LoadScene(string sceneName)
    {
        // Repeat taps during the outro would start more loads.
        if (exiting) return;

        StartCoroutine(LoadAfter(sceneName));
        ioAnimator.Play("Outro");
        exiting = true;
    }

    IEnumerator LoadAfter(string sceneName)
    {
        // Realtime, because the game left timeScale at 0 when it ended.
        yield return new WaitForSecondsRealtime(exitWaitTime);
        // Restored before loading, otherwise the next scene would start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(sceneName);
    }
}
