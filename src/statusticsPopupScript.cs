/*
 * Fills the statistics popup each time it is enabled, using StaticValue totals, GameManager's plot
 * and plant lists and XPCalculation's level and bar fill. Stats groups the Text and Image
 * references so they can be assigned together in the inspector. setData writes formatted values,
 * computes profit per second and the best auto-collecting plot from each TileManager, then reports
 * the tap to meAnalyticsController as "City" or "Village" by StaticValue.isTownActiveBool.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Stats {
	public Text tTitle;
	public Text tPercentage;
	public Text tCoinsEarned;
	public Text tRupeeEarned;
	public Text tHighestProfitPlot;
	public Text tHighestSellSeason;
	public Text tTotalVideoAds;
	public Text tSellSeason;
	public Text tProfitMultipier;
	public Text tTotalDistance;
	public Text tUserName;
	
	public Text tXpPrgoress;
	public Image sProgressBar;
}

public class statusticsPopupScript : MonoBehaviour {

	public Stats stats;
	
	public Image img1;
	public Image img2;
	public Sprite townMoneyIcon;
	
	void OnEnable () 
	{
		// Only town mode changes the icons; otherwise they keep whatever sprite they already hold.
		if(StaticValue.isTownActiveBool)
		{
			img1.sprite = townMoneyIcon;
			img2.sprite = townMoneyIcon;
		}
		setData ();
	}

	void setData () 
	{
		GameManager gameManager = FindObjectOfType<GameManager> ();
		XPCalculation xpCalculation = FindObjectOfType<XPCalculation> ();
		stats.tTitle.text = "" + StaticValue.userState;
		// myCalc turns each double into display text; the profit figure gets a " /sec" suffix.
		stats.tPercentage.text = "" + gameManager.currencyControl.myCalc (calcTotalProfit ())+" /sec";
		stats.tCoinsEarned.text = "" + gameManager.currencyControl.myCalc (StaticValue.highestBonus);
		if(StaticValue.isTownActiveBool)
		{
			stats.tRupeeEarned.text = "" + gameManager.currencyControl.myCalc (StaticValue.totalRupees);
		}
		else
		{
			stats.tRupeeEarned.text = "" + gameManager.currencyControl.myCalc (StaticValue.totalRupees);
		}
		stats.tHighestProfitPlot.text = "" + calcHighestProfitGenerator ();
		if(StaticValue.isTownActiveBool)
		{
			stats.tHighestSellSeason.text = "" + gameManager.currencyControl.myCalc (StaticValue.highestSell);
		}
		else
		{
			stats.tHighestSellSeason.text = "" + gameManager.currencyControl.myCalc (StaticValue.highestSell);
		}
		
		stats.tTotalVideoAds.text = "" + StaticValue.totalVideoAds;
		stats.tSellSeason.text = "" + StaticValue.totalHarvestCount;
		stats.tProfitMultipier.text = "" + calcHighestPlanted ();
		stats.tUserName.text = "" + StaticValue.userName;
		
		stats.tXpPrgoress.text = "" +xpCalculation.xpLevel;
		// The bar copies the fill of XPCalculation's own progress image rather than computing it.
		stats.sProgressBar.fillAmount = xpCalculation.xpProgressBarImg.fillAmount;
		
		if(StaticValue.isTownActiveBool)
		{
			meAnalyticsController.instance.SetStatusticTap("City",xpCalculation.xpLevel.ToString(),StaticValue.totalVideoAds.ToString());
		}
		else
		{
			meAnalyticsController.instance.SetStatusticTap("Village",xpCalculation.xpLevel.ToString(),StaticValue.totalVideoAds.ToString());
		}
		
		meAnalyticsController.instance.setUserData ();
	}
	
	/// <summary>
	/// Returns the largest plantCnt across PlantList as text, or "0" when the list is empty or no
	/// count exceeds zero.
	/// </summary>
	string calcHighestPlanted(){
		GameManager gameManager = FindObjectOfType<GameManager> ();
		
		float temp_value = 0;
		for (int i = 0; i < gameManager.PlantList.Count; i++){
			PlantingControl temp_PlantControl = gameManager.PlantList [i].GetComponent<PlantingControl> ();
			if(temp_value < temp_PlantControl.plantCnt){
				temp_value = temp_PlantControl.plantCnt;
			}
		}
		return temp_value.ToString();
	}
	
	/// <summary>
	/// Uses the same per-plot rate as calcTotalProfit; the strict comparison keeps the first plot
	/// on ties, and an empty string comes back if no plot earns more than zero.
	/// </summary>
	string calcHighestProfitGenerator(){
		string profitableProductionName = string.Empty;
		GameManager gameManager = FindObjectOfType<GameManager> ();
		
		double temp_highestProfit = 0.0d;
		for (int i = 0; i < gameManager.PlotList.Count;i ++) 
		{
			TileManager temp_currentTileManager = gameManager.PlotList [i].GetComponent<TileManager> ();
			if (temp_currentTileManager.isProductionStart) {
				if(temp_currentTileManager.isAutoCollect)
				{
					float plotCycleTimeInSec = 1f / temp_currentTileManager.coinGenTimer;
					double temp_CoinGenerated = (temp_currentTileManager.currentEarning + temp_currentTileManager.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit * StaticValue.rainProfit * temp_currentTileManager.plotProfit * temp_currentTileManager.plantMultiplier * temp_currentTileManager.plotMultiplier * StaticValue.gemsProfit + StaticValue.earnOffset;
					if(temp_highestProfit < temp_CoinGenerated*plotCycleTimeInSec)
					{
						temp_highestProfit = temp_CoinGenerated * plotCycleTimeInSec;
						profitableProductionName = temp_currentTileManager.plotName;
					}
				}
			}
		}
		return profitableProductionName;
	}
	
	/// <summary>
	/// Sums coins per second over plots that have started production and auto-collect; manual plots
	/// add nothing. Each plot's per-cycle coins are multiplied by the reciprocal of coinGenTimer,
	/// held in plotCycleTimeInSec.
	/// </summary>
	double calcTotalProfit(){
		double temp_totalProfit = 0.0d;
		
		GameManager gameManager = FindObjectOfType<GameManager> ();
		for (int i = 0; i < gameManager.PlotList.Count;i ++) 
		{
			TileManager temp_currentTileManager = gameManager.PlotList [i].GetComponent<TileManager> ();
			if (temp_currentTileManager.isProductionStart) {
				if(temp_currentTileManager.isAutoCollect)
				{
					float plotCycleTimeInSec = 1f / temp_currentTileManager.coinGenTimer;
					// earnOffset is added after all multipliers. Example: currentEarning 10,
					// cardProfit 0, every multiplier 1, earnOffset 0 and coinGenTimer 2 give 10 ×
					// 0.5 = 5 per second.
					double temp_CoinGenerated = (temp_currentTileManager.currentEarning + temp_currentTileManager.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit * StaticValue.rainProfit * temp_currentTileManager.plotProfit * temp_currentTileManager.plantMultiplier * temp_currentTileManager.plotMultiplier * StaticValue.gemsProfit + StaticValue.earnOffset;
						temp_totalProfit += temp_CoinGenerated * plotCycleTimeInSec;
				}
			}
		}
		return temp_totalProfit;
	}
}
