/*
 * Runs the main menu: initializes ads once per app run, loads the save data and shows its high
 * score and stardust, then plays an outro animation and switches scenes after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;


public class MainMenuControler : MonoBehaviour{
    /// <summary>
    /// Being static, this flag keeps its value across scene loads, so returning to the menu does
    /// not initialize ads again.
    /// </summary>
    private static bool isLaunched = false;
    
    [SerializeField] private float exitWait;
    [SerializeField] private Animator ioAnimator;
    [SerializeField] private Text highScoreTxt;
    [SerializeField] private Text stardustTxt;

    private void Awake() {
        if(!isLaunched){
            Advertisement.Initialize("YOUR_GAME_ID");
            isLaunched = true;
        }

        SaveSystem.saveSystem.Load();
        highScoreTxt.text = SaveSystem.saveSystem.gameData.highScore.ToString();
        stardustTxt.text = SaveSystem.saveSystem.gameData.money.ToString();
    }

    public void LoadScene(string sceneName){
        ioAnimator.Play("Outro");

        StartCoroutine(LoadSceneAfter(sceneName, exitWait));
    }

     private IEnumerator LoadSceneAfter(string sceneName, float waitTime){
        // A realtime wait still passes while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(waitTime);

        SceneManager.LoadScene(sceneName);
    }
}
