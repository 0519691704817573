/*
 * Builds the menu scene in one call to Build. It creates the music controller, MenuController,
 * MenuTextController and ShopController and links them to one another. It then passes them to
 * helpers that each add one part of the interface and store its pieces in their fields. The
 * windows are parked above the canvas at y 900 to 1350, while the map lives outside the canvas in
 * world units. The three faders are made last, after every other canvas child; the top fader's
 * arguments differ from the other two (1 and true instead of 0 and false).
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the menu scene: the garage (coins, stage, play and map buttons, the eight upgrade rows, the four
/// cars), the upgrade info, settings, quit, rate-us, shop and game-finished windows, the map, the intro
/// and outro, the tutorial arrows, the hidden ad button and the faders.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// The order fixes languageSprites: index i holds the sprite named "flag" plus
    /// LanguageNames[i].
    /// </summary>
    private static readonly string[] LanguageNames = { "English", "German", "Spanish", "French", "Italian", "Chinese" };

    public static void Build()
    {
        GameObject prefabs = Kit.Make("MenuPrefabs", null, 0f, 0f, false);
        GameObject canvas = Kit.Make("MenuCanvas");

        GameObject musicObject = Kit.Make("MusicController", canvas);
        musicObject.tag = "MusicController";
        MenuMusicController music = BuildMusic(musicObject);

        GameObject menuObject = Kit.Make("MenuController", canvas);
        menuObject.tag = "MenuController";
        MenuController menu = Kit.Add<MenuController>(menuObject);
        menu.musicController = music;

        // The menu and the text controller both hold the shop, and the shop holds the menu back.
        MenuTextController texts = Kit.Add<MenuTextController>(Kit.Make("MenuTextController", canvas));
        menu.menuTextController = texts;

        ShopController shop = Kit.Add<ShopController>(Kit.Make("ShopController", canvas));
        menu.shopController = shop;
        texts.shopController = shop;
        shop.menuController = menu;

        // The garage needs the shop for the shop button's notification icon; the map needs
        // MenuTextController for the map's garage button text.
        BuildGarage(canvas, menu, texts, shop);
        BuildUpgradeWindow(canvas, menu);
        BuildSettingsWindow(canvas, menu, texts);
        BuildQuitWindow(canvas, menu, texts);
        BuildRateUsWindow(canvas, menu, texts);
        BuildShopWindow(canvas, menu, texts, shop);
        BuildGameFinishedWindow(canvas, menu, texts);
        BuildMap(canvas, menu, texts);
        BuildStory(canvas, menu, texts);
        BuildTutorial(canvas, menu);

        GameObject coin = Kit.Make("AnimationCoin", prefabs);
        Kit.Add<Image>(coin).sprite = Kit.Sprite("coin");
        menu.coinForAnimationGO = coin;
        menu.coinAnimCurve = Kit.Bump();

        menu.windowFader = Kit.Rect(Kit.Fader("WindowFader", canvas, 0f, false).gameObject);
        menu.menuFader = Kit.Rect(Kit.Fader("MenuFader", canvas, 0f, false).gameObject);
        menu.topFader = Kit.Rect(Kit.Fader("TopFader", canvas, 1f, true).gameObject);

    }

    private static MenuMusicController BuildMusic(GameObject musicObject)
    {
        MenuMusicController music = Kit.Add<MenuMusicController>(musicObject);
        music.musicSource = Kit.Add<AudioSource>(Kit.Make("MenuMusicSource", musicObject));
        music.musicSource.clip = Kit.Clip("menuMusic");
        music.soundSource = Kit.Add<AudioSource>(Kit.Make("MenuSoundSource", musicObject));
        music.buttonClick = Kit.Clip("buttonClick");
        music.katching = Kit.Clip("katching");
        music.drill = Kit.Clip("drill");
        music.coin1 = Kit.Clip("coin1");
        music.coin2 = Kit.Clip("coin2");
        return music;
    }

    private static void BuildGarage(GameObject canvas, MenuController menu, MenuTextController texts, ShopController shop)
    {
        GameObject garage = Kit.Make("Garage", canvas);

        // The coin count sits at the top right, and the coin animation target is 100 to its left.
        menu.coinText = Kit.Text("CoinText", garage, "", 700f, 480f);
        menu.coinAnimationTargetPosition = Kit.Rect("CoinTarget", garage, 600f, 480f);
        menu.stageText = Kit.Text("StageText", garage, "", -650f, 480f);
        texts.stageText = menu.stageText;

        // The play tutorial arrows in BuildTutorial are centred on this same point, (650, 117).
        Button play = Kit.Button("PlayButton", garage, 650f, 117f);
        menu.playButton = Kit.Rect(play.gameObject);
        texts.playText = Kit.Text("PlayText", play);

        Button map = Kit.Button("MapButton", garage, 300f, 117f);
        menu.mapButton = Kit.Rect(map.gameObject);
        texts.mapText = Kit.Text("MapText", map);

        Kit.Button("SettingsButton", garage, -880f, 480f);

        Button shopButton = Kit.Button("ShopButton", garage, -880f, 360f);
        texts.shopButtonText = Kit.Text("ShopButtonText", shopButton);
        shop.menuNotificationIcon = Kit.Text("ShopButtonNotification", shopButton, "!", 60f, 40f, false).gameObject;

        GameObject rows = Kit.Make("UpgradeRows", garage, -600f, 0f);
        // Both sprite pairs are shared by all eight rows; rows start on index 1, rowNormal.
        Sprite[] barSprites = Kit.Sprites("barFull", "barEmpty");
        Sprite[] rowSprites = Kit.Sprites("rowSelected", "rowNormal");
        menu.upgradeUIObjects = new UpgradeUIObject[8];
        for (int i = 0; i < 8; i++)
        {
            // Rows form a 4 by 2 grid: columns 230 apart by i % 4, the first four rows at y 150
            // and the rest at -100. Row 5 lands at (230, -100).
            GameObject rowObject = Kit.Make("Upgrade" + i, rows, (i % 4) * 230f, i < 4 ? 150f : -100f);
            UpgradeUIObject row = Kit.Add<UpgradeUIObject>(rowObject);
            row.upgradeIndex = i;
            row.menuController = menu;
            row.barSprites = barSprites;
            row.backgroundSprites = rowSprites;
            row.backgroundImg = Kit.Add<Image>(rowObject);
            row.backgroundImg.sprite = rowSprites[1];
            // One bar per level of this upgrade, 30 apart from x -60.
            row.upgradeBarImgs = new Image[GameData.GetMaxUpdateLevel(i)];
            for (int b = 0; b < row.upgradeBarImgs.Length; b++)
            {
                row.upgradeBarImgs[b] = Kit.Image("Upgrade" + i + "Bar" + (b + 1), rowObject, -60f + b * 30f, -40f);
            }
            row.upgradePriceText = Kit.Text("Upgrade" + i + "Price", rowObject, "", 0f, -80f);
            menu.upgradeUIObjects[i] = row;
        }

        menu.carUIObjects = new CarUIObject[4];
        for (int c = 0; c < 4; c++)
        {
            // All four garage cars are placed at the same point, (350, -250).
            menu.carUIObjects[c] = BuildCar("Car" + c, c, garage, false, 350f, -250f);
        }

        // The ad panel is built with its active flag false.
        GameObject adPanel = Kit.Make("AdButtonPanel", garage, 650f, -450f, false);
        menu.adButtonGO = adPanel;
        menu.adButton = Kit.Button("AdButton", adPanel);
        texts.adText = Kit.Text("AdText", menu.adButton, "", 0f, 30f);
        menu.adRewardText = Kit.Text("AdReward", menu.adButton, "", 0f, -30f);
        menu.adButtonGlareGO = Kit.Rect("AdGlare", menu.adButton.gameObject, -120f, 0f, false);
        menu.adButtonCoinPosition = Kit.Rect("AdCoinPosition", adPanel);
    }

    /// <summary>
    /// One car: the body with its wheels, hidden armors, turbo and gun that the upgrades show, and the lock
    /// that the map's locked cars wear.
    /// </summary>
    private static CarUIObject BuildCar(string name, int carId, GameObject parent, bool isOnMap, float x, float y)
    {
        GameObject root = Kit.Make(name, parent, x, y);
        CarUIObject car = Kit.Add<CarUIObject>(root);
        car.carId = carId;
        car.isOnMap = isOnMap;
        // moveAnimationDistance is 20 units straight down.
        car.moveAnimationDistance = new Vector2(0f, -20f);

        GameObject body = Kit.Make(name + "Body", root);
        Kit.Add<Image>(body).sprite = Kit.Sprite("car" + carId);
        car.carBody = Kit.Rect(body);

        car.armors = new RectTransform[GameData.GetMaxUpdateLevel(2)];
        for (int a = 0; a < car.armors.Length; a++)
        {
            // One armor image per level of upgrade 2, 60 apart from x -60, all built inactive.
            car.armors[a] = Kit.Rect(Kit.Image(name + "Armor" + (a + 1), body, -60f + a * 60f, 30f, false).gameObject);
        }
        car.wheelImgs = new[] { Kit.Image(name + "WheelBack", body, -90f, -45f), Kit.Image(name + "WheelFront", body, 90f, -45f) };
        // Inactive copies placed at the same points as the two wheels.
        car.wheelForAnimImgs = new[]
        {
            Kit.Image(name + "WheelBackDrop", body, -90f, -45f, false),
            Kit.Image(name + "WheelFrontDrop", body, 90f, -45f, false),
        };
        car.wheelSprites = Kit.Sprites("wheel", GameData.GetMaxUpdateLevel(1));
        car.turbo = Kit.Rect(Kit.Image(name + "Turbo", body, -140f, 0f, false).gameObject);
        car.gun = Kit.Rect(Kit.Image(name + "Gun", body, 40f, 60f, false).gameObject);
        // isOnMap is passed as the active flag, so the lock and the sheet start shown on the map
        // cars and hidden in the garage.
        car.lockImg = Kit.Image(name + "Lock", root, 0f, 0f, isOnMap);
        car.sheetImg = Kit.Image(name + "Sheet", root, 0f, 0f, isOnMap);
        return car;
    }

    private static void BuildUpgradeWindow(GameObject canvas, MenuController menu)
    {
        // Parked at y 900, above the screen, like the settings and quit windows.
        GameObject window = Kit.Make("UpgradeInfoWindow", canvas, 0f, 900f, false);
        menu.upgradeInfoWindow = Kit.Rect(window);
        menu.upgradeWindowHeaderText = Kit.Text("UpgradeName", window, "", 0f, 150f);
        menu.upgradeWindowInfoText = Kit.Text("UpgradeInfo", window, "", 0f, 50f);
        menu.upgradeWindowBuyButton = Kit.Button("UpgradeBuyButton", window, 0f, -100f);
        menu.upgradeWindowBtnText = Kit.Text("UpgradeBuyText", menu.upgradeWindowBuyButton);
        // Two colours: white and half-transparent white.
        menu.upgradePriceColors = new[] { Color.white, new Color(1f, 1f, 1f, 0.5f) };
        Kit.Button("UpgradeCloseButton", window, 350f, 150f);
    }

    private static void BuildSettingsWindow(GameObject canvas, MenuController menu, MenuTextController texts)
    {
        GameObject window = Kit.Make("SettingsWindow", canvas, 0f, 900f, false);
        menu.settingsWindow = Kit.Rect(window);
        texts.settingsHeaderText = Kit.Text("SettingsHeader", window, "", 0f, 250f);

        Button musicButton = Kit.Button("MusicButton", window, -150f, 100f);
        menu.musicBtnBg = musicButton.GetComponent<Image>();
        menu.musicDisGO = Kit.Text("MusicDisabled", musicButton, "X").gameObject;
        Button soundButton = Kit.Button("SoundButton", window, 150f, 100f);
        menu.soundBtnBg = soundButton.GetComponent<Image>();
        menu.soundDisGO = Kit.Text("SoundDisabled", soundButton, "X").gameObject;
        menu.musicSoundBgSprites = Kit.Sprites("toggleOn", "toggleOff");

        Kit.Button("LanguageLeftButton", window, -200f, -50f);
        menu.languageImg = Kit.Image("LanguageFlag", window, 0f, -50f);
        Kit.Button("LanguageRightButton", window, 200f, -50f);
        // One flag per language name, in the same order.
        menu.languageSprites = new Sprite[LanguageNames.Length];
        for (int i = 0; i < LanguageNames.Length; i++)
        {
            menu.languageSprites[i] = Kit.Sprite("flag" + LanguageNames[i]);
        }

        menu.gameNameText = Kit.Text("GameName", window, "", 0f, -180f);
        menu.versionText = Kit.Text("Version", window, "", 0f, -230f);
        Kit.Button("SettingsCloseButton", window, 350f, 250f);
    }

    private static void BuildQuitWindow(GameObject canvas, MenuController menu, MenuTextController texts)
    {
        GameObject window = Kit.Make("QuitWindow", canvas, 0f, 900f, false);
        menu.quitWindow = Kit.Rect(window);
        texts.quitHeaderText = Kit.Text("QuitHeader", window, "", 0f, 150f);
        texts.quitQuestionText = Kit.Text("QuitQuestion", window, "", 0f, 50f);
        texts.quitYesButtonText = Kit.Text("QuitYesText", Kit.Button("QuitYesButton", window, -150f, -100f));
        texts.quitNoButtonText = Kit.Text("QuitNoText", Kit.Button("QuitNoButton", window, 150f, -100f));
    }

    private static void BuildRateUsWindow(GameObject canvas, MenuController menu, MenuTextController texts)
    {
        GameObject window = Kit.Make("RateUsWindow", canvas, 0f, 950f, false);
        menu.rateUsWindow = Kit.Rect(window);
        texts.rateUsHeaderText = Kit.Text("RateUsHeader", window, "", 0f, 200f);
        texts.rateUsLikeItText = Kit.Text("RateUsLikeIt", window, "", 0f, 100f);
        texts.rateUsGiveUs5Text = Kit.Text("RateUsGiveUs5", window, "", 0f, 0f);
        texts.rateUsButtonText = Kit.Text("RateUsButtonText", Kit.Button("RateUsButton", window, 0f, -150f));
        Kit.Button("RateUsCloseButton", window, 350f, 200f);
    }

    /// <summary>
    /// The shop window with the daily bonus; the coin packs and the coin doubler sit in an inactive panel,
    /// since nothing handles their purchase.
    /// </summary>
    private static void BuildShopWindow(GameObject canvas, MenuController menu, MenuTextController texts, ShopController shop)
    {
        // The bonus amount, the three pack amounts and their prices, and the doubler price.
        shop.dailyBonusCoins = 50;
        shop.walletOfCashCoins = 1500;
        shop.bagOfCashCoins = 10000;
        shop.loadOfCashCoins = 35000;
        shop.walletOfCashPrice = 0.99f;
        shop.bagOfCashPrice = 2.99f;
        shop.loadOfCashPrice = 5.99f;
        shop.cashDoublerPrice = 1.99f;
        shop.purchasedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        shop.buttonColor = Color.white;

        GameObject window = Kit.Make("ShopWindow", canvas, 0f, 1350f, false);
        menu.shopWindow = Kit.Rect(window);
        texts.shopWindowHeaderText = Kit.Text("ShopHeader", window, "", 0f, 450f);
        Kit.Button("ShopCloseButton", window, 850f, 450f);

        GameObject bonus = Kit.Make("DailyBonusPanel", window, -600f, 0f);
        texts.shopWindow1HeaderText = Kit.Text("DailyBonusHeader", bonus, "", 0f, 200f);
        shop.claimWindowText = Kit.Text("DailyBonusAmount", bonus, "", 0f, 50f);
        shop.claimButton = Kit.Button("ClaimButton", bonus, 0f, -150f);
        shop.claimBtnText = Kit.Text("ClaimButtonText", shop.claimButton);
        shop.nextInText = Kit.Text("NextInText", bonus, "", 0f, -80f);
        texts.nextInText = shop.nextInText;
        shop.shopNotificationIcon = Kit.Text("ShopNotification", bonus, "!", 120f, 200f, false).gameObject;

        // The coin packs are parked under the inactive CoinPacks panel, as the summary says.
        GameObject packs = Kit.Make("CoinPacks", window, 200f, 0f, false);
        GameObject wallet = Kit.Make("WalletPanel", packs, -300f, 0f);
        texts.shopWindow2HeaderText = Kit.Text("WalletHeader", wallet);
        shop.walletOfCashWindowText = Kit.Text("WalletAmount", wallet);
        shop.walletOfCashBtnText = Kit.Text("WalletButtonText", Kit.Button("WalletButton", wallet));
        GameObject bag = Kit.Make("BagPanel", packs, 0f, 0f);
        texts.shopWindow3HeaderText = Kit.Text("BagHeader", bag);
        shop.bagOfCashWindowText = Kit.Text("BagAmount", bag);
        shop.bagOfCashBtnText = Kit.Text("BagButtonText", Kit.Button("BagButton", bag));
        GameObject load = Kit.Make("LoadPanel", packs, 300f, 0f);
        texts.shopWindow4HeaderText = Kit.Text("LoadHeader", load);
        shop.loadOfCashWindowText = Kit.Text("LoadAmount", load);
        shop.loadOfCashBtnText = Kit.Text("LoadButtonText", Kit.Button("LoadButton", load));
        GameObject doubler = Kit.Make("CoinDoublerPanel", packs, 600f, 0f);
        texts.shopWindow5HeaderText = Kit.Text("DoublerHeader", doubler);
        texts.shopWindow5Text = Kit.Text("DoublerText", doubler);
        shop.cashDoublerButton = Kit.Button("CashDoublerButton", doubler);
        shop.cashDoublerBtnText = Kit.Text("CashDoublerButtonText", shop.cashDoublerButton);

        // Four positions: the first at the claim button's point (0, -150), then one in each pack
        // panel.
        menu.buttonAnimCoinPositions = new[]
        {
            Kit.Rect("CoinAnimPosition1", bonus, 0f, -150f),
            Kit.Rect("CoinAnimPosition2", wallet),
            Kit.Rect("CoinAnimPosition3", bag),
            Kit.Rect("CoinAnimPosition4", load),
        };
        // The inverse mask is a child of the canvas, not the shop window.
        menu.inverseMask = Kit.Rect("InverseMask", canvas, 0f, 0f, false);
    }

    /// <summary>
    /// Placed where it shows: the outro's end activates it without moving it in.
    /// </summary>
    private static void BuildGameFinishedWindow(GameObject canvas, MenuController menu, MenuTextController texts)
    {
        GameObject window = Kit.Make("GameFinishedWindow", canvas, 0f, 0f, false);
        menu.gameFinishedWindow = Kit.Rect(window);
        texts.endGameText = Kit.Text("GameFinishedText", window, "", 0f, 50f);
        Kit.Button("GameFinishedCloseButton", window, 350f, 200f);
    }

    /// <summary>
    /// The map is in world units: twelve checkpoints a few units apart along a zigzag road, the finish mark
    /// after them, the four level cars beside their first checkpoints, the roads, the marker, the position
    /// text and the button back to the garage.
    /// </summary>
    private static void BuildMap(GameObject canvas, MenuController menu, MenuTextController texts)
    {
        menu.map = Kit.Make("Map", canvas, 0f, 0f, false);
        Kit.Image("MapBackground", menu.map);

        // Created with no parent, so the map's elements are in world units, not canvas units.
        GameObject elements = Kit.Make("MapElements", null, 0f, 0f, false);
        menu.mapElements = elements;

        menu.mapRoadLR = Kit.Add<LineRenderer>(Kit.Make("MapRoad", elements));
        menu.animatedRoadLR = Kit.Add<LineRenderer>(Kit.Make("AnimatedRoad", elements, 0f, 0f, false));
        // The animated road's texture scale is 2 on x.
        menu.animatedRoadLR.material.mainTextureScale = new Vector2(2f, 1f);

        menu.checkpointUIObjects = new CheckpointUIObject[12];
        for (int i = 0; i < 12; i++)
        {
            // Checkpoints step 2.4 from x -13.2 to 13.2 and alternate between y -1.5 and 1.5,
            // which makes the zigzag.
            GameObject point = Kit.Make("Checkpoint" + (i + 1), elements, -13.2f + i * 2.4f, i % 2 == 0 ? -1.5f : 1.5f);
            CheckpointUIObject checkpoint = Kit.Add<CheckpointUIObject>(point);
            // Integer division gives stages 1 to 4 with three sections each: i = 7 is stage 3,
            // section 2.
            checkpoint.stageId = i / 3 + 1;
            checkpoint.sectionId = i % 3 + 1;
            checkpoint.checkpointColor = new Color(1f, 0.6f, 0f, 1f);
            checkpoint.checkpointImage = Kit.Add<SpriteRenderer>(point);
            checkpoint.checkpointImage.sprite = Kit.Sprite("checkpoint");
            checkpoint.checkpointImage.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            menu.checkpointUIObjects[i] = checkpoint;
        }
        // The finish is the thirteenth step: -13.2 + 28.8 = 15.6, at y -1.5 because 12 is even.
        menu.finishX = Kit.Make("FinishX", elements, -13.2f + 12 * 2.4f, -1.5f);
        Kit.Add<SpriteRenderer>(menu.finishX).sprite = Kit.Sprite("finishX");
        // The marker starts on the first checkpoint.
        menu.actualCheckpointMarker = Kit.Make("CheckpointMarker", elements, -13.2f, -1.5f);
        Kit.Add<SpriteRenderer>(menu.actualCheckpointMarker).sprite = Kit.Sprite("marker");

        menu.mapCarUIObjects = new CarUIObject[4];
        for (int c = 0; c < 4; c++)
        {
            // Car c sits 7.2 = 3 × 2.4 further along, below checkpoint 3c (x -13.2, -6, 1.2 and
            // 8.4): the first checkpoint of stage c + 1.
            menu.mapCarUIObjects[c] = BuildCar("MapCar" + c, c, elements, true, -13.2f + c * 7.2f, -4f);
        }

        // A world-space TextMeshPro, since the map is outside the canvas.
        menu.mapActualPositionText = Kit.Add<TextMeshPro>(Kit.Make("MapPositionText", elements, 0f, 4.5f));
        menu.mapGarageBtn = Kit.Button("MapGarageButton", elements, 12f, 4.5f);
        texts.mapGarageText = Kit.Text("MapGarageText", menu.mapGarageBtn);
    }

    private static void BuildStory(GameObject canvas, MenuController menu, MenuTextController texts)
    {
        menu.intro = Kit.Make("Intro", canvas, 0f, 0f, false);
        menu.typeWriterEffectIntro = BuildTypeWriter("Intro", menu.intro, menu);
        // MenuTextController is given the same text components that the writers use.
        texts.introText = menu.typeWriterEffectIntro.textMeshProText;
        texts.introSkipButtonText = Kit.Text("IntroSkipText", menu.typeWriterEffectIntro.skipButton);

        menu.outro = Kit.Make("Outro", canvas, 0f, 0f, false);
        menu.typeWriterEffectOutro = BuildTypeWriter("Outro", menu.outro, menu);
        texts.outroText = menu.typeWriterEffectOutro.textMeshProText;
        texts.outroSkipButtonText = Kit.Text("OutroSkipText", menu.typeWriterEffectOutro.skipButton);
    }

    private static TypeWriterEffect BuildTypeWriter(string name, GameObject parent, MenuController menu)
    {
        TypeWriterEffect writer = Kit.Add<TypeWriterEffect>(Kit.Make(name + "TypeWriter", parent));
        writer.menuController = menu;
        // The text is centred 100 up, and the skip button is at the bottom right.
        writer.textMeshProText = Kit.Text(name + "Text", writer, "", 0f, 100f);
        writer.skipButton = Kit.Button(name + "SkipButton", writer.gameObject, 800f, -450f);
        return writer;
    }

    /// <summary>
    /// The three tutorial arrow pairs, drawn as arrow glyphs on each side of what they point at.
    /// </summary>
    private static void BuildTutorial(GameObject canvas, MenuController menu)
    {
        menu.upgradeTutorialArrowsParenth = BuildArrows("UpgradeTutorialArrows", canvas, -600f, -100f);
        menu.buyButtonTutorialArrowsParenth = BuildArrows("BuyTutorialArrows", canvas, 0f, 0f);
        menu.playButtonTutorialArrowsParenth = BuildArrows("PlayTutorialArrows", canvas, 650f, 117f);
    }

    private static GameObject BuildArrows(string name, GameObject canvas, float x, float y)
    {
        GameObject parent = Kit.Make(name, canvas, x, y, false);
        TutorialArrowAnimation animation = Kit.Add<TutorialArrowAnimation>(parent);
        animation.distance = new Vector2(20f, 0f);
        // "UpgradeTutorialArrows" becomes "UpgradeArrow".
        string prefix = name.Replace("TutorialArrows", "Arrow");
        // The right-pointing glyph sits 160 to the left and the left-pointing glyph 160 to the
        // right, so both point inward. The animation's distance is 20 along x.
        animation.arrows = new[]
        {
            Kit.Rect(Kit.Text(prefix + "Left", parent, "→", -160f, 0f).gameObject),
            Kit.Rect(Kit.Text(prefix + "Right", parent, "←", 160f, 0f).gameObject),
        };
        return parent;
    }
}
