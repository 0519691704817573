/*
 * Drives one upgrade tile for the currently selected car. SetUpgradeUIObject fills the level bars
 * and shows either the price or "MAX". SetUpgradePriceColor dims the price when the upgrade is
 * maxed or unaffordable. OnClick toggles the tile's selected background and reports upgradeIndex
 * to menuController. All values are read from GameData and CoinManager on each call, so calling
 * the methods again refreshes the tile.
 */
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeUIObject : MonoBehaviour
{
	[Space(15), Header("Obj Elements")]
	[Space(5)]
	public int upgradeIndex;
	public Image[] upgradeBarImgs;
	public Image backgroundImg;
	public TextMeshProUGUI upgradePriceText;

	[Space(5)]
	public Sprite[] barSprites;
	public Sprite[] backgroundSprites;

	[Space(15), Header("Menu Controller")]
	[Space(5)]
	public MenuController menuController;

	private NumberFormatInfo nfi = new NumberFormatInfo
	{
		NumberGroupSeparator = " ",
		NumberDecimalSeparator = ".",
	};

	private bool isActive;

	public void SetUpgradeUIObject()
	{
		int upgradeLvl = GameData.GetCarUpgradeLevel(GameData.GetActualCarIndex(), upgradeIndex);
		int maxUpgradeLvl = GameData.GetMaxUpdateLevel(upgradeIndex);
		for (int i = 0; i < maxUpgradeLvl; i++)
		{
			// Bars below the current level get the filled sprite: level 3 of 5 fills bars 0 to 2
			// and leaves bars 3 and 4 empty.
			if (i < upgradeLvl && upgradeLvl != 0)
			{
				upgradeBarImgs[i].sprite = barSprites[0];
			}
			else
			{
				upgradeBarImgs[i].sprite = barSprites[1];
			}
		}
		if (!GameData.CanUpgradeCar(GameData.GetActualCarIndex(), upgradeIndex))
		{
			upgradePriceText.text = "MAX";
			// Only the alpha changes, so the text's existing colour is kept.
			Color col = upgradePriceText.color;
			col.a = 0.5f;
			upgradePriceText.color = col;
		}
		else
		{
			int price = GameData.GetUpgradePrice(GameData.GetActualCarIndex(), upgradeIndex);
			upgradePriceText.text = price.ToString("N0", nfi) + TextManager.coinTMP;
			SetUpgradePriceColor();
		}
	}

	public void SetUpgradePriceColor()
	{
		if (!GameData.CanUpgradeCar(GameData.GetActualCarIndex(), upgradeIndex))
		{
			Color col = upgradePriceText.color;
			col.a = 0.5f;
			upgradePriceText.color = col;
		}
		else if (GameData.GetUpgradePrice(GameData.GetActualCarIndex(), upgradeIndex) > CoinManager.coins)
		{
			Color col = upgradePriceText.color;
			col.a = 0.5f;
			upgradePriceText.color = col;
		}
		else
		{
			Color col = upgradePriceText.color;
			col.a = 1f;
			upgradePriceText.color = col;
		}
	}

	void ChangeBackground()
	{
		if (isActive)			
			backgroundImg.sprite = backgroundSprites[0];		
		else		
			backgroundImg.sprite = backgroundSprites[1];		
	}

	public void DeactivateUpgrade()
	{
		if (isActive)
		{
			isActive = false;
			ChangeBackground();
		}
	}


	public void OnClick()
	{
		// Ignores clicks while either menu tween runs, during the tutorial on any upgrade other
		// than index 4, or while upgrade clicks are locked.
		if (LeanTween.isTweening(menuController.upgradeInfoWindow) || LeanTween.isTweening(menuController.playButton) || (GameData.showTutorial == true && upgradeIndex != 4) || menuController.canClickOnUpgrades == false)
			return;

		menuController.musicController.PlayClickSound();

		// The tutorial's click on upgrade 4 locks further upgrade clicks and hides the tutorial
		// arrows.
		if (GameData.showTutorial == true && upgradeIndex == 4 && menuController.canClickOnUpgrades == true)
		{
			menuController.canClickOnUpgrades = false;
			menuController.upgradeTutorialArrowsParenth.SetActive(false);
		}

		isActive = !isActive;
		ChangeBackground();
		menuController.UpgradeUIObjPressed(upgradeIndex);
	}

}
