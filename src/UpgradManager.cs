/*
 * Applies purchased upgrades from three catalogs held by LevelManager: coin upgrades in
 * coinUpgradeData, karma upgrades in karmaUpgradeData and gem upgrades in gemsUpgradeData.
 * PlotUpgrade, KarmaUpgrade and GemsUpgrade each read the entry at the given index, branch on its
 * reward kind and call a helper. The helper changes shared StaticValue totals or the TileManager
 * and PlantingControl components on GameManager's PlotList and PlantList. Coin and karma entries
 * are then logged, their id recorded and the entry removed, so the reward must be applied before
 * removal; gem entries stay in their list. Crop names map to fixed slots, Potato at 0 through
 * Sunflower at 8.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UpgradManager : MonoBehaviour
{

    /// <summary>
    /// Holds the most recently awakened instance, so other scripts can reach the upgrade logic
    /// without searching the scene.
    /// </summary>
    public static UpgradManager Instance;

    /// <summary>
    /// Cached once in Awake for the methods below; if either object is missing from the scene the
    /// field stays null and methods that use it throw.
    /// </summary>
    LevelManager levelManager;
    GameManager gameManager;



    void Awake()
    {
        // Awake runs before Start, so the singleton and both lookups are ready when other scripts
        // first call in.
        Instance = this;
        levelManager = FindObjectOfType<LevelManager>();
        gameManager = FindObjectOfType<GameManager>();
    }
    /// <summary>
    /// Halves the coin generation timer on every plot in PlotList. Repeated purchases compound, so
    /// a timer of 10 becomes 5, then 2.5.
    /// </summary>
    public void CutTimeAll(int index)
    {
        for (int i = 0; i < gameManager.PlotList.Count; i++)
        {
            gameManager.PlotList[i].GetComponent<TileManager>().coinGenTimer *= 0.5f;
        }
    }
    /// <summary>
    /// Multiplies the shared allProfit factor by the entry's allProfitVal, so bonuses stack
    /// multiplicatively: starting at 1, two purchases of 2 give 4.
    /// </summary>
    public void AllProfit(int index)
    {
        StaticValue.allProfit *= levelManager.coinUpgradeData[index].allProfitVal;
    }
    public void SeedProfit(int index)
    {
        // The (int) cast drops any fraction of seedProfitVal, so 2.9 would add 2. GameManager is
        // then asked to refresh its karma calculation with the new seed count.
        StaticValue.powerfulSeed += (int)levelManager.coinUpgradeData[index].seedProfitVal;
        gameManager.KarmaCalculationUpdate();
    }
    /// <summary>
    /// plotNumber is 1-based: 1 through 9 select PlotList[0] through PlotList[8], and any other
    /// value does nothing. After isAutoCollect is set, the same plot is passed to CollectCoins
    /// right away.
    /// </summary>
    public void ActivateAutomation(int plotNumber)
    {
        switch (plotNumber)
        {
            case 1:
                gameManager.PlotList[0].GetComponent<TileManager>().isAutoCollect = true;
                gameManager.CollectCoins(gameManager.PlotList[0].gameObject);
				break;
            case 2:
                gameManager.PlotList[1].GetComponent<TileManager>().isAutoCollect = true;
                gameManager.CollectCoins(gameManager.PlotList[1].gameObject);

                break;
            case 3:
                gameManager.PlotList[2].GetComponent<TileManager>().isAutoCollect = true;
                gameManager.CollectCoins(gameManager.PlotList[2].gameObject);

                break;
            case 4:
                gameManager.PlotList[3].GetComponent<TileManager>().isAutoCollect = true;
                gameManager.CollectCoins(gameManager.PlotList[3].gameObject);
                break;

            case 5:
                gameManager.PlotList[4].GetComponent<TileManager>().isAutoCollect = true;
                gameManager.CollectCoins(gameManager.PlotList[4].gameObject);
                break;

            case 6:
                gameManager.PlotList[5].GetComponent<TileManager>().isAutoCollect = true;
                gameManager.CollectCoins(gameManager.PlotList[5].gameObject);
                break;

            case 7:
                gameManager.PlotList[6].GetComponent<TileManager>().isAutoCollect = true;
                gameManager.CollectCoins(gameManager.PlotList[6].gameObject);
                break;

            case 8:
                gameManager.PlotList[7].GetComponent<TileManager>().isAutoCollect = true;
                gameManager.CollectCoins(gameManager.PlotList[7].gameObject);
                break;
            case 9:
                gameManager.PlotList[8].GetComponent<TileManager>().isAutoCollect = true;
                gameManager.CollectCoins(gameManager.PlotList[8].gameObject);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Maps the crop name to its fixed plot slot and overwrites that plot's plotMultiplier with the
    /// entry's plotProfitVal, so the value replaces the previous one rather than multiplying it.
    /// Matching is exact and case-sensitive, and an unknown name changes nothing.
    /// </summary>
    public void PlotProfit(string plotName, int index)
    {
        switch (plotName)
        {
            case "Potato":
                gameManager.PlotList[0].GetComponent<TileManager>().plotMultiplier = levelManager.coinUpgradeData[index].plotProfitVal;
                break;
            case "Onion":
                gameManager.PlotList[1].GetComponent<TileManager>().plotMultiplier = levelManager.coinUpgradeData[index].plotProfitVal;
                break;
            case "Orange":
                gameManager.PlotList[2].GetComponent<TileManager>().plotMultiplier = levelManager.coinUpgradeData[index].plotProfitVal;
                break;
            case "Brinjal":
                gameManager.PlotList[3].GetComponent<TileManager>().plotMultiplier = levelManager.coinUpgradeData[index].plotProfitVal;
                break;
            case "Radish":
                gameManager.PlotList[4].GetComponent<TileManager>().plotMultiplier = levelManager.coinUpgradeData[index].plotProfitVal;
                break;
            case "Lychee":
                gameManager.PlotList[5].GetComponent<TileManager>().plotMultiplier = levelManager.coinUpgradeData[index].plotProfitVal;
                break;
            case "Mango":
                gameManager.PlotList[6].GetComponent<TileManager>().plotMultiplier = levelManager.coinUpgradeData[index].plotProfitVal;
                break;
            case "Rose":
                gameManager.PlotList[7].GetComponent<TileManager>().plotMultiplier = levelManager.coinUpgradeData[index].plotProfitVal;
                break;
            case "Sunflower":
                gameManager.PlotList[8].GetComponent<TileManager>().plotMultiplier = levelManager.coinUpgradeData[index].plotProfitVal;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Scales the planting cost of the named crop's PlantList entry by plotCutPriceVal percent: a
    /// cost of 200 with a value of 75 becomes 200 * 75 / 100 = 150. Repeated purchases compound on
    /// the already reduced cost, and an unknown name changes nothing.
    /// </summary>
    public void CutPlotPrice(string plotName, int index)
    {
        switch (plotName)
        {
            case "Potato":
                gameManager.PlantList[0].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[0].GetComponent<PlantingControl>().currentPlantingCost * levelManager.coinUpgradeData[index].plotCutPriceVal) / 100;
                break;
            case "Onion":
                gameManager.PlantList[1].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[1].GetComponent<PlantingControl>().currentPlantingCost * levelManager.coinUpgradeData[index].plotCutPriceVal) / 100;
                break;
            case "Orange":
                gameManager.PlantList[2].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[2].GetComponent<PlantingControl>().currentPlantingCost * levelManager.coinUpgradeData[index].plotCutPriceVal) / 100;
                break;
            case "Brinjal":
                gameManager.PlantList[3].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[3].GetComponent<PlantingControl>().currentPlantingCost * levelManager.coinUpgradeData[index].plotCutPriceVal) / 100;
                break;
            case "Radish":
                gameManager.PlantList[4].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[4].GetComponent<PlantingControl>().currentPlantingCost * levelManager.coinUpgradeData[index].plotCutPriceVal) / 100;
                break;
            case "Lychee":
                gameManager.PlantList[5].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[5].GetComponent<PlantingControl>().currentPlantingCost * levelManager.coinUpgradeData[index].plotCutPriceVal) / 100;
                break;
            case "Mango":
                gameManager.PlantList[6].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[6].GetComponent<PlantingControl>().currentPlantingCost * levelManager.coinUpgradeData[index].plotCutPriceVal) / 100;
                break;
            case "Rose":
                gameManager.PlantList[7].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[7].GetComponent<PlantingControl>().currentPlantingCost * levelManager.coinUpgradeData[index].plotCutPriceVal) / 100;
                break;
            case "Sunflower":
                gameManager.PlantList[8].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[8].GetComponent<PlantingControl>().currentPlantingCost * levelManager.coinUpgradeData[index].plotCutPriceVal) / 100;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Entry point for a coin upgrade at index in coinUpgradeData. Each branch compares totalCoins
    /// with PlotUpgradeCost; if there are enough coins it applies the reward and then removes the
    /// entry, and otherwise it only logs. A cReward that matches no branch does nothing. Removal
    /// shifts later entries down by one, so callers holding indexes into the list must refresh them
    /// after a successful purchase.
    /// </summary>
    public void PlotUpgrade(int index)
    {
        if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.cutTimeAll)
        {
            // The cost is recomputed on each check rather than stored, so it reflects the entry's
            // current fields.
            if (StaticValue.totalCoins >= PlotUpgradeCost(index))
            {
                
                CutTimeAll(index);
                RemoveUsedUpgrade(index);

            }
            else
            {
                // Nothing is removed on failure, so the same index can be tried again later.
                Debug.Log("notenoughcoin...");
            }
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.allProfit)
        {
            if (StaticValue.totalCoins >= PlotUpgradeCost(index))
            {
                AllProfit(index);
                RemoveUsedUpgrade(index);
            }
            else
            {
                Debug.Log("notenoughcoin...");
            }
        }


        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.seedProfit)
        {
            if (StaticValue.totalCoins >= PlotUpgradeCost(index))
            {
                SeedProfit(index);
                RemoveUsedUpgrade(index);
            }
            else
            {
                Debug.Log("notenoughcoin...");
            }
        }

        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.automation)
        {
            if (StaticValue.totalCoins >= PlotUpgradeCost(index))
            {

                // plotNumber must be read here, before RemoveUsedUpgrade deletes the entry.
                ActivateAutomation(levelManager.coinUpgradeData[index].plotNumber);
                RemoveUsedUpgrade(index);
            }
            else
            {
                Debug.Log("notenoughcoin...");
            }
        }

        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.plotProfit)
        {
            if (StaticValue.totalCoins >= PlotUpgradeCost(index))
            {

                // PlotProfit and CutPlotPrice also receive the index so they can read their value
                // from the same entry before it is removed.
                PlotProfit(levelManager.coinUpgradeData[index].plotName, index);
                RemoveUsedUpgrade(index);
            }
            else
            {
                Debug.Log("notenoughcoin...");
            }
        }

        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.plotCutPrice)
        {
            if (StaticValue.totalCoins >= PlotUpgradeCost(index))
            {

                CutPlotPrice(levelManager.coinUpgradeData[index].plotName, index);
                RemoveUsedUpgrade(index);
            }
            else
            {
                Debug.Log("notenoughcoin...");
            }
        }


    }

    /// <summary>
    /// The price grows geometrically with multiplierPow: prefixCost 100, costMultiplier 1.5 and
    /// multiplierPow 2 give 100 * 1.5^2 = 225. Math.Pow works in double, so very large powers reach
    /// infinity rather than throwing.
    /// </summary>
    double PlotUpgradeCost(int index)
    {
        double cost = levelManager.coinUpgradeData[index].prefixCost * Math.Pow(levelManager.coinUpgradeData[index].costMultiplier, levelManager.coinUpgradeData[index].multiplierPow);
        return cost;
    }

    /// <summary>
    /// Logs the purchase with its price, records the id and deletes the entry. The analytics call
    /// must come first, because PlotUpgradeCost reads coinUpgradeData[index], which after RemoveAt
    /// would be the next entry or out of range.
    /// </summary>
    private void RemoveUsedUpgrade(int index)
    {        
        meAnalyticsController.instance.setUpgradeEvent("Coin", levelManager.coinUpgradeData[index].cReward.ToString(), PlotUpgradeCost(index));
        // Recording the id in coinUpgradeIds keeps a record of the bought coin upgrade after its
        // entry leaves the list.
        StaticValue.coinUpgradeIds.Add(levelManager.coinUpgradeData[index].id);
        levelManager.coinUpgradeData.RemoveAt(index);
        // The argument 1 identifies coin upgrades here; the karma path passes 2 and the gem path
        // 3.
        mePluginManager.instance.UpgradeAchievement(1);
    }

    public void KarmaAllProfit(int index)
    {
        // Stacks multiplicatively like AllProfit, but reads its factor from karmaUpgradeData.
        StaticValue.allProfit *= levelManager.karmaUpgradeData[index].allProfit;
    }

    public void KarmaPowerfulSeed(int index)
    {
        // The (int) cast truncates as in SeedProfit, but no karma recalculation is requested here.
        StaticValue.powerfulSeed += (int)levelManager.karmaUpgradeData[index].powerfulSeed;
    }

    /// <summary>
    /// Passes the entry's plantProduction to PurchasePlanting on the named crop's PlantList slot;
    /// an unknown name does nothing.
    /// </summary>
    public void KarmaPlanting(string plantName, int index)
    {
        switch (plantName)
        {
            case "Potato":
                gameManager.PlantList[0].GetComponent<PlantingControl>().PurchasePlanting(levelManager.karmaUpgradeData[index].plantProduction);
                break;
            case "Onion":
                gameManager.PlantList[1].GetComponent<PlantingControl>().PurchasePlanting(levelManager.karmaUpgradeData[index].plantProduction);
                break;
            case "Orange":
                gameManager.PlantList[2].GetComponent<PlantingControl>().PurchasePlanting(levelManager.karmaUpgradeData[index].plantProduction);
                break;
            case "Brinjal":
                gameManager.PlantList[3].GetComponent<PlantingControl>().PurchasePlanting(levelManager.karmaUpgradeData[index].plantProduction);
                break;
            case "Radish":
                gameManager.PlantList[4].GetComponent<PlantingControl>().PurchasePlanting(levelManager.karmaUpgradeData[index].plantProduction);
                break;
            case "Lychee":
                gameManager.PlantList[5].GetComponent<PlantingControl>().PurchasePlanting(levelManager.karmaUpgradeData[index].plantProduction);
                break;
            case "Mango":
                gameManager.PlantList[6].GetComponent<PlantingControl>().PurchasePlanting(levelManager.karmaUpgradeData[index].plantProduction);
                break;
            case "Rose":
                gameManager.PlantList[7].GetComponent<PlantingControl>().PurchasePlanting(levelManager.karmaUpgradeData[index].plantProduction);
                break;
            case "Sunflower":
                gameManager.PlantList[8].GetComponent<PlantingControl>().PurchasePlanting(levelManager.karmaUpgradeData[index].plantProduction);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses the same percent scaling as CutPlotPrice with cutPlotPrice from karmaUpgradeData, so a
    /// cost of 80 with a value of 50 becomes 40.
    /// </summary>
    public void KarmaCutPlotPrice(string plotName, int index)
    {
        switch (plotName)
        {
            case "Potato":
                gameManager.PlantList[0].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[0].GetComponent<PlantingControl>().currentPlantingCost * levelManager.karmaUpgradeData[index].cutPlotPrice) / 100;
                break;
            case "Onion":
                gameManager.PlantList[1].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[1].GetComponent<PlantingControl>().currentPlantingCost * levelManager.karmaUpgradeData[index].cutPlotPrice) / 100;
                break;
            case "Orange":
                gameManager.PlantList[2].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[2].GetComponent<PlantingControl>().currentPlantingCost * levelManager.karmaUpgradeData[index].cutPlotPrice) / 100;
                break;
            case "Brinjal":
                gameManager.PlantList[3].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[3].GetComponent<PlantingControl>().currentPlantingCost * levelManager.karmaUpgradeData[index].cutPlotPrice) / 100;
                break;
            case "Radish":
                gameManager.PlantList[4].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[4].GetComponent<PlantingControl>().currentPlantingCost * levelManager.karmaUpgradeData[index].cutPlotPrice) / 100;
                break;
            case "Lychee":
                gameManager.PlantList[5].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[5].GetComponent<PlantingControl>().currentPlantingCost * levelManager.karmaUpgradeData[index].cutPlotPrice) / 100;
                break;
            case "Mango":
                gameManager.PlantList[6].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[6].GetComponent<PlantingControl>().currentPlantingCost * levelManager.karmaUpgradeData[index].cutPlotPrice) / 100;
                break;
            case "Rose":
                gameManager.PlantList[7].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[7].GetComponent<PlantingControl>().currentPlantingCost * levelManager.karmaUpgradeData[index].cutPlotPrice) / 100;
                break;
            case "Sunflower":
                gameManager.PlantList[8].GetComponent<PlantingControl>().currentPlantingCost = (gameManager.PlantList[8].GetComponent<PlantingControl>().currentPlantingCost * levelManager.karmaUpgradeData[index].cutPlotPrice) / 100;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies the karma reward at index without comparing any balance, then removes the entry
    /// through RemoveUsedKarmaUpgrade. Each reward helper reads the entry before removal, and a
    /// karmaReward that matches no branch leaves the list unchanged.
    /// </summary>
    public void KarmaUpgrade(int index)
    {
       
        if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.AllProfit)
        {
            KarmaAllProfit(index);
            RemoveUsedKarmaUpgrade(index);
        }

        else if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.PowerfulSeed)
        {
            KarmaPowerfulSeed(index);
            RemoveUsedKarmaUpgrade(index);
        }

        else if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.PlantToProduction)
        {
            KarmaPlanting(levelManager.karmaUpgradeData[index].plotName, index);
            RemoveUsedKarmaUpgrade(index);
        }

        else if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.CutPlotPrice)
        {
            KarmaCutPlotPrice(levelManager.karmaUpgradeData[index].plotName, index);
            RemoveUsedKarmaUpgrade(index);
        }
    }

    private void RemoveUsedKarmaUpgrade(int index)
    {
        // The price is computed inline with the same geometric formula as PlotUpgradeCost, only
        // for the analytics event, and it must be read before RemoveAt shifts the list.
        double cost = levelManager.karmaUpgradeData[index].prefixCost * Math.Pow(levelManager.karmaUpgradeData[index].costMultiplier, levelManager.karmaUpgradeData[index].multiplierPow);
        meAnalyticsController.instance.setUpgradeEvent("Rupee", levelManager.karmaUpgradeData[index].karmaReward.ToString(), cost);

        // The id is recorded in karmaUpgradeIds before removal, in the same order as the coin
        // path.
        StaticValue.karmaUpgradeIds.Add(levelManager.karmaUpgradeData[index].id);        
        levelManager.karmaUpgradeData.RemoveAt(index);
        mePluginManager.instance.UpgradeAchievement(2);
    }

    /// <summary>
    /// Handles a gem purchase. Each branch checks totalGems against gemCost, subtracts the cost,
    /// refreshes the gem display and applies the reward. With too few gems the method returns
    /// early, so no analytics or achievement is sent. The entry is never removed, so the same gem
    /// upgrade can be bought again. If gemsReward matches no branch, nothing is charged, but the
    /// analytics event and achievement still fire.
    /// </summary>
    public void GemsUpgrade(int index)
    {
        if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Profit_x3)
        {            
            if (StaticValue.totalGems >= levelManager.gemsUpgradeData[index].gemCost)
            {
                StaticValue.totalGems -= levelManager.gemsUpgradeData[index].gemCost;                
                // UpdateGems is called right after the deduction so the displayed total matches
                // StaticValue.totalGems.
                UIControl.Instance.UpdateGems();
                GemsProfitUpgrade();                
            }
            else
            {
                Debug.Log("notenoughgems...");
                // Returning here skips the analytics and achievement calls at the end of the
                // method.
                return;
            }
        }

        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Claim_Seeds_WO_Harvest)
        {
            if (StaticValue.totalGems >= levelManager.gemsUpgradeData[index].gemCost)
            {
                StaticValue.totalGems -= levelManager.gemsUpgradeData[index].gemCost;
                UIControl.Instance.UpdateGems();
                GemsClaimSeedWOHarvest();
            }
            else
            {
                Debug.Log("notenoughgems...");
                return;
            }
        }

        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_4_Hours_to_Time)
        {
            if (StaticValue.totalGems >= levelManager.gemsUpgradeData[index].gemCost)
            {
                StaticValue.totalGems -= levelManager.gemsUpgradeData[index].gemCost;
                UIControl.Instance.UpdateGems();
                GemsAddFourHoursToTime();
                
            }
            else
            {
                Debug.Log("notenoughgems...");
                return;
            }
        }

        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_7_Days_to_Time)
        {
            if (StaticValue.totalGems >= levelManager.gemsUpgradeData[index].gemCost)
            {
                StaticValue.totalGems -= levelManager.gemsUpgradeData[index].gemCost;
                UIControl.Instance.UpdateGems();

                GemsAddSevenDaysToTime();

            }
            else
            {
                Debug.Log("notenoughgems...");
                return;
            }
        }

        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_24_Hours_to_Time)
        {
            if (StaticValue.totalGems >= levelManager.gemsUpgradeData[index].gemCost)
            {
                StaticValue.totalGems -= levelManager.gemsUpgradeData[index].gemCost;                
                UIControl.Instance.UpdateGems();

                GemsAddTwentyFourHoursToTime();

            }
            else
            {
                Debug.Log("notenoughgems...");
                return;
            }
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Chest_Boxes_3)
        {
            if (StaticValue.totalGems >= levelManager.gemsUpgradeData[index].gemCost)
            {
                StaticValue.totalGems -= levelManager.gemsUpgradeData[index].gemCost;
                UIControl.Instance.UpdateGems();

                GemsThreeChestBoxes();

            }
            else
            {
                Debug.Log("notenoughgems...");
                return;
            }
        }

        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Guaranteed_Unique_Card)
        {
            if (StaticValue.totalGems >= levelManager.gemsUpgradeData[index].gemCost)
            {
                StaticValue.totalGems -= levelManager.gemsUpgradeData[index].gemCost;
                UIControl.Instance.UpdateGems();
                GemsGuareentedUniqueCard();
            }
            else
            {
                Debug.Log("notenoughgems...");
                return;
            }
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_1_Hours_to_Time)
        {
            if (StaticValue.totalGems >= levelManager.gemsUpgradeData[index].gemCost)
            {
                StaticValue.totalGems -= levelManager.gemsUpgradeData[index].gemCost;
                UIControl.Instance.UpdateGems();

                GemsAddOneHoursToTime();

            }
            else
            {
                Debug.Log("notenoughgems...");
                return;
            }
        }

        

        // Reached after a successful purchase or an unmatched reward, and it reports gemCost as
        // the price.
        meAnalyticsController.instance.setUpgradeEvent("Diamonds", levelManager.gemsUpgradeData[index].gemsReward.ToString(), levelManager.gemsUpgradeData[index].gemCost);
        mePluginManager.instance.UpgradeAchievement(3);
    }
    //Gems Upgrade
    public void GemsProfitUpgrade()
    {
        // A gemsProfit of 1 is treated as the no-bonus state and reset to 0 first, so the first
        // purchase gives 3 rather than 4. Later purchases add 3 each, so the value goes 1, 3, 6,
        // 9. GameManager's ActiveMultiplierBoard is called afterwards.
        if (StaticValue.gemsProfit == 1)
        {
            StaticValue.gemsProfit = 0;
        }
        StaticValue.gemsProfit += 3;
        gameManager.ActiveMultiplierBoard();
    }

    public void GemsClaimSeedWOHarvest()
    {
        GameManager gameManager;
        // Looked up again at call time, shadowing the field cached in Awake.
        gameManager = FindObjectOfType<GameManager>();

        double Sum = 0;

        // Adds the karma held by every plot to both totalKarma and totalRupees without harvesting:
        // plots holding 5 and 7 add 12 to each total. The plots' own karma values are not changed.
        for (int i = 0; i < gameManager.PlotList.Count; i++)
        {
            TileManager tileManager;
            tileManager = gameManager.PlotList[i].GetComponent<TileManager>();
            Sum = Sum + tileManager.karma;
        }

        StaticValue.totalKarma += Sum;
        StaticValue.totalRupees += Sum;
        // The karma display and the earning multiplier are refreshed after both totals change.
        UIControl.Instance.UpdateKarma();
        GameCalculations.Instance.EarningMultiplier();

    }

    

    /// <summary>
    /// Grants extra coins to plots. For an auto-collect plot, generatedCoin becomes generatedCoin +
    /// generatedCoin * 14400 / 4, so 2 becomes 2 + 7200 = 7202. If it is 0,
    /// CoinGenerationCalculation is called first and whatever it leaves is scaled; a value still at
    /// 0 stays 0. Other plots whose production has started compute their coins once, unscaled, and
    /// switch from the progress bar to the coin icon with the timer stopped. Plots in neither state
    /// are skipped.
    /// </summary>
    public void GemsAddFourHoursToTime()
    {
        GameManager gameManager;
        gameManager = FindObjectOfType<GameManager>();


        for (int i = 0; i < gameManager.PlotList.Count; i++)
        {
            TileManager tileManager;
            tileManager = gameManager.PlotList[i].GetComponent<TileManager>();

            // isAutoCollect is tested first, so an auto-collect plot never takes the production
            // branch even if isProductionStart is also true.
            if (tileManager.isAutoCollect == true)
            {
                if (tileManager.generatedCoin != 0)
                {
                    tileManager.generatedCoin = tileManager.generatedCoin + (tileManager.generatedCoin * 14400f) / 4f;
                }
                else
                {
                    tileManager.CoinGenerationCalculation();
                    tileManager.generatedCoin = tileManager.generatedCoin + (tileManager.generatedCoin * 14400f) / 4f;
                }

                // The text and its shadow copy receive the same formatted value so they stay in
                // sync.
                tileManager.TileCoinEnable();
                tileManager.generatedCoinTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.generatedCoinShadowTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.plotCoin.SetActive(true);
            }


            else if (tileManager.isProductionStart == true)
            {
                // Coins are computed once here, without the scaling applied to auto-collect plots.
                tileManager.CoinGenerationCalculation();

                tileManager.progressBarControl.pbBar.enabled = false;
                tileManager.progressBarControl.pbBG.enabled = false;
                tileManager.progressBarControl.coinIcon.enabled = true;
                tileManager.progressBarControl.enabled = false;

                tileManager.isTimerRun = false;
                tileManager.TileCoinEnable();
                tileManager.generatedCoinTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.generatedCoinShadowTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
            }


            

        }
    }

    /// <summary>
    /// Follows the same flow as GemsAddFourHoursToTime with 604800 in place of 14400, so a
    /// generatedCoin of 2 becomes 2 + 2 * 604800 / 4 = 302402.
    /// </summary>
    public void GemsAddSevenDaysToTime()
    {
        GameManager gameManager;
        gameManager = FindObjectOfType<GameManager>();


        for (int i = 0; i < gameManager.PlotList.Count; i++)
        {
            TileManager tileManager;
            tileManager = gameManager.PlotList[i].GetComponent<TileManager>();
            if (tileManager.isAutoCollect == true)
            {
                if (tileManager.generatedCoin != 0)
                {
                    tileManager.generatedCoin = tileManager.generatedCoin + (tileManager.generatedCoin * 604800f) / 4f;
                }
                else
                {
                    tileManager.CoinGenerationCalculation();
                    tileManager.generatedCoin = tileManager.generatedCoin + (tileManager.generatedCoin * 604800f) / 4f;
                }

                tileManager.TileCoinEnable();
                tileManager.generatedCoinTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.generatedCoinShadowTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.plotCoin.SetActive(true);
            }


            else if (tileManager.isProductionStart == true)
            {
                tileManager.CoinGenerationCalculation();

                tileManager.progressBarControl.pbBar.enabled = false;
                tileManager.progressBarControl.pbBG.enabled = false;
                tileManager.progressBarControl.coinIcon.enabled = true;
                tileManager.progressBarControl.enabled = false;

                tileManager.isTimerRun = false;
                tileManager.TileCoinEnable();
                tileManager.generatedCoinTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.generatedCoinShadowTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
            }

           
        }
    }

    /// <summary>
    /// Follows the same flow with 86400 in place of 14400, so a generatedCoin of 2 becomes 2 +
    /// 43200 = 43202.
    /// </summary>
    public void GemsAddTwentyFourHoursToTime()
    {
        GameManager gameManager;
        gameManager = FindObjectOfType<GameManager>();

        

        for (int i = 0; i < gameManager.PlotList.Count; i++)
        {
            TileManager tileManager;
            tileManager = gameManager.PlotList[i].GetComponent<TileManager>();
            if (tileManager.isAutoCollect == true)
            {
                
                if (tileManager.generatedCoin != 0)
                {
                    tileManager.generatedCoin = tileManager.generatedCoin + (tileManager.generatedCoin * 86400f) / 4f;
                }
                else
                {
                    tileManager.CoinGenerationCalculation();
                    tileManager.generatedCoin = tileManager.generatedCoin + (tileManager.generatedCoin * 86400f) / 4f;
                }

                tileManager.TileCoinEnable();
                tileManager.generatedCoinTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.generatedCoinShadowTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.plotCoin.SetActive(true);
            }




            else if (tileManager.isProductionStart == true)
            {
                tileManager.CoinGenerationCalculation();

                tileManager.progressBarControl.pbBar.enabled = false;
                tileManager.progressBarControl.pbBG.enabled = false;
                tileManager.progressBarControl.coinIcon.enabled = true;
                tileManager.progressBarControl.enabled = false;

                tileManager.isTimerRun = false;
                tileManager.TileCoinEnable();
                tileManager.generatedCoinTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.generatedCoinShadowTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
            }



        }
    }

    /// <summary>
    /// Follows the same flow with 3600 in place of 14400, so a generatedCoin of 2 becomes 2 + 1800
    /// = 1802.
    /// </summary>
    public void GemsAddOneHoursToTime()
    {
        GameManager gameManager;
        gameManager = FindObjectOfType<GameManager>();


        for (int i = 0; i < gameManager.PlotList.Count; i++)
        {
            TileManager tileManager;
            tileManager = gameManager.PlotList[i].GetComponent<TileManager>();
            if (tileManager.isAutoCollect == true)
            {

                if (tileManager.generatedCoin != 0)
                {
                    tileManager.generatedCoin = tileManager.generatedCoin + (tileManager.generatedCoin * 3600f) / 4f;
                }
                else
                {
                    tileManager.CoinGenerationCalculation();
                    tileManager.generatedCoin = tileManager.generatedCoin + (tileManager.generatedCoin * 3600f) / 4f;
                }

                tileManager.TileCoinEnable();
                tileManager.generatedCoinTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.generatedCoinShadowTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.plotCoin.SetActive(true);
            }



            else if (tileManager.isProductionStart == true)
            {
                tileManager.CoinGenerationCalculation();

                tileManager.progressBarControl.pbBar.enabled = false;
                tileManager.progressBarControl.pbBG.enabled = false;
                tileManager.progressBarControl.coinIcon.enabled = true;
                tileManager.progressBarControl.enabled = false;

                tileManager.isTimerRun = false;
                tileManager.TileCoinEnable();
                tileManager.generatedCoinTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
                tileManager.generatedCoinShadowTxt.text = gameManager.currencyControl.myCalc(tileManager.generatedCoin);
            }



        }
    }

    /// <summary>
    /// Calls UnlockFarmCard once on the first ChestSys found; if none is in the scene the lookup
    /// returns null and the call throws.
    /// </summary>
    public void GemsThreeChestBoxes()
    {
        ChestSys chestSys;
        chestSys = FindObjectOfType<ChestSys>();
        chestSys.UnlockFarmCard();
        
    }

    /// <summary>
    /// Unlocks one random locked city card. The ids of locked cards are gathered first, and one is
    /// picked with Random.Range(0, Count), whose int upper bound is exclusive. The id is turned
    /// back into a position with cardID - 1, so ids must equal list position plus one: id 4 is
    /// sillOutCityCardData[3]. At least one card must still be locked; with none, the list is empty
    /// and indexing it throws.
    /// </summary>
    public void GemsGuareentedUniqueCard()
    {
        CardManager cardManager = FindObjectOfType<CardManager>();
        List<int> tempCityCard = new List<int>();
        for (int i = 0; i < cardManager.sillOutCityCardData.Count; i++)
        {
            if (cardManager.sillOutCityCardData[i].isLock == true)
            {
                tempCityCard.Add(cardManager.sillOutCityCardData[i].cardID);
            }
        }

        int randomIndex = UnityEngine.Random.Range(0, tempCityCard.Count);
        // The picked card's Name is logged through the same id-minus-one position.
        Debug.Log("got city card -====> " + cardManager.sillOutCityCardData[tempCityCard[randomIndex] - 1].Name);
        cardManager.sillOutCityCardData[tempCityCard[randomIndex] - 1].isLock = false;
        // The card count display is refreshed after the unlock.
        UIControl.Instance.UpdateCardCount();
    }
}
