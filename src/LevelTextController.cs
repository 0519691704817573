/*
 * Fills the level's UI labels with strings from TextManager's static fields, once on Awake and
 * again whenever SetTexts is called.
 */
using UnityEngine;
using TMPro;

public class LevelTextController : MonoBehaviour
{
    public TextMeshProUGUI turboWindow1Text, turboWindow2Text, turboWindow3Text;

    [Space(5)]
    public TextMeshProUGUI distanceText;
    public TextMeshProUGUI zombieHitsText;
    public TextMeshProUGUI averageSpeedText;
    public TextMeshProUGUI totalCoinsText;
    public TextMeshProUGUI resultGarageText;
    public TextMeshProUGUI adText;

    [Space(5)]
    public TextMeshProUGUI pauseText;
    public TextMeshProUGUI resumeText;
    public TextMeshProUGUI restartText;
    public TextMeshProUGUI garageText;

    void Awake()
    {
        SetTexts();
    }

    /// <summary>
    /// Can be called again to refresh every label from TextManager's current values. Every listed
    /// label must be assigned, since each one is written without a null check.
    /// </summary>
    public void SetTexts()
    {
        turboWindow1Text.text = TextManager.turboWindow1Text;
        turboWindow2Text.text = TextManager.turboWindow2Text;
        turboWindow3Text.text = TextManager.turboWindow3Text;
     
        distanceText.text = TextManager.distanceText;
        zombieHitsText.text = TextManager.zombiesHitsText;
        averageSpeedText.text = TextManager.averageSpeedText;
        totalCoinsText.text = TextManager.totalCoinsText;
        adText.text = TextManager.adText;
        // resultGarageText and garageText both take the same TextManager.garageText string.
        resultGarageText.text = TextManager.garageText;

        pauseText.text = TextManager.pauseText;
        resumeText.text = TextManager.resumeText;
        restartText.text = TextManager.restartText;
        garageText.text = TextManager.garageText;
    }
}
