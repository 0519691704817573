/*
 * Checks the game's rules class by class, each a Play subclass that starts afresh for every fact.
 * The classes cover GameData's prices, max levels and per-car and per-section records,
 * LevelController's end of a run, and CarController's controls, fuel, turbo and too-slow loss.
 * They also cover the languages, the shop's daily bonus, coin saving, obstacle pools, zombies and
 * the garage's guards. Many facts set saved values through GameData before ToGarage or ToRace so
 * the scene loads with them, then drive the game with Run. Some move transforms, call methods
 * directly or reload the splash to reach a case quickly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.SimpleAndroidNotifications;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// GameData's rules: prices by level and car, max levels, upgrade levels and bests kept per car and section.
/// </summary>
public class GameDataRules : Play
{
    /// <summary>
    /// For each of the eight slots, prices rise with the car index at level 0 and with every level
    /// car 0 buys. The inner loop buys up to the slot's max, and the extra increase after it must
    /// be refused: the level stays at the max, and car 1's level for that slot stays 0.
    /// </summary>
    [Fact]
    public void PricesRiseWithTheLevelAndTheCarUpToTheMaxLevel()
    {
        int[] maxLevels = { 3, 3, 3, 3, 4, 3, 4, 4 };
        for (int slot = 0; slot < 8; slot++)
        {
            Assert.Equal(maxLevels[slot], GameData.GetMaxUpdateLevel(slot));
            for (int car = 1; car < 4; car++)
            {
                // Car 0's slot is still at level 0 here, because the loop below raises it only
                // afterwards, and cars 1 to 3 are never raised, so these compare level-0 prices.
                Assert.True(GameData.GetUpgradePrice(car, slot) > GameData.GetUpgradePrice(car - 1, slot));
            }
            int price = 0;
            for (int level = 0; level < maxLevels[slot]; level++)
            {
                Assert.True(GameData.CanUpgradeCar(0, slot));
                Assert.True(GameData.GetUpgradePrice(0, slot) > price);
                price = GameData.GetUpgradePrice(0, slot);
                GameData.IncreaseCarUpdateLevel(0, slot);
            }
            GameData.IncreaseCarUpdateLevel(0, slot);
            Assert.False(GameData.CanUpgradeCar(0, slot));
            Assert.Equal(maxLevels[slot], GameData.GetCarUpgradeLevel(0, slot));
            Assert.Equal(0, GameData.GetCarUpgradeLevel(1, slot));
        }
        // Slot 0's level-0 price is 450 for car 1 and 750 for car 3; JobTests shows 300 for car 0.
        Assert.Equal(450, GameData.GetUpgradePrice(1, 0));
        Assert.Equal(750, GameData.GetUpgradePrice(3, 0));
    }

    /// <summary>
    /// SetUpgradeLevels saves a car's levels in one JSON string under "upgradeLevels", which is
    /// read back here through JsonUtility. Its miniCooper field holds car 0 and its porshce field
    /// holds car 1.
    /// </summary>
    [Fact]
    public void UpgradeLevelsAndBestsAreKeptPerCarAndSection()
    {
        int[] first = { 1, 2, 3, 0, 4, 1, 2, 3 };
        int[] second = { 3, 0, 1, 2, 0, 3, 4, 1 };
        GameData.SetUpgradeLevels(0, first);
        GameData.SetUpgradeLevels(1, second);
        UnlockedUpdateLevels saved = JsonUtility.FromJson<UnlockedUpdateLevels>(PlayerPrefs.GetString("upgradeLevels"));
        Assert.Equal(first, saved.miniCooper);
        Assert.Equal(second, saved.porshce);

        GameData.SetActualCarIndex(1);
        ToGarage();
        // Car 1's slot 3 is at level 2 (second[3]) and costs 2 700, printed with a space between
        // thousands. After DeleteUpgrades it is back at level 0 and costs 600.
        Assert.Contains("Upgrade3Price: 2 700 <sprite=0>", Screen());
        Run("tap MenuController DeleteUpgrades", "tap MenuController SetUpgradePanels");
        Assert.Contains("Upgrade3Price: 600 <sprite=0>", Screen());
        // DeleteUpgrades clears only the current car, index 1: car 0 keeps its levels and car 2
        // stays at 0.
        for (int slot = 0; slot < 8; slot++)
        {
            Assert.Equal(first[slot], GameData.GetCarUpgradeLevel(0, slot));
            Assert.Equal(0, GameData.GetCarUpgradeLevel(1, slot));
            Assert.Equal(0, GameData.GetCarUpgradeLevel(2, slot));
        }

        // Bests are keyed by level, then section. The values for (1, 2) and the distance for (2,
        // 1) must not show under other keys, and a key never set reads 0.
        GameData.SetBestDistance(120f, 1, 2);
        GameData.SetBestAvgSpeed(9f, 1, 2);
        GameData.SetMostZombiesHit(4, 1, 2);
        GameData.SetBestDistance(80f, 2, 1);
        Assert.Equal(120f, GameData.GetBestDistance(1, 2));
        Assert.Equal(80f, GameData.GetBestDistance(2, 1));
        Assert.Equal(0f, GameData.GetBestDistance(1, 1));
        Assert.Equal(9f, GameData.GetBestAvgSpeed(1, 2));
        Assert.Equal(0f, GameData.GetBestAvgSpeed(2, 1));
        Assert.Equal(4f, GameData.GetMostZombiesHit(1, 2));
        Assert.Equal(0f, GameData.GetMostZombiesHit(2, 1));
    }
}

/// <summary>
/// LevelController's end of a run: the stage advance at the finish, the end of the game, bests saved under the
/// section played, and a run that ends only once.
/// </summary>
public class LevelEndRules : Play
{
    /// <summary>
    /// One second of gas starts the run before the car is moved to 1.8 units short of the finish's
    /// x, keeping its height. A 0.1-second step then carries it over.
    /// </summary>
    private static void DriveOverTheFinish()
    {
        Run("tap LevelUIController GasDown", "wait 1");
        // Puts the car at the line rather than driving the whole section.
        Transform car = Level().carController.transform;
        car.position = new Vector3(Level().finishPosition.position.x - 1.8f, car.position.y, 0f);
        Run("wait 0.1");
    }

    /// <summary>
    /// Section 3 is level 1's last. Crossing it ends the run, moves to level 2, section 1 with car
    /// index 1 and raises isLevelUp, without finishing the game. The bests go under the section
    /// played, (1, 3): distance 200, some average speed, and the most-zombies record of 5 set
    /// before the race still standing. Level 2's section 1 gets nothing.
    /// </summary>
    [Fact]
    public void TheLastSectionOfALevelLeadsToTheNextLevelWithTheNextCar()
    {
        GameData.SetActualSectionId(3);
        GameData.SetMostZombiesHit(5, 1, 3);
        ToRace();
        DriveOverTheFinish();
        Assert.True(LevelController.isGameover);
        Assert.Equal(2, GameData.GetActualLevelId());
        Assert.Equal(1, GameData.GetActualSectionId());
        Assert.Equal(1, GameData.GetActualCarIndex());
        Assert.True(GameController.isLevelUp);
        Assert.False(GameData.IsGameFinished());
        Assert.Equal(200f, GameData.GetBestDistance(1, 3));
        Assert.True(GameData.GetBestAvgSpeed(1, 3) > 0f);
        Assert.Equal(5f, GameData.GetMostZombiesHit(1, 3));
        Assert.Equal(0f, GameData.GetBestDistance(2, 1));
        Run("wait 2");
        Assert.Contains("ResultHeader: STAGE COMPLETED", Screen());
    }

    /// <summary>
    /// Level 4, section 3 is the last stage, raced with car index 3, whose clone is Car4. Finishing
    /// it marks the game finished but keeps the stage at 4-3 and the car at 3 while still raising
    /// isLevelUp; its best distance is 300.
    /// </summary>
    [Fact]
    public void TheLastSectionFinishesTheGameAndKeeps4To3()
    {
        GameData.SetActualLevelId(4);
        GameData.SetActualSectionId(3);
        GameData.SetActualCarIndex(3);
        ToRace();
        Assert.NotNull(GameObject.Find("Car4(Clone)"));
        DriveOverTheFinish();
        Assert.True(GameData.IsGameFinished());
        Assert.Equal(4, GameData.GetActualLevelId());
        Assert.Equal(3, GameData.GetActualSectionId());
        Assert.Equal(3, GameData.GetActualCarIndex());
        Assert.True(GameController.isLevelUp);
        Assert.Equal(300f, GameData.GetBestDistance(4, 3));
    }

    /// <summary>
    /// With the game already finished, a stage picked on the map is replayed in place. Finishing
    /// level 2's section 3 keeps 2-3 and car 1 and doesn't raise isLevelUp, though the best of 230
    /// is saved.
    /// </summary>
    [Fact]
    public void AfterTheEndAFinishKeepsTheStagePickedOnTheMap()
    {
        GameData.SetIfGameIsFinished(true);
        GameData.SetActualLevelId(2);
        GameData.SetActualSectionId(3);
        GameData.SetActualCarIndex(1);
        ToRace();
        DriveOverTheFinish();
        Assert.Equal(2, GameData.GetActualLevelId());
        Assert.Equal(3, GameData.GetActualSectionId());
        Assert.Equal(1, GameData.GetActualCarIndex());
        Assert.False(GameController.isLevelUp);
        Assert.Equal(230f, GameData.GetBestDistance(2, 3));
    }

    /// <summary>
    /// The first GameLost ends the run, and four seconds later the result screen shows a balance
    /// above Play's 50. Calling GameLost and then SectionFinished after that must change nothing:
    /// the result distance, header and total, the balance, the stage 1-1 and isLevelUp all stay as
    /// they were.
    /// </summary>
    [Fact]
    public void ARunEndsOnlyOnce()
    {
        ToRace();
        Run("tap LevelUIController GasDown", "wait 2");
        Level().GameLost();
        Run("wait 4");
        Dictionary<string, string> result = Shown();
        int coins = CoinManager.coins;
        Assert.Equal("on", result["ResultGarageButton"]);
        Assert.True(coins > 50);

        Level().GameLost();
        Level().SectionFinished();
        Run("wait 0.1");
        Assert.Equal(result["ResultDistance"], Shown()["ResultDistance"]);
        Run("wait 4");
        Dictionary<string, string> after = Shown();
        Assert.Equal(coins, CoinManager.coins);
        Assert.Equal(result["ResultHeader"], after["ResultHeader"]);
        Assert.Equal(result["ResultTotalCoins"], after["ResultTotalCoins"]);
        Assert.Equal("1-1", after["stage"]);
        Assert.False(GameController.isLevelUp);
    }
}

/// <summary>
/// CarController's rules: no control before the first gas, fuel and turbo running out with their warnings,
/// and the too-slow loss.
/// </summary>
public class CarRules : Play
{
    private static CarController Car()
    {
        return Level().carController;
    }

    /// <summary>
    /// Slot 0, the turbo, is bought at level 1 so turbo is available. Before the first GasDown,
    /// TurnLeft, TurboDown and GasUp do nothing for 3 s: no turbo, no movement, no tilt, no
    /// too-slow loss and no warning. Once gas is down, turbo stays off until TurboDown is tapped
    /// again, and TurnLeft now tilts the car.
    /// </summary>
    [Fact]
    public void NothingAnswersBeforeTheFirstGas()
    {
        GameData.IncreaseCarUpdateLevel(0, 0);
        ToRace();
        Vector3 start = Car().transform.position;
        Run("tap LevelUIController TurnLeft", "tap LevelUIController TurboDown", "tap LevelUIController GasUp", "wait 3");
        Assert.False(Car().isTurboEnabled);
        Assert.Equal(start, Car().transform.position);
        Assert.Equal(0f, Car().transform.eulerAngles.z);
        Assert.False(LevelController.isGameover);
        Assert.DoesNotContain("Warning", Screen());

        Run("tap LevelUIController GasDown", "wait 0.5");
        Assert.False(Car().isTurboEnabled);
        Assert.Equal(0f, Car().transform.eulerAngles.z);
        Assert.True(Car().transform.position.x > start.x);
        Run("tap LevelUIController TurboDown", "tap LevelUIController TurnLeft", "wait 0.3");
        Assert.True(Car().isTurboEnabled);
        Assert.NotEqual(0f, Car().transform.eulerAngles.z);
    }

    /// <summary>
    /// GasDown then GasUp starts the run without driving. The car is lifted 50 units into the air
    /// and tilted 30 degrees. After 0.3 s its angular velocity must be negative, turning it
    /// clockwise toward level, and its angle must still lie between 1 and 30 degrees.
    /// </summary>
    [Fact]
    public void AnAirborneCarTiltedUpIsTurnedBackTowardsLevel()
    {
        ToRace();
        Run("tap LevelUIController GasDown", "tap LevelUIController GasUp");
        Car().transform.position += new Vector3(0f, 50f, 0f);
        Car().transform.rotation = Quaternion.Euler(0f, 0f, 30f);
        Run("wait 0.3");
        Assert.True(Car()._rigidbody2D.angularVelocity < 0f);
        Assert.InRange(Car().transform.eulerAngles.z, 1f, 30f);
    }

    /// <summary>
    /// Fuel set to 0.2 runs out within 0.5 s of gas and must read exactly 0, never below, with the
    /// warning shown. GasDown afterwards no longer pushes: half a second later the speed must be
    /// under 60% of what it was when the fuel ran out.
    /// </summary>
    [Fact]
    public void RunningOutOfFuelWarnsAndEndsThePush()
    {
        ToRace();
        Run("tap LevelUIController GasDown", "wait 1");
        // A full tank lasts longer than the section.
        Car().fuelAmount = 0.2f;
        Run("wait 0.5");
        Assert.Equal(0f, Car().fuelAmount);
        Assert.Contains("Warning1: OUT OF FUEL!", Screen());
        float speed = Car()._rigidbody2D.velocity.magnitude;
        Run("tap LevelUIController GasDown", "wait 0.5");
        Assert.True(Car()._rigidbody2D.velocity.magnitude < speed * 0.6f);
    }

    /// <summary>
    /// With slot 0 at level 1, turbo held from 0.2 s into the run lasts more than 2.5 s and less
    /// than 3.5 s. Once empty it must be off at exactly 0, with the thrusters stopped and the
    /// warning shown. Releasing and pressing again must not turn it back on.
    /// </summary>
    [Fact]
    public void RunningOutOfTurboWarnsAndEndsTheTurbo()
    {
        GameData.IncreaseCarUpdateLevel(0, 0);
        ToRace();
        Run("tap LevelUIController GasDown", "wait 0.2", "tap LevelUIController TurboDown", "wait 2.5");
        Assert.True(Car().isTurboEnabled);
        Assert.DoesNotContain("OUT OF TURBO!", Screen());
        Run("wait 1");
        Assert.Contains("Warning1: OUT OF TURBO!", Screen());
        Assert.False(Car().isTurboEnabled);
        Assert.Equal(0f, Car().turboAmount);
        Assert.False(Car().thrusterParticleSystem.isPlaying);
        Run("tap LevelUIController TurboUp", "tap LevelUIController TurboDown", "wait 0.1");
        Assert.False(Car().isTurboEnabled);
    }

    /// <summary>
    /// After GasUp the warning shows within 1.5 s while the run goes on. TurnLeft within that time
    /// clears the warning for at least 1.5 s. After TurnUp the run survives 1.5 s more and is lost
    /// by 2.5 s.
    /// </summary>
    [Fact]
    public void TooSlowForTwoSecondsLosesUnlessThePlayerActsInTime()
    {
        ToRace();
        Run("tap LevelUIController GasDown", "wait 1", "tap LevelUIController GasUp", "wait 1.5");
        Assert.Contains("TOO SLOW!", Screen());
        Assert.False(LevelController.isGameover);

        Run("tap LevelUIController TurnLeft", "wait 1.5");
        Assert.DoesNotContain("TOO SLOW!", Screen());
        Assert.False(LevelController.isGameover);

        Run("tap LevelUIController TurnUp", "wait 1.5");
        Assert.False(LevelController.isGameover);
        Run("wait 1");
        Assert.True(LevelController.isGameover);
    }
}

/// <summary>
/// LocalizationManager and TextManager: the six languages, English for any other, and the saved language
/// before the system's.
/// </summary>
public class LanguageRules : Play
{
    /// <summary>
    /// Sets the system's UI culture and reloads the splash. LoadScene only marks the load as
    /// pending and the end of a frame applies it, so the 3-second wait both builds the splash and
    /// passes through it to the menu. Application.systemLanguage walks the culture's parents by
    /// English name: "pl-PL" gives "Polish (Poland)", which doesn't match, then "pl" gives
    /// "Polish", which is SystemLanguage.Polish.
    /// </summary>
    private static void StartAgain(string culture)
    {
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(culture);
        SceneManager.LoadScene("splash");
        Run("wait 3");
    }

    /// <summary>
    /// Six rolls right from English pass through German, Spanish, French, Italian and Chinese and
    /// come back to English, each with its own stage and play texts. Languages outside these fall
    /// back to English, in the mixed case GetText returns, and ChineseTraditional shares the
    /// Chinese texts.
    /// </summary>
    [Fact]
    public void EachLanguageHasItsOwnTextsAndOthersGetEnglish()
    {
        ToGarage();
        Run("tap MenuController SettingsWindowIn", "wait 1");
        string[] stages = { "ETAPPE", "ETAPA", "ÉTAPE", "TAPPA", "关卡", "STAGE" };
        string[] plays = { "SPIELEN", "JUGAR", "JOUER", "GIOCA", "开始", "PLAY" };
        for (int i = 0; i < 6; i++)
        {
            Run("tap MenuController RollLanguageRight");
            Dictionary<string, string> shown = Shown();
            Assert.Equal(stages[i] + " 1-1", shown["StageText"]);
            Assert.Equal(plays[i], shown["PlayText"]);
        }

        foreach (string language in new[] { "Slovak", "Polish", "Unknown" })
        {
            LocalizationManager.i.init(language);
            Assert.Equal("Play", LocalizationManager.i.GetText("PLAY"));
        }
        LocalizationManager.i.init("ChineseTraditional");
        Assert.Equal("开始", LocalizationManager.i.GetText("PLAY"));
    }

    /// <summary>
    /// Polish isn't among the six, so the first start shows English at index 0, and, as the next
    /// start shows, it saves nothing. French then comes from the system culture. Rolling right
    /// saves Italian, index 4, which wins over the German system language at the third start.
    /// </summary>
    [Fact]
    public void TheSavedLanguageWinsOverTheSystemLanguage()
    {
        StartAgain("pl-PL");
        Assert.Equal("PLAY", Shown()["PlayText"]);
        Assert.Equal(0, TextManager.languageIdx);

        StartAgain("fr-FR");
        Assert.Equal("JOUER", Shown()["PlayText"]);
        Run("tap MenuController SettingsWindowIn", "wait 1", "tap MenuController RollLanguageRight");

        StartAgain("de-DE");
        Assert.Equal("GIOCA", Shown()["PlayText"]);
        Assert.Equal(4, TextManager.languageIdx);
    }
}

/// <summary>
/// ShopController's daily bonus: the 24 h countdown after a claim in any culture, and the second claim a day
/// later.
/// </summary>
public class ShopRules : Play
{
    [Fact]
    public void ADayAfterAClaimTheNextClaimGives500AndReschedulesTheReminder()
    {
        ToGarage();
        Run("tap MenuController ShopWindowIn", "wait 1", "tap ShopController ClaimBonus", "wait 1.5");
        Dictionary<string, string> shown = Shown();
        // The countdown is read about 1.5 s after the claim, so the pattern accepts 24:00:00 and
        // any second from 23:59:50 on.
        Assert.Matches("^(23:59:5[0-9]|24:00:00)$", shown["ClaimButtonText"]);
        Assert.Equal("off", shown["ClaimButton"]);
        NotificationParams first = NotificationManager.Pending[1];

        // InvariantCulture keeps "/" and ":" as written, so the claim time 25 hours back is stored
        // under "playDate" in this exact pattern whatever the current culture.
        string dayAgo = DateTime.Now.AddHours(-25).ToString("MM/dd/yy H:mm:ss", CultureInfo.InvariantCulture);
        PlayerPrefs.SetString("playDate", dayAgo);
        // The running countdown read the claim time once; the day later shows at the next start.
        Run("tap MenuController ShopWindowOut", "wait 1");
        SceneManager.LoadScene("splash");
        Run("wait 3", "tap MenuController ShopWindowIn", "wait 1");
        shown = Shown();
        Assert.Equal("on", shown["ClaimButton"]);
        Assert.Equal("COLLECT", shown["ClaimButtonText"]);
        // The second claim gives 500 where the first gave 50, and it replaces the reminder:
        // Pending still holds one entry, under key 1, now a new object due 24 hours later.
        Assert.Equal("+ 500 <sprite=0>", shown["DailyBonusAmount"]);

        int coins = CoinManager.coins;
        Run("tap ShopController ClaimBonus", "wait 1.5");
        Assert.Equal(coins + 500, CoinManager.coins);
        Assert.Equal("off", Shown()["ClaimButton"]);
        Assert.Single(NotificationManager.Pending);
        Assert.NotSame(first, NotificationManager.Pending[1]);
        Assert.Equal(TimeSpan.FromHours(24), NotificationManager.Pending[1].Delay);
    }

    /// <summary>
    /// Under de-DE the date separator is a dot instead of a slash, and the claim must still start
    /// the countdown from 24 hours.
    /// </summary>
    [Fact]
    public void UnderAGermanCultureAClaimStartsTheCountdown()
    {
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
        ToGarage();
        Run("tap MenuController ShopWindowIn", "wait 1", "tap ShopController ClaimBonus", "wait 1.5");
        Assert.Matches("^(23:59:5[0-9]|24:00:00)$", Shown()["ClaimButtonText"]);
    }
}

/// <summary>
/// CoinManager: a price equal to the balance is affordable, and every change is saved and read back at the
/// next start.
/// </summary>
public class CoinRules : Play
{
    /// <summary>
    /// Upgrade4 costs 50, exactly Play's balance, so the buy button is on and the purchase leaves
    /// 0, saved at once under "coins". The static balance is then set back to 50 and the splash
    /// reloaded. Within half a second the balance is read back as the saved 0, and the garage shows
    /// it.
    /// </summary>
    [Fact]
    public void TheWholeBalanceBuysAndTheBalanceIsKeptForTheNextStart()
    {
        ToGarage();
        Run("tap Upgrade4 OnClick", "wait 1");
        Assert.Equal("on", Shown()["UpgradeBuyButton"]);
        Run("tap MenuController BuyUpgrade", "wait 1.5");
        Assert.Equal(0, CoinManager.coins);
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));

        CoinManager.coins = 50;
        SceneManager.LoadScene("splash");
        Run("wait 0.5");
        Assert.Equal(0, CoinManager.coins);
        Run("wait 3");
        Assert.Equal("0 <sprite=0>", Shown()["CoinText"]);
    }
}

/// <summary>
/// Obstacle and ObjectPooler: a crate breaks only when hit hard, its parts hide and it goes back whole to its
/// pool; a pool grows only when allowed.
/// </summary>
public class ObstacleRules : Play
{
    /// <summary>
    /// GetObject hands out an object without activating it, so Place moves and activates it itself.
    /// Until it is activated, the next call returns the same object, as the pool fact checks.
    /// </summary>
    private static GameObject Place(string pool, float x, float y)
    {
        GameObject crate = GameObject.Find(pool).GetComponent<ObjectPooler>().GetObject();
        crate.transform.position = new Vector3(x, y, 0f);
        crate.SetActive(true);
        return crate;
    }

    /// <summary>
    /// Crate2 at x 2.4 is reached soon after the start and stays whole, its parts hidden. Crate1 at
    /// x 6 is hit harder and breaks: its sprite and collider are hidden and its parts shown.
    /// </summary>
    [Fact]
    public void AHardHitBreaksACrateThatComesBackWholeToItsPool()
    {
        ToRace();
        Obstacle soft = Place("Crate2Pool", 2.4f, 0.8f).GetComponent<Obstacle>();
        Obstacle hard = Place("Crate1Pool", 6f, 0.8f).GetComponent<Obstacle>();
        Run("tap LevelUIController GasDown", "wait 1.4");
        Assert.True(soft.spriteRenderer.enabled);
        Assert.All(soft.obstacleParts, part => Assert.False(part.gameObject.activeSelf));
        Assert.False(hard.spriteRenderer.enabled);
        Assert.False(hard.boxColl2D.enabled);
        Assert.All(hard.obstacleParts, part => Assert.True(part.gameObject.activeSelf));

        // Within 3.5 s more the broken crate resets: parts hidden, object inactive, sprite and
        // collider back on, body Dynamic. It is also the next object its pool hands out.
        Run("tap LevelUIController GasUp", "wait 3.5");
        Assert.All(hard.obstacleParts, part => Assert.False(part.gameObject.activeSelf));
        Assert.False(hard.gameObject.activeSelf);
        Assert.True(hard.spriteRenderer.enabled);
        Assert.True(hard.boxColl2D.enabled);
        Assert.Equal(RigidbodyType2D.Dynamic, hard.rb2D.bodyType);
        Assert.Same(hard.gameObject, GameObject.Find("Crate1Pool").GetComponent<ObjectPooler>().GetObject());

        // Placed again at y 100, the crate meets a new object on layer 15 that has a
        // BoxCollider2D, and it is deactivated within 0.1 s.
        Place("Crate1Pool", 0f, 100f);
        GameObject catcher = new GameObject("Catcher");
        catcher.layer = 15;
        catcher.AddComponent<BoxCollider2D>();
        catcher.transform.position = new Vector3(0f, 100f, 0f);
        Run("wait 0.1");
        Assert.False(hard.gameObject.activeSelf);
    }

    /// <summary>
    /// The fixed pool can't grow, so once three of its objects are out it returns null. The growing
    /// pool makes a new object, not among those taken, and gives it again on the next call because
    /// it is still inactive. Deactivating taken[1], the first plank, makes it available from the
    /// fixed pool again.
    /// </summary>
    [Fact]
    public void OnlyAPoolThatMayGrowGivesMoreThanItHolds()
    {
        ToRace();
        ObjectPooler growing = GameObject.Find("Crate3Pool").GetComponent<ObjectPooler>();
        ObjectPooler fixedPool = GameObject.Find("WoodPlank1Pool").GetComponent<ObjectPooler>();
        fixedPool.canGrow = false;
        List<GameObject> taken = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            taken.Add(Place("Crate3Pool", 10f * i, 100f));
            taken.Add(Place("WoodPlank1Pool", 10f * i, 120f));
        }
        Assert.Null(fixedPool.GetObject());
        GameObject extra = growing.GetObject();
        Assert.NotNull(extra);
        Assert.DoesNotContain(extra, taken);
        Assert.Same(extra, growing.GetObject());

        taken[1].SetActive(false);
        Assert.Same(taken[1], fixedPool.GetObject());
    }
}

/// <summary>
/// Zombie: a small zombie hit by the car counts 1, a big one 3, and a zombie already hit counts nothing.
/// </summary>
public class ZombieRules : Play
{
    /// <summary>
    /// The small zombie at x 3 is hit within 1.2 s and counts 1, and the big one at x 9 adds 3 for
    /// a total of 4. Calling HitZombie again on both then adds nothing.
    /// </summary>
    [Fact]
    public void SmallCountsOneBigCountsThreeAndASecondHitNothing()
    {
        ToRace();
        Zombie small = GameObject.Find("SmallZombieBody").GetComponent<Zombie>();
        Zombie big = GameObject.Find("BigZombieBody").GetComponent<Zombie>();
        GameObject.Find("SmallZombie").transform.position = new Vector3(3f, 0f, 0f);
        GameObject.Find("BigZombie").transform.position = new Vector3(9f, 0f, 0f);
        Run("tap LevelUIController GasDown", "wait 1.2");
        Assert.Equal(1, LevelController.zombiesHit);
        Run("wait 1");
        Assert.Equal(4, LevelController.zombiesHit);

        small.HitZombie(Vector2.one);
        big.HitZombie(Vector2.one);
        Run("wait 0.5");
        Assert.Equal(4, LevelController.zombiesHit);
    }

    /// <summary>
    /// Renderer.UpdateVisibility judges view by position only. At the default orthographicSize of
    /// 5, the view spans 5 units up and down and 5 × 1920 / 1080 ≈ 8.89 units sideways, so a zombie
    /// 5 units right of the camera is in view. Moving the camera 100 units away disables the
    /// skeleton and freezes its x. Moving back enables the skeleton, and the zombie walks left
    /// again.
    /// </summary>
    [Fact]
    public void ABigZombieThatLeftTheViewMovesAgainWhenTheCameraComesBack()
    {
        ToRace();
        Transform big = GameObject.Find("BigZombie").transform;
        SkeletonAnimation skeleton = GameObject.Find("BigZombieBody").GetComponent<SkeletonAnimation>();
        Transform view = Camera.main.transform;
        big.position = new Vector3(view.position.x + 5f, 0f, 0f);
        Run("wait 0.5");
        view.position += new Vector3(100f, 0f, 0f);
        Run("wait 0.5");
        Assert.False(skeleton.enabled);
        float x = big.position.x;
        Run("wait 0.5");
        Assert.Equal(x, big.position.x);

        view.position -= new Vector3(100f, 0f, 0f);
        Run("wait 0.5");
        Assert.True(skeleton.gameObject.activeInHierarchy);
        Assert.True(skeleton.enabled);
        Assert.True(big.position.x < x);
    }
}

/// <summary>
/// The garage's checks against harmless mistakes: an unaffordable upgrade, a slot at its max and a checkpoint
/// tapped before the game is finished.
/// </summary>
public class GarageGuardRules : Play
{
    /// <summary>
    /// Three increases take slot 0 to its max of 3, so its price and buy text read MAX and the buy
    /// button is off; selecting Upgrade4 at 50 turns the button back on. At 199 coins, slot 5's
    /// price of 200 is out of reach. Before the game is finished a map checkpoint changes nothing:
    /// the stage stays 1-1, the car 0 and the balance 199.
    /// </summary>
    [Fact]
    public void UnaffordableOrMaxedUpgradesAndEarlyCheckpointTapsChangeNothing()
    {
        for (int i = 0; i < 3; i++)
        {
            GameData.IncreaseCarUpdateLevel(0, 0);
        }
        ToGarage();
        Run("tap Upgrade4 OnClick", "wait 1");
        Assert.Equal("on", Shown()["UpgradeBuyButton"]);
        Run("tap Upgrade0 OnClick", "wait 1");
        Dictionary<string, string> shown = Shown();
        Assert.Equal("MAX", shown["Upgrade0Price"]);
        Assert.Equal("MAX", shown["UpgradeBuyText"]);
        Assert.Equal("off", shown["UpgradeBuyButton"]);

        Run("tap Upgrade4 OnClick", "wait 1");
        Assert.Equal("on", Shown()["UpgradeBuyButton"]);
        CoinManager.coins = 199;
        Run("tap Upgrade5 OnClick", "wait 1");
        shown = Shown();
        Assert.Equal("200 <sprite=0>", shown["UpgradeBuyText"]);
        Assert.Equal("off", shown["UpgradeBuyButton"]);

        Run("tap Upgrade5 OnClick", "wait 1", "tap MenuController MapIn", "wait 1.5", "tap Checkpoint5 OnMouseDown", "wait 1");
        shown = Shown();
        Assert.Equal("S-1-1", shown["MapPositionText"]);
        Assert.Equal("STAGE 1-1", shown["StageText"]);
        Assert.Equal("1-1", shown["stage"]);
        Assert.Equal("0", shown["car"]);
        Assert.Equal(199, CoinManager.coins);
    }
}
