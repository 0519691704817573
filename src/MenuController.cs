using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;
using System;

#if ADD_ADS
using UnityEngine.Advertisements;
#endif

public class MenuController : MonoBehaviour
{
	[Space(15), Header("Controllers"), Space(5)]
	public MenuTextController menuTextController;

	[Space(15), Header("Menu"), Space(5)]
	public UpgradeUIObject[] upgradeUIObjects;
	public CarUIObject[] carUIObjects;

	//tlačidlá
	[Space(5)]
	public RectTransform playButton;
	public RectTransform mapButton;

	//Okná a fadre
	public RectTransform upgradeInfoWindow;
	public RectTransform settingsWindow;
	public RectTransform quitWindow;
	public RectTransform windowFader;
	public RectTransform menuFader;
	public RectTransform topFader;

	public RectTransform rateUsWindow;

	public TextMeshProUGUI coinText;
	public TextMeshProUGUI stageText;
	public RectTransform inverseMask;

	//Okni nastavení
	[Space(5), Header("Settings Window")]
	public Image musicBtnBg;
	public Image soundBtnBg;
	public GameObject musicDisGO;
	public GameObject soundDisGO;
	public Sprite[] musicSoundBgSprites;

	public TextMeshProUGUI gameNameText;
	public TextMeshProUGUI versionText;

	public Image languageImg;
	public Sprite[] languageSprites;

	[Space(5), Header("Upgrade Info Window")]
	public TextMeshProUGUI upgradeWindowHeaderText;
	public TextMeshProUGUI upgradeWindowInfoText;
	public TextMeshProUGUI upgradeWindowBtnText;
	public Button upgradeWindowBuyButton;
	public Color[] upgradePriceColors;

	//Shopy
	[Space(15), Header("Shop"), Space(5)]
	public ShopController shopController;
	public RectTransform shopWindow;

	public RectTransform[] buttonAnimCoinPositions;
	public RectTransform coinAnimationTargetPosition;
	public GameObject coinForAnimationGO;
	public float offsetOnX;

	//Mapa
	[Space(15), Header("Map")]
	[Space(5)]
	public GameObject map;
	public GameObject mapElements;
	public CarUIObject[] mapCarUIObjects;
	public CheckpointUIObject[] checkpointUIObjects;
	public GameObject actualCheckpointMarker;
	public LineRenderer mapRoadLR;
	public LineRenderer animatedRoadLR;
	public GameObject finishX;

	public Button mapGarageBtn;
	public TextMeshPro mapActualPositionText;

	//Intro Outro
	[Space(15), Header("Intro / Outro")]
	[Space(5)]
	public GameObject intro;
	public GameObject outro;

	public TypeWriterEffect typeWriterEffectIntro;
	public TypeWriterEffect typeWriterEffectOutro;

	[Space(15), Header("Game finished window")]
	[Space(5)]
	public RectTransform gameFinishedWindow;

	//Tutorial
	[Space(15), Header("Tutorial")]
	[Space(5)]
	public GameObject upgradeTutorialArrowsParenth;
	public GameObject buyButtonTutorialArrowsParenth;
	public GameObject playButtonTutorialArrowsParenth;

	//Unity Ads
	[Space(15), Header("Unity Ads")]
	[Space(5)]
	public AnimationCurve coinAnimCurve;
	public GameObject adButtonGO;
	public Button adButton;
	public TextMeshProUGUI adRewardText;
	public RectTransform adButtonGlareGO;
	public RectTransform adButtonCoinPosition;

	//Music
	[Space(15), Header("Music Controller")]
	[Space(5)]
	public MenuMusicController musicController;

	int prevUgradeIdx = -1;
	int actualUpgradeIdx = -1;
	[HideInInspector]
	public bool canClickOnUpgrades = true;
	[HideInInspector]
	public bool canClickOnPlay = true;
	[HideInInspector]
	public bool canCloseBuyWindow = true;

	//Upgrady
	int actualUpgradePrice;

	NumberFormatInfo nfi = new NumberFormatInfo()
	{
		NumberGroupSeparator = " ",
		NumberDecimalSeparator = ".",
	};

	//Premenné do mapy
	bool levelUp;
	bool isGameFinished;
	int unlockedLevelsCount;
	int levelId;
	int sectionId;
	//

	//Unity Reklamy
	Vector2 adBtnGlareStartPos;

