// Stand-in for the community PlayerPrefsX script: booleans kept as PlayerPrefs ints.
using UnityEngine;

/// <summary>Booleans stored in PlayerPrefs as 1 or 0.</summary>
public static class PlayerPrefsX
{
    public static bool GetBool(string key) => PlayerPrefs.GetInt(key, 0) == 1;

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
