/*
 * Tracks a run's score and money. Each collider tagged Enemy that enters this trigger adds a combo
 * worth one point more than the last, and a screen touch resets the combo. Money and the saved
 * high score are written straight into the shared save data, while UI shows the totals.
 */
using UnityEngine;

public class ScoreControler : MonoBehaviour
{
    [SerializeField]
    private UI ui;
    [SerializeField]
    private AudioSource scoreAudio;

    private int score;
    private int comboCount;

    private int highScore;

    private void Start()
    {
        // The best the run starts with, before AddPoints raises the stored one.
        highScore = SaveSystem.saveSystem.gameData.highScore;
    }

    public int GetScore()
    {
        return score;
    }

    public int GetHighScore()
    {
        return highScore;
    }

    public void ScreenTouched()
    {
        comboCount = 0;
    }

    public void MoneyGained(int moneyAdded)
    {
        SaveSystem.saveSystem.gameData.money += moneyAdded;

        ui.AddMoney(moneyAdded, SaveSystem.saveSystem.gameData.money);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Enemy")
        {
            EnemyPassed();
        }
        if (collider.GetComponent<Meteor>() != null)
        {
            collider.GetComponent<Meteor>().passed = true;
        }
    }

    private void EnemyPassed()
    {
        // Three passes without a touch give 1, 2 and 3 points (6 in total) and raise the pitch to
        // 1.05, 1.10 and 1.15.
        comboCount += 1;

        scoreAudio.pitch = 1f + comboCount * 0.05f;
        scoreAudio.Play();

        AddPoints(comboCount);
    }

    private void AddPoints(int pointsToAdd)
    {
        score += pointsToAdd;
        ui.AddPoints(pointsToAdd, score);

        if (score > SaveSystem.saveSystem.gameData.highScore)
        {
            SaveSystem.saveSystem.gameData.highScore = score;
        }
    }
}
