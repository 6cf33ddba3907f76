/*
 * Holds shared game state in static fields that any script can read and write without an instance:
 * currencies, XP progress, upgrade id lists, timers, daily-reward flags and tutorial indices.
 * Fields without an initializer start at zero, false or null, and nothing here loads or saves the
 * values.
 */
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Only static members are declared, so an attached instance adds no state of its own.
/// </summary>
public class StaticValue : UnityEngine.MonoBehaviour
{
    public static double totalCoins;
    public static double totalKarma;
    /// <summary>
    /// Kept as an int while coins, karma and rupees are doubles; ShopManager.ShopGems adds packs of
    /// 200 to 4000 here.
    /// </summary>
    public static int totalGems;
    public static double currnetGameSeeds;
    public static double xpIndex;
    public static double tapIndex;
    public static int xpLevel;
    public static int unlockCards;
    public static int totalHarvestCount;
    public static double collectedCoinsForXP;
    public static double curXpVal;
    public static int totalVideoAds;
    public static double highestSell;
    public static double highestBonus;
    public static double totalRupees;
    public static double earningMultiplier = 1.0;
    public static double earnOffset = 0.0;

    public static double cutAllTime = 1.0;
    public static double allProfit = 1.0;
    public static double rainProfit = 1.0;
    public static double rainbowProfit = 1.0;

    public static double rainbowProfitCollected = 0.0;
    /// <summary>
    /// Both lists are created once when the class initializes, so additions from any script are
    /// seen by every other.
    /// </summary>
    public static List<int> coinUpgradeIds = new List<int>();
    public static List<int> karmaUpgradeIds = new List<int>();
    public static bool isUiActive = false;
    public static float rainRemainTime = 0;
    public static float harvestRemainTime = 0;
    public static float chestVideoAdsRemainTime = 0;
    public static int powerfulSeed = 2;
    public static bool isDailyBonusCollected = false;
    public static bool isHarvestActive = true;
    public static bool isDailyChestCollected = false;
    public static int unlockPlotIndex = 0;
    public static int chestCount = 0;
    public static double gemsProfit = 1.0;
    public static bool isDailyDoubleCollected = false;
    public static bool isHarvestDone = false;
    public static double gotRupees = 0;
    public static int tutorialIndex = 0;
    public static int townTutorialIndex = 0;
    public static int messageIndex = 0;
    public static float dailyDoubleRemainTime = 0;
    public static bool isDailyDoubleAvailable = false;
    public static bool isCityCardActive = true;
    public static bool isHarvestVideoEvent = false;
    public static bool isChestUnlock = false;
    public static bool isChestVideoAdsFirst = false;
    public static double requireXP = 50;
    public static bool isTownActiveBool = false;

    public static int cityCardIndex = 0;
    /// <summary>
    /// These start as empty strings, not null, so string methods can be called on them before
    /// assignment.
    /// </summary>
    public static string userState = string.Empty;
    public static string userName = string.Empty;
    public static int activeRainProfit = 2;
    public static bool bIsStoryFinished = false;
    public static int unlockTownArenaCardIndex = 0;
    public static int unlockNewTownCardIndex = 0;
    public static bool isFreeChest = false;
    public static int adsChestCnt = 0;
}
