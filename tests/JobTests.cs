/*
 * Plays the example end to end, one xUnit fact per game feature, each starting from Play's fresh
 * boot. A fact sends command lines through Run, of the forms "wait <seconds>" and "tap <object>
 * <method>" with an optional argument. It then reads the result from Screen, whose first line
 * names the scene, from Shown's name-to-text map, and from static members of GameData,
 * CoinManager, LevelController and Engine. The waits are part of each check, since reading too
 * early sees a scene or panel before it changes. Named reaches objects whose state the screen
 * lines don't print.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

/// <summary>
/// One short test for each job of the game, run through the example's scenes as a player would.
/// </summary>
public class JobTests : Play
{
    /// <summary>
    /// After a 3-second wait the splash has handed over to the menu, and its texts are in English
    /// because Play sets the UI culture to en-US.
    /// </summary>
    [Fact]
    public void SplashLoadsTheMenuWithTheTexts()
    {
        // Screen's first line starts with the current scene's name, so StartsWith tells which
        // scene is up.
        Assert.StartsWith("splash", Screen());
        Run("wait 3");
        string screen = Screen();
        Assert.StartsWith("menu", screen);
        Assert.Contains("StageText: STAGE 1-1", screen);
        Assert.Contains("PlayText: PLAY", screen);
    }

    /// <summary>
    /// Unlike ToGarage, this fact doesn't call GameData.SetIntro(false) or SetShowTutorial(false),
    /// so the garage opens on the intro as on a first run. The 50 coins are Play's starting
    /// balance, and 300 is slot 0's price for car 0 at level 0.
    /// </summary>
    [Fact]
    public void GarageShowsCoinsStageAndRowsAndTypesTheIntroOnTheFirstRun()
    {
        Run("wait 3");
        Dictionary<string, string> shown = Shown();
        Assert.Equal("50 <sprite=0>", shown["CoinText"]);
        Assert.Equal("STAGE 1-1", shown["StageText"]);
        Assert.Equal("300 <sprite=0>", shown["Upgrade0Price"]);
        Assert.Equal("→", shown["UpgradeArrowLeft"]);
        Assert.True(Named("Car0").activeInHierarchy);
        // At 3.8 s into the garage the intro is only partly typed. The sample must begin the text
        // that SkipWriting completes, and the full text must be more than 40 characters longer, so
        // skipping finishes the same text instead of restarting it.
        Run("wait 3.8");
        string typed = Shown()["IntroText"];
        Run("tap IntroTypeWriter SkipWriting");
        shown = Shown();
        Assert.StartsWith("THE D", typed);
        Assert.StartsWith(typed, shown["IntroText"]);
        Assert.True(shown["IntroText"].Length > typed.Length + 40);
        Assert.Equal("off", shown["IntroSkipButton"]);
        Run("wait 3");
        Assert.DoesNotContain("IntroText", Screen());
    }

    [Fact]
    public void BuyingAnUpgradeTakesCoinsRaisesTheLevelAndPutsThePartOnTheCar()
    {
        // This is set before the garage opens, so the buy panel is judged against exactly 300,
        // slot 0's price at level 0. The purchase must leave 0 coins, level 1, the next price of
        // 700 and the turbo part shown on Car0.
        CoinManager.coins = 300;
        ToGarage();
        Run("tap Upgrade0 OnClick", "wait 1");
        Dictionary<string, string> shown = Shown();
        Assert.Equal("TURBO", shown["UpgradeName"]);
        Assert.Equal("300 <sprite=0>", shown["UpgradeBuyText"]);
        Assert.Equal("on", shown["UpgradeBuyButton"]);
        Run("tap MenuController BuyUpgrade", "wait 1.5");
        Assert.Equal(0, CoinManager.coins);
        Assert.Equal(1, GameData.GetCarUpgradeLevel(0, 0));
        Assert.Equal("700 <sprite=0>", Shown()["Upgrade0Price"]);
        Assert.True(Named("Car0Turbo").activeInHierarchy);
    }

    /// <summary>
    /// MusicButtonPressed toggles the music: the first press stops the menu music and the second,
    /// after the language change, starts it again. RollLanguageRight moves from English to German,
    /// which is index 1 and is saved under "languageIdx" at once.
    /// </summary>
    [Fact]
    public void SettingsStopAndStartTheMusicAndChangeAndKeepTheLanguage()
    {
        ToGarage();
        AudioSource music = Named("MenuMusicSource").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Run("tap MenuController SettingsWindowIn", "wait 1", "tap MenuController MusicButtonPressed", "wait 1");
        Assert.False(music.isPlaying);
        Run("tap MenuController RollLanguageRight", "wait 0.5");
        Dictionary<string, string> shown = Shown();
        Assert.Equal("ETAPPE 1-1", shown["StageText"]);
        Assert.Equal("SPIELEN", shown["PlayText"]);
        Assert.Equal("EINSTELLUNGEN", shown["SettingsHeader"]);
        Assert.Equal(1, PlayerPrefs.GetInt("languageIdx"));
        Run("tap MenuController MusicButtonPressed", "wait 1");
        Assert.True(music.isPlaying);
    }

    /// <summary>
    /// Claiming adds 50 coins both to the static balance and to the saved "coins" key. It turns the
    /// button text into a countdown under 24 hours, switches the button off, drops the shop
    /// button's badge and leaves a reminder under key 1 due one day later.
    /// </summary>
    [Fact]
    public void ClaimingTheDailyBonusAddsCoinsAndSchedulesTheReminder()
    {
        ToGarage();
        int coins = CoinManager.coins;
        Run("tap MenuController ShopWindowIn", "wait 1");
        Assert.Equal("on", Shown()["ClaimButton"]);
        Run("tap ShopController ClaimBonus", "wait 1.5");
        Dictionary<string, string> shown = Shown();
        Assert.Equal(coins + 50, CoinManager.coins);
        Assert.Equal(coins + 50, PlayerPrefs.GetInt("coins"));
        Assert.StartsWith("23:59:", shown["ClaimButtonText"]);
        Assert.Equal("off", shown["ClaimButton"]);
        Assert.False(shown.ContainsKey("ShopButtonNotification"));
        Assert.Equal(TimeSpan.FromDays(1), NotificationManager.Pending[1].Delay);
    }

    /// <summary>
    /// Level 4, section 3 with car index 3 is the last stage. Twenty seconds of gas reach its
    /// finish, and the result screen's animation is skipped before going back to the garage.
    /// </summary>
    [Fact]
    public void AfterTheLastSectionTheMapShowsTheEndAndACheckpointPicksItsStage()
    {
        GameData.SetActualLevelId(4);
        GameData.SetActualSectionId(3);
        GameData.SetActualCarIndex(3);
        ToRace();
        Run("tap LevelUIController GasDown", "wait 20", "tap LevelUIController SkipResultScreenAnimation",
            "tap LevelUIController BackToGarageFromResultScreen", "wait 5");
        // The map first shows END. After ten more seconds it shows the finished-game text and the
        // last stage's marker, S-4-3, and all twelve checkpoints share one tint.
        Assert.True(GameData.IsGameFinished());
        Assert.Equal("END", Shown()["MapPositionText"]);
        Run("wait 10");
        Dictionary<string, string> shown = Shown();
        Assert.Equal("YOU FINISHED THE GAME!", shown["GameFinishedText"]);
        Assert.Equal("S-4-3", shown["MapPositionText"]);
        Assert.All(Enumerable.Range(1, 12), i => Assert.Equal(new Color(1f, 0.6f, 0f, 1f),
            Named("Checkpoint" + i).GetComponent<SpriteRenderer>().color));
        // Once the game is finished a checkpoint picks its stage: Checkpoint5 selects stage 2-2
        // and car index 1. GarageGuardRules shows the same tap doing nothing before the end.
        Run("tap MenuController CloseActualWindow", "wait 1", "tap Checkpoint5 OnMouseDown", "wait 1");
        shown = Shown();
        Assert.Equal("STAGE 2-2", shown["StageText"]);
        Assert.Equal("S-2-2", shown["MapPositionText"]);
        Assert.Equal(1, GameData.GetActualCarIndex());
    }

    [Fact]
    public void QuitWindowRateUsAndDeleteUpgradesDoTheirJobs()
    {
        ToGarage();
        Run("tap MenuController QuitWindowIn", "wait 1");
        Assert.Equal("ARE YOU SURE?", Shown()["QuitQuestion"]);
        // Upgrade4 costs 50, Play's whole starting balance, so it can be bought. DeleteUpgrades
        // then sets car 0's level back to 0, and SetUpgradePanels redraws the price.
        Run("tap MenuController CloseActualWindow", "wait 1", "tap Upgrade4 OnClick", "wait 1",
            "tap MenuController BuyUpgrade", "wait 1.5", "tap MenuController DeleteUpgrades",
            "tap MenuController SetUpgradePanels");
        Assert.Equal(0, GameData.GetCarUpgradeLevel(0, 4));
        Assert.Equal("50 <sprite=0>", Shown()["Upgrade4Price"]);
        // Application.OpenURL only prints its address, so standard output is captured to check it.
        // The finally block puts the old writer back even when the command fails, so later facts
        // still print to the console.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Run("tap MenuController RateUs");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("OpenURL market://details?id=com.example.app", printed.ToString());
        // Application.Quit only sets Engine.quitRequested, which is what the last check reads.
        Run("tap MenuController QuitWindowIn", "wait 1", "tap MenuController QuitGame");
        Assert.True(Engine.quitRequested);
    }

    /// <summary>
    /// Play starts a fade: 0.2 s after the press the menu is still up, and one second later the
    /// level scene is loaded with its gas pedal and pause button on.
    /// </summary>
    [Fact]
    public void PlayFadesAndLoadsTheLevel()
    {
        ToGarage();
        Run("tap MenuController PlayButtonPressed", "wait 0.2");
        Assert.StartsWith("menu", Screen());
        Run("wait 1");
        Assert.StartsWith("level", Screen());
        Dictionary<string, string> shown = Shown();
        Assert.Equal("on", shown["GasPedal"]);
        Assert.Equal("on", shown["PauseButton"]);
        Assert.NotNull(Level());
    }

    /// <summary>
    /// Level 2 comes with car index 1, whose clone is named Car2(Clone). 1050 coins buy exactly two
    /// of its parts: slot 0 at 450 and slot 3 at 600, the level-0 prices for car 1 that
    /// GameDataRules checks. The race then shows the turbo button, the gun with 3 bullets, the
    /// turbo tutorial and level 2's music loop.
    /// </summary>
    [Fact]
    public void RaceStartsWithTheLevelsCarItsBoughtPartsAndMusic()
    {
        GameData.SetActualLevelId(2);
        GameData.SetActualCarIndex(1);
        CoinManager.coins = 1050;
        ToGarage();
        Run("tap Upgrade0 OnClick", "wait 1", "tap MenuController BuyUpgrade", "wait 1.5",
            "tap Upgrade3 OnClick", "wait 1", "tap MenuController BuyUpgrade", "wait 1.5",
            "tap MenuController PlayButtonPressed", "wait 3");
        Dictionary<string, string> shown = Shown();
        Assert.Equal("on", shown["TurboButton"]);
        Assert.Equal("3", shown["BulletCounter"]);
        Assert.Equal("HOLD THE TURBO BUTTON", shown["TurboTutorial1"]);
        CarController car = Level().carController;
        Assert.Equal("Car2(Clone)", car.name);
        Assert.True(car.turbo.activeInHierarchy);
        Assert.True(car.gun.gameObject.activeInHierarchy);
        AudioSource music = Level().musicController.musicSource;
        Assert.Equal("gpLoop2", music.clip.name);
        Assert.True(music.isPlaying);
        Run("tap LevelUIController CloseTutorialWindow", "wait 1");
        Assert.DoesNotContain("TurboTutorial1", Screen());
    }

    /// <summary>
    /// Two seconds of gas take the car past x = 5 and burn fuel. Two seconds after release the
    /// screen shows a line ending ": TOO SLOW!", and four seconds later the lost run's result
    /// screen names the stage.
    /// </summary>
    [Fact]
    public void GasMovesTheCarAndBurnsFuelAndTooSlowLoses()
    {
        ToRace();
        CarController car = Level().carController;
        float fuel = car.fuelAmount;
        Run("tap LevelUIController GasDown", "wait 2");
        Assert.True(car.transform.position.x > 5f);
        Assert.True(car.fuelAmount < fuel);
        Run("tap LevelUIController GasUp", "wait 2");
        Assert.Contains(": TOO SLOW!", Screen());
        Run("wait 4");
        Assert.Equal("STAGE 1-1", Shown()["ResultHeader"]);
    }

    /// <summary>
    /// After 3.5 s of gas, a broken obstacle is one still active with its sprite hidden, and each
    /// shows some of its parts. Five seconds on, each is inactive, whole and without parts. By then
    /// four zombies have been counted, the barrel's sprite is off with its explosion particles
    /// playing, and the car is above y = 5.
    /// </summary>
    [Fact]
    public void TheCarHitsAndCountsZombiesBreaksAndResetsCratesAndSetsOffTheBarrel()
    {
        ToRace();
        Run("tap LevelUIController GasDown", "wait 3.5");
        Obstacle[] broken = Engine.Objects.Select(go => go.GetComponent<Obstacle>())
            .Where(o => o != null && o.gameObject.activeSelf && !o.spriteRenderer.enabled).ToArray();
        Assert.NotEmpty(broken);
        Assert.All(broken, o => Assert.Contains(o.obstacleParts, p => p.gameObject.activeSelf));
        Run("wait 5");
        Assert.All(broken, o => Assert.True(!o.gameObject.activeSelf && o.spriteRenderer.enabled
            && o.obstacleParts.All(p => !p.gameObject.activeSelf)));
        Assert.Equal(4, LevelController.zombiesHit);
        Assert.False(Named("Barrel").GetComponent<SpriteRenderer>().enabled);
        Assert.True(Named("ExplosionParticles").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(Level().carController.transform.position.y > 5f);
    }

    /// <summary>
    /// Twenty seconds of gas cross section 1's finish at 150 m. SkipResultScreenAnimation shows the
    /// final numbers at once, and by then the section id has moved to 2 and the balance has grown
    /// by exactly the shown total.
    /// </summary>
    [Fact]
    public void TheFinishLineAdvancesTheStageAndCreditsTheCoins()
    {
        ToRace();
        int coins = CoinManager.coins;
        Run("tap LevelUIController GasDown", "wait 20", "tap LevelUIController SkipResultScreenAnimation");
        Dictionary<string, string> shown = Shown();
        Assert.Equal("STAGE COMPLETED", shown["ResultHeader"]);
        Assert.Equal("150 m", shown["ResultDistance"]);
        Assert.Equal("on", shown["ResultGarageButton"]);
        Assert.Equal(2, GameData.GetActualSectionId());
        int total = Level().levelUIController.totalCoins;
        Assert.True(total > 0);
        Assert.Equal(total + " <sprite=0>", shown["ResultTotalCoins"]);
        Assert.Equal(coins + total, CoinManager.coins);
    }

    /// <summary>
    /// CallPauseMenu sets Time.timeScale to 0, so a further second leaves the car's x exactly
    /// unchanged, and ContinuePlay restores 1 so the car moves on. OnApplicationPause with true,
    /// the call Unity makes when the application is paused, brings the pause menu back.
    /// </summary>
    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        ToRace();
        Transform car = Level().carController.transform;
        Run("tap LevelUIController GasDown", "wait 1", "tap LevelUIController CallPauseMenu", "wait 1");
        Assert.Equal("PAUSE", Shown()["PauseHeader"]);
        Assert.Equal(0f, Time.timeScale);
        float x = car.position.x;
        Run("wait 1");
        Assert.Equal(x, car.position.x);
        Run("tap LevelUIController ContinuePlay", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(car.position.x > x);
        Assert.DoesNotContain("PauseHeader", Screen());
        Run("tap LevelUIController OnApplicationPause true", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("PAUSE", Shown()["PauseHeader"]);
    }

    private static GameObject Named(string name)
    {
        // Enumerable.First throws when no object in Engine.Objects has the name, which fails the
        // fact at that call.
        return Engine.Objects.First(go => go.name == name);
    }
}
