/*
 * Keeps the player's progress in PlayerPrefs and holds the fixed balance tables for the cars.
 * Simple values go through GetInt, GetFloat and GetBool, which return a default when the key is
 * absent; booleans are stored as 1 or 0. Upgrade levels for all four cars live in one JSON string:
 * every read loads and parses it, and every change loads it, edits the car's array in place and
 * writes the whole string back. Per-car stat and price tables are derived from the first car's
 * tables on first request and then cached. Best results use one key per stat, stage and section.
 */
using UnityEngine;

/// <summary>
/// Saved progress in PlayerPrefs: current car and stage, settings, story flags, upgrade levels and
/// bests, plus the fixed upgrade tables, prices and section distances.
/// </summary>
public static class GameData
{
    /// <summary>
    /// A single key holds the JSON for every car's slot levels, so saving one car rewrites the
    /// whole record.
    /// </summary>
    private const string UpgradeLevelsKey = "upgradeLevels";

    /// <summary>
    /// Highest level of each upgrade slot, the same for every car.
    /// </summary>
    private static readonly int[] maxUpdateLevels = { 3, 3, 3, 3, 4, 3, 4, 4 };

    /// <summary>
    /// Tables of the first car, [row, level]; later cars scale the rows listed in carScaledRows.
    /// </summary>
    private static readonly float[][,] baseUpdateData =
    {
        new float[,] { { 0f, 30f, 40f, 50f }, { 0f, 30f, 34f, 38f }, { 0f, 3f, 4f, 5f } },
        new float[,] { { 0f, 2f, 4f, 6f } },
        new float[,] { { 0f, 1f, 2f, 3f } },
        new float[,] { { 0f, 3f, 6f, 10f } },
        new float[,] { { 20f, 25f, 30f, 35f, 40f } },
        new float[,] { { 4f, 3f, 2f, 1f } },
        new float[,] { { 12f, 15f, 18f, 22f, 26f }, { 1f, 0.95f, 0.9f, 0.85f, 0.8f } },
        new float[,] { { 18f, 20f, 22f, 24f, 26f } },
    };

    /// <summary>
    /// (slot, row) pairs that grow by carStatStep per car index: turbo power and speed, fuel,
    /// acceleration and max speed.
    /// </summary>
    private static readonly int[,] carScaledRows = { { 0, 0 }, { 0, 1 }, { 4, 0 }, { 6, 0 }, { 7, 0 } };
    /// <summary>
    /// Car index 2 gets a factor of 1.2, so the max speed row of 18 to 26 becomes about 21.6 to
    /// 31.2.
    /// </summary>
    private const float carStatStep = 0.1f;

    /// <summary>
    /// Price of going from level n to n + 1 for the first car; later cars pay carPriceStep more
    /// per car index.
    /// </summary>
    private static readonly int[][] baseUpdatePrices =
    {
        new[] { 300, 700, 1500 },
        new[] { 200, 500, 1000 },
        new[] { 250, 600, 1200 },
        new[] { 400, 900, 1800 },
        new[] { 50, 350, 700, 1200 },
        new[] { 200, 500, 1000 },
        new[] { 250, 550, 1000, 1600 },
        new[] { 300, 650, 1200, 2000 },
    };
    /// <summary>
    /// Prices grow by half of the base per car index: car 3 pays 2.5 times the base, so 300 becomes
    /// 750.
    /// </summary>
    private const float carPriceStep = 0.5f;

    /// <summary>
    /// Rows are stage indexes and columns are section indexes, both zero-based, with three sections
    /// per stage.
    /// </summary>
    private static readonly float[,] sectionDistances =
    {
        { 150f, 180f, 200f },
        { 180f, 210f, 230f },
        { 200f, 240f, 260f },
        { 230f, 270f, 300f },
    };

    /// <summary>
    /// Filled once for all four cars by GetCarUpdate and kept for the rest of the run.
    /// </summary>
    private static CarUpdateData[] carUpdates;

    /// <summary>
    /// Read from PlayerPrefs when the class is initialized; SetShowTutorial updates this copy and
    /// the stored value together.
    /// </summary>
    public static bool showTutorial = GetBool("showTutorial", true);

    public static int GetActualCarIndex()
    {
        // Defaults to the first car when nothing is saved; the level and section ids below default
        // to 1 instead.
        return GetInt("actualCarIndex", 0);
    }

