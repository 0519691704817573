/*
 * Fills the menu, popup, shop and cutscene labels with strings from TextManager when the object
 * wakes, and SetTexts can be called again to rewrite them all. Each label is an Inspector
 * reference that is dereferenced directly, so an unassigned one throws before the remaining labels
 * are set. The shop controller sets its own claim button text as the last step.
 */
using TMPro;
using UnityEngine;

public class MenuTextController : MonoBehaviour
{
    #region Texts
    public TextMeshProUGUI playText;
    public TextMeshProUGUI mapText;
    public TextMeshProUGUI stageText;

    [Space(5)]
    public TextMeshProUGUI quitHeaderText;
    public TextMeshProUGUI quitQuestionText;
    public TextMeshProUGUI quitYesButtonText;
    public TextMeshProUGUI quitNoButtonText;

    [Space(5)]
    public TextMeshProUGUI settingsHeaderText;

    [Space(5)]
    public TextMeshProUGUI mapGarageText;

    [Space(5)]
    public TextMeshProUGUI rateUsHeaderText;
    public TextMeshProUGUI rateUsLikeItText;
    public TextMeshProUGUI rateUsGiveUs5Text;
    public TextMeshProUGUI rateUsButtonText;

    [Space(5)]
    public TextMeshProUGUI introText;
    public TextMeshProUGUI introSkipButtonText;

    public TextMeshProUGUI outroText;
    public TextMeshProUGUI outroSkipButtonText;

    [Space(5)]
    public TextMeshProUGUI endGameText;

    [Space(5)]
    public TextMeshProUGUI adText;

    [Space(5)]
    public TextMeshProUGUI shopWindow1HeaderText;
    public TextMeshProUGUI shopWindow2HeaderText;
    public TextMeshProUGUI shopWindow3HeaderText;
    public TextMeshProUGUI shopWindow4HeaderText;
    public TextMeshProUGUI shopWindow5HeaderText;
    public TextMeshProUGUI shopWindow5Text;
    public TextMeshProUGUI shopWindowHeaderText;
    public TextMeshProUGUI shopButtonText;
    public TextMeshProUGUI nextInText;
    #endregion

    public ShopController shopController;

    private void Awake()
    {
        SetTexts();
    }

    public void SetTexts()
    {
        playText.text = TextManager.playText;
        mapText.text = TextManager.mapText;
        // Appends the current level and section ids, so level 2 section 3 reads as the stage
        // string followed by " 2-3".
        stageText.text = TextManager.stageText + " " + GameData.GetActualLevelId() + "-" + GameData.GetActualSectionId();

        quitHeaderText.text = TextManager.quitText;
        quitQuestionText.text = TextManager.quitQuestionText;
        quitYesButtonText.text = TextManager.yesText;
        quitNoButtonText.text = TextManager.noText;

        settingsHeaderText.text = TextManager.settingsText;

        mapGarageText.text = TextManager.garageText;

        rateUsHeaderText.text = TextManager.rateUsText;
        rateUsLikeItText.text = TextManager.likeItText;
        rateUsGiveUs5Text.text = TextManager.giveUs5Text;
        // The rate-us header and its button share one string, as do the intro and outro skip
        // buttons.
        rateUsButtonText.text = TextManager.rateUsText;

        introText.text = TextManager.introText;
        introSkipButtonText.text = TextManager.skipText;

        outroText.text = TextManager.outroText;
        outroSkipButtonText.text = TextManager.skipText;

        endGameText.text = TextManager.endGameText;

        adText.text = TextManager.adText;

        // Shop windows 1–4 get the daily bonus and three coin pack headers; window 5 holds the
        // coin doubler and is the only one with a description label.
        shopWindow1HeaderText.text = TextManager.dailyBonusText;
        shopWindow2HeaderText.text = TextManager.walletOfCoinText;
        shopWindow3HeaderText.text = TextManager.bagOfCoinText;
        shopWindow4HeaderText.text = TextManager.loadOfCoinText;
        shopWindow5HeaderText.text = TextManager.coinDoublerText;
        shopWindow5Text.text = TextManager.coinDoublerDescriptionText;
        shopWindowHeaderText.text = TextManager.shopText;
        shopButtonText.text = TextManager.shopText;
        nextInText.text = TextManager.nextinText;

        // Claim button text comes from ShopController rather than from a label set here.
        shopController.SetClaimButtonText();
    }
}
