/*
 * Serializable containers for a player's saved game state: currencies, timers, daily flags,
 * per-tile and per-plot lists, card and chest lists, tutorial progress and achievement flags.
 * PlayerData is the root object, and its lists nest the smaller classes declared below it. None of
 * these classes has any behaviour; they only carry values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Serializable lets serializers include these public fields. A fresh instance starts with userID
/// "User01", userState and userName empty, whatsNextOption "NONE", and every other field at its
/// type default, so each list is null until assigned.
/// </summary>
[System.Serializable]
public class PlayerData  {
    public string userID = "User01";
    public string userState = "";
    public string userName = "";

    public DateTime currentDateTime;

    /// <summary>
    /// Coin, karma and profit totals use double, which allows very large values but stops holding
    /// whole numbers exactly above 2^53. Counts and indexes use int.
    /// </summary>
    public double quitTime;
    public double totalCoins;
    public double totalKarma;
    public double allProfit;
    public double gemsProfit;
    public int powerfulSeed;
    public int totalGems;
    public int unlockCards;
    public double tapIndex;
	public int xpLevel;
    public int chestCount;

    public bool isDailyBonusCollected;
    public bool isDailyDoubleCollected;
    public bool isDailyChestCollected;
    /// <summary>
    /// These remaining times are floats. RainTimerControl counts a StaticValue field with the same
    /// name as rainRemainTime down in seconds, using Time.deltaTime.
    /// </summary>
    public float rainRemainTime;
    public float harvestRemainTime;
    public float chestVideoAdsRemainTime;

	/// <summary>
	/// Per-tile and per-plot state. The lists are only as long as whatever fills them; nothing here
	/// fixes their size.
	/// </summary>
	public List<GTileData> gTileDataList;
    public List<PlotData> plotDataList;

    public List<int> coinUpgradeIds;
    public List<int> karmaUpgradeIds;

    /// <summary>
    /// Card progress is kept in two lists: CardData for regular cards and SilloutCityCardData for
    /// city cards, which carry only an id and a lock flag.
    /// </summary>
    public List<CardData> cardData;    
    public List<SilloutCityCardData> sillOutCityCardData;

    public List<int> chestList;


    public double maxCoinForChest;
    public double maxRupeeForChest;
    public int pumpitChestIndex;
    public int discoChestIndex;

    public bool isCityCardActive;
    public bool isChestUnlock;
    public bool isChestVideoAdsFirst;
    public bool isLogedInGPS;
    public string whatsNextOption = "NONE";
    public int fileID;
    public int tutorialIndex;
    public int townTutorialIndex;
    public int messageIndex;
    
    public int totalHarvestCount;

    public double requireXP;
    public double collectedCoinsForXP;
    public double curXpVal;
    public bool isTownActiveBool;
    public int cityCardIndex;
    public int totalVideoAds;
    public double highestSell;

    public int tapCount;
    public int xpCount;
	public float xpRequire;

    public double highestBonus;
    public double totalRupees;
    public bool bIsStoryFinished;
    public bool isHarvestDone;

    /// <summary>
    /// Each achievement is its own bool, so adding an achievement means adding a field here.
    /// </summary>
    public bool Achievement_Unlock3rdPlot;
    public bool Achievement_Unlock6thPlot;
    public bool Achievement_Unlock9thPlot;
    public bool Achievement_Earn1Lakh;
    public bool Achievement_Earn1Crore;
    public bool Achievement_Earn1a;
    public bool Achievement_Earn1b;
    public bool Achievement_Earn1d;
    public bool Achievement_Earn1f;
    public bool Achievement_Plant25InAll;
    public bool Achievement_Plant50InAll;
    public bool Achievement_Plant75InAll;
    public bool Achievement_Plant100InAll;
    public bool Achievement_SellOnce;
    public bool Achievement_Sell3TimesInADay;
    public bool Achievement_Sell5TimesInADay;
    public bool Achievement_Sell50Times;
    public bool Achievement_Sell100Times;
    public bool Achievement_Watch10Video;
    public bool Achievement_Watch25Video;
    public bool Achievement_Watch50Video;
    public bool Achievement_Watch100Video;

    public bool Achievement_FirstgoldUpgrade;
    public bool Achievement_FirstRupeeUprade;
    public bool Achievement_FirstDiamondUpgrade;
    public bool Achievement_UnlockTown;
    public bool Achievement_ReachXp5;

    public bool Achievement_ReachXp10 ;
    public bool Achievement_ReachXp20;
    public bool Achievement_ReachXp50;
    public bool Achievement_ReachXp100 ;
    public bool Achievement_ReachXp200;
   

}


/// <summary>
/// State for one tile entry in gTileDataList. It holds unlock and production flags, earnings,
/// planting cost and a float plant count.
/// </summary>
[System.Serializable]
public class GTileData {
    public bool isUnlock;
    public bool isAutoCollect;
    public bool isProductionStart;

    public double currentEarning;
    public double totalGeneratedCoins;
    public double curPlantingCost;
    public float plantCnt;
    public double plotKarma;

}

/// <summary>
/// State for one plot. Besides earnings and costs it carries two timers and several multipliers,
/// plus plotIndex to identify the plot.
/// </summary>
[System.Serializable]
public class PlotData {
    public bool isUnlock;
    public bool isAutoCollect;
    public bool isProductionStart;

    public double currentEarning;
    public double currentPlantingCost;
    public double nextPlantingCost;
    public float plantCnt;
    public double totalGeneratedCoins;
    public double generatedCoins;
    public double plotMultiplier;
    public double plantProfitMultiplier;
    public float coinGenTimer;
    public float timer;
    public double pKarma;
	public double cardProfit;
    public int plotIndex;
}

/// <summary>
/// cardID identifies the card, cardLevel and cardCollected track progress, and cardLock marks
/// whether the card is still locked.
/// </summary>
[System.Serializable]
public class CardData {
    public int cardID;
    public int cardLevel;
    public int cardCollected;
    public bool cardLock;
}

[System.Serializable]
public class SilloutCityCardData {
    public int cardID;
    public bool isLock;
}

/// <summary>
/// Pairs an item id with its upgrade level.
/// </summary>
[System.Serializable]
public class ItemUpgrades {
    public int itemID;
    public int upgradeLevel;
}

[System.Serializable]
public class Level
{
	public string levelname;
	public int levelStars;
}