    public static void SetActualCarIndex(int carIndex)
    {
        PlayerPrefs.SetInt("actualCarIndex", carIndex);
    }

    public static int GetActualLevelId()
    {
        return GetInt("actualLevelId", 1);
    }

    public static void SetActualLevelId(int levelId)
    {
        PlayerPrefs.SetInt("actualLevelId", levelId);
    }

    public static int GetActualSectionId()
    {
        return GetInt("actualSectionId", 1);
    }

    public static void SetActualSectionId(int sectionId)
    {
        PlayerPrefs.SetInt("actualSectionId", sectionId);
    }

    public static bool IsGameFinished()
    {
        return GetBool("gameFinished", false);
    }

    public static void SetIfGameIsFinished(bool finished)
    {
        SetBool("gameFinished", finished);
    }

    public static bool IsMusicEnabled()
    {
        return GetBool("music", true);
    }

    public static void EnableMusic(bool enable)
    {
        SetBool("music", enable);
    }

    public static bool IsSoundsEnabled()
    {
        return GetBool("sounds", true);
    }

    public static void EnableSounds(bool enable)
    {
        SetBool("sounds", enable);
    }

    public static bool ShowIntro()
    {
        return GetBool("showIntro", true);
    }

    public static void SetIntro(bool show)
    {
        SetBool("showIntro", show);
    }

    public static void SetOutro(bool show)
    {
        SetBool("showOutro", show);
    }

    public static void SetShowTutorial(bool show)
    {
        showTutorial = show;
        SetBool("showTutorial", show);
    }

    public static int GetCarUpgradeLevel(int car, int slot)
    {
        // Parses the saved JSON on each call; a car outside 0 to 3 throws from CarLevels.
        return CarLevels(LoadUpgradeLevels(), car)[slot];
    }

    /// <summary>
    /// Does nothing once the slot is at its max level.
    /// </summary>
    public static void IncreaseCarUpdateLevel(int car, int slot)
    {
        UnlockedUpdateLevels levels = LoadUpgradeLevels();
        int[] carLevels = CarLevels(levels, car);
        // CarLevels returns the array held by the loaded record, so the increment changes that
        // record and saving writes it back; at max level nothing is saved.
        if (carLevels[slot] < GetMaxUpdateLevel(slot))
        {
            carLevels[slot]++;
            SaveUpgradeLevels(levels);
        }
    }

    public static void SetUpgradeLevels(int car, int[] carUpgradeLevels)
    {
        UnlockedUpdateLevels levels = LoadUpgradeLevels();
        // Copies only as many entries as the given array holds, so later slots keep their stored
        // levels; an array longer than the stored one makes Array.Copy throw.
        System.Array.Copy(carUpgradeLevels, CarLevels(levels, car), carUpgradeLevels.Length);
        SaveUpgradeLevels(levels);
    }

    public static int GetMaxUpdateLevel(int slot)
    {
        return maxUpdateLevels[slot];
    }

    public static bool CanUpgradeCar(int car, int slot)
    {
        return GetCarUpgradeLevel(car, slot) < GetMaxUpdateLevel(slot);
    }

    public static int GetUpgradePrice(int car, int slot)
    {
        // Prices are indexed by the current level, so this is the cost of reaching the next level.
        // At max level the index runs past the price array, so call CanUpgradeCar first.
        return GetCarUpdate(car).updatePrices[slot][GetCarUpgradeLevel(car, slot)];
    }

    public static CarUpdateData GetCarUpdate(int car)
    {
        if (carUpdates == null)
        {
            // Builds every car's tables at once on the first call; after that, a car index outside
            // 0 to 3 throws IndexOutOfRangeException.
            carUpdates = new CarUpdateData[4];
            for (int i = 0; i < carUpdates.Length; i++)
            {
                carUpdates[i] = BuildCarUpdate(i);
            }
        }
        return carUpdates[car];
    }

    public static float GetSectionDistance(int levelIndex, int sectionIndex)
    {
        return sectionDistances[levelIndex, sectionIndex];
    }

    public static float GetStageDistance(int levelIndex)
    {
        float distance = 0f;
        // Sums the three sections of a stage: index 0 gives 150 + 180 + 200 = 530.
        for (int i = 0; i < sectionDistances.GetLength(1); i++)
        {
            distance += sectionDistances[levelIndex, i];
        }
        return distance;
    }

