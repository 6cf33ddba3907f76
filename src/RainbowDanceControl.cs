/*
 * Grants a rainbow reward when enabled. If all nine plots are producing, it only logs a reward
 * tier. Otherwise it picks one producing plot, weighted by plotProbList, and multiplies that
 * plot's pending coins by 2–5. It then refreshes the plot, shows a popup with the crop name, and
 * deactivates itself so the next enable runs again. The picking code reads PlotList entries 0–8
 * and a plotProbList entry per plot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RainbowDanceControl : MonoBehaviour {
	GameManager gameManager;
	/// <summary>
	/// Weight for each plot index, aligned with gameManager.PlotList.
	/// </summary>
	public List<int> plotProbList = new List<int>();
	public List<int> rewardProbList = new List<int>();
	List<int> tempPlotProb = new List<int>();
	List<int> tempRewardProb = new List<int>();

	void OnEnable() {
		gameManager = FindObjectOfType<GameManager>();
		int totalActive = 0;
		for (int i=0;i<gameManager.PlotList.Count;i++) {
			TileManager tileMan = gameManager.PlotList[i].GetComponent<TileManager>();
			if (tileMan.isProductionStart) {
				totalActive++;
			}
		}
		// Only an exact count of nine producing plots takes the all-plots path.
		if (totalActive == 9) {
			AllPlotUnlockProbability ();
		} else {
			PlotUnlockProbability ();
		}
	}

	/// <summary>
	/// prob covers 0–100. The ranges are 0–75 single (76 of 101 values), 76–95 triple, and 96–100
	/// jackpot. Each branch only logs.
	/// </summary>
	void AllPlotUnlockProbability() {
		int prob = Random.Range(0,101);
		if (prob <= 75) {
			//single plot reward
			Debug.Log("Single plot rewards...");
		}else if (prob > 75 && prob <= 95) {
			//triple plot reward
			Debug.Log("Tripple plot rewards...");
		}else {
			//jackc pot rewards
			Debug.Log("Jackc pot rewards...");
		}
	}

	/// <summary>
	/// Builds running weight totals in which a non-producing plot adds 0, so its range is empty.
	/// For example, weights 10, 20, 30 with plot 2 idle give totals 10, 10, 40. A draw of 1–10
	/// picks plot 1, and 11–40 skips plot 2 and picks plot 3.
	/// </summary>
	void PlotUnlockProbability() {
		int totalValue = 0;
		tempPlotProb.Clear ();
		for (int i=0;i<gameManager.PlotList.Count;i++) {
			TileManager tileMan = gameManager.PlotList[i].GetComponent<TileManager>();
			if (tileMan.isProductionStart) {
				totalValue += plotProbList [i];
			}
			tempPlotProb.Add (totalValue);
		}
		// If no plot is producing, totalValue is 0, Random.Range(1,1) returns 1, and no branch
		// matches, so nothing is rewarded.
		int prob = Random.Range(1,totalValue+1);
		if (prob <= tempPlotProb[0]) {
			Debug.Log("plot 1 reward---> ");
			TileManager temp1 = gameManager.PlotList[0].GetComponent<TileManager>();
			// When the plot holds no coins yet, a base amount is computed from its timers and
			// earnings. That amount is scaled by every global and plot multiplier, and earnOffset
			// is added.
			if(temp1.generatedCoin == 0) {
				double earnings = GameCalculations.Instance.RainbowCoinCalculation(temp1.coinGenTimer,temp1.timer,temp1.currentEarning);
				temp1.generatedCoin = ((earnings + temp1.cardProfit) * StaticValue.earningMultiplier 
					* StaticValue.allProfit * StaticValue.rainProfit * temp1.plotProfit  
					* temp1.plantMultiplier * temp1.plotMultiplier * StaticValue.gemsProfit) + StaticValue.earnOffset;
			}
			// The rainbow multiplier applies whether the coins were just computed or were already
			// pending. The branches below apply it the same way, only written inside each arm.
			temp1.generatedCoin *= RewardProbability ();
			// The plot must be refreshed after generatedCoin changes so it shows the new amount.
			temp1.UpdatePlotCoins ();
			ShowRainbowRewardPopup (temp1.generatedCoin,"Potato");
		}else if (prob > tempPlotProb[0] && prob <= tempPlotProb[1]) {
			Debug.Log("plot 2 reward---> ");
			TileManager temp1 = gameManager.PlotList[1].GetComponent<TileManager>();
			if(temp1.generatedCoin == 0) {
				double earnings = GameCalculations.Instance.RainbowCoinCalculation(temp1.coinGenTimer,temp1.timer,temp1.currentEarning);
				temp1.generatedCoin = ((earnings + temp1.cardProfit) * StaticValue.earningMultiplier 
					* StaticValue.allProfit * StaticValue.rainProfit * temp1.plotProfit  
					* temp1.plantMultiplier * temp1.plotMultiplier * StaticValue.gemsProfit) + StaticValue.earnOffset;
				temp1.generatedCoin *= RewardProbability ();
			}else{
				temp1.generatedCoin *= RewardProbability ();
			}
			temp1.UpdatePlotCoins ();
			ShowRainbowRewardPopup (temp1.generatedCoin,"Onion");
		}else if (prob > tempPlotProb[1] && prob <= tempPlotProb[2]) {
			Debug.Log("plot 3 reward---> ");
			TileManager temp1 = gameManager.PlotList[2].GetComponent<TileManager>();
			if(temp1.generatedCoin == 0) {
				double earnings = GameCalculations.Instance.RainbowCoinCalculation(temp1.coinGenTimer,temp1.timer,temp1.currentEarning);
				temp1.generatedCoin = ((earnings + temp1.cardProfit) * StaticValue.earningMultiplier 
					* StaticValue.allProfit * StaticValue.rainProfit * temp1.plotProfit  
					* temp1.plantMultiplier * temp1.plotMultiplier * StaticValue.gemsProfit) + StaticValue.earnOffset;
				temp1.generatedCoin *= RewardProbability ();
			}else{
				temp1.generatedCoin *= RewardProbability ();
			}
			temp1.UpdatePlotCoins ();
			ShowRainbowRewardPopup (temp1.generatedCoin,"Orange");
		}else if (prob > tempPlotProb[2] && prob <= tempPlotProb[3]) {
			Debug.Log("plot 4 reward---> ");
			TileManager temp1 = gameManager.PlotList[3].GetComponent<TileManager>();
			if(temp1.generatedCoin == 0) {
				double earnings = GameCalculations.Instance.RainbowCoinCalculation(temp1.coinGenTimer,temp1.timer,temp1.currentEarning);
				temp1.generatedCoin = ((earnings + temp1.cardProfit) * StaticValue.earningMultiplier 
					* StaticValue.allProfit * StaticValue.rainProfit * temp1.plotProfit  
					* temp1.plantMultiplier * temp1.plotMultiplier * StaticValue.gemsProfit) + StaticValue.earnOffset;
				temp1.generatedCoin *= RewardProbability ();
			}else{
				temp1.generatedCoin *= RewardProbability ();
			}
			temp1.UpdatePlotCoins ();
			ShowRainbowRewardPopup (temp1.generatedCoin,"Brinjal");
		}else if (prob > tempPlotProb[3] && prob <= tempPlotProb[4]) {
			Debug.Log("plot 5 reward---> ");
			TileManager temp1 = gameManager.PlotList[4].GetComponent<TileManager>();
			if(temp1.generatedCoin == 0) {
				double earnings = GameCalculations.Instance.RainbowCoinCalculation(temp1.coinGenTimer,temp1.timer,temp1.currentEarning);
				temp1.generatedCoin = ((earnings + temp1.cardProfit) * StaticValue.earningMultiplier 
					* StaticValue.allProfit * StaticValue.rainProfit * temp1.plotProfit  
					* temp1.plantMultiplier * temp1.plotMultiplier * StaticValue.gemsProfit) + StaticValue.earnOffset;
				temp1.generatedCoin *= RewardProbability ();
			}else{
				temp1.generatedCoin *= RewardProbability ();
			}
			temp1.UpdatePlotCoins ();
			ShowRainbowRewardPopup (temp1.generatedCoin,"Radish");
		}else if (prob > tempPlotProb[4] && prob <= tempPlotProb[5]) {
			Debug.Log("plot 6 reward---> ");
			TileManager temp1 = gameManager.PlotList[5].GetComponent<TileManager>();
			if(temp1.generatedCoin == 0) {
				double earnings = GameCalculations.Instance.RainbowCoinCalculation(temp1.coinGenTimer,temp1.timer,temp1.currentEarning);
				temp1.generatedCoin = ((earnings + temp1.cardProfit) * StaticValue.earningMultiplier 
					* StaticValue.allProfit * StaticValue.rainProfit * temp1.plotProfit  
					* temp1.plantMultiplier * temp1.plotMultiplier * StaticValue.gemsProfit) + StaticValue.earnOffset;
				temp1.generatedCoin *= RewardProbability ();
			}else{
				temp1.generatedCoin *= RewardProbability ();
			}
			temp1.UpdatePlotCoins ();
			ShowRainbowRewardPopup (temp1.generatedCoin,"Lychee");
		}else if (prob > tempPlotProb[5] && prob <= tempPlotProb[6]) {
			Debug.Log("plot 7 reward---> ");
			TileManager temp1 = gameManager.PlotList[6].GetComponent<TileManager>();
			if(temp1.generatedCoin == 0) {
				double earnings = GameCalculations.Instance.RainbowCoinCalculation(temp1.coinGenTimer,temp1.timer,temp1.currentEarning);
				temp1.generatedCoin = ((earnings + temp1.cardProfit) * StaticValue.earningMultiplier 
					* StaticValue.allProfit * StaticValue.rainProfit * temp1.plotProfit  
					* temp1.plantMultiplier * temp1.plotMultiplier * StaticValue.gemsProfit) + StaticValue.earnOffset;
				temp1.generatedCoin *= RewardProbability ();
			}else{
				temp1.generatedCoin *= RewardProbability ();
			}
			temp1.UpdatePlotCoins ();
			ShowRainbowRewardPopup (temp1.generatedCoin,"Mango");
		}else if (prob > tempPlotProb[6] && prob <= tempPlotProb[7]) {
			Debug.Log("plot 8 reward---> ");
			TileManager temp1 = gameManager.PlotList[7].GetComponent<TileManager>();
			if(temp1.generatedCoin == 0) {
				double earnings = GameCalculations.Instance.RainbowCoinCalculation(temp1.coinGenTimer,temp1.timer,temp1.currentEarning);
				temp1.generatedCoin = ((earnings + temp1.cardProfit) * StaticValue.earningMultiplier 
					* StaticValue.allProfit * StaticValue.rainProfit * temp1.plotProfit  
					* temp1.plantMultiplier * temp1.plotMultiplier * StaticValue.gemsProfit) + StaticValue.earnOffset;
				temp1.generatedCoin *= RewardProbability ();
			}else{
				temp1.generatedCoin *= RewardProbability ();
			}
			temp1.UpdatePlotCoins ();
			ShowRainbowRewardPopup (temp1.generatedCoin,"Rose");
		}else if (prob > tempPlotProb[7] && prob <= tempPlotProb[8]) {
			Debug.Log("plot 9 reward---> ");
			TileManager temp1 = gameManager.PlotList[8].GetComponent<TileManager>();
			if(temp1.generatedCoin == 0) {
				double earnings = GameCalculations.Instance.RainbowCoinCalculation(temp1.coinGenTimer,temp1.timer,temp1.currentEarning);
				temp1.generatedCoin = ((earnings + temp1.cardProfit) * StaticValue.earningMultiplier 
					* StaticValue.allProfit * StaticValue.rainProfit * temp1.plotProfit  
					* temp1.plantMultiplier * temp1.plotMultiplier * StaticValue.gemsProfit) + StaticValue.earnOffset;
				temp1.generatedCoin *= RewardProbability ();
			}else{
				temp1.generatedCoin *= RewardProbability ();
			}
			temp1.UpdatePlotCoins ();
			ShowRainbowRewardPopup (temp1.generatedCoin,"Sunflower");
		}
		// Disabling the object lets the next SetActive(true) run OnEnable and grant another
		// reward.
		gameObject.transform.gameObject.SetActive (false);
	}
	/// <summary>
	/// prob covers 0–100. The ranges are 0–80 for 2x (81 of 101 values), 81–90 for 3x, 91–98 for 4x
	/// and 99–100 for 5x. Every value falls in one branch, so 0 is never returned.
	/// </summary>
	double RewardProbability() {
		double reward = 0;
		int totalValue = 0;
		tempRewardProb.Clear ();
		int prob = Random.Range(0,101);
		if (prob <= 80) {
			Debug.Log ("reward is - 2x profit...");
			reward = 2;
		} else if (prob > 80 && prob <= 90) {
			Debug.Log ("reward is - 3x profit...");
			reward = 3;
		} else if (prob > 90 && prob <= 98) {
			Debug.Log ("reward is - 4x profit...");
			reward = 4;
		} else if (prob > 98 && prob <= 100) {
			Debug.Log ("reward is - 5x profit...");
			reward = 5;
		} 
		return reward;
	}

	/// <summary>
	/// The two popup texts are found by child name under rainbowDanceRewardPopup. The amount is
	/// formatted with myCalc.
	/// </summary>
	void ShowRainbowRewardPopup(double rewardValue,string plotName) {
		UIControl.Instance.rainbowDanceRewardPopup.SetActive (true);
		Text rainbowRewardTxt = UIControl.Instance.rainbowDanceRewardPopup.transform.FindChild ("rainbowRewardTxt").GetComponent<Text> ();
		rainbowRewardTxt.text = "" + gameManager.currencyControl.myCalc (rewardValue);
		Text rewardItemTxt = UIControl.Instance.rainbowDanceRewardPopup.transform.FindChild ("rewardItemTxt").GetComponent<Text> ();
		rewardItemTxt.text = plotName;
	}
}