	// Use this for initialization
	void Start()
	{
		SetUpgradePanels();
		SetActualCar();
		InitSettingsWindow();

		musicController.InitMusic();


		coinText.text = CoinManager.coins.ToString("N0", nfi) + TextManager.coinTMP;
		stageText.text = TextManager.stageText + " " + GameData.GetActualLevelId() + "-" + GameData.GetActualSectionId();

		SetAdButton();

		if (GameData.ShowIntro())
		{
			SetIntro();
		}
		else
		{
			if (GameController.isLevelUp)
			{
				Color fadeTopColor = topFader.GetComponent<Image>().color;
				fadeTopColor.a = 1;
				topFader.GetComponent<Image>().color = fadeTopColor;

				fadeTopColor.a = 0;
				map.SetActive(true);
				mapElements.SetActive(true);
				SetMap();

				FadeOutImage(topFader, fadeTopColor, 1,
					() =>
					{
						topFader.gameObject.SetActive(false);
						AnimateMap();
					});
			}
			else
			{
				Color fadeTopColor = topFader.GetComponent<Image>().color;
				fadeTopColor.a = 1;
				topFader.GetComponent<Image>().color = fadeTopColor;

				fadeTopColor.a = 0;
				FadeOutImage(topFader, fadeTopColor, 1,
					() =>
					{
						topFader.gameObject.SetActive(false);
					});
			}
		}

		if (GameData.showTutorial)
		{
			canCloseBuyWindow = false;
			canClickOnPlay = false;
			upgradeTutorialArrowsParenth.SetActive(true);
		}

	}

	public void CoinTextAfterAdAnimation()
	{
		int startNumber = CoinManager.coins - CoinManager.menuAdReward;
		LeanTween.value(coinText.gameObject, startNumber, CoinManager.coins, 0.8f)
			.setOnUpdate((float coins) =>
			{
				coinText.text = ((int)coins).ToString("N0", nfi) + TextManager.coinTMP;
			})
			.setDelay(0.4f);

		AdCoinAnimation(0.4f);

		for (int i = 0; i < upgradeUIObjects.Length; i++)
		{
			upgradeUIObjects[i].SetUpgradePriceColor();
		}
	}

	public void SetUpgradePriceColor()
	{
		for (int i = 0; i < upgradeUIObjects.Length; i++)
		{
			upgradeUIObjects[i].SetUpgradePriceColor();
		}
	}

	public void SetAdButton()
	{
	}

	public void OnAdButtonClick()
	{
		musicController.PlayClickSound();
		if (LeanTween.isTweening(coinText.gameObject))
		{
			LeanTween.cancel(coinText.gameObject);
			coinText.text = CoinManager.coins.ToString("N0", nfi) + TextManager.coinTMP;
		}
		StopAdBtnAnimation();
		adButton.interactable = false;
	}

	public void UpdateCoinText()
	{
		coinText.text = CoinManager.coins.ToString("N0", nfi) + TextManager.coinTMP;
		for (int i = 0; i < upgradeUIObjects.Length; i++)
		{
			upgradeUIObjects[i].SetUpgradePriceColor();
		}
	}

	public void SetUpgradePanels()
	{
		for (int i = 0; i < upgradeUIObjects.Length; i++)
		{
			upgradeUIObjects[i].SetUpgradeUIObject();
		}
	}

	public void SetActualCar()
	{
		for (int i = 0; i < carUIObjects.Length; i++)
		{
			if (i == GameData.GetActualCarIndex())
			{
				carUIObjects[i].SetCarUIObject();
			}
			else
			{
				carUIObjects[i].gameObject.SetActive(false);
			}
		}
	}

	void InitSettingsWindow()
	{
		musicDisGO.SetActive(!GameData.IsMusicEnabled());
		soundDisGO.SetActive(!GameData.IsSoundsEnabled());

		if (GameData.IsMusicEnabled())
		{
			musicBtnBg.sprite = musicSoundBgSprites[0];
		}
		else
		{
			musicBtnBg.sprite = musicSoundBgSprites[1];
		}

		if (GameData.IsSoundsEnabled())
		{
			soundBtnBg.sprite = musicSoundBgSprites[0];
		}
		else
		{
			soundBtnBg.sprite = musicSoundBgSprites[1];
		}

		gameNameText.text = Application.productName;
		versionText.text = Application.version;

		languageImg.sprite = languageSprites[TextManager.languageIdx];
	}

	public void RollLanguageLeft()
	{
		musicController.PlayClickSound();
		if (TextManager.languageIdx > 0)
		{
			TextManager.languageIdx--;
		}
		else
		{
			TextManager.languageIdx = 5;
		}

		languageImg.sprite = languageSprites[TextManager.languageIdx];

		TextManager.SaveLanguageIdx();
		TextManager.ChangeLanguage(TextManager.languageIdx);
		menuTextController.SetTexts();
	}

	public void RollLanguageRight()
	{
		musicController.PlayClickSound();
		if (TextManager.languageIdx < 5)
		{
			TextManager.languageIdx++;
		}
		else
		{
			TextManager.languageIdx = 0;
		}

		languageImg.sprite = languageSprites[TextManager.languageIdx];

		TextManager.SaveLanguageIdx();
		TextManager.ChangeLanguage(TextManager.languageIdx);
		menuTextController.SetTexts();
	}