    public static float GetBestDistance(int levelId, int sectionId)
    {
        // A missing key means no best result yet and reads as 0.
        return GetFloat(BestKey("bestDistance", levelId, sectionId), 0f);
    }

    public static void SetBestDistance(float value, int levelId, int sectionId)
    {
        PlayerPrefs.SetFloat(BestKey("bestDistance", levelId, sectionId), value);
    }

    public static float GetBestAvgSpeed(int levelId, int sectionId)
    {
        return GetFloat(BestKey("bestAvgSpeed", levelId, sectionId), 0f);
    }

    public static void SetBestAvgSpeed(float value, int levelId, int sectionId)
    {
        PlayerPrefs.SetFloat(BestKey("bestAvgSpeed", levelId, sectionId), value);
    }

    public static float GetMostZombiesHit(int levelId, int sectionId)
    {
        return GetInt(BestKey("mostZombiesHit", levelId, sectionId), 0);
    }

    public static void SetMostZombiesHit(int value, int levelId, int sectionId)
    {
        PlayerPrefs.SetInt(BestKey("mostZombiesHit", levelId, sectionId), value);
    }

    private static CarUpdateData BuildCarUpdate(int car)
    {
        CarUpdateData data = new CarUpdateData
        {
            updateData = new float[baseUpdateData.Length][,],
            updatePrices = new int[baseUpdatePrices.Length][],
        };
        for (int slot = 0; slot < baseUpdateData.Length; slot++)
        {
            // Clone copies the table's values, so the scaling below leaves the shared base tables
            // untouched for the other cars; without it, each build would compound on the same
            // arrays.
            data.updateData[slot] = (float[,])baseUpdateData[slot].Clone();
            data.updatePrices[slot] = new int[baseUpdatePrices[slot].Length];
            for (int level = 0; level < baseUpdatePrices[slot].Length; level++)
            {
                // Scales the base price and rounds it to the nearest ten: car 1 on slot 0, level 1
                // gives 700 * 1.5 = 1050, stored as 105 * 10.
                data.updatePrices[slot][level] = Mathf.RoundToInt(baseUpdatePrices[slot][level] * (1f + carPriceStep * car) / 10f) * 10;
            }
        }
        // Only the listed rows scale; other rows, such as the slot 6 multipliers from 1 to 0.8,
        // stay the same for every car.
        for (int i = 0; i < carScaledRows.GetLength(0); i++)
        {
            float[,] table = data.updateData[carScaledRows[i, 0]];
            int row = carScaledRows[i, 1];
            for (int level = 0; level < table.GetLength(1); level++)
            {
                // Car 0 gets a factor of 1, so the first car's tables equal the base tables.
                table[row, level] *= 1f + carStatStep * car;
            }
        }
        return data;
    }

    private static UnlockedUpdateLevels LoadUpgradeLevels()
    {
        if (!PlayerPrefs.HasKey(UpgradeLevelsKey))
        {
            return new UnlockedUpdateLevels();
        }
        // JsonUtility fills a new record from the saved string.
        return JsonUtility.FromJson<UnlockedUpdateLevels>(PlayerPrefs.GetString(UpgradeLevelsKey));
    }

    private static void SaveUpgradeLevels(UnlockedUpdateLevels levels)
    {
        PlayerPrefs.SetString(UpgradeLevelsKey, JsonUtility.ToJson(levels));
    }

    private static int[] CarLevels(UnlockedUpdateLevels levels, int car)
    {
        switch (car)
        {
            case 0:
                return levels.miniCooper;
            case 1:
                return levels.porshce;
            case 2:
                return levels.mercedes;
            case 3:
                return levels.dodge;
            default:
                // The four cars map to the record's fields in index order, and any other index
                // throws.
                throw new System.ArgumentOutOfRangeException(nameof(car), car, "Car index must be 0 to 3.");
        }
    }

    private static string BestKey(string name, int levelId, int sectionId)
    {
        // Gives keys such as bestDistance_2_3 for stage id 2 and section id 3.
        return name + "_" + levelId + "_" + sectionId;
    }

    private static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
    }

    private static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : defaultValue;
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        // Booleans are stored as ints, so any stored value other than 1 reads as false.
        return GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
