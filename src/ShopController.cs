/*
 * Runs the shop's daily coin bonus and fills in the coin amounts shown on the shop windows. The
 * time of the last claim is kept in PlayerPrefs under "playDate" as invariant-culture "MM/dd/yy
 * H:mm:ss" text. OnEnable and SetClaimButtonText read that key and either enable the claim button
 * or start the TimeText coroutine. TimeText counts down 24 hours from the stored time and
 * re-enables the button at the end. ClaimBonus pays the coins, stores a new "playDate", schedules
 * an Android reminder for the same 24 hours and restarts the countdown, which OnDisable stops and
 * the next enable rebuilds from the stored time.
 */
using Assets.SimpleAndroidNotifications;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    public MenuController menuController;


    [Space(10), Header("Window values")]
    [Space(5)]
    public int dailyBonusCoins;
    public int walletOfCashCoins;
    public int bagOfCashCoins;
    public int loadOfCashCoins;

    [Space(10), Header("Window prices")]
    [Space(5)]
    public float walletOfCashPrice;
    public float bagOfCashPrice;
    public float loadOfCashPrice;
    public float cashDoublerPrice;

    [Space(10), Header("Button Texts")]
    [Space(5)]
    public TextMeshProUGUI claimBtnText;
    public TextMeshProUGUI walletOfCashBtnText;
    public TextMeshProUGUI bagOfCashBtnText;
    public TextMeshProUGUI loadOfCashBtnText;
    public TextMeshProUGUI cashDoublerBtnText;

    [Space(10), Header("Window Texts")]
    [Space(5)]
    public TextMeshProUGUI claimWindowText;
    public TextMeshProUGUI walletOfCashWindowText;
    public TextMeshProUGUI bagOfCashWindowText;
    public TextMeshProUGUI loadOfCashWindowText;

    [Space(10), Header("Notifacation Icons")]
    [Space(5)]
    public GameObject menuNotificationIcon;
    public GameObject shopNotificationIcon;

    [Space(10), Header("Buttons")]
    [Space(5)]
    public Button claimButton;
    public Button cashDoublerButton;
    public Color purchasedColor;
    public Color buttonColor;

    /// <summary>
    /// Groups thousands with a space, so 12500 formatted with "N0" reads "12 500".
    /// </summary>
    private NumberFormatInfo nfi = new NumberFormatInfo
    {
        NumberGroupSeparator = " ",
        NumberDecimalSeparator = ".",
    };

    public TextMeshProUGUI nextInText;

    void Start()
    {
        // Only the key's presence is checked, not its stored value, to switch to the later bonus
        // amount.
        if (PlayerPrefs.HasKey("firstDailyBonusClaimed"))
        {
            dailyBonusCoins = 500;
        }

        // coinTMP appends the coin sprite tag after the amount, so 1000 shows as "+ 1 000
        // <sprite=0>".
        claimWindowText.text = "+ " + dailyBonusCoins.ToString("N0", nfi) + TextManager.coinTMP;
        walletOfCashWindowText.text = "+ " + walletOfCashCoins.ToString("N0", nfi) + TextManager.coinTMP;
        bagOfCashWindowText.text = "+ " + bagOfCashCoins.ToString("N0", nfi) + TextManager.coinTMP;
        loadOfCashWindowText.text = "+ " + loadOfCashCoins.ToString("N0", nfi) + TextManager.coinTMP;
        nextInText.text = TextManager.nextinText + ":";
    }

    private void OnEnable()
    {
        // With no stored claim time the bonus has never been claimed, so it is offered at once and
        // no countdown is shown.
        if (!PlayerPrefs.HasKey("playDate"))
        {
            menuNotificationIcon.SetActive(true);
            shopNotificationIcon.SetActive(true);
            claimButton.interactable = true;
            claimBtnText.text = TextManager.collectText;
            claimButton.interactable = true;
            nextInText.gameObject.SetActive(false);
        }
        else
        {
            nextInText.gameObject.SetActive(true);
            claimButton.interactable = false;
            StartCoroutine(TimeText());
        }
    }

    private void OnDisable()
    {
        // Stops the countdown while hidden; the next OnEnable starts a new one from the stored
        // time, so the remaining time stays correct.
        StopAllCoroutines();
    }

    IEnumerator TimeText()
    {
        nextInText.gameObject.SetActive(true);
        claimButton.interactable = false;

        string oldDateMC;
        // With no stored time, the fallback and the newly stored value are both now, so the
        // countdown starts from a full 24 hours.
        if (!PlayerPrefs.HasKey("playDate"))
        {
            oldDateMC = PlayerPrefs.GetString("playDate", System.DateTime.Now.ToString("MM/dd/yy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
            PlayerPrefs.SetString("playDate", System.DateTime.Now.ToString("MM/dd/yy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
        }

        else
        {
            oldDateMC = PlayerPrefs.GetString("playDate");
        }

        // Parsing must use the same format and culture the value was written with, or ParseExact
        // throws.
        var oldDate = DateTime.ParseExact(oldDateMC, "MM/dd/yy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        var diff = DateTime.Now.Subtract(oldDate);
        var oneDay = new TimeSpan(24, 0, 0);
        // Worked example: claimed at 10:00 and now 13:30 gives a diff of 3:30, so timeToReward is
        // 20:30:00.
        var timeToReward = oneDay.Subtract(diff);

        // The loop keeps ticking while time remains, including exactly zero, and ends once the
        // remainder turns negative.
        while (timeToReward.TotalHours >= 0)
        {
            // The cast applies to TotalMinutes before the integer division, so hours are not
            // wrapped at 24. For example, 1230 minutes left gives 20 hours and shows "20:30:00".
            claimBtnText.text = ((int)timeToReward.TotalMinutes / 60).ToString("D2") + ":" + timeToReward.Minutes.ToString("D2") + ":" + timeToReward.Seconds.ToString("D2");
            diff = DateTime.Now.Subtract(oldDate);
            timeToReward = oneDay.Subtract(diff);
            // Refreshes the label once per second of scaled game time.
            yield return new WaitForSeconds(1);
        }

        menuNotificationIcon.SetActive(true);
        shopNotificationIcon.SetActive(true);
        nextInText.gameObject.SetActive(false);
        claimBtnText.text = TextManager.collectText;
        claimButton.interactable = true;
    }

    public void SetCashDoublerButton()
    {

    }

    /// <summary>
    /// Makes the same decision as OnEnable, so other scripts can refresh the claim button on
    /// demand.
    /// </summary>
    public void SetClaimButtonText()
    {
        if (!PlayerPrefs.HasKey("playDate"))
        {
            menuNotificationIcon.SetActive(true);
            shopNotificationIcon.SetActive(true);
            claimButton.interactable = true;
            claimBtnText.text = TextManager.collectText;
            claimButton.interactable = true;
            nextInText.gameObject.SetActive(false);
        }
        else
        {
            nextInText.gameObject.SetActive(true);
            claimButton.interactable = false;
            StartCoroutine(TimeText());
        }
    }

    public void ClaimBonus()
    {
        // The current dailyBonusCoins is paid before the first-claim check below changes it, so
        // the first claim pays the Inspector value.
        CoinManager.AddCoins(dailyBonusCoins);
        menuController.ShopCoinAnimationTest(0);
        claimButton.interactable = false;
        // The claim time is stored before TimeText starts, so the countdown begins at a full 24
        // hours.
        PlayerPrefs.SetString("playDate", System.DateTime.Now.ToString("MM/dd/yy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
        menuNotificationIcon.SetActive(false);
        shopNotificationIcon.SetActive(false);
        SetRewardNotification();
        nextInText.gameObject.SetActive(true);
        StartCoroutine(TimeText());

        // This runs once; after the key is saved, later sessions already start with 500 from
        // Start.
        if (!PlayerPrefs.HasKey("firstDailyBonusClaimed"))
        {
            dailyBonusCoins = 500;
            claimWindowText.text = "+ " + dailyBonusCoins.ToString("N0", nfi) + TextManager.coinTMP;
            PlayerPrefsX.SetBool("firstDailyBonusClaimed", true);
        }
    }

    void SetRewardNotification()
    {
        // Cancelling id 1 first keeps a single pending reminder and replaces the one from any
        // earlier claim.
        NotificationManager.Cancel(1);

        // 24 * 60 * 60 = 86400 seconds, the same 24 hours the countdown uses.
        var timeInSec = 24 * 60 * 60;
        NotificationParams np = new NotificationParams
        {
            Id = 1,
            Delay = TimeSpan.FromSeconds(timeInSec),
            Title = TextManager.dailyBonusNotificationText,
            Message = TextManager.dontMissTheChanceText,
            Ticker = string.Empty,
            Sound = false,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Bell,
            SmallIconColor = new Color(0, 0.5f, 0.5f),
            LargeIcon = "app_icon",
        };

        NotificationManager.SendCustom(np);
    }
}
