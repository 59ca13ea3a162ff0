/*
 * Shows money, high score and both unlock prices as text, and turns the two unlock buttons on or
 * off.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChoiceVisuals : MonoBehaviour
{
    [Header("References:")]
    [SerializeField]
    private Text moneyTxt;

    [SerializeField]
    private Text moneyCostTxt;

    [SerializeField]
    private Text highScoreTxt;

    [SerializeField]
    private Text scoreCostTxt;

    [SerializeField]
    private Button unlockMeteorBtn;

    [SerializeField]
    private Button unlockEarthBtn;

    public void UpdateTexts(int money, int moneyCost, int highScore, int scoreCost, bool unlockMeteor, bool unlockEarth)
    {
        moneyTxt.text = money.ToString();
        moneyCostTxt.text = moneyCost.ToString();

        highScoreTxt.text = highScore.ToString();
        scoreCostTxt.text = scoreCost.ToString();

        // The caller decides these flags, so the buttons guard against unaffordable unlocks.
        unlockMeteorBtn.interactable = unlockMeteor;
        unlockEarthBtn.interactable = unlockEarth;
    }
}
