/*
 * Saves the score as the high score once it beats the value read at start, and after that on every
 * later gain without comparing again.
 */
using UnityEngine;

public class PlayerPrefsCommunicator : MonoBehaviour{
    private int highScore;
    private bool passedHighScore;

    void Start(){
        highScore = PlayerPrefs.GetInt("HighScore");
    }

    public void PointsGained(int scoreAfterGain){
        if(passedHighScore) PlayerPrefs.SetInt("HighScore", scoreAfterGain);
        else{
            if(scoreAfterGain > highScore){
                passedHighScore = true;
                PlayerPrefs.SetInt("HighScore", scoreAfterGain);
            }
        }
    }
}