	#region Buttons OnClick
	public void PlayButtonPressed()
	{
		if (!canClickOnPlay)
		{
			return;
		}

		StopAllCoroutines();
		musicController.PlayClickSound();
		musicController.StopBackgroundMusic();

		Color fadeTopColor = topFader.GetComponent<Image>().color;
		fadeTopColor.a = 0;
		topFader.GetComponent<Image>().color = fadeTopColor;

		fadeTopColor.a = 1;
		FadeInImage(topFader, fadeTopColor, 0, () => { GameController.PlayGame(); });

		if(GameData.showTutorial)
		{
			GameData.SetShowTutorial(false);
			playButtonTutorialArrowsParenth.SetActive(false);
		}
	}

	public void SetStageName()
	{
		stageText.text = TextManager.stageText + " " + GameData.GetActualLevelId() + "-" + GameData.GetActualSectionId();
    }

	public void MusicButtonPressed()
	{
		musicController.PlayClickSound();

		GameData.EnableMusic(!GameData.IsMusicEnabled());

		if (GameData.IsMusicEnabled())
		{
			musicBtnBg.sprite = musicSoundBgSprites[0];
			musicController.PlayBackgroundMusic();
		}
		else
		{
			musicBtnBg.sprite = musicSoundBgSprites[1];
			musicController.StopBackgroundMusic();
		}

		musicDisGO.SetActive(!GameData.IsMusicEnabled());
	}

	public void SoundButtonPressed()
	{
		GameData.EnableSounds(!GameData.IsSoundsEnabled());
		musicController.PlayClickSound();

		if (GameData.IsSoundsEnabled())
		{
			soundBtnBg.sprite = musicSoundBgSprites[0];
		}
		else
		{
			soundBtnBg.sprite = musicSoundBgSprites[1];
		}

		soundDisGO.SetActive(!GameData.IsSoundsEnabled());
	}

	public void CloseActualWindow()
	{
		musicController.PlayClickSound();

		if (settingsWindow.gameObject.activeInHierarchy && !LeanTween.isTweening(settingsWindow))
		{
			SettingsWindowOut();
		}
		else if (upgradeInfoWindow.gameObject.activeInHierarchy && !LeanTween.isTweening(upgradeInfoWindow) && canCloseBuyWindow)
		{
			UpgradeUIObjPressed(prevUgradeIdx);
			upgradeUIObjects[prevUgradeIdx].DeactivateUpgrade();
		}
		else if (quitWindow.gameObject.activeInHierarchy && !LeanTween.isTweening(quitWindow))
		{
			QuitWindowOut();
		}
		else if (gameFinishedWindow.gameObject.activeInHierarchy && !LeanTween.isTweening(gameFinishedWindow))
		{
			GameFinishedWindowOut();
		}
		else if (rateUsWindow.gameObject.activeInHierarchy && !LeanTween.isTweening(rateUsWindow))
		{
			RateUsWindowOut(0);
		}
	}

	public void QuitWindowIn()
	{
		MoveTransformInTween(Vector2.zero, quitWindow, 0);

		Color fadeWindowColor = windowFader.GetComponent<Image>().color;
		fadeWindowColor.a = 0.85f;

		FadeInImage(windowFader, fadeWindowColor, 0, null);
	}

