/*
 * Keeps the coin balance in a static field that every caller shares. It starts at 50 and is saved
 * under the PlayerPrefs key "coins" after each purchase or addition.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour {
    public static int coins = 50;

    public static float distanceCoinUnit = 0.25f;
    public static float zombieHitsCoinUnit = 3f;
    public static float averageSpeedCoinUnit = 1f;

    public static int menuAdReward = 150;
    public static int coinDoubler = 1;

    public static bool IsEnoughtCoinsToBuy(int price) {
        if (price > coins) return false;
        return true;
    }

    /// <summary>
    /// This does not check the balance, so callers check IsEnoughtCoinsToBuy first to keep coins
    /// from going negative.
    /// </summary>
    public static void Buy(int price) {
        coins = coins - price;
        SaveCoins();
    }

    public static void AddCoins(int coins) {
        CoinManager.coins += coins;
        SaveCoins();
    }

    public static void LoadCoins() {
        if (PlayerPrefs.HasKey("coins")) {
            coins = PlayerPrefs.GetInt("coins");
        }
        else {
            return;
        }
    }

    public static void SaveCoins() {
        PlayerPrefs.SetInt("coins", coins);
    }
}
