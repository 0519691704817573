using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts the example afresh, with every saved and static value reset, and drives
/// it by the typed commands a player would give.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
        Commands.Boot();
        UnityEngine.Random.Seed(7);
        CoinManager.coins = 50;
        GameController.isLevelUp = false;
        GameData.showTutorial = true;
    }

    /// <summary>
    /// Runs the commands and gives what they printed; no command may fail or make a script throw.
    /// </summary>
    protected static string Run(params string[] lines)
    {
        List<string> output = new List<string>();
        foreach (string line in lines)
        {
            string result = Commands.Execute(line);
            Assert.DoesNotContain("error:", result);
            output.Add(result);
        }
        return string.Join("\n", output);
    }

    protected static string Screen()
    {
        return Run("screen");
    }

    /// <summary>
    /// The lines of the screen, by object name.
    /// </summary>
    protected static Dictionary<string, string> Shown()
    {
        Dictionary<string, string> shown = new Dictionary<string, string>();
        foreach (string line in Screen().Split('\n').Skip(1))
        {
            int colon = line.IndexOf(": ");
            if (colon > 0)
            {
                shown[line.Substring(0, colon)] = line.Substring(colon + 2);
            }
        }
        return shown;
    }

    /// <summary>
    /// Through the splash to the garage of a returning player: intro seen, tutorial done.
    /// </summary>
    protected static void ToGarage()
    {
        GameData.SetIntro(false);
        GameData.SetShowTutorial(false);
        Run("wait 3");
    }

    /// <summary>
    /// From the splash into the race of the current stage.
    /// </summary>
    protected static void ToRace()
    {
        ToGarage();
        Run("tap MenuController PlayButtonPressed", "wait 2");
    }

    protected static LevelController Level()
    {
        return GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
    }
}
