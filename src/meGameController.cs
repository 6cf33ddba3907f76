/*
 * Saves and restores the player's progress for the farming game. SaveData and SaveDataToCloud copy
 * state from the StaticValue globals and from scene components (XP, level manager, chests, plots,
 * cards) into the shared playerData object. SaveData then pushes that object to the cloud plugin
 * and to a binary file under the persistent data path; save() writes the object as it stands.
 * LoadData reads the file back and pushes the values into StaticValue and the scene. It also works
 * out how long the game was closed, caps that time, and credits offline coins and timers from it.
 * Awake must run first, because it builds the file path, finds the level manager and creates the
 * initial playerData.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class meGameController : MonoBehaviour
{

	/// <summary>
	/// Set in Awake to whichever instance woke last, so other code can reach the save and load
	/// methods without a scene search.
	/// </summary>
	public static meGameController controller;
	/// <summary>
	/// The single snapshot shared by all save and load methods. Awake creates it empty, LoadData
	/// swaps in the deserialized one, and both Save methods overwrite its fields in place.
	/// </summary>
	public static PlayerData playerData;

	public const int TOTAL_DAYS = 5;
	public const int TOTAL_LEVELS_IN_A_DAY = 12;

	/// <summary>
	/// Built in Awake from persistentDataPath and dataFilename. SaveData, save and LoadData all
	/// read it, so calling them before Awake gives them a null path.
	/// </summary>
	private string dataPath;

	/// <summary>
	/// Only SaveData checks this flag; SaveDataToCloud and save write regardless of it.
	/// </summary>
	public bool canSaveDataToFile;

	/// <summary>
	/// Only the file name; Awake joins it to the platform's persistent data folder with a "/"
	/// separator.
	/// </summary>
	public string dataFilename = "CookingData";

	public CurrencyControl currencyControl;
	public LevelManager levelManager;


	/// <summary>
	/// Caches scene references and the file path, and gives playerData a blank object. Saving works
	/// before any load, and a first run with no file keeps these defaults.
	/// </summary>
	void Awake()
	{
		controller = this;
		dataPath = Application.persistentDataPath + "/" + dataFilename;
		Debug.Log("path : " + dataPath);
		print("path: " + dataPath);

		currencyControl = FindObjectOfType<CurrencyControl>();
		levelManager = FindObjectOfType<LevelManager>();

		// LoadData replaces this object only when a save file exists. Otherwise this empty
		// instance is what later saves fill and write.
		playerData = new PlayerData();
	}

	/// <summary>
	/// Gathers the full game state into playerData, bumps fileID, asks the plugin to upload, then
	/// overwrites the local file. Returns without touching anything when canSaveDataToFile is
	/// false.
	/// </summary>
	public void SaveData()
	{
		if (!canSaveDataToFile)
			return;

		DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Whole seconds since 1970-01-01 UTC, truncated to int. LoadData measures "now" the same
		// way, so the difference between the two is the offline duration in seconds.
		int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
		
		playerData.quitTime = cur_time;
		playerData.totalCoins = StaticValue.totalCoins;
		playerData.totalKarma = StaticValue.totalKarma;
		playerData.allProfit = StaticValue.allProfit;
		playerData.rainRemainTime = StaticValue.rainRemainTime;
		playerData.powerfulSeed = StaticValue.powerfulSeed;
		playerData.isDailyBonusCollected = StaticValue.isDailyBonusCollected;
		playerData.totalGems = StaticValue.totalGems;
		playerData.gemsProfit = StaticValue.gemsProfit;
		playerData.unlockCards = StaticValue.unlockCards;
		playerData.chestCount = StaticValue.chestCount;
		playerData.harvestRemainTime = StaticValue.harvestRemainTime;
		playerData.chestVideoAdsRemainTime = StaticValue.chestVideoAdsRemainTime;
		playerData.isDailyDoubleCollected = StaticValue.isDailyDoubleCollected;
		playerData.isDailyChestCollected = StaticValue.isDailyChestCollected;
		playerData.isHarvestDone = StaticValue.isHarvestDone;

		// Each FindObjectOfType call here and below needs the component to be present in the
		// scene; otherwise the field access that follows fails.
		XPCalculation tmpXPCalculation = FindObjectOfType<XPCalculation>();
		playerData.xpLevel = tmpXPCalculation.xpLevel;
		playerData.tapCount = tmpXPCalculation.tapCount;
		playerData.xpCount = tmpXPCalculation.xpCount;
		playerData.xpRequire = tmpXPCalculation.xpRequire;

		playerData.maxCoinForChest = levelManager.maxCoinForChest;
		playerData.maxRupeeForChest = levelManager.maxRupeeForChest;
		playerData.pumpitChestIndex = levelManager.pumpitChestIndex;
		playerData.discoChestIndex = levelManager.discoChestIndex;
		playerData.tutorialIndex = StaticValue.tutorialIndex;
        
        playerData.messageIndex = StaticValue.messageIndex;
        
		playerData.cityCardIndex = StaticValue.cityCardIndex;
		playerData.isCityCardActive = StaticValue.isCityCardActive;
		playerData.totalHarvestCount = StaticValue.totalHarvestCount;
		playerData.isChestUnlock = StaticValue.isChestUnlock;
		playerData.isChestVideoAdsFirst = StaticValue.isChestVideoAdsFirst;
		playerData.isTownActiveBool = StaticValue.isTownActiveBool;

		// The snapshot gets its own new list, so later Add or Remove calls on StaticValue's list
		// do not change what was saved.
		playerData.coinUpgradeIds = new List<int>();
		for (int i = 0; i <	StaticValue.coinUpgradeIds.Count; i++)
		{
			playerData.coinUpgradeIds.Add(StaticValue.coinUpgradeIds[i]);
		}

		if (StaticValue.coinUpgradeIds.Count == 0)
		{
			playerData.coinUpgradeIds.Clear();
		}

		playerData.karmaUpgradeIds = new List<int>();
		for (int i = 0; i <	StaticValue.karmaUpgradeIds.Count; i++)
		{
			playerData.karmaUpgradeIds.Add(StaticValue.karmaUpgradeIds[i]);
		}

		if (StaticValue.karmaUpgradeIds.Count == 0)
		{
			playerData.karmaUpgradeIds.Clear();
		}

		// The chest list is rebuilt from ChestSys every save; with no chests it stays empty rather
		// than keeping the old entries.
		playerData.chestList = new List<int>();
		ChestSys tmpChestSys = FindObjectOfType<ChestSys>();
		if (tmpChestSys.chestList.Count > 0)
		{
			for (int j = 0; j <	tmpChestSys.chestList.Count; j++)
			{
				playerData.chestList.Add(tmpChestSys.chestList[j]);
			}
		}
		
		playerData.plotDataList = new List<PlotData>();
		GameManager tmpGameManager = FindObjectOfType<GameManager>();
		// PlotList and PlantList are read in step by index, so PlantList must be at least as long
		// as PlotList. Because plotDataList was just recreated, entry i always lines up with plot
		// i.
		for (int i = 0; i < tmpGameManager.PlotList.Count; i++)
		{
			TileManager tmpTileManager = tmpGameManager.PlotList[i].GetComponent<TileManager>();
			// Planting cost and plant count are stored on the same PlotData entry as the tile's
			// state, which is how LoadData pairs them back up.
			PlantingControl tmpPlantControl = tmpGameManager.PlantList[i].GetComponent<PlantingControl>();
			playerData.plotDataList.Add(new PlotData());
			playerData.plotDataList[i].isUnlock = tmpTileManager.isUnlock;
			playerData.plotDataList[i].isProductionStart = tmpTileManager.isProductionStart;
			playerData.plotDataList[i].isAutoCollect = tmpTileManager.isAutoCollect;
			playerData.plotDataList[i].currentEarning = tmpTileManager.currentEarning;
			playerData.plotDataList[i].totalGeneratedCoins = tmpTileManager.totalGeneratedCoins;
			playerData.plotDataList[i].generatedCoins = tmpTileManager.generatedCoin;
			playerData.plotDataList[i].plantProfitMultiplier = tmpTileManager.plantMultiplier;
			playerData.plotDataList[i].coinGenTimer = tmpTileManager.coinGenTimer;
			playerData.plotDataList[i].plotMultiplier = tmpTileManager.plotMultiplier;
			playerData.plotDataList[i].pKarma = tmpTileManager.karma;
			playerData.plotDataList[i].cardProfit = tmpTileManager.cardProfit;
			playerData.plotDataList[i].timer = tmpTileManager.timer;
			playerData.plotDataList[i].plotIndex = tmpTileManager.plotIndex;
			
			playerData.plotDataList[i].currentPlantingCost = tmpPlantControl.currentPlantingCost;
			playerData.plotDataList[i].nextPlantingCost = tmpPlantControl.nextPlantingCost;
			playerData.plotDataList[i].plantCnt = tmpPlantControl.plantCnt;
		}

		// Normal Card
		playerData.cardData = new List<CardData>();
		CardManager tmpCardManager = FindObjectOfType<CardManager>();
		// Each card's ID, level, collected count and lock flag are saved by list position.
		// LoadData restores them by the same position and does not match on ID.
		for (int i = 0; i < tmpCardManager.cardData.Count; i++)
		{
			playerData.cardData.Add(new CardData());
			playerData.cardData[i].cardID = tmpCardManager.cardData[i].cardID;
			playerData.cardData[i].cardLevel = tmpCardManager.cardData[i].cardLevel;
			playerData.cardData[i].cardCollected = tmpCardManager.cardData[i].cardCollected;
			playerData.cardData[i].cardLock = tmpCardManager.cardData[i].cardLock;
		}
		
		// City Card
		playerData.sillOutCityCardData = new List<SilloutCityCardData>();
		// City cards are stored by position too; LoadData reads them back by index into the
		// scene's list.
		for (int i = 0; i < tmpCardManager.sillOutCityCardData.Count; i++)
		{
			playerData.sillOutCityCardData.Add(new SilloutCityCardData());
			playerData.sillOutCityCardData[i].cardID = tmpCardManager.sillOutCityCardData[i].cardID;
			playerData.sillOutCityCardData[i].isLock = tmpCardManager.sillOutCityCardData[i].isLock;
		}

		playerData.totalVideoAds      = StaticValue.totalVideoAds;
		playerData.highestSell        = StaticValue.highestSell;
		playerData.userName           = StaticValue.userName; 
		playerData.userState          = StaticValue.userState; 
		playerData.townTutorialIndex  = StaticValue.townTutorialIndex; 
		playerData.highestBonus       = StaticValue.highestBonus; 
		
		playerData.totalRupees        = StaticValue.totalRupees; 
		playerData.bIsStoryFinished   = StaticValue.bIsStoryFinished;

		// Incremented on every SaveData and SaveDataToCloud call, so each successive snapshot
		// carries a higher number than the one before.
		playerData.fileID++;

		// The cloud call runs before the file write, so it sees the already incremented fileID and
		// refreshed fields.
		mePluginManager.instance.saveDataToCloud();

		BinaryFormatter bf = new BinaryFormatter();
		// FileMode.Create truncates any existing file, so each save fully replaces the previous
		// one rather than appending.
		FileStream file = new FileStream(dataPath, FileMode.Create);
		bf.Serialize(file, playerData);
		file.Close();
	}

	/// <summary>
	/// Same state collection as SaveData, including the fileID bump and cloud upload, but it
	/// ignores canSaveDataToFile and never writes the local file.
	/// </summary>
	public void SaveDataToCloud()
	{
		DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
		
		// Stamped here as well, so a cloud copy carries its own quit time for offline credit on a
		// later load.
		playerData.quitTime = cur_time;
		playerData.totalCoins = StaticValue.totalCoins;
		playerData.totalKarma = StaticValue.totalKarma;
		playerData.allProfit = StaticValue.allProfit;
		playerData.rainRemainTime = StaticValue.rainRemainTime;
		playerData.powerfulSeed = StaticValue.powerfulSeed;
		playerData.isDailyBonusCollected = StaticValue.isDailyBonusCollected;
		playerData.totalGems = StaticValue.totalGems;
		playerData.gemsProfit = StaticValue.gemsProfit;
		playerData.unlockCards = StaticValue.unlockCards;
		playerData.chestCount = StaticValue.chestCount;
		playerData.harvestRemainTime = StaticValue.harvestRemainTime;
		playerData.chestVideoAdsRemainTime = StaticValue.chestVideoAdsRemainTime;
		playerData.isDailyDoubleCollected = StaticValue.isDailyDoubleCollected;
		playerData.isDailyChestCollected = StaticValue.isDailyChestCollected;
		playerData.isHarvestDone = StaticValue.isHarvestDone;

		XPCalculation tmpXPCalculation = FindObjectOfType<XPCalculation>();
		playerData.xpLevel = tmpXPCalculation.xpLevel;
		playerData.tapCount = tmpXPCalculation.tapCount;
		playerData.xpCount = tmpXPCalculation.xpCount;
		playerData.xpRequire = tmpXPCalculation.xpRequire;

		playerData.maxCoinForChest = levelManager.maxCoinForChest;
		playerData.maxRupeeForChest = levelManager.maxRupeeForChest;
		playerData.pumpitChestIndex = levelManager.pumpitChestIndex;
		playerData.discoChestIndex = levelManager.discoChestIndex;
		playerData.tutorialIndex = StaticValue.tutorialIndex;
        
        playerData.messageIndex = StaticValue.messageIndex;
        
		playerData.cityCardIndex = StaticValue.cityCardIndex;
		playerData.isCityCardActive = StaticValue.isCityCardActive;
		playerData.totalHarvestCount = StaticValue.totalHarvestCount;
		playerData.isChestUnlock = StaticValue.isChestUnlock;
		playerData.isChestVideoAdsFirst = StaticValue.isChestVideoAdsFirst;
		playerData.isTownActiveBool = StaticValue.isTownActiveBool;

		playerData.coinUpgradeIds = new List<int>();
		for (int i = 0; i <	StaticValue.coinUpgradeIds.Count; i++)
		{
			playerData.coinUpgradeIds.Add(StaticValue.coinUpgradeIds[i]);
		}

		if (StaticValue.coinUpgradeIds.Count == 0)
		{
			playerData.coinUpgradeIds.Clear();
		}

		playerData.karmaUpgradeIds = new List<int>();
		for (int i = 0; i <	StaticValue.karmaUpgradeIds.Count; i++)
		{
			playerData.karmaUpgradeIds.Add(StaticValue.karmaUpgradeIds[i]);
		}

		if (StaticValue.karmaUpgradeIds.Count == 0)
		{
			playerData.karmaUpgradeIds.Clear();
		}

		playerData.chestList = new List<int>();
		ChestSys tmpChestSys = FindObjectOfType<ChestSys>();
		if (tmpChestSys.chestList.Count > 0)
		{
			for (int j = 0; j <	tmpChestSys.chestList.Count; j++)
			{
				playerData.chestList.Add(tmpChestSys.chestList[j]);
			}
		}
		
		playerData.plotDataList = new List<PlotData>();
		GameManager tmpGameManager = FindObjectOfType<GameManager>();
		for (int i = 0; i < tmpGameManager.PlotList.Count; i++)
		{
			TileManager tmpTileManager = tmpGameManager.PlotList[i].GetComponent<TileManager>();
			PlantingControl tmpPlantControl = tmpGameManager.PlantList[i].GetComponent<PlantingControl>();
			playerData.plotDataList.Add(new PlotData());
			playerData.plotDataList[i].isUnlock = tmpTileManager.isUnlock;
			playerData.plotDataList[i].isProductionStart = tmpTileManager.isProductionStart;
			playerData.plotDataList[i].isAutoCollect = tmpTileManager.isAutoCollect;
			playerData.plotDataList[i].currentEarning = tmpTileManager.currentEarning;
			playerData.plotDataList[i].totalGeneratedCoins = tmpTileManager.totalGeneratedCoins;
			playerData.plotDataList[i].generatedCoins = tmpTileManager.generatedCoin;
			playerData.plotDataList[i].plantProfitMultiplier = tmpTileManager.plantMultiplier;
			playerData.plotDataList[i].coinGenTimer = tmpTileManager.coinGenTimer;
			playerData.plotDataList[i].plotMultiplier = tmpTileManager.plotMultiplier;
			playerData.plotDataList[i].pKarma = tmpTileManager.karma;
			playerData.plotDataList[i].cardProfit = tmpTileManager.cardProfit;
			playerData.plotDataList[i].timer = tmpTileManager.timer;
			playerData.plotDataList[i].plotIndex = tmpTileManager.plotIndex;
			
			playerData.plotDataList[i].currentPlantingCost = tmpPlantControl.currentPlantingCost;
			playerData.plotDataList[i].nextPlantingCost = tmpPlantControl.nextPlantingCost;
			playerData.plotDataList[i].plantCnt = tmpPlantControl.plantCnt;
		}

		// Normal Card
		playerData.cardData = new List<CardData>();
		CardManager tmpCardManager = FindObjectOfType<CardManager>();
		for (int i = 0; i < tmpCardManager.cardData.Count; i++)
		{
			playerData.cardData.Add(new CardData());
			playerData.cardData[i].cardID = tmpCardManager.cardData[i].cardID;
			playerData.cardData[i].cardLevel = tmpCardManager.cardData[i].cardLevel;
			playerData.cardData[i].cardCollected = tmpCardManager.cardData[i].cardCollected;
			playerData.cardData[i].cardLock = tmpCardManager.cardData[i].cardLock;
		}
		
		// City Card
		playerData.sillOutCityCardData = new List<SilloutCityCardData>();
		for (int i = 0; i < tmpCardManager.sillOutCityCardData.Count; i++)
		{
			playerData.sillOutCityCardData.Add(new SilloutCityCardData());
			playerData.sillOutCityCardData[i].cardID = tmpCardManager.sillOutCityCardData[i].cardID;
			playerData.sillOutCityCardData[i].isLock = tmpCardManager.sillOutCityCardData[i].isLock;
		}

		playerData.totalVideoAds      = StaticValue.totalVideoAds;
		playerData.highestSell        = StaticValue.highestSell;
		playerData.userName           = StaticValue.userName; 
		playerData.userState          = StaticValue.userState; 
		playerData.townTutorialIndex  = StaticValue.townTutorialIndex; 
		playerData.highestBonus       = StaticValue.highestBonus; 
		
		playerData.totalRupees        = StaticValue.totalRupees; 
		playerData.bIsStoryFinished   = StaticValue.bIsStoryFinished;

		playerData.fileID++;

		// The only output of this method; playerData is left updated in memory for any later
		// save() call to write.
		mePluginManager.instance.saveDataToCloud();
	}

	/// <summary>
	/// Writes playerData to disk without gathering fresh game state. Only quitTime is refreshed, so
	/// whatever the object already holds is what lands in the file.
	/// </summary>
	public void save()
	{
		DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
		playerData.quitTime = cur_time;
		
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = new FileStream(dataPath, FileMode.Create);
		bf.Serialize(file, playerData);
		// Logs the coin total from the snapshot being written, not from StaticValue, so it can
		// differ from what is on screen.
		Debug.Log("gps :: save :: " + playerData.totalCoins);
		file.Close();
	}

	/// <summary>
	/// Restores everything SaveData stores and credits time spent offline. The order of steps
	/// matters: town tiles are trimmed before levelManager.Init, and plot values are restored
	/// before the offline gold is computed from them.
	/// </summary>
	public void LoadData()
	{
		GameManager tmpGameManager = FindObjectOfType<GameManager>();

		BinaryFormatter bf = new BinaryFormatter();
		// First run with no file: the level manager is set up from its own defaults, and every
		// other value keeps its scene or static starting value.
		if (!File.Exists(dataPath))
		{
			levelManager.Init();
			return;
		}
		// The using block closes the stream even when Deserialize throws. A failed read leaves
		// playerData as it was.
		using (FileStream file = File.Open(dataPath, FileMode.Open))
		{
			playerData = (PlayerData)bf.Deserialize(file);
		}

		// oldTime, newTime and diffTime live on TimeManager, so the offline gap stays readable
		// after this method returns.
		TimeManager tmpTimeManager = FindObjectOfType<TimeManager>();
		tmpTimeManager.oldTime = playerData.quitTime;
		DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		tmpTimeManager.newTime = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;

		// A quit time in the future, for example after the device clock was moved back, gives an
		// offline gap of 0 instead of a negative one.
		if (tmpTimeManager.oldTime < tmpTimeManager.newTime)
		{
			tmpTimeManager.diffTime = tmpTimeManager.newTime - tmpTimeManager.oldTime;
		}
		else
		{
			tmpTimeManager.diffTime = 0;
		}

		if (tmpTimeManager.diffTime > 72000) // 20 hours
		{
			tmpTimeManager.diffTime = 72000;
		}

		StaticValue.totalCoins = playerData.totalCoins;
		StaticValue.totalKarma = playerData.totalKarma;
		StaticValue.allProfit = playerData.allProfit;
		// Offline time is taken off the remaining rain time. For example, 300 seconds left and 500
		// offline gives -200, which the rain check further down resets to 0.
		StaticValue.rainRemainTime = playerData.rainRemainTime - (float)tmpTimeManager.diffTime;
		StaticValue.powerfulSeed = playerData.powerfulSeed;
		StaticValue.isDailyBonusCollected = playerData.isDailyBonusCollected;
		StaticValue.totalGems = playerData.totalGems;
		StaticValue.gemsProfit = playerData.gemsProfit;
		StaticValue.isDailyDoubleCollected = playerData.isDailyDoubleCollected;		
		StaticValue.unlockCards = playerData.unlockCards;
		StaticValue.isDailyChestCollected = playerData.isDailyChestCollected;
		StaticValue.isHarvestDone = playerData.isHarvestDone; 

		levelManager.pumpitChestIndex = playerData.pumpitChestIndex;
		levelManager.discoChestIndex = playerData.discoChestIndex;
		StaticValue.tutorialIndex = playerData.tutorialIndex;
		
		StaticValue.messageIndex = playerData.messageIndex;
		
		StaticValue.cityCardIndex = playerData.cityCardIndex;
		StaticValue.isCityCardActive = playerData.isCityCardActive;
		StaticValue.totalHarvestCount = playerData.totalHarvestCount;
		StaticValue.isChestUnlock = playerData.isChestUnlock;
		StaticValue.isChestVideoAdsFirst = playerData.isChestVideoAdsFirst;

		StaticValue.chestCount = playerData.chestCount;		
		StaticValue.isTownActiveBool = playerData.isTownActiveBool;

		// When the town is active, entries are dropped from the front of tileData until 9 remain,
		// at most 9 removals. For example, 15 entries lose 6 and end at 9, while 20 entries lose 9
		// and end at 11.
		if (StaticValue.isTownActiveBool)
		{
			for (int i = 0; i < 9; ++i)
			{
				if (levelManager.tileData.Count > 9)
				{
					levelManager.tileData.RemoveAt(0);
				}
			}

			Debug.Log("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++ " + levelManager.tileData.Count);
			tmpGameManager.SetPlotData();
		}		

		// Runs after the town trim and SetPlotData, so Init works on the reduced tileData. The
		// no-file branch above calls it too, so it runs on every load.
		levelManager.Init();

		// Harvest and chest-ad timers lose the offline time the same way as rain. Only the harvest
		// value is clamped to 0 further down.
		StaticValue.harvestRemainTime = playerData.harvestRemainTime - (float)tmpTimeManager.diffTime;
		StaticValue.chestVideoAdsRemainTime = playerData.chestVideoAdsRemainTime - (float)tmpTimeManager.diffTime;

		// Reset here and recounted in the plot loop, so it ends as the number of plots that have
		// production started.
		StaticValue.unlockPlotIndex = 0;
		levelManager.maxCoinForChest = playerData.maxCoinForChest;
		// A save written before the rupee threshold was kept has 0 there: the scene's value stays.
		if (playerData.maxRupeeForChest > 0)
		{
			levelManager.maxRupeeForChest = playerData.maxRupeeForChest;
		}
		
		
		UIControl.Instance.UpdateGems();
		XPCalculation tmpXPCal = FindObjectOfType<XPCalculation>();
		tmpXPCal.tapCount = playerData.tapCount;
		tmpXPCal.xpCount = playerData.xpCount;
		tmpXPCal.xpLevel = playerData.xpLevel;
		StaticValue.xpLevel = playerData.xpLevel;
		tmpXPCal.xpRequire = playerData.xpRequire;

		tmpXPCal.UpdateXpHUD();
		tmpXPCal.UpdateXpProgressBar();

		UIControl.Instance.UpdateCoin();
		UIControl.Instance.UpdateKarma();

		// A null list in the save leaves StaticValue's current list untouched; a non-null one
		// replaces it with a fresh copy.
		if (playerData.coinUpgradeIds != null)
		{
			StaticValue.coinUpgradeIds = new List<int>();
			for (int i = 0 ; i < playerData.coinUpgradeIds.Count; i++)
			{
				StaticValue.coinUpgradeIds.Add(playerData.coinUpgradeIds[i]);
			}
		}

		if (playerData.karmaUpgradeIds != null)
		{
			StaticValue.karmaUpgradeIds = new List<int>();
			for (int i = 0 ; i < playerData.karmaUpgradeIds.Count; i++)
			{
				StaticValue.karmaUpgradeIds.Add(playerData.karmaUpgradeIds[i]);
			}
		}

		
		GameManager tmpGM = FindObjectOfType<GameManager>();
		
		double totalKarma = 0;
		Debug.Log("Card Data Size :=========================> " + CardManager.Instance.cardData.Count);
		for (int i = 0; i < tmpGM.PlotList.Count; i++)
		{
			// Each plot's TileManager and PlantingControl are restored from the PlotData entry at
			// the same index, mirroring the pairing used when saving.
			TileManager tmpTileManager = tmpGM.PlotList[i].GetComponent<TileManager>();
			PlantingControl tmpPlantControl = tmpGM.PlantList[i].GetComponent<PlantingControl>();
			playerData.plotDataList.Add(new PlotData());
			tmpTileManager.isUnlock = playerData.plotDataList[i].isUnlock;
			tmpTileManager.isProductionStart = playerData.plotDataList[i].isProductionStart;
			tmpTileManager.isAutoCollect = playerData.plotDataList[i].isAutoCollect;
			tmpTileManager.currentEarning = playerData.plotDataList[i].currentEarning;
			tmpTileManager.totalGeneratedCoins = playerData.plotDataList[i].totalGeneratedCoins;
			tmpTileManager.generatedCoin = playerData.plotDataList[i].generatedCoins;
			tmpTileManager.plantMultiplier = playerData.plotDataList[i].plantProfitMultiplier;
			tmpTileManager.coinGenTimer = playerData.plotDataList[i].coinGenTimer;
			tmpTileManager.plotMultiplier = playerData.plotDataList[i].plotMultiplier;
			tmpTileManager.karma = playerData.plotDataList[i].pKarma;
			tmpTileManager.cardProfit = playerData.plotDataList[i].cardProfit;
			tmpTileManager.timer = playerData.plotDataList[i].timer;
			tmpTileManager.plotIndex = playerData.plotDataList[i].plotIndex;

			totalKarma += tmpTileManager.karma;
			
			// The name comes from the card at i plus the plot's index, so cardData must reach at
			// least that far for every plot.
			tmpTileManager.plotName = CardManager.Instance.cardData[i + tmpTileManager.plotIndex].Name;
			tmpPlantControl.currentPlantingCost = playerData.plotDataList[i].currentPlantingCost;
			tmpPlantControl.nextPlantingCost = playerData.plotDataList[i].nextPlantingCost;
			tmpPlantControl.plantCnt = playerData.plotDataList[i].plantCnt;
			

			tmpPlantControl.plantCostTxt.text = tmpPlantControl.nextPlantingCost.ToString();
			tmpTileManager.plantNumber = tmpPlantControl.plantCnt;
			// Uses up every milestone the plant count has already passed. For example, with
			// milestones at 10, 25 and 50 and a plant count of 30, the first pass sets progress to
			// 20 and removes 10, and the second sets progress to 5 and removes 25. The third
			// matches neither branch, so the level index rises by two and progress ends at 5.
			for (int j = tmpPlantControl.plantingMilestone.plantMilestoneList.Count; j > 0; j--)
			{
				if (tmpPlantControl.plantCnt >= tmpPlantControl.plantingMilestone.plantMilestoneList[0].plantCnt)
				{
					tmpPlantControl.progressBarIndex = tmpPlantControl.plantCnt - tmpPlantControl.plantingMilestone.plantMilestoneList[0].plantCnt;
					tmpPlantControl.plantingMilestone.plantMilestoneList.RemoveAt(0);
					tmpPlantControl.plantLevelIndex++;
				}
				else if (tmpPlantControl.plantCnt < 25)
				{
					// Below the first milestone and under 25 plants, progress is simply the plant
					// count and the level index is set to 1.
					tmpPlantControl.progressBarIndex = tmpPlantControl.plantCnt;
					tmpPlantControl.plantLevelIndex = 1;
				}
			}
			
			// EarningMultiplier runs before the offline formula because that formula reads
			// StaticValue.earningMultiplier.
			tmpPlantControl.UpdatePantingCost();
			GameCalculations.Instance.EarningMultiplier();
			// Offline gold is the number of generation cycles in the offline gap times the earning
			// per cycle. For example, 600 seconds offline with a 60-second cycle gives 10 cycles,
			// each worth base plus card profit times plants and the global multipliers.
			tmpTileManager.offlineCollectedGold = (tmpTimeManager.diffTime / tmpTileManager.coinGenTimer) * ((tmpTileManager.initialEarning + tmpTileManager.cardProfit) * tmpPlantControl.plantCnt * StaticValue.earningMultiplier  * StaticValue.gemsProfit * StaticValue.allProfit);
			// Coins that were waiting uncollected at quit time are shown again on the tile.
			if (tmpTileManager.generatedCoin > 0)
			{
				tmpTileManager.plotCoin.SetActive(true);
				tmpTileManager.TileCoinEnable();
				tmpTileManager.generatedCoinTxt.text = currencyControl.myCalc(tmpTileManager.generatedCoin);
				tmpTileManager.generatedCoinShadowTxt.text = currencyControl.myCalc(tmpTileManager.generatedCoin); 
			}

			// Auto-collecting plots receive the full offline gold on top of any pending coins.
			// Their timer keeps running with the progress bar visible, and the coin icon appears
			// only when the coin text is active.
			if (tmpTileManager.isAutoCollect)
			{
				tmpTileManager.generatedCoin += tmpTileManager.offlineCollectedGold;
				tmpTileManager.generatedCoinTxt.text = currencyControl.myCalc(tmpTileManager.generatedCoin);
				tmpTileManager.generatedCoinShadowTxt.text = currencyControl.myCalc(tmpTileManager.generatedCoin); 

				tmpTileManager.plotCoin.SetActive(true);
				// While a harvest is ready the tile coin is disabled, otherwise it is enabled.
				if (tmpGM.isReadyToHarvest == false)
				{
					tmpTileManager.TileCoinEnable();
				}
				else
				{
					tmpTileManager.TileCoinDisable();
				}

				tmpTileManager.isTimerRun = true;
				tmpTileManager.progressBarControl.enabled = true;
				tmpTileManager.progressBarControl.pbBG.enabled = true;
				tmpTileManager.progressBarControl.pbBar.enabled = true;
				tmpTileManager.progressBarControl.coinIcon.enabled = false;
				tmpTileManager.plotCoin.gameObject.SetActive(false);
				tmpTileManager.plotCostTxt.gameObject.SetActive(false);
				tmpTileManager.plotCostShadowTxt.gameObject.SetActive(false);

				if (tmpTileManager.generatedCoinTxt.gameObject.activeSelf == true)
				{
					tmpTileManager.progressBarControl.coinIcon.gameObject.SetActive(true);			
				}
			}
			else if(tmpTileManager.isProductionStart && tmpTileManager.generatedCoin == 0)
			{
				// A producing plot with no pending coins advances its timer by the offline time,
				// but can finish at most one cycle.
				tmpTileManager.progressBarControl.enabled = true;
				tmpTileManager.progressBarControl.pbBG.enabled = true;
				tmpTileManager.progressBarControl.pbBar.enabled = true;
				tmpTileManager.progressBarControl.coinIcon.enabled = false;
				tmpTileManager.plotCostTxt.gameObject.SetActive(false);
				tmpTileManager.plotCostShadowTxt.gameObject.SetActive(false);
				tmpTileManager.isTimerRun = true;

				tmpTileManager.timer += (float)tmpTimeManager.diffTime;
				// For example, a timer at 40 plus 100 seconds offline against a 60-second cycle
				// reaches 140. One cycle's coins are created, the timer resets to 0, and the
				// progress bar is swapped for the coin icon.
				if (tmpTileManager.timer >= tmpTileManager.coinGenTimer)
				{
					tmpTileManager.generatedCoin = (tmpTileManager.currentEarning + tmpTileManager.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit * StaticValue.rainProfit * tmpTileManager.plotProfit * tmpTileManager.plantMultiplier * StaticValue.gemsProfit + StaticValue.earnOffset;
					tmpTileManager.timer = 0;
					tmpTileManager.progressBarControl.enabled = false;
					tmpTileManager.progressBarControl.pbBG.enabled = false;
					tmpTileManager.progressBarControl.pbBar.enabled = false;
					tmpTileManager.progressBarControl.coinIcon.enabled = true;
					tmpTileManager.isTimerRun = false;
					tmpTileManager.TileCoinEnable();
					tmpTileManager.generatedCoinTxt.text = currencyControl.myCalc(tmpTileManager.generatedCoin);
					tmpTileManager.generatedCoinShadowTxt.text = currencyControl.myCalc(tmpTileManager.generatedCoin); 
				}
			}
			else if (tmpTileManager.isProductionStart && tmpTileManager.generatedCoin > 0)
			{				
				// A producing plot that already has pending coins gets no offline credit here;
				// only its coin icon is turned on.
				tmpTileManager.progressBarControl.coinIcon.enabled = true;
			}

			if (tmpTileManager.isProductionStart)
			{
				StaticValue.unlockPlotIndex += 1;
			}
		}

		// City Card
		CardManager cardManager = FindObjectOfType<CardManager>();
		// City cards are restored by index, so the saved list must be at least as long as the
		// scene's. The unlock counter is incremented for each unlocked card and is not reset
		// first.
		for (int i = 0; i < cardManager.sillOutCityCardData.Count; i++)
		{
			cardManager.sillOutCityCardData[i].cardID = playerData.sillOutCityCardData[i].cardID;
			cardManager.sillOutCityCardData[i].isLock = playerData.sillOutCityCardData[i].isLock;
			if (!cardManager.sillOutCityCardData[i].isLock)
			{
				StaticValue.unlockTownArenaCardIndex++;
			}
		}
		
		// With rain time left, a rain controller is spawned at the well unless a clone already
		// exists; expired rain is clamped to 0.
		if (StaticValue.rainRemainTime > 0)
		{
			GameObject tmpRainObj = GameObject.Find("RainControl(Clone)");
			if (tmpRainObj == null)
			{
				Vector3 pos = GameObject.Find("well_Normal").transform.position;
				GameObject obj = Instantiate(tmpGM.rainControl, pos, Quaternion.Euler(0, 0, 0));
				RainTimerControl tmpRainControl = obj.GetComponent<RainTimerControl>();
			}
			else
			{
				RainTimerControl tmpRainControl = tmpRainObj.GetComponent<RainTimerControl>();
			}
		}
		else
		{
			StaticValue.rainRemainTime = 0;
		}

		// With harvest time left, a harvest timer is spawned if none exists. Otherwise the timer
		// is clamped to 0 and harvesting is marked active.
		if (StaticValue.harvestRemainTime > 0)
		{
			GameObject tmpHarvestObj = GameObject.Find("HarvestTimer(Clone)");
			if (tmpHarvestObj == null)
			{
				GameObject obj = Instantiate(tmpGM.harvestControl, new Vector3(0, 0, -2), Quaternion.Euler(0, 0, 0));
			}
		}
		else
		{
			StaticValue.harvestRemainTime = 0;
			StaticValue.isHarvestActive = true;
		}

		// The train object is switched on once at least five plots have production started.
		if (StaticValue.unlockPlotIndex >= 5)
		{
			tmpGM.trainObj.SetActive(true);
		}

		// The chest ad timer component is enabled only while its remaining time is positive after
		// the offline deduction.
		if(StaticValue.chestVideoAdsRemainTime > 0)
		{
			ChestVideoAdsTimeControl chestVideoAdsTimeControl = FindObjectOfType<ChestVideoAdsTimeControl>();
			chestVideoAdsTimeControl.enabled = true;
		}

		if (StaticValue.gemsProfit >= 3)
		{
			tmpGM.ActiveMultiplierBoard();
		}

		UIControl.Instance.UpdateCardCount();
		UIControl.Instance.UpdateCitySiloutCardCount();

		// ChestSys is cleared and refilled from the save so that chests are not duplicated on top
		// of scene defaults.
		ChestSys tmpChestSys = FindObjectOfType<ChestSys>();
		tmpChestSys.chestList.Clear();
		if (playerData.chestList.Count > 0)
		{
			for (int i = 0; i <	playerData.chestList.Count; i++)
			{
				tmpChestSys.chestList.Add(playerData.chestList[i]);
			}
		}
		
		tmpGM.UpdateChestBox();

		// Turns off the stretch component's per-frame update once loading has laid out the scene.
		AutoStretch tmpAutoStretch = FindObjectOfType<AutoStretch>();
		tmpAutoStretch.ExecuteOnUpdate = false;
		
		UIControl.Instance.UpdateGems();

		DiscoSystem tmpDiscoSysytem = FindObjectOfType<DiscoSystem>();
		// The city card button is shown only when a disco system exists and its object is
		// inactive.
		if (tmpDiscoSysytem != null && !tmpDiscoSysytem.gameObject.activeSelf)
		{
			UIControl.Instance.cityCardButtonObj.SetActive(true);
		}

		StaticValue.isTownActiveBool = playerData.isTownActiveBool;
		// The town flag is assigned again from the save and, when set, town data is applied after
		// plots, chests and UI have been restored.
		if (StaticValue.isTownActiveBool)
		{
			tmpGM.SetTownData();
		}

		Debug.Log("=========================> " + playerData.cardData.Count);
		
		// Card IDs are renumbered 1 to N by position, while level, collected count and lock come
		// from the saved entry at the same index. The saved list must therefore be at least as
		// long as cardData.
		for (int i = 0; i < cardManager.cardData.Count; i++)
		{
			Debug.Log("card data size : " + cardManager.cardData.Count + " player data card cound..." + playerData.cardData.Count);
			cardManager.cardData[i].cardID = i+1;
			cardManager.cardData[i].cardLevel = playerData.cardData[i].cardLevel;
			cardManager.cardData[i].cardCollected = playerData.cardData[i].cardCollected;
			cardManager.cardData[i].cardLock = playerData.cardData[i].cardLock;

		}
		UIControl.Instance.UpdateCardCount();
		
		StaticValue.totalVideoAds      = playerData.totalVideoAds;
		StaticValue.highestSell        = playerData.highestSell;
		StaticValue.userName           = playerData.userName; 
		StaticValue.userState          = playerData.userState; 
		StaticValue.townTutorialIndex  = playerData.townTutorialIndex; 
		StaticValue.highestBonus       = playerData.highestBonus; 
		
		StaticValue.totalRupees        = playerData.totalRupees; 
		StaticValue.bIsStoryFinished   = playerData.bIsStoryFinished;

		// Chest boxes are refreshed a second time, after the later static values such as rupees
		// and story state are in place.
		tmpGM.UpdateChestBox();

		ShopButton tmpShopButton = FindObjectOfType<ShopButton>();
		tmpShopButton.ShopIdleAnimation();

		// Producing plots get the first background sprite, and each plot with an UnlockPlot
		// component re-runs its Init against the restored state.
		for (int i = 0; i < tmpGM.PlotList.Count; i++)
		{
			TileManager tmpPlot = tmpGM.PlotList[i].GetComponent<TileManager>();
			if (tmpPlot.isProductionStart)
			{
				Debug.Log("set tile data....................");
				tmpPlot.plotSprite.sprite = tmpGM.plotSpriteData.plotBGSpriteList[0];
			}

			UnlockPlot tmpUl = tmpPlot.gameObject.GetComponent<UnlockPlot>();
			if (tmpUl != null)
			{
				tmpUl.Init();
			}
		}

		// With the town active, the first nine cards are forced unlocked whatever the save says;
		// cardData must hold at least nine entries.
		if (StaticValue.isTownActiveBool)
		{
			for (int i = 0; i < 9; i++)
			{
				cardManager.cardData[i].cardLock = false;
			}
		}

		// Also catches rain that ran out while offline, because negative remaining time was
		// clamped to exactly 0 above.
		if (StaticValue.rainRemainTime == 0)
		{
			GameObject tmpWell = GameObject.Find("well_Normal");
			if (tmpWell != null)
			{
				Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$");
				tmpWell.GetComponent<wellAnimControl>().PumpTapAnim();
			}
		}

		// Runs last, after coins and upgrade IDs are restored, so the upgrade check sees the
		// loaded values.
		tmpGM.CheckCoinUpgradeAvailable();

		Debug.Log("Load data...");
		Debug.Log("Load video " + StaticValue.highestSell);
	}
}
