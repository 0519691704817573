/*
 * Drives the in-level HUD and overlay screens for a driving stage: a distance bar, three dashboard
 * needles, pooled warning texts, the pause and turbo-tutorial windows, and the end-of-stage result
 * screen with its coin tally and ad reward. SetInGameUI must run first, because it computes the
 * bar and needle scale factors that LateUpdate reads every frame. A finished or lost stage runs
 * SetResultScreen, then a fader fade-in, then ResultScreenIn and AnimateResultScreen, which chains
 * LeanTween value tweens by accumulated delays and credits the coins. Shared fields such as
 * totalCoins, the three diffs, canSkip and isAfterAd let the skip, ad and garage handlers settle
 * the screen partway through. Pausing sets Time.timeScale to 0 and pauses all LeanTween tweens;
 * closing the pause window restores both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelUIController : MonoBehaviour
{
    [Space(15f), Header("Distance Bar"), Space(5f)]
    public Image distanceBar;
    /// <summary>
    /// Slides along the bar to the fill point; its x is fillAmount times the bar width cached in
    /// distanceBarLength.
    /// </summary>
    public RectTransform distanceBarActualDistanceMarker;
    /// <summary>
    /// Placed once in SetDistanceBar at the player's stored best distance for the current section.
    /// </summary>
    public RectTransform bestDistanceMarker;
    /// <summary>
    /// One marker per section boundary, laid out cumulatively. SetDistanceBar reads indices 0 to 2
    /// directly, so at least three are expected.
    /// </summary>
    public RectTransform[] distanceBarTents;

    [Space(15f), Header("Dashboard"), Space(5f)]
    public Transform fuelHand;
    public Transform speedHand;
    public Transform turboHand;
    public GameObject fuelIndicator;
    public GameObject turboIndicator;
    [Space(5f)]
    public float[] fuelHandLeftRightAngle;
    public float[] speedHandLeftRightAngle;
    public float[] turboHandLeftRightAngle;

    [Space(15f), Header("Level Controllers"), Space(5f)]
    public LevelController levelController;
    public LevelTextController levelTextController;

    [Space(15f), Header("UI"), Space(5f)]
    public GameObject bulletBar;
    public GameObject turboButton;
    public TextMeshProUGUI bulletCounterText;
    public RectTransform fader;
    [Space(15f), Header("Result Screen"), Space(5f)]
    public RectTransform resultScreenWindow;
    public GameObject resultScreenSkipGO;
    public Button resScrn_garageButton;
    public TextMeshProUGUI resScrn_garageButtonText;
    public TextMeshProUGUI resScrn_headerText;
    public Image resScrn_distanceBar;
    public RectTransform resScrn_bestDistanceMarker;
    public TextMeshProUGUI resScrn_distanceText;
    public TextMeshProUGUI resScrn_distanceDiffText;
    public TextMeshProUGUI resScrn_distanceCoinsText;
    public TextMeshProUGUI resScrn_zombiesHitText;
    public TextMeshProUGUI resScrn_zombiesHitDiffText;
    public TextMeshProUGUI resScrn_zombiesHitCoinsText;
    public TextMeshProUGUI resScrn_averageSpeedText;
    public TextMeshProUGUI resScrn_averageSpeedDiffText;
    public TextMeshProUGUI resScrn_averageSpeedCoinsText;
    public TextMeshProUGUI resScrn_totalCoinsText;
    public GameObject resScrn_adGO;

    public Color neutralColor;
    public Color negativeColor;
    public Color positiveColor;
    [Space(15f), Header("Unity ads"), Space(5f)]
    public TextMeshProUGUI resScrn_adRewardText;
    public Button resScrn_adButton;
    public CanvasGroup resScrn_adButtonCG;
    public GameObject resScrn_adCoinAnimPos;
    public GameObject resScrn_totalCoinAnimPos;
    public Transform resScrn_coinAnimParent;
    public GameObject animationCoinGO;
    public RectTransform adButtonGlareRT;

    public AnimationCurve coinAnimCurve;

    [Space(15f), Header("Pause Window"), Space(5f)]
    public RectTransform pauseWindow;
    public GameObject soundOffIcon;
    public GameObject musicOffIcon;
    public Image musicButtonBg;
    public Image soundButtonBg;
    /// <summary>
    /// Index 0 is the background for an enabled music or sound toggle, index 1 for a disabled one.
    /// </summary>
    public Sprite[] btnBgs;

    [Space(15f), Header("Turbo Tutorial"), Space(5f)]
    public RectTransform turboTutorialWindow;

    [Space(15f), Header("Warning Texts"), Space(5f)]
    public TextMeshProUGUI[] warningTexts;

    /// <summary>
    /// Degrees of needle travel per unit of fuel, turbo or scaled speed, set in SetDashboard and
    /// used in LateUpdate.
    /// </summary>
    float fuelAngleUnit;
    float turboAngleUnit;
    float speedAngleUnit;

    /// <summary>
    /// Bar fill where the current section starts, a fraction from 0 to 1.
    /// </summary>
    float startFillAmount;
    /// <summary>
    /// Share of the whole bar that the current section covers, so progress through the section adds
    /// at most this much to startFillAmount.
    /// </summary>
    float sectionLevelBarLengthRate;
    /// <summary>
    /// World-space length of the current section, from GameData. The distance bar and result screen
    /// both divide by it.
    /// </summary>
    float sectionLength;
    float distanceBarLength;

    Vector2 adBtnGlareStartPos;

    /// <summary>
    /// Set once the ad reward has been granted, so a skip shows the doubled total rather than
    /// re-filling the stat rows.
    /// </summary>
    bool isAfterAd;

    /// <summary>
    /// Final result-bar fill, equal to distance / sectionLength. The same value also serves as the
    /// duration in seconds of each result-screen tween stage.
    /// </summary>
    float distBarfillAmount;

    int distanceCoins;
    int zombieCoins;
    int averageSpeedCoins;

    /// <summary>
    /// Sum of the three stat rewards, computed in AnimateResultScreen and doubled on screen by
    /// SetResultAfterAd.
    /// </summary>
    public int totalCoins;

    /// <summary>
    /// Set to "+" by SetResultScreen when the diff is positive; negative diffs print their own
    /// minus sign.
    /// </summary>
    string distDiffPrefix = string.Empty;
    float distanceDiff;

    string zombiesHitPrefix = string.Empty;
    float zombiesHitDiff;

    string avgSpeedPrefix = string.Empty;
    float avgSpeedDiff;

    /// <summary>
    /// Turned on only at the end of AnimateResultScreen, once every result value is computed, so a
    /// skip before that does nothing.
    /// </summary>
    bool canSkip = false;

    bool isFuelWarningOnScreen = false;
    bool isTurboWarningOnScreen = false;
    bool isSlowSpeedWarningOnScreen = false;
    /// <summary>
    /// Index in warningTexts of the slot last used for the too-slow warning, so HideTooSlowText can
    /// hide that slot.
    /// </summary>
    int tooSlowTextId = 0;

    /// <summary>
    /// Running in LateUpdate means the needles and bar read the car's position and velocity after
    /// this frame's updates have moved it.
    /// </summary>
    private void LateUpdate()
    {
        // Progress through the current section maps onto that section's share of the bar. Example:
        // sectionLength 500, car 250 ahead of the start, sectionLevelBarLengthRate 0.3 and
        // startFillAmount 0.2 give 0.5 × 0.3 = 0.15 and a fill of 0.35. Clamping to the section
        // keeps the car from filling the bar past the section or behind its start.
        float progress = Mathf.Clamp(levelController.carController.transform.position.x - levelController.startPosition.position.x, 0f, sectionLength)
            / sectionLength * sectionLevelBarLengthRate;
        float result = Mathf.Clamp01(startFillAmount + progress);

        distanceBar.fillAmount = result;
        distanceBarActualDistanceMarker.anchoredPosition = new Vector2(distanceBar.fillAmount * distanceBarLength, 0f);

        // Full fuel turns the needle from angle [0] toward angle [1]. Example: angles 90 and -90
        // with maxFuelAmount 100 give a unit of 1.8, so 50 fuel gives 90 - 90 = 0 degrees.
        float fuelValue = Mathf.Clamp(fuelHandLeftRightAngle[0] - fuelAngleUnit * levelController.carController.fuelAmount, fuelHandLeftRightAngle[1], fuelHandLeftRightAngle[0]);
        fuelHand.rotation = Quaternion.Euler(0f, 0f, fuelValue);

        // Velocity magnitude is scaled by 2.2 before mapping. Example: angles 120 and -120 give a
        // unit of 240 / 120 = 2, so a magnitude of 10 gives 22 and an angle of 120 - 44 = 76.
        // Readings past 120 are held at angle [1] by the clamp.
        float speedValue = Mathf.Clamp(speedHandLeftRightAngle[0] - speedAngleUnit * (levelController.carController._rigidbody2D.velocity.magnitude * 2.2f),
            speedHandLeftRightAngle[1], speedHandLeftRightAngle[0]);
        speedHand.rotation = Quaternion.Euler(0f, 0f, speedValue);

        // The turbo needle moves only while the car's turbo object is active. Otherwise it stays
        // where SetDashboard left it.
        if (levelController.carController.turbo.activeInHierarchy)
        {
            float turbValue = Mathf.Clamp(turboHandLeftRightAngle[0] - turboAngleUnit * levelController.carController.turboAmount, turboHandLeftRightAngle[1], turboHandLeftRightAngle[0]);
            turboHand.rotation = Quaternion.Euler(0f, 0f, turbValue);
        }
    }

    /// <summary>
    /// Runs whenever Unity reports a pause-state change. Unless the result screen is showing, it
    /// opens the pause menu, so coming back to the app lands on the pause window.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (!resultScreenWindow.gameObject.activeInHierarchy)
        {
            CallPauseMenu();
        }
    }

    /// <summary>
    /// Sets up the bar, the needles and the pause toggles before the HUD is activated. It then
    /// either dims the screen and shows the turbo tutorial, or fades the fader out.
    /// </summary>
    public void SetInGameUI()
    {
        SetDistanceBar();

        SetDashboard();

        SetPauseWindow();

        levelTextController.SetTexts();

        // The turbo button and the bullet bar follow whether the car has those parts active.
        if (levelController.carController.turbo.activeInHierarchy)
        {
            turboButton.SetActive(true);
        }
        else
        {
            turboButton.SetActive(false);
        }

        if (levelController.carController.gun.gameObject.activeInHierarchy)
        {
            bulletBar.SetActive(true);
            // Pushes the starting bullet count through the LevelController, which updates the
            // counter text.
            levelController.UpdateBulletCounter(levelController.carController.gun.bullets);
        }
        else
        {
            bulletBar.SetActive(false);
        }

        gameObject.SetActive(true);

        // Defaults to false when the key has never been stored, so the tutorial appears only after
        // something else sets the flag.
        bool showTurboTutorial = false;

        if (PlayerPrefs.HasKey("showTurboTutorial"))
        {
            showTurboTutorial = PlayerPrefsX.GetBool("showTurboTutorial");
        }

        if (showTurboTutorial)
        {
            // Fades the fader to 75% alpha and leaves it on, to dim the game behind the tutorial
            // until CloseTutorialWindow clears it.
            Color c = fader.GetComponent<Image>().color;
            c.a = 0.75f;
            FadeOutImage(fader, c, 1.5f, () => { });

            turboTutorialWindow.gameObject.SetActive(true);
            // The window slides to the centre after the same 1.5 s delay as the fade. The flag is
            // then stored as false, so the tutorial shows once.
            LeanTween.move(turboTutorialWindow, Vector2.zero, 0.3f).setDelay(1.5f);
            PlayerPrefsX.SetBool("showTurboTutorial", false);
        }
        else
        {
            Color c = fader.GetComponent<Image>().color;
            c.a = 0f;
            // With no tutorial, the fader fades to transparent after 1.5 s and is then switched
            // off.
            FadeOutImage(fader, c, 1.5f, () =>
            {
                fader.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Lays out the section markers along the bar and sets the fill, current-distance marker and
    /// best-distance marker for the active section. GameData level and section ids are 1-based
    /// here, hence the - 1.
    /// </summary>
    void SetDistanceBar()
    {
        int levelId = GameData.GetActualLevelId() - 1;
        int sectionId = GameData.GetActualSectionId() - 1;

        float levelDistance = GameData.GetStageDistance(levelId);
        distanceBarLength = distanceBar.rectTransform.rect.width;
        // Pixels per world unit of the whole level.
        float rate = distanceBarLength / levelDistance;

        distanceBar.fillAmount = 0f;
        distanceBarActualDistanceMarker.anchoredPosition = Vector2.zero;

        // Each marker sits at the previous marker's x plus its own section scaled by rate.
        // Example: width 600 and level distance 1200 give rate 0.5, so sections of 300, 400 and
        // 500 put the markers at 150, 350 and 600.
        for (int i = 0; i < distanceBarTents.Length; i++)
        {
            float xPos;
            if (i == 0)
            {
                xPos = rate * GameData.GetSectionDistance(levelId, i);
            }
            else
            {
                xPos = distanceBarTents[i - 1].anchoredPosition.x + rate * GameData.GetSectionDistance(levelId, i);
            }
            distanceBarTents[i].anchoredPosition = new Vector2(xPos, 0f);
        }

        sectionLength = GameData.GetSectionDistance(levelId, sectionId);

        // Only sections 0 to 2 are handled. For any other id the length stays 0 and
        // startFillAmount keeps its previous value.
        float nextDistanceBarFilledLength = 0f;
        if (sectionId == 0)
        {
            nextDistanceBarFilledLength = distanceBarTents[0].anchoredPosition.x;
            startFillAmount = 0f;
        }
        else if (sectionId == 1)
        {
            nextDistanceBarFilledLength = distanceBarTents[1].anchoredPosition.x - distanceBarTents[0].anchoredPosition.x;
            // Using the example above in section 1, the section spans 350 - 150 = 200 px and the
            // fill starts at 150 / 600 = 0.25.
            startFillAmount = distanceBarTents[0].anchoredPosition.x / distanceBarLength;
        }
        else if (sectionId == 2)
        {
            nextDistanceBarFilledLength = distanceBarTents[2].anchoredPosition.x - distanceBarTents[1].anchoredPosition.x;
            startFillAmount = distanceBarTents[1].anchoredPosition.x / distanceBarLength;
        }
        distanceBar.fillAmount = startFillAmount;
        sectionLevelBarLengthRate = nextDistanceBarFilledLength / distanceBarLength;
        // Pixels per world unit within this section. Example: 200 px over a 400-unit section gives
        // 0.5, so a best distance of 100 puts its marker 50 px past the section start, at x 200.
        float whereToMove = nextDistanceBarFilledLength / sectionLength;
        distanceBarActualDistanceMarker.anchoredPosition = new Vector2(distanceBar.fillAmount * distanceBarLength, 0f);
        // This lookup takes the 1-based ids directly, unlike the calls above.
        float bestDistance = GameData.GetBestDistance(GameData.GetActualLevelId(), GameData.GetActualSectionId());
        bestDistanceMarker.anchoredPosition = new Vector2(distanceBarActualDistanceMarker.anchoredPosition.x + bestDistance * whereToMove, 0f);

        print("section length: " + (levelController.finishPosition.position.x - levelController.startPosition.position.x));
    }

    /// <summary>
    /// Derives degrees per unit for each needle and sets their starting angles: fuel at full, speed
    /// at zero, and turbo at full only when the car has turbo.
    /// </summary>
    void SetDashboard()
    {
        float fuelLength = Mathf.Abs(fuelHandLeftRightAngle[0]) + Mathf.Abs(fuelHandLeftRightAngle[1]);
        float turboLength = Mathf.Abs(turboHandLeftRightAngle[0]) + Mathf.Abs(turboHandLeftRightAngle[1]);
        float speedLength = Mathf.Abs(speedHandLeftRightAngle[0]) + Mathf.Abs(speedHandLeftRightAngle[1]);
        fuelAngleUnit = fuelLength / levelController.carController.maxFuelAmount;
        turboAngleUnit = turboLength / levelController.carController.maxTurboAmount;
        // The speed dial spans 120 units of the 2.2-scaled velocity used in LateUpdate.
        speedAngleUnit = speedLength / 120f; // Max speed should be 120;
        if (levelController.carController.turbo.activeInHierarchy)
        {
            turboHand.rotation = Quaternion.Euler(0f, 0f, turboHandLeftRightAngle[1]);
        }
        else
        {
            turboHand.rotation = Quaternion.Euler(0f, 0f, turboHandLeftRightAngle[0]);
        }
        speedHand.rotation = Quaternion.Euler(0f, 0f, speedHandLeftRightAngle[0]);
        fuelHand.rotation = Quaternion.Euler(0f, 0f, fuelHandLeftRightAngle[1]);

    }

    /// <summary>
    /// Syncs the pause window's toggle icons and backgrounds with the stored music and sound
    /// settings.
    /// </summary>
    void SetPauseWindow()
    {
        musicOffIcon.SetActive(!GameData.IsMusicEnabled());
        soundOffIcon.SetActive(!GameData.IsSoundsEnabled());

        if (GameData.IsMusicEnabled())
        {
            musicButtonBg.sprite = btnBgs[0];
        }
        else
        {
            musicButtonBg.sprite = btnBgs[1];
        }

        if (GameData.IsSoundsEnabled())
        {
            soundButtonBg.sprite = btnBgs[0];
        }
        else
        {
            soundButtonBg.sprite = btnBgs[1];
        }
    }

    /// <summary>
    /// Music plays or stops according to the setting read before the toggle. The background is then
    /// set again from the new setting, and the off icon shows when music ends up disabled.
    /// </summary>
    public void MusicButtonPressed()
    {
        if (GameData.IsMusicEnabled())
        {
            musicButtonBg.sprite = btnBgs[0];
            levelController.musicController.StopBackgroundMusic();
        }
        else
        {
            musicButtonBg.sprite = btnBgs[1];
            levelController.musicController.PlayBackgroundMusic();
        }

        GameData.EnableMusic(!GameData.IsMusicEnabled());

        levelController.musicController.PlayClickSound();

        if (GameData.IsMusicEnabled())
        {
            musicButtonBg.sprite = btnBgs[0];
        }
        else
        {
            musicButtonBg.sprite = btnBgs[1];
        }

        musicOffIcon.SetActive(!GameData.IsMusicEnabled());
    }

    /// <summary>
    /// The click sound is played after the toggle, so it is heard only when sounds end up enabled,
    /// assuming PlayClickSound checks that setting.
    /// </summary>
    public void SoundButtonPressed()
    {
        GameData.EnableSounds(!GameData.IsSoundsEnabled());

        levelController.musicController.PlayClickSound();

        if (GameData.IsSoundsEnabled())
        {
            soundButtonBg.sprite = btnBgs[0];
        }
        else
        {
            soundButtonBg.sprite = btnBgs[1];
        }

        soundOffIcon.SetActive(!GameData.IsSoundsEnabled());
    }

    public void UpdateBulletCounterText(int bullets)
    {
        bulletCounterText.text = bullets.ToString();
    }

    /// <summary>
    /// The input handlers below forward UI button events straight to the car controller.
    /// </summary>
    public void GasDown()
    {
        levelController.carController.GasDown();
    }

    public void GasUp()
    {
        levelController.carController.GasUp();
    }

    public void TurboDown()
    {
        levelController.carController.TurboDown();
    }

    public void TurboUp()
    {
        levelController.carController.TurboUp();
    }

    public void TurnLeft()
    {
        levelController.carController.TurnLeft();
    }
    public void TurnRight()
    {
        levelController.carController.TurnRight();
    }
    public void TurnUp()
    {
        levelController.carController.TurnUp();
    }

    /// <summary>
    /// Settles the result screen before the ad by skipping its animation. It then dims and disables
    /// both the garage and ad buttons until SetResultAfterAd re-enables the garage button.
    /// </summary>
    public void OnAdsButtonClick()
    {
        levelController.musicController.PlayClickSound();

        SkipResultScreenAnimation();

        resScrn_garageButton.interactable = false;
        Color tempColor = resScrn_garageButtonText.color;
        tempColor.a = 0.5f;
        resScrn_garageButtonText.color = tempColor;

        resScrn_adButton.interactable = false;
        resScrn_adButtonCG.alpha = 0.5f;
    }

    /// <summary>
    /// Every 2 s the glare slides from its start position to the mirrored position (the negated
    /// anchored position) over 0.85 s, then snaps back. The start position is cached so stopping or
    /// skipping can restore it.
    /// </summary>
    public void StartAdBtnAnimation()
    {
        adButtonGlareRT.gameObject.SetActive(true);
        adBtnGlareStartPos = adButtonGlareRT.anchoredPosition;
        LeanTween.delayedCall(adButtonGlareRT.gameObject, 2f, () =>
        {
            LeanTween.move(adButtonGlareRT, -adBtnGlareStartPos, 0.85f).setOnComplete(() =>
            {
                adButtonGlareRT.anchoredPosition = adBtnGlareStartPos;
            });
        }).setRepeat(-1);
    }

    /// <summary>
    /// Cancels only the tweens attached to the glare object and puts it back at its cached start.
    /// </summary>
    public void StopAdBtnAnimation()
    {
        LeanTween.cancel(adButtonGlareRT.gameObject);
        adButtonGlareRT.anchoredPosition = adBtnGlareStartPos;
        adButtonGlareRT.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called once the ad reward is granted. It counts the total up to twice its value, counts the
    /// reward text down to 0 over the same second, and sends 20 coin sprites from the ad button to
    /// the total.
    /// </summary>
    public void SetResultAfterAd()
    {
        StopAdBtnAnimation();

        isAfterAd = true;

        resScrn_garageButton.interactable = true;
        Color tempColor = resScrn_garageButtonText.color;
        tempColor.a = 1f;
        resScrn_garageButtonText.color = tempColor;

        LeanTween.value(totalCoins, totalCoins * 2f, 1f).setOnUpdate((float ttlCoins) =>
        {
            resScrn_totalCoinsText.text = (int)ttlCoins + TextManager.coinTMP;
        }).setDelay(0.5f);

        LeanTween.value(totalCoins, 0f, 1f).setOnUpdate((float ttlCoins) =>
        {
            resScrn_adRewardText.text = "+" + (int)ttlCoins + TextManager.coinTMP;
        }).setDelay(0.5f);

        AdCoinAnimation(0.5f, 20);
    }

    /// <summary>
    /// Stage completed: resets the result screen, sets the header, then fades the fader to 75%
    /// after a 1 s delay before the window slides in.
    /// </summary>
    public void SectionFinishedRC()
    {
        SetResultScreen();
        resScrn_headerText.text = TextManager.stageCompletedText;
        Color c = fader.GetComponent<Image>().color;
        c.a = 0.75f;
        FadeInImage(fader, c, 1f, () => { ResultScreenIn(); });
    }

    /// <summary>
    /// Same flow as SectionFinishedRC, but the header shows the stage label with the 1-based level
    /// and section ids, such as "2-3".
    /// </summary>
    public void GameLostRC()
    {
        SetResultScreen();
        resScrn_headerText.text = TextManager.stageText + " " + GameData.GetActualLevelId() + "-" + GameData.GetActualSectionId();
        Color c = fader.GetComponent<Image>().color;
        c.a = 0.75f;
        FadeInImage(fader, c, 1f, () => { ResultScreenIn(); });
    }

    /// <summary>
    /// The stat counters start only after the window has finished sliding to the centre.
    /// </summary>
    void ResultScreenIn()
    {
        resultScreenWindow.gameObject.SetActive(true);
        resultScreenSkipGO.SetActive(true);
        LeanTween.move(resultScreenWindow, Vector2.zero, 0.35f).setOnComplete(() =>
        {
            AnimateResultScreen();
        });
    }

    /// <summary>
    /// Places the best-distance marker, zeroes every result label and works out each diff and its
    /// colour before the animation runs.
    /// </summary>
    void SetResultScreen()
    {
        float stageWindowWidth = resScrn_distanceBar.rectTransform.rect.width;
        // Pixels per world unit on the result bar. Example: a 400 px bar over a 500-unit section
        // puts a best distance of 250 at x 200.
        float whereToMove = stageWindowWidth / sectionLength;

        float bestDistance = LevelController.bestDistance;

        Vector2 targetPos = new Vector2(bestDistance * whereToMove, 0f);
        resScrn_bestDistanceMarker.anchoredPosition = targetPos;
        resScrn_distanceBar.fillAmount = 0f;
        resScrn_distanceText.text = "0 m";
        resScrn_distanceCoinsText.text = "0" + TextManager.coinTMP;
        resScrn_zombiesHitText.text = "0";
        resScrn_zombiesHitCoinsText.text = "0" + TextManager.coinTMP;
        resScrn_averageSpeedText.text = " km/h";
        resScrn_averageSpeedCoinsText.text = "0" + TextManager.coinTMP;
        resScrn_totalCoinsText.text = "0" + TextManager.coinTMP;
        resScrn_adRewardText.text = "0" + TextManager.coinTMP;

        // Diffs are taken before AnimateResultScreen rescales averageSpeed, so avgSpeedDiff is
        // scaled to km/h here.
        distanceDiff = LevelController.distance - LevelController.bestDistance;
        zombiesHitDiff = LevelController.zombiesHit - LevelController.mostZombiesHit;
        avgSpeedDiff = (LevelController.averageSpeed - LevelController.bestAverageSpeed) * 2.2f;

        // Each diff picks negative, positive or neutral colour. Only a positive diff also sets its
        // "+" prefix.
        if (distanceDiff < 0f)
        {
            resScrn_distanceDiffText.color = negativeColor;
        }
        else if (distanceDiff > 0f)
        {
            resScrn_distanceDiffText.color = positiveColor;
            distDiffPrefix = "+";
        }
        else
        {
            resScrn_distanceDiffText.color = neutralColor;
        }

        if (zombiesHitDiff < 0f)
        {
            resScrn_zombiesHitDiffText.color = negativeColor;
        }
        else if (zombiesHitDiff > 0f)
        {
            resScrn_zombiesHitDiffText.color = positiveColor;
            zombiesHitPrefix = "+";
        }
        else
        {
            resScrn_zombiesHitDiffText.color = neutralColor;
        }

        if (avgSpeedDiff < 0f)
        {
            resScrn_averageSpeedDiffText.color = negativeColor;
        }
        else if (avgSpeedDiff > 0f)
        {
            resScrn_averageSpeedDiffText.color = positiveColor;
            avgSpeedPrefix = "+";
        }
        else
        {
            resScrn_averageSpeedDiffText.color = neutralColor;
        }
    }

    /// <summary>
    /// Animates the stats in three stages lasting distBarfillAmount seconds each, then the total
    /// over 1.5 times that. It also credits the coins and allows skipping.
    /// </summary>
    void AnimateResultScreen()
    {
        float barWidth = resScrn_distanceBar.rectTransform.rect.width;
        float whereToMove = barWidth / sectionLength;
        // The bar width cancels out, so the fill is distance / sectionLength. Example: 300 of 500
        // gives 0.6, so the bar fills in 0.6 s, distance starts at 0.6 s, zombies at 1.2 s, speed
        // at 1.8 s, and the total at 2.4 s, counting for 0.9 s.
        distBarfillAmount = LevelController.distance * whereToMove / barWidth;

        float delay = 0f;

        LeanTween.value(0f, distBarfillAmount, distBarfillAmount).setOnUpdate((float fill) =>
        {
            resScrn_distanceBar.fillAmount = fill;
        });

        delay += distBarfillAmount;

        LeanTween.value(0f, LevelController.distance, distBarfillAmount).setOnUpdate((float distance) =>
        {
            resScrn_distanceText.text = (int)distance + " m";
        }).setDelay(delay);

        LeanTween.value(0f, distanceDiff, distBarfillAmount).setOnUpdate((float distDiff) =>
        {
            resScrn_distanceDiffText.text = distDiffPrefix + (int)distDiff + " m";
        }).setDelay(delay);

        // Each row's coins are the stat times its CoinManager unit and doubler, truncated to int.
        distanceCoins = (int)(LevelController.distance * CoinManager.distanceCoinUnit * CoinManager.coinDoubler);

        LeanTween.value(0f, distanceCoins, distBarfillAmount).setOnUpdate((float coins) =>
        {
            resScrn_distanceCoinsText.text = (int)coins + TextManager.coinTMP;

            // A coin sound plays on frames where the animated count is a multiple of 8 (4 for the
            // later rows), so not every frame clicks.
            if (((int)coins % 8) == 0)
            {
                levelController.musicController.PlayCoinSound();
            }
        }).setDelay(delay);

        delay += distBarfillAmount;

        LeanTween.value(0f, LevelController.zombiesHit, distBarfillAmount).setOnUpdate((float hits) =>
        {
            resScrn_zombiesHitText.text = "" + (int)hits;
        }).setDelay(delay);

        LeanTween.value(0f, zombiesHitDiff, distBarfillAmount).setOnUpdate((float zombiesDiff) =>
        {
            resScrn_zombiesHitDiffText.text = zombiesHitPrefix + (int)zombiesDiff;
        }).setDelay(delay);

        zombieCoins = (int)(LevelController.zombiesHit * CoinManager.zombieHitsCoinUnit * CoinManager.coinDoubler);

        LeanTween.value(0f, zombieCoins, distBarfillAmount).setOnUpdate((float coins) =>
        {
            resScrn_zombiesHitCoinsText.text = (int)coins + TextManager.coinTMP;

            if (((int)coins % 4) == 0)
            {
                levelController.musicController.PlayCoinSound();
            }
        }).setDelay(delay);

        delay += distBarfillAmount;

        // Rescales the shared static LevelController.averageSpeed in place for display and coin
        // maths. avgSpeedDiff was already scaled in SetResultScreen.
        LevelController.averageSpeed *= 2.2f;

        LeanTween.value(0f, LevelController.averageSpeed, distBarfillAmount).setOnUpdate((float avgSpeed) =>
        {
            resScrn_averageSpeedText.text = "" + (int)avgSpeed + " km/h";
        }).setDelay(delay);

        LeanTween.value(0f, avgSpeedDiff, distBarfillAmount).setOnUpdate((float avgSpdDiff) =>
        {
            resScrn_averageSpeedDiffText.text = avgSpeedPrefix + (int)avgSpdDiff + " km/h";
        }).setDelay(delay);

        averageSpeedCoins = (int)(LevelController.averageSpeed * CoinManager.averageSpeedCoinUnit * CoinManager.coinDoubler);

        LeanTween.value(0f, averageSpeedCoins, distBarfillAmount).setOnUpdate((float avgSpeedCoins) =>
        {
            resScrn_averageSpeedCoinsText.text = (int)avgSpeedCoins + TextManager.coinTMP;

            if (((int)avgSpeedCoins % 4) == 0)
            {
                levelController.musicController.PlayCoinSound();
            }
        }).setDelay(delay);

        delay += distBarfillAmount;

        // Sum of the three row rewards. It is shown on both the total and ad-reward labels, since
        // the ad offers that same amount again.
        totalCoins = distanceCoins + zombieCoins + averageSpeedCoins;

        LeanTween.value(0f, totalCoins, distBarfillAmount * 1.5f).setOnUpdate((float ttlCoins) =>
        {
            resScrn_totalCoinsText.text = (int)ttlCoins + TextManager.coinTMP;
            resScrn_adRewardText.text = "+" + (int)ttlCoins + TextManager.coinTMP;

            if (((int)ttlCoins % 4) == 0)
            {
                levelController.musicController.PlayCoinSound();
            }
        }).setOnComplete(() =>
        {
            Color tempColor = resScrn_garageButtonText.color;
            tempColor.a = 1f;
            resScrn_garageButtonText.color = tempColor;
            resScrn_garageButton.interactable = true;

            resultScreenSkipGO.SetActive(false);

            resScrn_adButtonCG.alpha = 1f;
            resScrn_adButton.interactable = true;

            StartAdBtnAnimation();
        }).setDelay(delay);

        // Coins are credited as soon as the tweens are scheduled, so skipping or leaving early
        // does not change the reward.
        CoinManager.AddCoins(totalCoins);

        canSkip = true;
    }

    /// <summary>
    /// Jumps to the final result state. Because LeanTween.cancelAll stops every tween, including
    /// the glare loop, the glare is restarted at the end.
    /// </summary>
    public void SkipResultScreenAnimation()
    {
        if (!canSkip) { return; }

        resScrn_adButton.interactable = true;
        resScrn_adButtonCG.alpha = 1f;

        resScrn_garageButton.interactable = true;
        Color tempColor = resScrn_garageButtonText.color;
        tempColor.a = 1f;
        resScrn_garageButtonText.color = tempColor;

        LeanTween.cancelAll();
        if (adButtonGlareRT.gameObject.activeSelf)
        {
            adButtonGlareRT.anchoredPosition = adBtnGlareStartPos;
        }

        // After the ad, only the doubled total and the zero reward are set. The flying coins are
        // stopped and their parent hidden, since their coroutines would no longer reach their end.
        if (isAfterAd)
        {
            resScrn_totalCoinsText.text = (totalCoins * 2) + TextManager.coinTMP;
            resScrn_adRewardText.text = "+" + 0 + TextManager.coinTMP;

            StopAllCoroutines();
            resScrn_coinAnimParent.gameObject.SetActive(false);
        }
        else
        {
            // Without an ad, every label gets the value its tween would have ended on.
            resScrn_distanceBar.fillAmount = distBarfillAmount;
            resScrn_distanceText.text = (int)LevelController.distance + " m";
            resScrn_distanceDiffText.text = distDiffPrefix + (int)distanceDiff + " m";
            resScrn_distanceCoinsText.text = distanceCoins + TextManager.coinTMP;
            resScrn_zombiesHitText.text = "" + LevelController.zombiesHit;
            resScrn_zombiesHitDiffText.text = zombiesHitPrefix + zombiesHitDiff;
            resScrn_zombiesHitCoinsText.text = zombieCoins + TextManager.coinTMP;
            resScrn_averageSpeedText.text = (int)LevelController.averageSpeed + " km/h";
            resScrn_averageSpeedDiffText.text = avgSpeedPrefix + (int)avgSpeedDiff + " km/h";
            resScrn_averageSpeedCoinsText.text = averageSpeedCoins + TextManager.coinTMP;
            resScrn_totalCoinsText.text = totalCoins + TextManager.coinTMP;
            resScrn_adRewardText.text = "+" + totalCoins + TextManager.coinTMP;
        }

        resultScreenSkipGO.SetActive(false);

        StartAdBtnAnimation();
    }

    /// <summary>
    /// Tweens the image colour over 0.4 s after the delay, and activates the object only when the
    /// tween starts.
    /// </summary>
    void FadeInImage(RectTransform transformToFade, Color colorToFade, float delay, System.Action OnTweenEnd)
    {
        LeanTween.color(transformToFade, colorToFade, 0.4f).setOnStart(() =>
        {
            transformToFade.gameObject.SetActive(true);
        }).setOnComplete(OnTweenEnd).setDelay(delay);
    }

    /// <summary>
    /// Unlike FadeInImage, activates the object at once, so it is visible during the delay before
    /// fading.
    /// </summary>
    void FadeOutImage(RectTransform transformToFade, Color colorToFade, float delay, System.Action OnTweenEnd)
    {
        transformToFade.gameObject.SetActive(true);
        LeanTween.color(transformToFade, colorToFade, 0.4f).setOnComplete(OnTweenEnd).setDelay(delay);
    }

    /// <summary>
    /// Freezes tweens and game time and silences the car before showing the pause window.
    /// </summary>
    public void CallPauseMenu()
    {
        levelController.musicController.PlayClickSound();
        LeanTween.pauseAll();
        Time.timeScale = 0f;
        if (GameData.IsSoundsEnabled())
        {
            levelController.carController.StopEngineSound();
            levelController.carController.StopTurboSound();
        }
        PauseMenuIn();
    }

    /// <summary>
    /// The fader and window tweens are created after LeanTween.pauseAll, so that call does not
    /// freeze them.
    /// </summary>
    void PauseMenuIn()
    {
        Color c = fader.GetComponent<Image>().color;
        c.a = 0.75f;
        FadeInImage(fader, c, 0f, () => { });

        pauseWindow.gameObject.SetActive(true);
        LeanTween.move(pauseWindow, Vector2.zero, 0.25f).setDelay(0.1f);
    }

    /// <summary>
    /// Restarts the engine sound, and the turbo sound only if turbo was running, then closes the
    /// window.
    /// </summary>
    public void ContinuePlay()
    {
        levelController.musicController.PlayClickSound();
        if (GameData.IsSoundsEnabled())
        {
            levelController.carController.PlayEngineSound();
            if (levelController.carController.isTurboEnabled)
            {
                levelController.carController.PlayTurboSound();
            }
        }
        PauseMenuOut();
    }

    /// <summary>
    /// Game time and tweens resume only after the window has slid out, so play stays frozen during
    /// the close animation.
    /// </summary>
    void PauseMenuOut()
    {
        Color c = fader.GetComponent<Image>().color;
        c.a = 0f;
        FadeOutImage(fader, c, 0.1f, () =>
        {
            fader.gameObject.SetActive(false);
        });

        LeanTween.move(pauseWindow, new Vector2(0f, -1550f), 0.35f).setOnComplete(() =>
        {
            pauseWindow.gameObject.SetActive(false);
            LeanTween.resumeAll();
            Time.timeScale = 1f;
        });
    }

    /// <summary>
    /// Slides the result window away and fades the fader to full alpha over 0.4 s after 0.25 s,
    /// then loads the menu scene.
    /// </summary>
    public void BackToGarageFromResultScreen()
    {
        levelController.musicController.PlayClickSound();
        levelController.musicController.StopBackgroundMusic();

        resScrn_adButton.interactable = true;
        resScrn_adButtonCG.alpha = 1f;

        resScrn_garageButton.interactable = true;
        Color tempColor = resScrn_garageButtonText.color;
        tempColor.a = 1f;
        resScrn_garageButtonText.color = tempColor;

        LeanTween.move(resultScreenWindow, new Vector2(0f, -1550f), 0.35f).setOnComplete(() =>
        {
            resultScreenWindow.gameObject.SetActive(false);
            LeanTween.resumeAll();
            Time.timeScale = 1f;
        }).setDelay(0f);
        Color c = fader.GetComponent<Image>().color;
        c.a = 1f;
        FadeInImage(fader, c, 0.25f, () =>
        {
            SceneController.LoadScene("menu", SceneController.LoadingScene.GameToMenu);
        });
    }

    /// <summary>
    /// Same exit as from the result screen, but from the pause window. The car sounds are also
    /// stopped.
    /// </summary>
    public void BackToGarage()
    {
        levelController.musicController.PlayClickSound();
        levelController.musicController.StopBackgroundMusic();
        if (GameData.IsSoundsEnabled())
        {
            levelController.carController.StopEngineSound();
            levelController.carController.StopTurboSound();
        }
        LeanTween.move(pauseWindow, new Vector2(0f, -1550f), 0.35f).setOnComplete(() =>
        {
            pauseWindow.gameObject.SetActive(false);
            LeanTween.resumeAll();
            Time.timeScale = 1f;
        });
        Color c = fader.GetComponent<Image>().color;
        c.a = 1f;
        FadeInImage(fader, c, 0.25f, () =>
        {
            SceneController.LoadScene("menu", SceneController.LoadingScene.GameToMenu);
        });
    }

    /// <summary>
    /// Cancels every tween first, so nothing paused or pending runs into the reload. The fade then
    /// reloads the active scene by build index.
    /// </summary>
    public void RestartGame()
    {
        LeanTween.cancelAll();
        levelController.musicController.PlayClickSound();
        levelController.musicController.StopBackgroundMusic();
        if (GameData.IsSoundsEnabled())
        {
            levelController.carController.StopEngineSound();
            levelController.carController.StopTurboSound();
        }
        LeanTween.move(pauseWindow, new Vector2(0f, -1550f), 0.35f).setOnComplete(() =>
        {
            pauseWindow.gameObject.SetActive(false);
            Time.timeScale = 1f;
        });

        Color c = fader.GetComponent<Image>().color;
        c.a = 1f;
        FadeInImage(fader, c, 0.25f, () =>
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        });
    }

    /// <summary>
    /// Clears the dim fader and slides the tutorial window off, deactivating it when the slide
    /// finishes.
    /// </summary>
    public void CloseTutorialWindow()
    {
        levelController.musicController.PlayClickSound();
        Color c = fader.GetComponent<Image>().color;
        c.a = 0f;
        FadeOutImage(fader, c, 0.1f, () =>
        {
            fader.gameObject.SetActive(false);
        });

        LeanTween.move(turboTutorialWindow, new Vector2(0f, -1550f), 0.35f).setOnComplete(() =>
        {
            turboTutorialWindow.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Each warning type has an on-screen flag, so a repeat call while it is showing is ignored.
    /// The flag clears when the text fades out.
    /// </summary>
    public void ShowNoFuelText()
    {
        if (isFuelWarningOnScreen) { return; }

        isFuelWarningOnScreen = true;

        ShowWarningText(1);
    }

    public void ShowNoTurboText()
    {
        if (isTurboWarningOnScreen) { return; }

        isTurboWarningOnScreen = true;

        ShowWarningText(2);
    }

    public void ShowTooSlowText()
    {
        if (isSlowSpeedWarningOnScreen) { return; }

        isSlowSpeedWarningOnScreen = true;

        ShowWarningText(3);
    }

    /// <summary>
    /// Hides the too-slow slot at once and zeroes its alpha, so it is transparent if reused. Any
    /// fade tween on it keeps running.
    /// </summary>
    public void HideTooSlowText()
    {
        isSlowSpeedWarningOnScreen = false;

        warningTexts[tooSlowTextId].gameObject.SetActive(false);
        Color c = warningTexts[tooSlowTextId].color;
        c.a = 0f;
        warningTexts[tooSlowTextId].color = c;
    }

    /// <summary>
    /// Uses the first inactive slot in warningTexts, and shows nothing if all are active. The text
    /// fades in over 0.2 s, holds for 2.5 s, fades out over 0.2 s, then deactivates and clears its
    /// flag.
    /// </summary>
    void ShowWarningText(int warningId)
    {
        for (int i = 0; i < warningTexts.Length; i++)
        {
            if (!warningTexts[i].gameObject.activeInHierarchy)
            {
                Color textColor = warningTexts[i].color;
                textColor.a = 0f;

                if (warningId == 1)
                {
                    warningTexts[i].text = TextManager.outOfFuelText;
                }
                else if (warningId == 2)
                {
                    warningTexts[i].text = TextManager.outOfTurboText;
                }
                else if (warningId == 3)
                {
                    warningTexts[i].text = TextManager.tooSlowText;
                    tooSlowTextId = i;
                }
                warningTexts[i].color = textColor;
                warningTexts[i].gameObject.SetActive(true);

                // The callbacks capture the loop variable i. The break below ends the loop at
                // once, so i keeps pointing at this slot.
                LeanTween.value(0f, 1f, 0.2f)
                    .setOnUpdate((float alpha) =>
                    {
                        textColor.a = alpha;
                        warningTexts[i].color = textColor;
                    }).setOnComplete(() =>
                    {
                        LeanTween.value(1f, 0f, 0.2f)
                            .setOnUpdate((float alpha) =>
                            {
                                textColor.a = alpha;
                                warningTexts[i].color = textColor;
                            })
                        .setOnComplete(() =>
                        {
                            warningTexts[i].gameObject.SetActive(false);

                            if (warningId == 1)
                            {
                                isFuelWarningOnScreen = false;
                            }
                            else if (warningId == 2)
                            {
                                isTurboWarningOnScreen = false;
                            }
                            else if (warningId == 3)
                            {
                                isSlowSpeedWarningOnScreen = false;
                            }
                        }).setDelay(2.5f);
                    });
                break;
            }
        }
    }

    /// <summary>
    /// Spawns the given number of coin sprites at the ad-button anchor, each starting 0.05 s after
    /// the previous. Example: delay 0.5 and 20 coins start from 0.5 s to 1.45 s.
    /// </summary>
    void AdCoinAnimation(float delay, int coins)
    {
        for (int i = 0; i < coins; i++)
        {
            GameObject coin = Instantiate(animationCoinGO, resScrn_coinAnimParent);
            coin.transform.position = resScrn_adCoinAnimPos.transform.position;
            StartCoroutine(AdCoinAnimationEnumerator(coin, (i * 0.05f) + delay));
        }
    }

    /// <summary>
    /// After its delay, a coin flies from the ad anchor to the total anchor over 0.2 s. It is
    /// offset by the curve times -10 on y, then plays a coin sound and destroys itself.
    /// </summary>
    IEnumerator AdCoinAnimationEnumerator(GameObject coinToAnimateGO, float delay)
    {
        yield return new WaitForSeconds(delay);

        coinToAnimateGO.SetActive(true);

        Vector3 relativePos = Vector3.zero;

        float t = 0f;
        while (t < 1f)
        {
            // t can pass 1 on the last frame, so the Lerp clamps the coin at the target position.
            t += Time.deltaTime / 0.2f;

            relativePos.y = coinAnimCurve.Evaluate(t) * -10f;
            coinToAnimateGO.transform.position = Vector3.Lerp(resScrn_adCoinAnimPos.transform.position, resScrn_totalCoinAnimPos.transform.position, t);
            coinToAnimateGO.transform.position += relativePos;

            yield return null;
        }

        levelController.musicController.PlayCoinSound();
        Destroy(coinToAnimateGO);
    }
}
