/*
 * Holds the game's localized UI strings in static fields, so other scripts read them without a
 * reference to an instance. InitLanguage picks a language, either the index saved under
 * "languageIdx" or the system language. It initialises LocalizationManager with that language's
 * name and calls LoadTexts, which fetches each string by id and upper-cases it. ChangeLanguage
 * reinitialises and reloads the same way, while SaveLanguageIdx only stores languageIdx. The
 * languages array, GetLanguageIndex and the saved index share one numbering.
 */
using System;
using UnityEngine;

public class TextManager : MonoBehaviour
{
    public static string playText;
    public static string mapText;
    public static string stageText;
    public static string maxText;
    public static string settingsText;
    public static string quitText;
    public static string quitQuestionText;
    public static string yesText;
    public static string noText;
    public static string garageText;
    /// <summary>
    /// Eight slots each, filled in LoadTexts from the ids "UPG_0" to "UPG_7" and their "_DESC"
    /// variants.
    /// </summary>
    public static string[] upgradeNameTexts = new string[8];
    public static string[] upgradeInfoTexts = new string[8];
    public static string rateUsText;
    public static string likeItText;
    public static string giveUs5Text;
    public static string introText;
    public static string outroText;
    public static string skipText;
    public static string endGameText;
    public static string endText;
    public static string nextinText;
    public static string dailyBonusNotificationText;
    public static string dontMissTheChanceText;
    public static string dailyBonusText;
    public static string walletOfCoinText;
    public static string bagOfCoinText;
    public static string loadOfCoinText;
    public static string coinDoublerText;
    public static string coinDoublerDescriptionText;
    public static string shopText;
    public static string collectText;
    public static string purchasedText;
    public static string turboWindow1Text;
    public static string turboWindow2Text;
    public static string turboWindow3Text;
    public static string stageCompletedText;
    public static string distanceText;
    public static string zombiesHitsText;
    public static string averageSpeedText;
    public static string totalCoinsText;
    public static string adText;
    public static string pauseText;
    public static string restartText;
    public static string resumeText;
    public static string outOfFuelText;
    public static string outOfTurboText;
    public static string tooSlowText;

    /// <summary>
    /// The order defines the index used by languageIdx, PlayerPrefs and GetLanguageIndex, from 0
    /// English to 5 Chinese. A stored index outside 0 to 5 makes the array lookups in InitLanguage
    /// and ChangeLanguage throw.
    /// </summary>
    private static string[] languages = {
        "English",
        "German",
        "Spanish",
        "French",
        "Italian",
        "Chinese",
    };
    public static int languageIdx = 0;

    /// <summary>
    /// TextMeshPro sprite tag for sprite 0, with a leading space so it can follow a number
    /// directly.
    /// </summary>
    public static string coinTMP = " <sprite=0>";

    public static void InitLanguage()
    {
        if (PlayerPrefs.HasKey("languageIdx"))
        {
            languageIdx = PlayerPrefs.GetInt("languageIdx");
            LocalizationManager.i.init(languages[languageIdx]);
        }
        else
        {
            // The system language's name is passed to init as it is, even when it is not one of
            // the six listed; GetLanguageIndex then maps any such name to 0.
            LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
            languageIdx = GetLanguageIndex(LocalizationManager.GetApplicationSystemLanguage().ToString());
        }
        LoadTexts();
    }

    /// <summary>
    /// Maps a language name to its position in languages; unknown names, such as "Japanese", fall
    /// back to 0, the English entry.
    /// </summary>
    private static int GetLanguageIndex(string language)
    {
        int index = 0;
        switch (language)
        {
            case "German":
                index = 1;
                break;
            case "Spanish":
                index = 2;
                break;
            case "French":
                index = 3;
                break;
            case "Italian":
                index = 4;
                break;
            case "Chinese":
                index = 5;
                break;
            default:
                index = 0;
                break;
        }
        return index;
    }
    /// <summary>
    /// Writes whatever languageIdx holds. ChangeLanguage does not update the index, so it must be
    /// set separately for the choice to survive a restart.
    /// </summary>
    public static void SaveLanguageIdx()
    {
        PlayerPrefs.SetInt("languageIdx", languageIdx);
    }


    static string GetText(string id)
    {
        // ToUpper uses the current culture, so every text loaded through GetText is shown in
        // capitals.
        return LocalizationManager.i.GetText(id).ToUpper();
    }

    public static void ChangeLanguage(int languageId)
    {
        LocalizationManager.i.init(languages[languageId]);
        LoadTexts();
    }

    static void LoadTexts()
    {
        playText = GetText(LString.PLAY);
        mapText = GetText(LString.MAP);
        stageText = GetText(LString.STAGE);
        // MAX, YES and NO are fixed English strings rather than looked up.
        maxText = "MAX";
        settingsText = GetText(LString.SETTINGS);
        quitText = GetText(LString.QUIT);
        quitQuestionText = GetText(LString.AREYOUSURE);
        yesText = "YES";
        noText = "NO";
        garageText = GetText(LString.GARAGE);
        // The bound comes from upgradeInfoTexts but also indexes upgradeNameTexts, which works
        // because both arrays have eight slots.
        for (int i = 0; i < upgradeInfoTexts.Length; i++)
        {
            upgradeNameTexts[i] = GetText("UPG_" + i);
            upgradeInfoTexts[i] = GetText("UPG_" + i + "_DESC");
        };
        rateUsText = GetText(LString.RATEUS);
        likeItText = GetText(LString.LIKEIT);
        giveUs5Text = GetText(LString.GIVEUS5);
        introText = GetText(LString.INTRO);
        outroText = GetText(LString.OUTRO);
        skipText = GetText(LString.SKIP);
        endGameText = GetText(LString.ENDGAME);
        endText = GetText(LString.END);
        nextinText = GetText(LString.NEXTIN);
        dailyBonusNotificationText = GetText(LString.DAILYBONUSNOTIFICATION);
        dontMissTheChanceText = GetText(LString.DONTMISSTHECHANCE);
        dailyBonusText = GetText(LString.DAILYBONUS);
        walletOfCoinText = GetText(LString.WALLETOFCOIN);
        bagOfCoinText = GetText(LString.BAGOFCOIN);
        loadOfCoinText = GetText(LString.LOADOFCOIN);
        coinDoublerText = GetText(LString.COINDOUBLER);
        coinDoublerDescriptionText = GetText(LString.COINDOUBLERDESCRIPTION);
        shopText = GetText(LString.SHOP);
        collectText = GetText(LString.COLLECT);
        purchasedText = GetText(LString.PURCHASED);
        turboWindow1Text = GetText(LString.TURBO_INSTR_1);
        turboWindow2Text = GetText(LString.TURBO_INSTR_2);
        turboWindow3Text = GetText(LString.TURBO_INSTR_3);
        stageCompletedText = GetText(LString.STAGE_COMPLETED);
        distanceText = GetText(LString.RESULT_1);
        zombiesHitsText = GetText(LString.RESULT_2);
        averageSpeedText = GetText(LString.RESULT_3);
        totalCoinsText = GetText(LString.RESULT_4);
        adText = GetText(LString.VIEWADTORECEIVEREWARD);
        pauseText = GetText(LString.PAUSE);
        restartText = GetText(LString.RESTART);
        resumeText = GetText(LString.RESUME);
        outOfFuelText = GetText(LString.FAIL_1);
        outOfTurboText = GetText(LString.FAIL_2);
        tooSlowText = GetText(LString.FAIL_3);
    }
}
