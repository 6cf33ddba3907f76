/*
 * Holds the Inspector tables for plots, coin, karma and gem upgrades, XP, tutorials and cards, and
 * builds the lists of upgrades still on offer. Awake moves the Inspector coin entries into the
 * village list and numbers the village and town entries by position. Init picks the town or
 * village list, sorts it by cost and snapshots it, then prepares and snapshots the karma list and
 * sorts the gem upgrades. Both Process methods rebuild a working list from its snapshot, sort it,
 * drop entries for plots not in play, and drop ids recorded in StaticValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public enum rewards
	{
		cutTimeAll,
		allProfit,
		seedProfit,
		automation,
		plotProfit,
		plotCutPrice
	}

	public enum KarmaReward
	{
		AllProfit,
		PowerfulSeed,
		PlantToProduction,
		CutPlotPrice
	}

	public enum GemsReward
	{
		Profit_x3,
		Claim_Seeds_WO_Harvest,
		Add_4_Hours_to_Time,
		Add_7_Days_to_Time,
		Add_24_Hours_to_Time,
		Chest_Boxes_3,
		Guaranteed_Unique_Card,
		Add_1_Hours_to_Time
	}

	[Serializable]
	public class TileData
	{
		public string Name;

		public double tileCost;

		public float coinGenTime;

		public double initialEarning;

		public float valA_harvest;

		public float valX_harvest;

		public double initialPlantCost;

		public float plantCostPercent;
	}

	[Serializable]
	public class CoinUpgrade
	{
		/// <summary>
		/// AssignIds overwrites this with the entry's 1-based position in the village or town list,
		/// and RemoveUsedCoinUpgradeData matches StaticValue.coinUpgradeIds against it.
		/// </summary>
		public int id;

		public string plotName;

		public LevelManager.rewards cReward;

		public float cutTimeAllVal;

		public float allProfitVal;

		public float seedProfitVal;

		public int automationVal;

		/// <summary>
		/// FilterData removes the entry while the plot named "tile" followed by this number has not
		/// started production; only 1 to 9 are ever matched.
		/// </summary>
		public int plotNumber;

		public float plotProfitVal;

		public float plotCutPriceVal;

		public double multiplierPow;

		public double prefixCost = 5.0;

		public double costMultiplier = 10.0;
	}

	[Serializable]
	public class KarmaUpgrade
	{
		/// <summary>
		/// SetKarmaDataList sets this to the 1-based position before sorting, so ids follow
		/// Inspector order, not cost order.
		/// </summary>
		public int id;

		/// <summary>
		/// FilterKarmaData compares this against the one fixed name it ties to each of tile1
		/// through tile9.
		/// </summary>
		public string plotName;

		public LevelManager.KarmaReward karmaReward;

		public int allProfit = 2;

		public int plantProduction = 50;

		public double multiplierPow;

		public float powerfulSeed = 2f;

		public int cutPlotPrice = 20;

		public double prefixCost = 1.0;

		public double costMultiplier = 10.0;
	}

	[Serializable]
	public class GemsUpgrade
	{
		public LevelManager.GemsReward gemsReward;

		public int gemCost;
	}

	[Serializable]
	public class XPData
	{
		public double xpIndex;

		public string farmInfo;

		public string cityInfo;

		public string megaCityInfo;
	}

	[Serializable]
	public class TutorialData
	{
		public tutorial tutorialname;

		public int tutorialID;

		public string tutorialInfo;
	}

	[Serializable]
	public class CardInfo
	{
		public string name;

		public List<string> info = new List<string>();
	}

	public GameManager gameManager;

	[HideInInspector]
	public int pumpitChestIndex;

	[HideInInspector]
	public int discoChestIndex;

	public List<LevelManager.TileData> tileData = new List<LevelManager.TileData>();

	/// <summary>
	/// The working list other code reads. Awake empties it after moving its Inspector entries to
	/// villageCoinUpgradeData; Init and ProcessCoinUpgradeData refill and prune it.
	/// </summary>
	public List<LevelManager.CoinUpgrade> coinUpgradeData = new List<LevelManager.CoinUpgrade>();

	public List<LevelManager.CoinUpgrade> villageCoinUpgradeData = new List<LevelManager.CoinUpgrade>();

	[HideInInspector]
	public List<LevelManager.CoinUpgrade> filterCoinUpgradeData = new List<LevelManager.CoinUpgrade>();

	/// <summary>
	/// A cost-sorted snapshot of the full coin list, taken by the first SetCoinDataList call;
	/// ResetCoinUpgradeData restores the working list from it.
	/// </summary>
	[HideInInspector]
	public List<LevelManager.CoinUpgrade> tempCoinUpgradeData = new List<LevelManager.CoinUpgrade>();

	/// <summary>
	/// Copied into the working list instead of the village list while StaticValue.isTownActiveBool
	/// is set.
	/// </summary>
	public List<LevelManager.CoinUpgrade> townCoinUpgradeData = new List<LevelManager.CoinUpgrade>();

	[HideInInspector]
	public List<LevelManager.CoinUpgrade> tempTownCoinUpgradeData = new List<LevelManager.CoinUpgrade>();

	public List<LevelManager.KarmaUpgrade> karmaUpgradeData = new List<LevelManager.KarmaUpgrade>();

	public List<LevelManager.KarmaUpgrade> townKarmaUpgradeData = new List<LevelManager.KarmaUpgrade>();

	/// <summary>
	/// SetKarmaDataList appends the sorted karma list here; ResetKarmaUpgradeData rebuilds the
	/// working list from it.
	/// </summary>
	[HideInInspector]
	public List<LevelManager.KarmaUpgrade> tempKarmaUpgradeData = new List<LevelManager.KarmaUpgrade>();

	[HideInInspector]
	public List<LevelManager.KarmaUpgrade> tempTownKarmaUpgradeData = new List<LevelManager.KarmaUpgrade>();

	public List<LevelManager.GemsUpgrade> gemsUpgradeData = new List<LevelManager.GemsUpgrade>();

	public List<LevelManager.XPData> xpData = new List<LevelManager.XPData>();

	public List<LevelManager.TutorialData> tutorialData = new List<LevelManager.TutorialData>();

	public List<LevelManager.CardInfo> cardInfo = new List<LevelManager.CardInfo>();

	public double maxCoinForChest = 10000.0;

	public double nextCoinForChestMultiplier = 100.0;

	public double maxRupeeForChest = 500.0;

	public double nextRupeeForChestMultiplier = 3.0;

	public int pumpitChestLimit = 5;

	public int discoChestLimit = 5;

	/// <summary>
	/// Runs before Init, so by the time SetCoinDataList copies a list, the village list holds the
	/// Inspector coin entries and every village and town entry has its id.
	/// </summary>
	private void Awake()
	{
		foreach (LevelManager.CoinUpgrade current in this.coinUpgradeData)
		{
			this.villageCoinUpgradeData.Add(current);
		}
		this.coinUpgradeData.Clear();
		this.AssignIds();
	}

	/// <summary>
	/// FilterData, FilterKarmaData and ProcessCoinUpgradeData dereference gameManager, so this
	/// lookup, or a value set in the Inspector, must be in place before they run.
	/// </summary>
	private void Start()
	{
		this.gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();
	}

	/// <summary>
	/// Order matters: SetCoinDataList must fill tempCoinUpgradeData before ProcessCoinUpgradeData
	/// resets the working list from it, or the reset leaves the list empty.
	/// </summary>
	public void Init()
	{
		this.SetCoinDataList();
		this.SetKarmaDataList();
		this.SortGemsUpgradeData();
		this.ProcessCoinUpgradeData();
	}

	/// <summary>
	/// Numbers each list from 1 by position, so reordering entries in the Inspector changes which
	/// entry an id stored in StaticValue.coinUpgradeIds points to.
	/// </summary>
	public void AssignIds()
	{
		for (int i = 0; i < this.villageCoinUpgradeData.Count; i++)
		{
			this.villageCoinUpgradeData[i].id = i + 1;
		}
		for (int i = 0; i < this.townCoinUpgradeData.Count; i++)
		{
			this.townCoinUpgradeData[i].id = i + 1;
		}
	}

	public void SetCoinDataList()
	{
		UnityEngine.Debug.Log("--------------------> Set coin data...");
		// The town flag picks the source list; the working list holds the same CoinUpgrade
		// objects, not copies.
		if (StaticValue.isTownActiveBool)
		{
			this.coinUpgradeData.Clear();
			foreach (LevelManager.CoinUpgrade current in this.townCoinUpgradeData)
			{
				this.coinUpgradeData.Add(current);
			}
		}
		else
		{
			this.coinUpgradeData.Clear();
			foreach (LevelManager.CoinUpgrade current in this.villageCoinUpgradeData)
			{
				this.coinUpgradeData.Add(current);
			}
		}
		// An exchange sort into ascending cost that recomputes the key on every comparison. With
		// costs 500, 50 and 5000, the first pass swaps the first two, and the list ends as 50,
		// 500, 5000.
		for (int i = 0; i < this.coinUpgradeData.Count; i++)
		{
			for (int j = i + 1; j < this.coinUpgradeData.Count; j++)
			{
				double costI = this.coinUpgradeData[i].prefixCost * Math.Pow(this.coinUpgradeData[i].costMultiplier, this.coinUpgradeData[i].multiplierPow);
				double costJ = this.coinUpgradeData[j].prefixCost * Math.Pow(this.coinUpgradeData[j].costMultiplier, this.coinUpgradeData[j].multiplierPow);
				if (costI > costJ)
				{
					LevelManager.CoinUpgrade value = this.coinUpgradeData[i];
					this.coinUpgradeData[i] = this.coinUpgradeData[j];
					this.coinUpgradeData[j] = value;
				}
			}
		}
		// The snapshot is filled only while it is empty, so later calls keep the one from the
		// first call even if the town flag has changed since.
		if (this.tempCoinUpgradeData.Count == 0)
		{
			for (int k = 0; k < this.coinUpgradeData.Count; k++)
			{
				this.tempCoinUpgradeData.Add(this.coinUpgradeData[k]);
			}
		}
		UnityEngine.Debug.Log("my coin data size : " + this.coinUpgradeData.Count);
	}

	/// <summary>
	/// Ids come from Inspector order first, then the list is cost-sorted and appended to
	/// tempKarmaUpgradeData, which this method does not clear.
	/// </summary>
	private void SetKarmaDataList()
	{
		for (int i = 0; i < this.karmaUpgradeData.Count; i++)
		{
			this.karmaUpgradeData[i].id = i + 1;
		}
		for (int i = 0; i < this.karmaUpgradeData.Count; i++)
		{
			for (int j = i + 1; j < this.karmaUpgradeData.Count; j++)
			{
				double costI = this.karmaUpgradeData[i].prefixCost * Math.Pow(this.karmaUpgradeData[i].costMultiplier, this.karmaUpgradeData[i].multiplierPow);
				double costJ = this.karmaUpgradeData[j].prefixCost * Math.Pow(this.karmaUpgradeData[j].costMultiplier, this.karmaUpgradeData[j].multiplierPow);
				if (costI > costJ)
				{
					LevelManager.KarmaUpgrade value = this.karmaUpgradeData[i];
					this.karmaUpgradeData[i] = this.karmaUpgradeData[j];
					this.karmaUpgradeData[j] = value;
				}
			}
		}
		for (int i = 0; i < this.karmaUpgradeData.Count; i++)
		{
			this.tempKarmaUpgradeData.Add(this.karmaUpgradeData[i]);
		}
	}

	/// <summary>
	/// Only plots whose TileManager has not started production are checked. For each such plot
	/// named tile1 to tile9, every coin upgrade with the matching plotNumber is removed; if tile3
	/// is idle, entries with plotNumber 3 go, and any other plot name matches nothing.
	/// </summary>
	public void FilterData()
	{
		for (int i = 0; i < this.gameManager.PlotList.Count; i++)
		{
			TileManager tileManager = this.gameManager.PlotList[i].GetComponent<TileManager>();
			if (!tileManager.isProductionStart)
			{
				if (this.gameManager.PlotList[i].name == "tile1")
				{
					for (int j = 0; j < this.coinUpgradeData.Count; j++)
					{
						if (this.coinUpgradeData[j].plotNumber == 1)
						{
							this.coinUpgradeData.RemoveAt(j);
							// Setting the index to -1 lets the loop's increment restart the scan
							// at 0 after a removal, so the entries that shifted down are still
							// checked.
							j = -1;
						}
					}
				}
				if (this.gameManager.PlotList[i].name == "tile2")
				{
					for (int k = 0; k < this.coinUpgradeData.Count; k++)
					{
						if (this.coinUpgradeData[k].plotNumber == 2)
						{
							this.coinUpgradeData.RemoveAt(k);
							k = -1;
						}
					}
				}
				if (this.gameManager.PlotList[i].name == "tile3")
				{
					for (int l = 0; l < this.coinUpgradeData.Count; l++)
					{
						if (this.coinUpgradeData[l].plotNumber == 3)
						{
							this.coinUpgradeData.RemoveAt(l);
							l = -1;
						}
					}
				}
				if (this.gameManager.PlotList[i].name == "tile4")
				{
					for (int m = 0; m < this.coinUpgradeData.Count; m++)
					{
						if (this.coinUpgradeData[m].plotNumber == 4)
						{
							this.coinUpgradeData.RemoveAt(m);
							m = -1;
						}
					}
				}
				if (this.gameManager.PlotList[i].name == "tile5")
				{
					for (int n = 0; n < this.coinUpgradeData.Count; n++)
					{
						if (this.coinUpgradeData[n].plotNumber == 5)
						{
							this.coinUpgradeData.RemoveAt(n);
							n = -1;
						}
					}
				}
				if (this.gameManager.PlotList[i].name == "tile6")
				{
					for (int j = 0; j < this.coinUpgradeData.Count; j++)
					{
						if (this.coinUpgradeData[j].plotNumber == 6)
						{
							this.coinUpgradeData.RemoveAt(j);
							j = -1;
						}
					}
				}
				if (this.gameManager.PlotList[i].name == "tile7")
				{
					for (int j = 0; j < this.coinUpgradeData.Count; j++)
					{
						if (this.coinUpgradeData[j].plotNumber == 7)
						{
							this.coinUpgradeData.RemoveAt(j);
							j = -1;
						}
					}
				}
				if (this.gameManager.PlotList[i].name == "tile8")
				{
					for (int j = 0; j < this.coinUpgradeData.Count; j++)
					{
						if (this.coinUpgradeData[j].plotNumber == 8)
						{
							this.coinUpgradeData.RemoveAt(j);
							j = -1;
						}
					}
				}
				if (this.gameManager.PlotList[i].name == "tile9")
				{
					for (int j = 0; j < this.coinUpgradeData.Count; j++)
					{
						if (this.coinUpgradeData[j].plotNumber == 9)
						{
							this.coinUpgradeData.RemoveAt(j);
							j = -1;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Undoes earlier filtering and removals by copying the snapshot back; if the snapshot is
	/// empty, the list ends empty.
	/// </summary>
	public void ResetCoinUpgradeData()
	{
		this.coinUpgradeData.Clear();
		for (int i = 0; i < this.tempCoinUpgradeData.Count; i++)
		{
			this.coinUpgradeData.Add(this.tempCoinUpgradeData[i]);
		}
	}

	/// <summary>
	/// The same ascending-cost exchange sort as in SetCoinDataList; a list copied from the already
	/// sorted snapshot sees no swaps.
	/// </summary>
	public void SortCoinUpgradeData()
	{
		for (int i = 0; i < this.coinUpgradeData.Count; i++)
		{
			for (int j = i + 1; j < this.coinUpgradeData.Count; j++)
			{
				double costI = this.coinUpgradeData[i].prefixCost * Math.Pow(this.coinUpgradeData[i].costMultiplier, this.coinUpgradeData[i].multiplierPow);
				double costJ = this.coinUpgradeData[j].prefixCost * Math.Pow(this.coinUpgradeData[j].costMultiplier, this.coinUpgradeData[j].multiplierPow);
				if (costI > costJ)
				{
					LevelManager.CoinUpgrade value = this.coinUpgradeData[i];
					this.coinUpgradeData[i] = this.coinUpgradeData[j];
					this.coinUpgradeData[j] = value;
				}
			}
		}
	}

	/// <summary>
	/// For each id in StaticValue.coinUpgradeIds, deletes the working-list entries that carry that
	/// id.
	/// </summary>
	public void RemoveUsedCoinUpgradeData()
	{
		for (int i = 0; i < StaticValue.coinUpgradeIds.Count; i++)
		{
			for (int j = 0; j < this.coinUpgradeData.Count; j++)
			{
				if (StaticValue.coinUpgradeIds[i] == this.coinUpgradeData[j].id)
				{
					this.coinUpgradeData.RemoveAt(j);
				}
			}
		}
	}

	/// <summary>
	/// The reset must come first, or the filters would run again on an already pruned list;
	/// GameManager is told only after the list is final.
	/// </summary>
	public void ProcessCoinUpgradeData()
	{
		this.ResetCoinUpgradeData();
		this.SortCoinUpgradeData();
		this.FilterData();
		this.RemoveUsedCoinUpgradeData();
		this.gameManager.CheckCoinUpgradeAvailable();
	}

	/// <summary>
	/// The karma version of ProcessCoinUpgradeData; it has no GameManager callback.
	/// </summary>
	public void ProcessKarmaUpgradeData()
	{
		this.ResetKarmaUpgradeData();
		this.SortKarmaUpgradeData();
		this.FilterKarmaData();
		this.RemoveUsedKarmaUpgradeData();
	}

	public void ResetKarmaUpgradeData()
	{
		this.karmaUpgradeData.Clear();
		for (int i = 0; i < this.tempKarmaUpgradeData.Count; i++)
		{
			this.karmaUpgradeData.Add(this.tempKarmaUpgradeData[i]);
		}
	}

	public void SortKarmaUpgradeData()
	{
		for (int i = 0; i < this.karmaUpgradeData.Count; i++)
		{
			for (int j = i + 1; j < this.karmaUpgradeData.Count; j++)
			{
				double costI = this.karmaUpgradeData[i].prefixCost * Math.Pow(this.karmaUpgradeData[i].costMultiplier, this.karmaUpgradeData[i].multiplierPow);
				double costJ = this.karmaUpgradeData[j].prefixCost * Math.Pow(this.karmaUpgradeData[j].costMultiplier, this.karmaUpgradeData[j].multiplierPow);
				if (costI > costJ)
				{
					LevelManager.KarmaUpgrade value = this.karmaUpgradeData[i];
					this.karmaUpgradeData[i] = this.karmaUpgradeData[j];
					this.karmaUpgradeData[j] = value;
				}
			}
		}
	}

	/// <summary>
	/// Walks PlotList from index 8 down to StaticValue.unlockPlotIndex, so it needs at least nine
	/// plots; with unlockPlotIndex 7 only indices 8 and 7 are visited, and above 8 none are. For
	/// each visited plot, the karma entries with the name tied to its tile name are removed.
	/// </summary>
	public void FilterKarmaData()
	{
		for (int i = 8; i >= StaticValue.unlockPlotIndex; i--)
		{
			if (this.gameManager.PlotList[i].name == "tile9")
			{
				for (int j = 0; j < this.karmaUpgradeData.Count; j++)
				{
					if (this.karmaUpgradeData[j].plotName == "Sunflower")
					{
						this.karmaUpgradeData.RemoveAt(j);
						j = -1;
					}
				}
			}
			if (this.gameManager.PlotList[i].name == "tile8")
			{
				for (int k = 0; k < this.karmaUpgradeData.Count; k++)
				{
					if (this.karmaUpgradeData[k].plotName == "Rose")
					{
						this.karmaUpgradeData.RemoveAt(k);
						k = -1;
					}
				}
			}
			if (this.gameManager.PlotList[i].name == "tile7")
			{
				for (int l = 0; l < this.karmaUpgradeData.Count; l++)
				{
					if (this.karmaUpgradeData[l].plotName == "Mango")
					{
						this.karmaUpgradeData.RemoveAt(l);
						l = -1;
					}
				}
			}
			if (this.gameManager.PlotList[i].name == "tile6")
			{
				for (int m = 0; m < this.karmaUpgradeData.Count; m++)
				{
					if (this.karmaUpgradeData[m].plotName == "Lychee")
					{
						this.karmaUpgradeData.RemoveAt(m);
						m = -1;
					}
				}
			}
			if (this.gameManager.PlotList[i].name == "tile5")
			{
				for (int n = 0; n < this.karmaUpgradeData.Count; n++)
				{
					if (this.karmaUpgradeData[n].plotName == "Radish")
					{
						this.karmaUpgradeData.RemoveAt(n);
						n = -1;
					}
				}
			}
			if (this.gameManager.PlotList[i].name == "tile4")
			{
				for (int j = 0; j < this.karmaUpgradeData.Count; j++)
				{
					if (this.karmaUpgradeData[j].plotName == "Brinjal")
					{
						this.karmaUpgradeData.RemoveAt(j);
						j = -1;
					}
				}
			}
			if (this.gameManager.PlotList[i].name == "tile3")
			{
				for (int j = 0; j < this.karmaUpgradeData.Count; j++)
				{
					if (this.karmaUpgradeData[j].plotName == "Orange")
					{
						this.karmaUpgradeData.RemoveAt(j);
						j = -1;
					}
				}
			}
			if (this.gameManager.PlotList[i].name == "tile2")
			{
				for (int j = 0; j < this.karmaUpgradeData.Count; j++)
				{
					if (this.karmaUpgradeData[j].plotName == "Onion")
					{
						this.karmaUpgradeData.RemoveAt(j);
						j = -1;
					}
				}
			}
			if (this.gameManager.PlotList[i].name == "tile1")
			{
				for (int j = 0; j < this.karmaUpgradeData.Count; j++)
				{
					if (this.karmaUpgradeData[j].plotName == "Potato")
					{
						this.karmaUpgradeData.RemoveAt(j);
						j = -1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Deletes karma entries whose id is listed in StaticValue.karmaUpgradeIds.
	/// </summary>
	public void RemoveUsedKarmaUpgradeData()
	{
		for (int i = 0; i < StaticValue.karmaUpgradeIds.Count; i++)
		{
			for (int j = 0; j < this.karmaUpgradeData.Count; j++)
			{
				if (StaticValue.karmaUpgradeIds[i] == this.karmaUpgradeData[j].id)
				{
					this.karmaUpgradeData.RemoveAt(j);
				}
			}
		}
	}

	/// <summary>
	/// Orders gem upgrades by ascending gemCost with the same exchange sort as the cost-based
	/// lists.
	/// </summary>
	public void SortGemsUpgradeData()
	{
		for (int i = 0; i < this.gemsUpgradeData.Count; i++)
		{
			for (int j = i + 1; j < this.gemsUpgradeData.Count; j++)
			{
				double costI = this.gemsUpgradeData[i].gemCost;
				double costJ = this.gemsUpgradeData[j].gemCost;
				if (costI > costJ)
				{
					LevelManager.GemsUpgrade value = this.gemsUpgradeData[i];
					this.gemsUpgradeData[i] = this.gemsUpgradeData[j];
					this.gemsUpgradeData[j] = value;
				}
			}
		}
	}
}