	void QuitWindowOut()
	{
		MoveTransformOutTween(new Vector2(0, 900), quitWindow, 0);

		Color fadeWindowColor = windowFader.GetComponent<Image>().color;
		fadeWindowColor.a = 0;

		FadeOutImage(windowFader, fadeWindowColor, 0, () => { windowFader.gameObject.SetActive(false); });
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	public void UpgradeUIObjPressed(int upgradeIdx)
	{
		actualUpgradeIdx = upgradeIdx;
		if (!upgradeInfoWindow.gameObject.activeInHierarchy)
		{
			prevUgradeIdx = upgradeIdx;
			SetUpgradeWindow(upgradeIdx);
			MapAndPlayButtonsOut(0);
			UpgradeInfoWindowIn(0.45f);
		}
		else if (prevUgradeIdx == upgradeIdx)
		{
			UpgradeInfoWindowOut(0);
			MapAndPlayButtonsIn(0.45f);
		}
		else
		{
			SetUpgradeWindow(upgradeIdx);

			for (int j = 0; j < upgradeUIObjects.Length; j++)
			{
				if (j != upgradeIdx)
				{
					upgradeUIObjects[j].DeactivateUpgrade();
				}
			}

			prevUgradeIdx = upgradeIdx;
		}
	}

	void SetUpgradeWindow(int upgradeIdx)
	{
		Color colorBtn = upgradeWindowBtnText.color;
		upgradeWindowHeaderText.text = TextManager.upgradeNameTexts[upgradeIdx];
		upgradeWindowInfoText.text = TextManager.upgradeInfoTexts[upgradeIdx];

		//Setuje button ak je level max
		if (!GameData.CanUpgradeCar(GameData.GetActualCarIndex(), upgradeIdx))
		{
			upgradeWindowBtnText.text = TextManager.maxText;
			upgradeWindowBuyButton.interactable = false;

			colorBtn.a = 0.5f;
			upgradeWindowBtnText.color = colorBtn;
		}

		//Normálne
		else
		{
			actualUpgradePrice = GameData.GetUpgradePrice(GameData.GetActualCarIndex(), upgradeIdx);
			upgradeWindowBtnText.text = actualUpgradePrice.ToString() + TextManager.coinTMP;

			if (CoinManager.IsEnoughtCoinsToBuy(actualUpgradePrice))
			{
				upgradeWindowBuyButton.interactable = true;
				colorBtn.a = 1.0f;
				upgradeWindowBtnText.color = colorBtn;
			}
			else
			{
				upgradeWindowBuyButton.interactable = false;
				colorBtn.a = 0.5f;
				upgradeWindowBtnText.color = colorBtn;
			}
		}
	}

	public void BuyUpgrade()
	{
		int actualCarIdx = GameData.GetActualCarIndex();
		Color colorBtn = upgradeWindowBtnText.color;

		musicController.PlayKatchingSound();
		CoinManager.Buy(actualUpgradePrice);
		GameData.IncreaseCarUpdateLevel(actualCarIdx, actualUpgradeIdx);

		if(actualUpgradeIdx == 0 && !PlayerPrefs.HasKey("showTurboTutorial"))
		{
			PlayerPrefsX.SetBool("showTurboTutorial", true);
		}

		if (!GameData.CanUpgradeCar(actualCarIdx, actualUpgradeIdx))
		{
			upgradeWindowBtnText.text = TextManager.maxText;
			upgradeWindowBuyButton.interactable = false;

			colorBtn.a = 0.5f;
			upgradeWindowBtnText.color = colorBtn;
		}
		else
		{
			actualUpgradePrice = GameData.GetUpgradePrice(actualCarIdx, actualUpgradeIdx);
			upgradeWindowBtnText.text = actualUpgradePrice.ToString() + TextManager.coinTMP;

			if (CoinManager.IsEnoughtCoinsToBuy(actualUpgradePrice))
			{
				upgradeWindowBuyButton.interactable = true;
				colorBtn.a = 1.0f;
				upgradeWindowBtnText.color = colorBtn;
			}
			else
			{
				upgradeWindowBuyButton.interactable = false;
				colorBtn.a = 0.5f;
				upgradeWindowBtnText.color = colorBtn;
			}
		}

		mapCarUIObjects[actualCarIdx].SetCarUIObject();
		upgradeUIObjects[actualUpgradeIdx].SetUpgradeUIObject();
		coinText.text = CoinManager.coins.ToString("N0", nfi) + TextManager.coinTMP;

		for (int i = 0; i < upgradeUIObjects.Length; i++)
		{
			upgradeUIObjects[i].SetUpgradePriceColor();
		}

		if (GameData.showTutorial)
		{
			UpgradeUIObjPressed(prevUgradeIdx);
			upgradeUIObjects[prevUgradeIdx].DeactivateUpgrade();
			canClickOnPlay = true;
			buyButtonTutorialArrowsParenth.SetActive(false);
		}

		UpgradeInfoWindowOut(0);
		MapAndPlayButtonsIn(0.45f);

		//Taken upgrade animation
		if (prevUgradeIdx == 0 && GameData.GetCarUpgradeLevel(actualCarIdx, prevUgradeIdx) == 1)
		{
			carUIObjects[actualCarIdx].AnimateTurbo(0.5f);
		}
		else if (prevUgradeIdx == 1)
		{
			carUIObjects[actualCarIdx].AnimateWheels(0.5f);
		}
		else if (prevUgradeIdx == 2)
		{
			carUIObjects[actualCarIdx].AnimateArmor(GameData.GetCarUpgradeLevel(actualCarIdx, prevUgradeIdx), 0.5f);
		}
		else if (prevUgradeIdx == 3 && GameData.GetCarUpgradeLevel(actualCarIdx, prevUgradeIdx) == 1)
		{
			carUIObjects[actualCarIdx].AnimateGun(0.5f);
		}
		else
		{
			carUIObjects[actualCarIdx].CarDownAnimation(0.6f);
		}

		upgradeUIObjects[prevUgradeIdx].DeactivateUpgrade();
	}

	public void ShopWindowIn()
	{
		if(GameData.showTutorial)
		{
			return;
		}

		shopController.SetCashDoublerButton();

		musicController.PlayClickSound();
		MoveTransformInTween(Vector2.zero, shopWindow, 0);

		Color fadeWindowColor = windowFader.GetComponent<Image>().color;
		fadeWindowColor.a = 0.85f;

		LeanTween.delayedCall(0.1f, () =>
		{
			inverseMask.gameObject.SetActive(true);
			adButtonGO.SetActive(false);
		});
		FadeInImage(windowFader, fadeWindowColor, 0, null);
	}

	public void ShopWindowOut()
	{
		if (LeanTween.isTweening(shopWindow))
		{
			return;
		}

		StopCoinTextAnimation();

		MoveTransformOutTween(new Vector2(0, 1350), shopWindow, 0);

		Color fadeWindowColor = windowFader.GetComponent<Image>().color;
		fadeWindowColor.a = 0;

		FadeOutImage(windowFader, fadeWindowColor, 0, () => { inverseMask.gameObject.SetActive(false); windowFader.gameObject.SetActive(false); });
	}

	public void SettingsWindowIn()
	{
		musicController.PlayClickSound();
		MoveTransformInTween(Vector2.zero, settingsWindow, 0);

		Color fadeWindowColor = windowFader.GetComponent<Image>().color;
		fadeWindowColor.a = 0.85f;

		FadeInImage(windowFader, fadeWindowColor, 0, null);
	}

	void SettingsWindowOut()
	{
		MoveTransformOutTween(new Vector2(0, 900), settingsWindow, 0);

		Color fadeWindowColor = windowFader.GetComponent<Image>().color;
		fadeWindowColor.a = 0;

		FadeOutImage(windowFader, fadeWindowColor, 0, () => { windowFader.gameObject.SetActive(false); });
	}

	public void GameFinishedWindowIn()
	{
		MoveTransformInTween(Vector2.zero, gameFinishedWindow, 0);

		Color fadeWindowColor = menuFader.GetComponent<Image>().color;
		fadeWindowColor.a = 0.85f;

		FadeInImage(menuFader, fadeWindowColor, 0, null);
	}

	void GameFinishedWindowOut()
	{
		MoveTransformOutTween(new Vector2(0, 1000), gameFinishedWindow, 0);

		Color fadeWindowColor = menuFader.GetComponent<Image>().color;
		fadeWindowColor.a = 0;

		FadeOutImage(menuFader, fadeWindowColor, 0, () =>
		{
			menuFader.gameObject.SetActive(false);
			mapGarageBtn.interactable = true;
		});
	}

	public void MapIn()
	{
		if(GameData.showTutorial)
		{
			return;
		}

		musicController.PlayClickSound();

		Color faderColor = menuFader.GetComponent<Image>().color;

		faderColor.a = 1;
		FadeInImage(menuFader, faderColor, 0, () =>
		{
			map.SetActive(true);
			mapElements.SetActive(true);
			SetMap();

			faderColor.a = 0;
			FadeOutImage(menuFader, faderColor, 0.4f, () => { menuFader.gameObject.SetActive(false); });
		});
	}

	public void MapOut()
	{
		musicController.PlayClickSound();

		Color faderColor = menuFader.GetComponent<Image>().color;

		faderColor.a = 1;
		FadeInImage(menuFader, faderColor, 0, () =>
		{
			map.SetActive(false);
			mapElements.SetActive(false);

			faderColor.a = 0;
			FadeOutImage(menuFader, faderColor, 0.4f, () => { menuFader.gameObject.SetActive(false); });
		});
	}

	void MapAndPlayButtonsIn(float delay)
	{
		MoveTransformInTween(new Vector2(playButton.anchoredPosition.x, 117), playButton, delay);
		MoveTransformInTween(new Vector2(mapButton.anchoredPosition.x, 117), mapButton, delay);

		if(GameData.showTutorial)
		{
			playButtonTutorialArrowsParenth.SetActive(true);
		}
	}

	void MapAndPlayButtonsOut(float delay)
	{
		MoveTransformOutTween(new Vector2(playButton.anchoredPosition.x, 900), playButton, delay);
		MoveTransformOutTween(new Vector2(mapButton.anchoredPosition.x, 900), mapButton, delay);
	}

	void UpgradeInfoWindowIn(float delay)
	{
		MoveTransformInTween(new Vector2(0, 100), upgradeInfoWindow, delay);

		if(GameData.showTutorial)
		{
			buyButtonTutorialArrowsParenth.SetActive(true);
		}
	}

	void UpgradeInfoWindowOut(float delay)
	{
		MoveTransformOutTween(new Vector2(0, 900), upgradeInfoWindow, delay);
	}

	void RateUsWindowOut(float delay)
	{
		MoveTransformOutTween(new Vector2(0, 950), rateUsWindow, delay);

		Color fadeWindowColor = menuFader.GetComponent<Image>().color;
		fadeWindowColor.a = 0;

		FadeOutImage(menuFader, fadeWindowColor, 0, () => { menuFader.gameObject.SetActive(false); });
	}
	void RateUsWindowIn(float delay)
	{
		MoveTransformInTween(Vector2.zero, rateUsWindow, delay);

		Color fadeWindowColor = menuFader.GetComponent<Image>().color;
		fadeWindowColor.a = 0.85f;

		FadeInImage(menuFader, fadeWindowColor, 0, null);
	}

	void SetIntro()
	{
		intro.SetActive(true);
		Color topFaderColor = topFader.GetComponent<Image>().color;
		topFaderColor.a = 1;
		topFader.GetComponent<Image>().color = topFaderColor;

		topFaderColor.a = 0;
		FadeOutImage(topFader, topFaderColor, 3, () =>
		{
			topFader.gameObject.SetActive(false);
			typeWriterEffectIntro.StartTyping();
		});
	}

	void SetOutro()
	{
		Color topFaderColor = topFader.GetComponent<Image>().color;
		topFaderColor.a = 0;
		topFader.GetComponent<Image>().color = topFaderColor;

		topFaderColor.a = 1;
		topFader.gameObject.SetActive(true);
		FadeInImage(topFader, topFaderColor, 0, () =>
		{
			outro.SetActive(true);
			topFaderColor.a = 0;
			FadeOutImage(topFader, topFaderColor, 0, () =>
			{
				topFader.gameObject.SetActive(false);
				typeWriterEffectOutro.StartTyping();
			});
		});
	}

	public void IntroOutroOut()
	{
		if (intro.activeInHierarchy)
		{
			Color topfaderColor = topFader.GetComponent<Image>().color;
			topfaderColor.a = 1;

			FadeInImage(topFader, topfaderColor, 0, () =>
			{
				intro.SetActive(false);

				topfaderColor.a = 0;
				FadeOutImage(topFader, topfaderColor, 0.4f, () => { topFader.gameObject.SetActive(false); });
			});
			GameData.SetIntro(false);
		}
		else if (outro.activeInHierarchy)
		{
			Color topfaderColor = topFader.GetComponent<Image>().color;
			topfaderColor.a = 1;

			FadeInImage(topFader, topfaderColor, 0, () =>
			{
				GameData.SetOutro(false);
				GameController.isLevelUp = false;
				isGameFinished = false;

				SetMapAfterGameEnd();

				outro.SetActive(false);
				gameFinishedWindow.gameObject.SetActive(true);

				topfaderColor.a = 0.85f;
				menuFader.GetComponent<Image>().color = topfaderColor;

				menuFader.gameObject.SetActive(true);

				topfaderColor.a = 0;
				FadeOutImage(topFader, topfaderColor, 0.3f, () => { topFader.gameObject.SetActive(false); });
			});
		}
	}
	#endregion
	#region Map
	public void SetMap()
	{
		SetCheckpointUIObjects();
	}

	void SetCheckpointUIObjects()
	{
		levelUp = GameController.isLevelUp;
		if (!levelUp && GameData.IsGameFinished())
		{
			SetMapAfterGameEnd();
			return;
		}

		animatedRoadLR.gameObject.SetActive(false);
		levelId = GameData.GetActualLevelId();
		sectionId = GameData.GetActualSectionId();
		unlockedLevelsCount = ((levelId - 1) * 3) + sectionId;

		if (levelUp)
		{
			isGameFinished = GameData.IsGameFinished();
		}

		int tempLevelId = levelId;
		int tempSectionId = sectionId;
		if (levelUp && !isGameFinished)
		{
			tempLevelId = levelId;
			tempSectionId = sectionId;
			tempSectionId--;
			if (tempSectionId == 0)
			{
				tempSectionId = 3;
				if (tempLevelId != 1)
				{
					tempLevelId--;
				}
			}
			mapActualPositionText.text = "S-" + tempLevelId + "-" + tempSectionId;
		}
		else
		{
			mapActualPositionText.text = "S-" + levelId + "-" + sectionId;
		}

		//Levels cars set
		if (isGameFinished)
		{
			for (int j = 0; j < 4; j++)
			{
				mapCarUIObjects[j].SetCarUIObject();
			}
		}
		else if (levelUp && sectionId == 1)
		{
			for (int j = 0; j < levelId - 1; j++)
			{
				mapCarUIObjects[j].SetCarUIObject();
			}
		}
		else
		{
			for (int j = 0; j < levelId; j++)
			{
				mapCarUIObjects[j].SetCarUIObject();
			}
		}

		if (levelUp)
		{
			mapGarageBtn.interactable = false;
		}

		if (levelUp && !isGameFinished)
		{
			mapRoadLR.positionCount = (tempLevelId - 1) * 3 + tempSectionId;

			for (int i = 0; i < checkpointUIObjects.Length; i++)
			{
				if (i < ((tempLevelId - 1) * 3 + tempSectionId))
				{
					checkpointUIObjects[i].SetCheckpoint();
					mapRoadLR.SetPosition(i, checkpointUIObjects[i].transform.position);
				}
			}
		}
		else
		{
			mapRoadLR.positionCount = unlockedLevelsCount;

			for (int i = 0; i < checkpointUIObjects.Length; i++)
			{
				if (i < unlockedLevelsCount)
				{
					checkpointUIObjects[i].SetCheckpoint();
					mapRoadLR.SetPosition(i, checkpointUIObjects[i].transform.position);
				}
			}
		}

		if (levelUp && !isGameFinished)
		{
			SetActualLevelMarker(unlockedLevelsCount - 2);
		}
		else
		{
			SetActualLevelMarker(unlockedLevelsCount - 1);
		}
	}

	public void SetMapAfterGameEnd()
	{
		mapRoadLR.positionCount = 13;

		for (int j = 0; j < 4; j++)
		{
			mapCarUIObjects[j].SetCarUIObject();
		}

		for (int i = 0; i < checkpointUIObjects.Length; i++)
		{
			if (i < 12)
			{
				checkpointUIObjects[i].SetCheckpoint();
				mapRoadLR.SetPosition(i, checkpointUIObjects[i].transform.position);
			}
		}
		mapRoadLR.SetPosition(12, finishX.transform.position);

		unlockedLevelsCount = ((GameData.GetActualLevelId() - 1) * 3) + GameData.GetActualSectionId();
		SetActualLevelMarker(unlockedLevelsCount - 1);
		mapActualPositionText.text = "S-" + GameData.GetActualLevelId() + "-" + GameData.GetActualSectionId();
	}

	void AnimateMap()
	{
		if (isGameFinished)
		{
			AnimateMapRoad(checkpointUIObjects[unlockedLevelsCount - 1].transform.position, finishX.transform.position, 0.3F);
		}
		else
		{
			AnimateMapRoad(checkpointUIObjects[unlockedLevelsCount - 2].transform.position, checkpointUIObjects[unlockedLevelsCount - 1].transform.position, 0.3F);
		}
	}

	void SetActualLevelMarker(int levelIdx)
	{
		actualCheckpointMarker.transform.position = checkpointUIObjects[levelIdx].transform.position;
	}
	#endregion

	public void RateUs()
	{
		musicController.PlayClickSound();
		Application.OpenURL("market://details?id=com.example.app");
		RateUsWindowOut(0);
	}

	#region LeanTween
	public void AnimateMapRoad(Vector2 startPos, Vector2 endPos, float delay)
	{
		animatedRoadLR.gameObject.SetActive(false);

		animatedRoadLR.SetPosition(0, startPos);
		animatedRoadLR.SetPosition(1, startPos);

		animatedRoadLR.gameObject.SetActive(true);

		StartCoroutine(AnimateLine(startPos, endPos, delay));
	}

	void MoveTransformInTween(Vector2 moveTo, RectTransform transformToMove, float delay)
	{
		LeanTween.move(transformToMove, moveTo, 0.4f)
			.setOnStart(() => { transformToMove.gameObject.SetActive(true); })
			.setEase(LeanTweenType.easeOutBack)
			.setDelay(delay);
	}

	void MoveTransformOutTween(Vector2 moveTo, RectTransform transformToMove, float delay)
	{
		LeanTween.move(transformToMove, moveTo, 0.4f)
			.setOnComplete(() => { transformToMove.gameObject.SetActive(false); })
			.setEase(LeanTweenType.easeInBack)
			.setDelay(delay);
	}

	void FadeInImage(RectTransform transformToFade, Color colorToFade, float delay, Action OnTweenEnd)
	{
		LeanTween.color(transformToFade, colorToFade, 0.4f)
			.setOnStart(() => { transformToFade.gameObject.SetActive(true); })
			.setOnComplete(OnTweenEnd)
			.setDelay(delay);
	}

	void FadeOutImage(RectTransform transformToFade, Color colorToFade, float delay, Action OnTweenEnd)
	{
		transformToFade.gameObject.SetActive(true);

		LeanTween.color(transformToFade, colorToFade, 0.4f)
			.setOnComplete(OnTweenEnd)
			.setDelay(delay);
	}
	#endregion
	#region Enumerators
	IEnumerator AnimateLine(Vector2 startPos, Vector2 endPos, float delay)
	{
		yield return new WaitForSeconds(delay);

		float step = 1.0f / animatedRoadLR.material.mainTextureScale.x;
		int segmentCount = Mathf.RoundToInt(Vector2.Distance(startPos, endPos) / step);
		float timeForOneStep = 1.0f / segmentCount;

		Vector3 v3 = startPos;
		for (int i = 0; i < segmentCount; i++)
		{
			v3 = i * step * (endPos - startPos).normalized + startPos;
			animatedRoadLR.SetPosition(1, v3);
			yield return new WaitForSeconds(timeForOneStep);
		}

		LeanTween.move(actualCheckpointMarker, endPos, 0.5f)
			.setOnComplete(
			() =>
			{
				if (isGameFinished)
				{
					mapActualPositionText.text = LString.END;
					SetOutro();
				}
				else
				{
					if ((levelId == 2 || levelId == 3 || levelId == 4) && sectionId == 1)
					{
						mapCarUIObjects[levelId - 1].UnlockAnimation();
						mapActualPositionText.text = "S-" + levelId + "-" + sectionId;
					}
					else
					{
						mapActualPositionText.text = "S-" + levelId + "-" + sectionId;
					}

					if (levelId == 1 && sectionId == 2)
					{
						RateUsWindowIn(0);
					}
				}

				mapGarageBtn.interactable = true;
				GameController.isLevelUp = false;
			});
	}
	#endregion

	#region AdButton1
	public void StartAdBtnAnimation()
	{
		adButtonGlareGO.gameObject.SetActive(true);
		adBtnGlareStartPos = adButtonGlareGO.anchoredPosition;
		LeanTween.delayedCall(adButtonGlareGO.gameObject, 2, () =>
		{
			LeanTween.move(adButtonGlareGO, -adBtnGlareStartPos, 1.2f)
			.setOnComplete(() =>
			{
				adButtonGlareGO.anchoredPosition = adBtnGlareStartPos;
			});
		})
		.setRepeat(-1);
	}

	public void StopAdBtnAnimation()
	{
		LeanTween.cancel(adButtonGlareGO.gameObject);
		adButtonGlareGO.anchoredPosition = adBtnGlareStartPos;
		adButtonGlareGO.gameObject.SetActive(false);
	}
	#endregion

	#region Shop Coinbutton animation
	public void ShopCoinAnimationTest(int buttonIdx)
	{
		int startNumber = 5;
		int clearNumber = CoinManager.coins;

		if (buttonIdx == 0)
		{
			clearNumber -= 50;
			startNumber = 5;
		}
		else if (buttonIdx == 1)
		{
			clearNumber -= 1500;
			startNumber = 8;
		}
		else if (buttonIdx == 2)
		{
			clearNumber -= 10000;
			startNumber = 12;
		}
		else if (buttonIdx == 3)
		{
			clearNumber -= 35000;
			startNumber = 16;
		}

		LeanTween.value(coinText.gameObject, clearNumber, CoinManager.coins, (startNumber * 0.1f) + 0.2f)
			.setOnUpdate((float coins) =>
			{
				coinText.text = ((int)coins).ToString("N0", nfi) + TextManager.coinTMP;
			});

		for (int i = 0; i < startNumber; i++)
		{
			GameObject go = Instantiate(coinForAnimationGO, buttonAnimCoinPositions[buttonIdx]);
			go.transform.position = buttonAnimCoinPositions[buttonIdx].position;
			StartCoroutine(CoinAnimationEnumerator(buttonAnimCoinPositions[buttonIdx].transform.position, coinAnimationTargetPosition.gameObject, go, i * 0.1f));
		}

		for (int i = 0; i < upgradeUIObjects.Length; i++)
		{
			upgradeUIObjects[i].SetUpgradePriceColor();
		}
	}

	IEnumerator CoinAnimationEnumerator(Vector3 startPosition, GameObject animTargetGO, GameObject coinToAnimateGO, float delay)
	{
		yield return new WaitForSeconds(delay);

		float t = 0;
		while (t < 1)
		{
			t += Time.deltaTime / 0.3F;

			coinToAnimateGO.transform.position = Vector3.Lerp(startPosition, animTargetGO.transform.position, t);
			yield return null;
		}

		musicController.PlayCoinSound();
		Destroy(coinToAnimateGO);
	}

	void StopCoinTextAnimation()
	{
		if (LeanTween.isTweening(coinText.gameObject))
		{
			LeanTween.cancel(coinText.gameObject);
		}
		coinText.text = CoinManager.coins.ToString("N0", nfi) + TextManager.coinTMP;
	}
	#endregion

	#region Ad coinbutton animation
	public void AdCoinAnimation(float delay)
	{
		for (int i = 0; i < 10; i++)
		{
			GameObject go = Instantiate(coinForAnimationGO, adButtonGO.transform.parent.parent);
			go.transform.position = adButtonCoinPosition.position;
			StartCoroutine(AdCoinAnimationEnumerator(go, (i * 0.05f) + delay));
		}
	}

	IEnumerator AdCoinAnimationEnumerator(GameObject coinToAnimateGO, float delay)
	{
		yield return new WaitForSeconds(delay);

		coinToAnimateGO.SetActive(true);

		Vector3 v3 = Vector3.zero;

		float t = 0;
		while (t < 1)
		{
			t += Time.deltaTime / 0.2F;

			v3.y = coinAnimCurve.Evaluate(t) * -10;

			coinToAnimateGO.transform.position = Vector3.Lerp(adButtonCoinPosition.position, coinAnimationTargetPosition.transform.position, t);
			coinToAnimateGO.transform.position += v3;

			yield return null;
		}

		musicController.PlayCoinSound();
		Destroy(coinToAnimateGO);
	}
	#endregion
	#region TEST
	//Spúštaní pri tlačidle
	//zmaže levely aktuálneho auta
	public void DeleteUpgrades()
	{
		int[] carUpgradeLevels = new int[8];

		GameData.SetUpgradeLevels(GameData.GetActualCarIndex(), carUpgradeLevels);
	}
	#endregion
}
