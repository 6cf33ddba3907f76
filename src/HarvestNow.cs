/*
 * Fills a popup's texts when it is enabled, in one of three modes picked by its two flags. With
 * isHarvestNowPopup set, it sums every plot's TileManager.karma into StaticValue.currnetGameSeeds,
 * shows the total and switches between the timer with the video button and the plain harvest
 * button. With neither flag set, it shows totalKarma × powerfulSeed as a percentage and the
 * gotRupees amount. With isPostHarvestPopup set, it shows the saved "GotRupee" string and the same
 * product as total profit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HarvestNow : MonoBehaviour
{
	public Text generatedKarmaTxt;

	public GameObject harvewNowButton;

	public GameObject harvestNowVideoButton;

	private GameManager gameManager;

	public bool isHarvestNowPopup;

	public bool isPostHarvestPopup;

	public Text gotKarmaTxt;

	public Text karmaMultiplierTxt;

	public Text harvestTimerTxt;

	public Text harvestInfo2Txt;

	public HarvestTimeControl harvestTimeControl;

	public Image rupeeIcon;

	public Sprite townRupeeSprite;

	private void OnEnable()
	{
		this.gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();
		if (this.isHarvestNowPopup)
		{
			// The sum restarts from zero on every enable, so reopening the popup never adds the
			// plots twice.
			StaticValue.currnetGameSeeds = 0.0;
			for (int i = 0; i < this.gameManager.PlotList.Count; i++)
			{
				TileManager tileManager = this.gameManager.PlotList[i].GetComponent<TileManager>();
				StaticValue.currnetGameSeeds += tileManager.karma;
			}
			this.generatedKarmaTxt.text = this.gameManager.currencyControl.myCalc(StaticValue.currnetGameSeeds);
			// While harvest is inactive the countdown is still running, so the timer is found here
			// and Update refreshes it; in the other branch harvestTimeControl stays unset and
			// Update does nothing.
			if (!StaticValue.isHarvestActive)
			{
				this.harvestTimeControl = UnityEngine.Object.FindObjectOfType<HarvestTimeControl>();
				this.harvestTimerTxt.gameObject.SetActive(true);
				this.harvewNowButton.SetActive(false);
				this.harvestNowVideoButton.SetActive(true);
			}
			else
			{
				this.harvestTimerTxt.gameObject.SetActive(false);
				this.harvewNowButton.SetActive(true);
				this.harvestNowVideoButton.SetActive(false);
				this.harvestTimerTxt.text = "Train is ready to leave.";
			}
			if (StaticValue.isTownActiveBool)
			{
				this.rupeeIcon.sprite = this.townRupeeSprite;
				this.generatedKarmaTxt.text = this.gameManager.currencyControl.myCalc(StaticValue.currnetGameSeeds);
				UnityEngine.Debug.Log("currren seeds : " + this.gameManager.currencyControl.myCalc(StaticValue.currnetGameSeeds));
			}
		}
		else if (!this.isPostHarvestPopup)
		{
			UnityEngine.Debug.Log("get seed : " + StaticValue.totalKarma + "  <<-->>  " + StaticValue.currnetGameSeeds);
			this.karmaMultiplierTxt.text = this.gameManager.currencyControl.myCalc(StaticValue.totalKarma * StaticValue.powerfulSeed) + "%";
			this.gotKarmaTxt.text = string.Empty + this.gameManager.currencyControl.myCalc(StaticValue.gotRupees);
		}
		else if (this.isPostHarvestPopup)
		{
			if (StaticValue.isTownActiveBool)
			{
				this.rupeeIcon.sprite = this.townRupeeSprite;
			}
			// The stored string is shown as it is, without going through myCalc.
			this.gotKarmaTxt.text = string.Empty + PlayerPrefs.GetString("GotRupee");
			double totalProfit = StaticValue.totalKarma * StaticValue.powerfulSeed;
			this.karmaMultiplierTxt.text = "Total Profit : " + this.gameManager.currencyControl.myCalc(totalProfit) + "%";
		}
	}

	private void Update()
	{
		// HarvestTimeControl destroys itself when the time runs out, and Unity then treats the
		// reference as null, so this refresh stops by itself.
		if (this.harvestTimeControl != null && !StaticValue.isHarvestActive)
		{
			this.harvestTimerTxt.gameObject.SetActive(true);
			this.harvestTimerTxt.text = "Train ready to sell in: " + this.harvestTimeControl.harvestRemainTimeStr;
			this.harvestInfo2Txt.gameObject.SetActive(false);
		}
	}
}
