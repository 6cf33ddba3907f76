/*
 * Fills the upgrade screen with the next coin, karma and gems upgrade each time it is enabled.
 * OnEnable looks up LevelManager, CurrencyControl and GameManager first, because the three update
 * methods read from them; each method shows only entry 0 of its upgrade list, picking a
 * description and icon by reward type. Disabling the screen hides every side bar and zeroes
 * UIControl.Instance.barIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UpgradeUIScript : MonoBehaviour
{
	public Text coinUpgradeInfoTxt;
	public Text karmaUpgradeInfoTxt;
	public Text gemsUpgradeInfoTxt;
	
	public Text coinUpgradeCostTxt;
	public Text karmaUpgradeCostTxt;
	public Text gemsUpgradeCostTxt;
	
	public Image coinUpgradeIcon;
	public Image rupeeUpgradeIcon;
	public Image gemsUpgradeIcon;
	
	private LevelManager levelManager;
	private CurrencyControl currencyControl;
	private GameManager gameManager;
	
	/// <summary>
	/// Icons chosen per reward type; several reward types share allProfitIcon or cutTimeIcon.
	/// </summary>
	public Sprite  automationIcon;
	public Sprite  cutTimeIcon;
	public Sprite  powerfulSeedIcon;
	public Sprite  allProfitIcon;
	public Sprite  timeSkipIcon; 
	public Sprite  sevenDaySkipIcon;
	public Sprite  claimSeedWOHarvestIcon;
	public Sprite  permanentProfitIcon;
	public Sprite  powerfullSeedTownIcon;
	
	/// <summary>
	/// Side bars hidden when this screen is disabled.
	/// </summary>
	public List<GameObject> sideBarList = new List<GameObject>();
	void OnEnable () 
	{
		levelManager = FindObjectOfType<LevelManager>();
		currencyControl = FindObjectOfType<CurrencyControl>();
		gameManager = FindObjectOfType<GameManager>();
		// The three updates are independent; each writes only its own text and icon fields.
		UpdateCoinUpgradeScreenData();
		UpdateKarmaUpgradeScreenData();
		UpdateGemsUpgradeScreenData();
	}
	
	void OnDisable()
	{
		// Deactivating the bars directly bypasses sideInfoBarScript.DisableSideBar and its
		// decrement, so the count is reset here instead.
		UIControl.Instance.barIndex = 0;
		for(int i=0;i<sideBarList.Count;i++)
		{
			sideBarList[i].gameObject.SetActive(false);
		}
	}
	
	void UpdateCoinUpgradeScreenData()
	{
		// plotNumber is one-based: a plotNumber of 1 reads PlotList[0]. If the reward matches no
		// branch, the text and icon keep whatever they showed last time.
		if (levelManager.coinUpgradeData[0].cReward == LevelManager.rewards.automation) 
		{
			// Each plot-based branch takes the display name from the TileManager on the matching
			// PlotList object.
			TileManager plot = gameManager.PlotList[levelManager.coinUpgradeData[0].plotNumber - 1].GetComponent<TileManager>();
			coinUpgradeInfoTxt.text ="Automate " + plot.plotName + " Profits";
			coinUpgradeIcon.sprite = automationIcon;
		} 
		else if (levelManager.coinUpgradeData[0].cReward == LevelManager.rewards.plotProfit)
		{
			TileManager plot = gameManager.PlotList[levelManager.coinUpgradeData[0].plotNumber - 1].GetComponent<TileManager>();
			coinUpgradeInfoTxt.text =plot.plotName+" Profit " + levelManager.coinUpgradeData[0].plotProfitVal+ "x";
			coinUpgradeIcon.sprite = allProfitIcon;
		}
		else if (levelManager.coinUpgradeData[0].cReward == LevelManager.rewards.plotCutPrice) 
		{
			TileManager plot = gameManager.PlotList[levelManager.coinUpgradeData[0].plotNumber - 1].GetComponent<TileManager>();
			coinUpgradeInfoTxt.text = plot.plotName + " Cut price " + levelManager.coinUpgradeData[0].plotCutPriceVal;
			coinUpgradeIcon.sprite = cutTimeIcon;
		}
		else if (levelManager.coinUpgradeData[0].cReward == LevelManager.rewards.seedProfit)
		{
			coinUpgradeInfoTxt.text ="Seed profit " + levelManager.coinUpgradeData[0].seedProfitVal + "";
			// The seed-profit icon has a separate variant when StaticValue.isTownActiveBool is
			// set.
			if(!StaticValue.isTownActiveBool)
			{
				coinUpgradeIcon.sprite = powerfulSeedIcon;
			}
			else
			{
				coinUpgradeIcon.sprite = powerfullSeedTownIcon;
			}
		}
		else if (levelManager.coinUpgradeData[0].cReward == LevelManager.rewards.allProfit)
		{
			coinUpgradeInfoTxt.text = "All profit x " + levelManager.coinUpgradeData[0].allProfitVal;
			coinUpgradeIcon.sprite = allProfitIcon;
		}
		else if (levelManager.coinUpgradeData[0].cReward == LevelManager.rewards.cutTimeAll) 
		{
			// cutTimeAll shows a fixed text; no value from the upgrade entry is used.
			coinUpgradeInfoTxt.text = "Generate Profits 50% faster";
			coinUpgradeIcon.sprite = cutTimeIcon;
		}
		Debug.Log("reward id "+ (int)levelManager.coinUpgradeData[0].cReward);
		// Cost grows geometrically: prefixCost 100, costMultiplier 1.5 and multiplierPow 2 give
		// 100 × 1.5² = 225, which myCalc then turns into the displayed string.
		double temp_coinPrice = levelManager.coinUpgradeData[0].prefixCost *  Math.Pow(levelManager.coinUpgradeData[0].costMultiplier,levelManager.coinUpgradeData[0].multiplierPow);
		coinUpgradeCostTxt.text = currencyControl.myCalc(temp_coinPrice);
	}
	
	void UpdateKarmaUpgradeScreenData()
	{
		// Karma rewards follow the coin pattern, except the plot name comes from the upgrade entry
		// itself rather than GameManager.PlotList.
		if (levelManager.karmaUpgradeData[0].karmaReward == LevelManager.KarmaReward.AllProfit) 
		{
			karmaUpgradeInfoTxt.text = "All profit x " + levelManager.karmaUpgradeData[0].allProfit ;
			rupeeUpgradeIcon.sprite = allProfitIcon;
		} 
		else if (levelManager.karmaUpgradeData[0].karmaReward == LevelManager.KarmaReward.PowerfulSeed) 
		{
			karmaUpgradeInfoTxt.text = "" + levelManager.karmaUpgradeData[0].powerfulSeed + " % Powerful Rupees";
			if(!StaticValue.isTownActiveBool)
			{
				rupeeUpgradeIcon.sprite = powerfulSeedIcon;
			}
			else
			{
				rupeeUpgradeIcon.sprite = powerfullSeedTownIcon;
			}
		}
		else if (levelManager.karmaUpgradeData[0].karmaReward == LevelManager.KarmaReward.PlantToProduction) 
		{
			karmaUpgradeInfoTxt.text = "" + levelManager.karmaUpgradeData[0].plantProduction + " "+ levelManager.karmaUpgradeData[0].plotName + " Plant to Production";
			rupeeUpgradeIcon.sprite = allProfitIcon;
		}
		else if (levelManager.karmaUpgradeData[0].karmaReward == LevelManager.KarmaReward.CutPlotPrice) 
		{
			// cutPlotPrice is the percentage prices are cut to, so 50 reads as "Cut <plotName>
			// prices to 50%".
			karmaUpgradeInfoTxt.text = "Cut "+ levelManager.karmaUpgradeData[0].plotName + " prices to " + levelManager.karmaUpgradeData[0].cutPlotPrice + "%";
			rupeeUpgradeIcon.sprite = allProfitIcon;
		} 
		// Same formula as the coin cost: prefixCost × costMultiplier^multiplierPow.
		double temp_karmaPrice = levelManager.karmaUpgradeData[0].prefixCost *  Math.Pow(levelManager.karmaUpgradeData[0].costMultiplier,levelManager.karmaUpgradeData[0].multiplierPow);
		karmaUpgradeCostTxt.text = currencyControl.myCalc (temp_karmaPrice);
	}
	
	void UpdateGemsUpgradeScreenData()
	{
		// Gems rewards have fixed texts; every time-adding reward uses cutTimeIcon.
		if (levelManager.gemsUpgradeData[0].gemsReward == LevelManager.GemsReward.Profit_x3) 
		{
			gemsUpgradeInfoTxt.text = "Permanent Profit x 3";
			gemsUpgradeIcon.sprite = permanentProfitIcon;
		} else if (levelManager.gemsUpgradeData[0].gemsReward == LevelManager.GemsReward.Claim_Seeds_WO_Harvest) {
			gemsUpgradeInfoTxt.text = "Get Rupees without Selling";
			gemsUpgradeIcon.sprite = claimSeedWOHarvestIcon;
		} else if (levelManager.gemsUpgradeData[0].gemsReward == LevelManager.GemsReward.Add_4_Hours_to_Time) {
			gemsUpgradeInfoTxt.text = "Add 4 Hours to time";
			gemsUpgradeIcon.sprite = cutTimeIcon;
		} else if (levelManager.gemsUpgradeData[0].gemsReward == LevelManager.GemsReward.Add_7_Days_to_Time) {
			gemsUpgradeInfoTxt.text = "Add 7 days to time";
			gemsUpgradeIcon.sprite = cutTimeIcon;
		} else if (levelManager.gemsUpgradeData[0].gemsReward == LevelManager.GemsReward.Add_24_Hours_to_Time) {
			gemsUpgradeInfoTxt.text = "Add 24 Hours to time";
			gemsUpgradeIcon.sprite = cutTimeIcon;
		} else if (levelManager.gemsUpgradeData[0].gemsReward == LevelManager.GemsReward.Chest_Boxes_3) {
			gemsUpgradeInfoTxt.text = "3 Chest boxes";
			gemsUpgradeIcon.sprite = allProfitIcon;
		} else if (levelManager.gemsUpgradeData[0].gemsReward == LevelManager.GemsReward.Guaranteed_Unique_Card) {
			gemsUpgradeInfoTxt.text = "Guaranteed unique card";
			gemsUpgradeIcon.sprite = allProfitIcon;
		}else if (levelManager.gemsUpgradeData[0].gemsReward == LevelManager.GemsReward.Add_1_Hours_to_Time) {
			gemsUpgradeInfoTxt.text = "Add 1 Hour to time";
			gemsUpgradeIcon.sprite = cutTimeIcon;
		}
		// Unlike the coin and karma costs, the gem cost is a stored value shown with plain
		// ToString, without myCalc formatting.
		gemsUpgradeCostTxt.text = levelManager.gemsUpgradeData[0].gemCost.ToString();
	}
}
