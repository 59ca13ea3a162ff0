/*
 * Shows score, combo and money totals on text fields and plays the matching animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    [SerializeField] private Text scoreText;
    [SerializeField] private Text comboText;
    [SerializeField] private Text moneyText;

    [SerializeField] private Animator scoreTextAnimator;

    [SerializeField]
    private GameObject pausePanel;

    public void AddPoints(int pointsAdded, int totalScore)
    {
        scoreTextAnimator.Play("PointGained");

        scoreText.text = totalScore.ToString();

        // Only combos above one show a +n label, so a single point plays just PointGained.
        if (pointsAdded > 1)
        {
            comboText.text = "+" + pointsAdded.ToString();
            scoreTextAnimator.Play("Combo");
        }
    }

    public void AddMoney(int moneyAdded, int totalMoney)
    {
        moneyText.text = totalMoney.ToString();
        scoreTextAnimator.Play("MoneyAdded");
    }

    public void HideUI()
    {
        scoreTextAnimator.Play("HideUI");
    }
}
