/*
 * Serves as the scene-wide UI hub for a plot-based game. It holds inspector references to HUD
 * texts, icons and many popups, and routes each button press to the managers that own game state:
 * GameManager, LevelManager, UpgradManager, TutorialController, AdsManager and others. Most
 * handlers play a click sound, return early if plant mode, a harvest or a tutorial lock forbids
 * the action, and then toggle popups or fire their out-animations. Currency lives in StaticValue
 * statics; this class deducts from them and calls UpdateCoin or UpdateKarma to refresh the HUD.
 * Selling runs as a chain: HarvestButton opens the popup, HarvestNowButton or the video path
 * reaches HarvestNowFuntionality, which freezes the plots, and ResetAfterHarvest later wipes
 * per-run values and saves. Follow-ups such as ShowPlotAssets and ActivateRainbowButton are
 * scheduled with Invoke on this same component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControl : MonoBehaviour {
	/// <summary>
	/// Static handle to the most recently awakened UIControl; other code, and this class itself
	/// through Instance.hudBarObj, reaches the UI through it, so it is only set once Awake has run.
	/// </summary>
	public static UIControl Instance;
	public CurrencyControl  currencyControl;
	public LevelManager     levelManager;
	/// <summary>
	/// Private and found in Awake rather than assigned in the inspector; most of the guards in this
	/// class read its isReadyToHarvest flag.
	/// </summary>
	private GameManager 	gameManager;
	public ChestControl 	chestControl;
	
	public Text             coinTxt;
	public Text             karmaTxt;
	public Text 			gemTxt;
	public Text             cardCountTxt;
	/// <summary>
	/// Shows unlocked silhouette city cards out of 9, filled by UpdateCitySiloutCardCount.
	/// </summary>
	public Text             citySiloutCardCountTxt;
	public Text             plotUpgradeTitleTxt;
	public Text             plotUpgradeCostTxt;
	public Image            plotUpgradeIcon;
	public Image            hudCoinIcon;

	public Text             upgrade1InfoTxt;
	public Text             upgrade1CostTxt;
	public Text             upgrade2InfoTxt;
	public Text             upgrade2CostTxt;
	public Text             upgrade3InfoTxt;
	public Text             upgrade3CostTxt;
	public Text             upgrade4InfoTxt;
	public Text             upgrade4CostTxt;

	public Text             karmaUpgradeTitleTxt;
	public Text             karmaUpgradeCostTxt;
	public Image            karmaUpgradeIcon;


	public Text             karmaUpgrade1InfoTxt;
	public Text             karmaUpgrade1CostTxt;
	public Text             karmaUpgrade2InfoTxt;
	public Text             karmaUpgrade2CostTxt;
	public Text             karmaUpgrade3InfoTxt;
	public Text             karmaUpgrade3CostTxt;
	public Text             karmaUpgrade4InfoTxt;
	public Text             karmaUpgrade4CostTxt;

	public Text 			karmaHarvestTxt;
	public Text 			karmaHarvestSuccessTxt;

	public Text 			xpProgressCloudText;
	public Text 			xpProgressLocalText;
	
	public Text 			cloudTimeText;
	public Text 			localTimeText;

	public GameObject       upgradePopup;
	public GameObject       plotUpgradePopup;
	public GameObject       harvestPopup;
	public GameObject       harvestSuccessPopup;
	public GameObject       karmaUpgradePopup;
	public GameObject 		gemsUpgradePopup;
	public GameObject       cardUIPopup;
	public GameObject       rainbowSuccessPopup;
	public GameObject       dailyDoubleCollectPopup;
	public GameObject       dailyDoubleOkPopup;
	public GameObject       dailyChestVideoAdsPopup;
	public GameObject       cityCardUIPopup;
	public GameObject       pumpItUpPopup;
	public GameObject       shopPopup;
	public GameObject       rainbowDanceRewardPopup;
	public GameObject       coinAwayPopup;
	public GameObject       settingPopup;
	public GameObject       karmaInfoPopup;
	public GameObject       rainbowPopup;
	public GameObject       letterboxPopup;
	public GameObject       inAppSuccessPopup;
	public GameObject       rupeeWarningPopup;
	public GameObject       firstTimeHarvestPopup;
	public GameObject       postHarvestPopup;
	public GameObject       exitGamePopup;
	public GameObject       dailyDoublePopup;
	public GameObject       gemsWaringPopup;
	public GameObject 		moreGemsWarningPopup;
	public GameObject 		moreRupeeWaningPopup;
	public GameObject       townObjectivePopup;
	public GameObject       unlockTownWarningPopup;
	public GameObject       chestMainPopup;
	public GameObject       videoAdPopup;
	public GameObject 		noInternetPopup;
	public GameObject 		adsNotAvailablePopup;
	public GameObject       chooseSavePopup;

	public GameObject       plantMileStonePopupLeft;
	public GameObject       plantMilestonePopupMiddle;
	public GameObject       plantMilestonePopupRight;
	/// <summary>
	/// Counts milestone popups created so far: 0 picks the left prefab, 1 the middle one, 2 and
	/// above the right one. Within this class only CreatePlantMilestonePopup changes it, and it
	/// only increments it.
	/// </summary>
	public int              plantMilestonePopupIndex;

	public GameObject       chestPopup;
	public GameObject       chestVideoPopup;
	public GameObject       chestVideoAds;
	public GameObject 		rainbowButtonObj;
	public GameObject hudBarObj;
	public GameObject cityCardButtonObj;
	public GameObject creditScreen;
	public GameObject facebookConnectPopup;
	public GameObject facebookGiftPopup;
	public GameObject currencyChangePopup;
	public GameObject townTutorial;
	public GameObject statesticPopup;
	public GameObject choosePlotPopup;
	public GameObject rateUsPopup;
	public GameObject 		whatsNextPopup;
	public GameObject harvestGraident;
	public GameObject plantingInfoPopup;
	public GameObject swipetoSellInfoObject;
	public GameObject townButton;



	/// <summary>
	/// Selects which entry of UpgradeUIScript.sideBarList is shown after a coin or rupee upgrade
	/// purchase; this class reads it but never assigns it.
	/// </summary>
	public int              barIndex;
	/// <summary>
	/// False while the rainbow bonus is cooling down after use or dismissal; ActivateRainbowButton
	/// sets it back to true, and leaving plant mode only re-shows the rainbow button while it is
	/// true.
	/// </summary>
	public bool 			isBonuTimeDone = true;
	/// <summary>
	/// Set to true on entering plant mode; nothing in this class clears it.
	/// </summary>
	public bool             isPlantActive;
	/// <summary>
	/// True from entering plant mode until ShowPlotAssets runs 0.3 s after leaving it; most HUD
	/// buttons return early while it is set.
	/// </summary>
	public bool             isPlantModeActive;
	public bool             isPumpItTutDone;
	/// <summary>
	/// Index into the gems upgrade list used by moreGemsUpgradeWarningPopupOkButton; assigned
	/// outside this class before that popup is shown.
	/// </summary>
	public int              moreGemsUpgradeIndex;
	/// <summary>
	/// Index into levelManager.karmaUpgradeData that moreRupeeWarningPopupOkButton uses to price
	/// and apply the upgrade.
	/// </summary>
	public int              rupeeUpgradeIndex;

	public Image            soungImg;
	public Image            musicImg;
	public Sprite           soundOn;
	public Sprite           soundOff;
	public Sprite           musicOn;
	public Sprite           musicOff;
	
	public Image hudRupeeIcon;
	/// <summary>
	/// Replaces the HUD rupee icon once the town is active; UpdateKarma applies it and nothing here
	/// restores the farm sprite.
	/// </summary>
	public Sprite hudTownRupeeSprite;
	
	/// <summary>
	/// Set by ActiveTownButton and consumed once by ResetAfterHarvest, which then switches the game
	/// into town mode and clears it.
	/// </summary>
	public bool isReadyToGoTown;

	void Awake () {
		// Assigned in Awake so that it exists before any Start method of another component asks
		// for it.
		Instance = this;
		// Sound and Music preferences use 1 for on and 2 for off; missing keys default to on, so
		// SoundButton and MusicButton always read a stored value.
		if (!PlayerPrefs.HasKey("Sound")) {
			PlayerPrefs.SetInt("Sound", 1);
		}
		if (!PlayerPrefs.HasKey("Music")) {
			PlayerPrefs.SetInt("Music", 1);
		}
		// Looked up once; FindObjectOfType returns the first active instance it finds, so each of
		// these managers must be present and active in the scene when Awake runs.
		currencyControl = FindObjectOfType<CurrencyControl>();
		levelManager    = FindObjectOfType<LevelManager>();
		gameManager     = FindObjectOfType<GameManager> ();
		chestControl    = FindObjectOfType<ChestControl> ();

	}
	/// <summary>
	/// Rounds to a whole number before formatting, so 1234.6 coins is passed to myCalc as 1235, and
	/// myCalc produces the HUD string.
	/// </summary>
	public void UpdateCoin() {
		coinTxt.text = currencyControl.myCalc(System.Math.Round(StaticValue.totalCoins));
	}
	public void UpdateKarma() {
		karmaTxt.text = currencyControl.myCalc(System.Math.Round(StaticValue.totalKarma));
		// Only switches the icon to the town sprite; leaving town mode does not switch it back
		// here.
		if(StaticValue.isTownActiveBool)
		{
			hudRupeeIcon.sprite = hudTownRupeeSprite;
		}
	}
	public void UpdateGems() {
		gemTxt.text = currencyControl.myCalc(System.Math.Round((double)StaticValue.totalGems));
	}
	/// <summary>
	/// Recounts unlocked cards from CardManager, stores the total in StaticValue.unlockCards and
	/// shows it out of 18.
	/// </summary>
	public void UpdateCardCount() {
		// On the farm the total is the unlocked silhouette city cards plus the unlocked cards
		// among the first nine plot cards; for example, 4 plot cards and 2 city cards give "6/18".
		if(!StaticValue.isTownActiveBool)
		{
			int plotCardCount = 0;
			int cityCardCount = 0;
			for(int i = 0; i < CardManager.Instance.sillOutCityCardData.Count; i++)
			{
				if(!CardManager.Instance.sillOutCityCardData[i].isLock)
				{
					cityCardCount++;
				}
			}
			// The bound is fixed at 9, so cardData must hold at least nine entries; entries past
			// index 8 are ignored while on the farm.
			for(int i = 0; i < 9; i++)
			{
				if(!CardManager.Instance.cardData[i].cardLock)
				{
					plotCardCount++;
				}
			}
			StaticValue.unlockCards = plotCardCount + cityCardCount;
			cardCountTxt.text = string.Empty + StaticValue.unlockCards + "/18";
		}
		else
		{
			// In town mode every entry of cardData is counted and the silhouette list is not.
			int count = 0;
			for(int i = 0; i < CardManager.Instance.cardData.Count; i++)
			{
				if(!CardManager.Instance.cardData[i].cardLock)
				{
					count++;
				}
			}
			StaticValue.unlockCards = count;
			cardCountTxt.text = string.Empty + StaticValue.unlockCards + "/18";
		}
	}
	public void UpdateCitySiloutCardCount() {
		// Looks CardManager up by search instead of using CardManager.Instance as UpdateCardCount
		// does; every silhouette card is counted and shown against 9.
		CardManager cardManager = FindObjectOfType<CardManager> ();
		int count = 0;
		for (int i = 0; i < cardManager.sillOutCityCardData.Count; i++) {
			if(!cardManager.sillOutCityCardData[i].isLock)
			{
				count++;
			}
		}
		citySiloutCardCountTxt.text = count + "/9";
	}
	
	/// <summary>
	/// Plays the out-animation on each plot that has an animation controller and skips plots
	/// without one; called when entering plant mode.
	/// </summary>
	void HideTileAssets() {
		GameManager gameManager = FindObjectOfType<GameManager>();
		for (int i = 0; i < gameManager.PlotList.Count; i++) {
			TileManager plotTemp = gameManager.PlotList[i].GetComponent<TileManager>();
			if (plotTemp.plotAnimControl != null) {
				plotTemp.plotAnimControl.OutAnimation();
			}
		}
	}

	/// <summary>
	/// Toggles plant mode. The first plot's isTileActive flag holds the toggle state: true means
	/// plant mode is about to start, false means it is about to end.
	/// </summary>
	public void PlantingButton() {

		AudioManager.Instance.PlayButtonAudio();
		// No plant mode during a harvest, and none while no plot is producing; in both cases the
		// click sound has already played.
		if (gameManager.isReadyToHarvest) {
			return;
		}
		int producingPlotCount = 0;
		for (int i = 0; i < gameManager.PlotList.Count; i++) {
			TileManager tile = gameManager.PlotList[i].GetComponent<TileManager>();
			if (tile.isProductionStart) {
				producingPlotCount++;
			}
		}
		if (producingPlotCount == 0) {
			return;
		}
		// Every plot collider is disabled before either branch so plots cannot be tapped during
		// the switch; on exit, ShowPlotAssets re-enables only the colliders that should be
		// tappable.
		for (int i = 0; i < gameManager.PlotList.Count; i++) {
			gameManager.PlotList[i].GetComponent<PolygonCollider2D>().enabled = false;
		}
		GameManager manager = FindObjectOfType<GameManager>();
		TileManager firstTile = manager.PlotList[0].GetComponent<TileManager>();
		// Entering plant mode hides the rainbow bonus button and the plot decorations, notifies
		// the tutorial and analytics, and hides the town button once the tutorial is finished.
		if (firstTile.isTileActive) {
			AudioManager.Instance.PlayPopupAppearAudio ();
			isPlantActive = true;
			firstTile.isTileActive = false;
			isPlantModeActive = true;

			Animator anim = rainbowButtonObj.GetComponent<Animator> ();
			anim.SetTrigger ("bonusOutTrigger");
			
			HideTileAssets();
			TutorialController.instance.onPlantButtonClick();
			meAnalyticsController.instance.setPlotEnterEvent(StaticValue.totalCoins.ToString());
			if (TutorialController.instance.isTutorialFinished()) {
				townButton.SetActive(false);
			}
		}
		else {
			// Leaving plant mode reactivates each plot, replays its unlock animation and sends the
			// plant buttons out. PlantList is indexed in step with PlotList, so both lists need
			// the same length.
			AudioManager.Instance.PlayPopupDisappearAudio ();
			firstTile.isTileActive = true;
			for (int i = 0; i < manager.PlotList.Count; i++) {
				TileManager tile = manager.PlotList[i].GetComponent<TileManager>();

				manager.PlotList[i].SetActive(true);
				if (tile.plotAnimControl != null) {
					tile.plotAnimControl.UnlockAnimation();
				}
				PlantingControl plantTemp = manager.PlantList[i].GetComponent<PlantingControl>();
				plantTemp.animator.SetTrigger("plantButtonOut");
			}
			if (TutorialController.instance.isTutorialFinished()) {
				Animator popupAnim = plantingInfoPopup.transform.FindChild("Root").GetComponent<Animator> ();
				popupAnim.SetTrigger ("plantingModeOutTrigger");
				townButton.SetActive(true);
			}

			// Deferred by 0.3 s so the plot and plant-button animations started above can play
			// before the plot assets and colliders return.
			Invoke("ShowPlotAssets", 0.3f);


			// The rainbow button comes back only when unlockPlotIndex is above 2 and its cooldown
			// has finished.
			if (StaticValue.unlockPlotIndex > 2) {
				if(isBonuTimeDone) {
				Debug.Log("Rainbow button activate....................................");
				rainbowButtonObj.SetActive (true);
				Animator anim = rainbowButtonObj.GetComponent<Animator> ();
				Debug.Log("Bonus in trigger..............................................");
				anim.SetTrigger ("bonusInTrigger");
				}
			}
			
			TutorialController.instance.onPlantButtonClick();
			// Sends the plant names collected during this session, then clears the list so the
			// next session starts empty.
			meAnalyticsController.instance.setPlotExitEvent(levelManager.gameManager.plantEventNameList, StaticValue.totalCoins.ToString());
			levelManager.gameManager.plantEventNameList.Clear();

			mePluginManager.instance.PlantAchievement();
		}
	}
	/// <summary>
	/// Finishes leaving plant mode. Each plot's tile group is shown, and its collider is re-enabled
	/// only if the plot is producing or its UnlockPlot is ready to unlock. Clearing
	/// isPlantModeActive here rather than in PlantingButton keeps the HUD buttons blocked until
	/// this runs.
	/// </summary>
	void ShowPlotAssets() {
		GameManager gameManager = FindObjectOfType<GameManager>();
		for (int i = 0; i < gameManager.PlotList.Count; i++) {
			TileManager tile = gameManager.PlotList[i].GetComponent<TileManager>();
			tile.tileGrp.SetActive(true);
			if (tile.isProductionStart) {
				tile.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
			}
			UnlockPlot unlockRef = gameManager.PlotList[i].GetComponent<UnlockPlot>();
			if (unlockRef != null) {
				if (unlockRef.readyToUnlock) {
					tile.GetComponent<PolygonCollider2D>().enabled = true;
				}
			}
			PlantingControl plantTemp = gameManager.PlantList[i].GetComponent<PlantingControl>();
				plantTemp.animator.SetTrigger("plantButtonOut");
		}
		AudioManager.Instance.PlayUnlockPlotAudio ();
		isPlantModeActive = false;
	}
	
	// --------------------------Upgrade-------------------------
	public void UpgradeButton() {
		if (gameManager.isReadyToHarvest) {
			return;
		}
		// The tutorial is told about the tap before the plant-mode check, so a tutorial step can
		// advance even when the popup does not open.
		TutorialController.instance.onUpgradeHouseClick();
		if (isPlantModeActive) {
			return;
		}
		upgradePopup.SetActive (true);
	}
	/// <summary>
	/// Closes through the popup's Root animator. While the tutorial locks the close button, only
	/// the click sound plays.
	/// </summary>
	public void CloseUpgradePopup() {
		AudioManager.Instance.PlayButtonAudio ();
		
		if (TutorialController.instance.canLockCloseButton()) {
			return;
		}
		
		Animator anim = upgradePopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("UpgradePopupOut");
		// Closing the upgrade popup is the step that moves these three tutorials forward.
		if (TutorialController.instance.currentTutorial == tutorial.potatoAutomation ||
		    TutorialController.instance.currentTutorial == tutorial.onionAutomation ||
		    TutorialController.instance.currentTutorial == tutorial.rupeeUpgrade) {
			TutorialController.instance.onNextButton();
		}
	}
	/// <summary>
	/// The three "More ..." buttons swap the main upgrade popup for a detailed one unless the
	/// tutorial has locked buttons.
	/// </summary>
	public void MorePlotUpgradeButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		if (TutorialController.instance.canLockButtons()) {
			return;
		}
		Debug.Log ("More plot upgrade button...");
		upgradePopup.SetActive (false);
		plotUpgradePopup.SetActive (true);
	}
	public void MoreKarmaUpgradeButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		if (TutorialController.instance.canLockButtons()) {
			return;
		}
		upgradePopup.SetActive (false);
		karmaUpgradePopup.SetActive (true);
	}
	public void MoreGemsUpgradeButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		if (TutorialController.instance.canLockButtons()) {
			return;
		}
		Debug.Log ("More Gems upgrade button...");
		upgradePopup.SetActive (false);
		gemsUpgradePopup.SetActive (true);
	}
	public void ClosePlotUpgradePopup() {
		AudioManager.Instance.PlayButtonAudio ();
		Animator anim = plotUpgradePopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("PlotUpgradePopupOut");
	}
	public void CloseKarmaUpgradePopup() {
		AudioManager.Instance.PlayButtonAudio ();
		Animator anim = karmaUpgradePopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("KarmaUpgradePopupOut");
	}
	public void CloseGemsUpgradePopup() {
		AudioManager.Instance.PlayButtonAudio ();
		Animator anim = gemsUpgradePopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("GemsUpgradePopupOut");
	}
	/// <summary>
	/// Fills the four coin upgrade rows from coinUpgradeData indices 0 to 3, so the list must hold
	/// at least four entries.
	/// </summary>
	void UpdateCoinUpgradeScreenData() {
		upgrade1InfoTxt.text = UpgradeInfoText (0);
		upgrade2InfoTxt.text = UpgradeInfoText (1);
		upgrade3InfoTxt.text = UpgradeInfoText (2);
		upgrade4InfoTxt.text = UpgradeInfoText (3);

		upgrade1CostTxt.text = UpgradeCostText (0);
		upgrade2CostTxt.text = UpgradeCostText (1);
		upgrade3CostTxt.text = UpgradeCostText (2);
		upgrade4CostTxt.text = UpgradeCostText (3);

	}
	/// <summary>
	/// Does the same as the coin screen for karmaUpgradeData indices 0 to 3.
	/// </summary>
	void UpdateKarmaUpgradeScreenData() {
		karmaUpgrade1InfoTxt.text = KarmaUpgradeInfoText (0);
		karmaUpgrade2InfoTxt.text = KarmaUpgradeInfoText (1);
		karmaUpgrade3InfoTxt.text = KarmaUpgradeInfoText (2);
		karmaUpgrade4InfoTxt.text = KarmaUpgradeInfoText (3);

		karmaUpgrade1CostTxt.text = KarmaUpgradeCostText (0);
		karmaUpgrade2CostTxt.text = KarmaUpgradeCostText (1);
		karmaUpgrade3CostTxt.text = KarmaUpgradeCostText (2);
		karmaUpgrade4CostTxt.text = KarmaUpgradeCostText (3);
	}
	/// <summary>
	/// Builds a coin upgrade label from its reward type. Plot-specific rewards find the plot name
	/// through plotNumber, which is 1-based, so plotNumber 3 reads PlotList[2]. A reward type not
	/// listed here leaves the result null.
	/// </summary>
	string UpgradeInfoText(int index) {
		string returnTxt = null;
		if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.automation) {
			TileManager tileRef = gameManager.PlotList [levelManager.coinUpgradeData [index].plotNumber - 1].GetComponent<TileManager> ();
			returnTxt = string.Empty + tileRef.plotName + " Automation";
		} else if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.plotProfit) {
			TileManager tileRef = gameManager.PlotList [levelManager.coinUpgradeData [index].plotNumber - 1].GetComponent<TileManager> ();
			returnTxt = string.Empty + tileRef.plotName + " Profit " + levelManager.coinUpgradeData [index].plotProfitVal + "x";
		} else if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.plotCutPrice) {
			TileManager tileRef = gameManager.PlotList [levelManager.coinUpgradeData [index].plotNumber - 1].GetComponent<TileManager> ();
			returnTxt = string.Empty + tileRef.plotName + " Cut price " + levelManager.coinUpgradeData [index].plotCutPriceVal;
		} else if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.seedProfit) {
			returnTxt = "Seed profit " + levelManager.coinUpgradeData [index].seedProfitVal;
		} else if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.allProfit) {
			returnTxt = "All profit " + levelManager.coinUpgradeData [index].allProfitVal + "x";
		} else if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.cutTimeAll) {
			returnTxt = "Generate Profits 50% faster";
		}
		return returnTxt;
	}
	/// <summary>
	/// Maps a coin upgrade's reward type to an icon from the scene's UpgradeUIScript, which is
	/// searched for on every call; profit-type rewards share one icon and time-cut rewards share
	/// another.
	/// </summary>
	Sprite UpgradeIconSprite(int index) {
		Sprite returnIcon = null;
		UpgradeUIScript upgradeRef = FindObjectOfType<UpgradeUIScript>();
		if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.automation) {	
			returnIcon = upgradeRef.automationIcon;
		} else if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.plotProfit) {
			returnIcon = upgradeRef.allProfitIcon;
		} else if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.plotCutPrice) {
			returnIcon = upgradeRef.cutTimeIcon;
		} else if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.seedProfit) {
			returnIcon = upgradeRef.allProfitIcon;
		} else if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.allProfit) {
			returnIcon = upgradeRef.allProfitIcon;
		} else if (levelManager.coinUpgradeData [index].cReward == LevelManager.rewards.cutTimeAll) {
			returnIcon = upgradeRef.cutTimeIcon;
		}
		return returnIcon;
	}
	/// <summary>
	/// Builds a karma upgrade label; for example, CutPlotPrice with plotName "Corn" and
	/// cutPlotPrice 50 gives "Cut Corn prices to 50%". Reward types not listed return null.
	/// </summary>
	string KarmaUpgradeInfoText(int index) {
		string returnTxt = null;
		if (levelManager.karmaUpgradeData [index].karmaReward == LevelManager.KarmaReward.AllProfit) {
			returnTxt = "All profit " + levelManager.karmaUpgradeData [index].allProfit;
		} else if (levelManager.karmaUpgradeData [index].karmaReward == LevelManager.KarmaReward.PowerfulSeed) {
			returnTxt = string.Empty + levelManager.karmaUpgradeData [index].powerfulSeed + " % Powerful seed";
		} else if (levelManager.karmaUpgradeData [index].karmaReward == LevelManager.KarmaReward.PlantToProduction) {
			returnTxt = string.Empty + levelManager.karmaUpgradeData [index].plantProduction + " " + levelManager.karmaUpgradeData[index].plotName + " Plant to Production";
		} else if (levelManager.karmaUpgradeData [index].karmaReward == LevelManager.KarmaReward.CutPlotPrice) {
			returnTxt = "Cut " + levelManager.karmaUpgradeData [index].plotName + " prices to " + levelManager.karmaUpgradeData [index].cutPlotPrice + "%";
		}
		return returnTxt;
	}
	/// <summary>
	/// Every karma reward type except AllProfit uses the powerful-seed icon.
	/// </summary>
	Sprite KarmaUpgradeIcon(int index) {
		Sprite returnIcon = null;
		UpgradeUIScript upgradeRef = FindObjectOfType<UpgradeUIScript>();
		if (levelManager.karmaUpgradeData [index].karmaReward == LevelManager.KarmaReward.AllProfit) {
			returnIcon = upgradeRef.allProfitIcon;
		} else if (levelManager.karmaUpgradeData [index].karmaReward == LevelManager.KarmaReward.PowerfulSeed) {
			returnIcon = upgradeRef.powerfulSeedIcon;
		} else if (levelManager.karmaUpgradeData [index].karmaReward == LevelManager.KarmaReward.PlantToProduction) {
			returnIcon = upgradeRef.powerfulSeedIcon;
		} else if (levelManager.karmaUpgradeData [index].karmaReward == LevelManager.KarmaReward.CutPlotPrice) {
			returnIcon = upgradeRef.powerfulSeedIcon;
		}

		return returnIcon;
	}

	/// <summary>
	/// The price is prefixCost × costMultiplier^multiplierPow; for example, 100 × 1.5² = 225, which
	/// myCalc then formats for display.
	/// </summary>
	string UpgradeCostText(int index) {
		double realCost = levelManager.coinUpgradeData [index].prefixCost * System.Math.Pow (levelManager.coinUpgradeData [index].costMultiplier, levelManager.coinUpgradeData [index].multiplierPow);
		return currencyControl.myCalc (realCost);
	}
	/// <summary>
	/// Uses the same price formula as coin upgrades on the karma list; the buttons that spend karma
	/// repeat this formula inline.
	/// </summary>
	string KarmaUpgradeCostText(int index) {
		double realCost = levelManager.karmaUpgradeData [index].prefixCost * System.Math.Pow (levelManager.karmaUpgradeData [index].costMultiplier, levelManager.karmaUpgradeData [index].multiplierPow);
		return currencyControl.myCalc (realCost);
	}
	/// <summary>
	/// Buys the coin upgrade at the head of the list. It returns silently while messageIndex is 5,
	/// before even the sound plays, and also during the rupee-upgrade tutorial.
	/// </summary>
	public void plotUpgradeButton() {
		if (StaticValue.messageIndex == 5) {
			return;
		}
		AudioManager.Instance.PlayUpgradeButtonAudio ();
		if (TutorialController.instance.currentTutorial == tutorial.rupeeUpgrade) {
			return;
		}
		// The price is computed before PlotUpgrade(0) runs, so the amount deducted belongs to the
		// upgrade being bought even if that call changes the list.
		double coinsPrice = levelManager.coinUpgradeData [0].prefixCost * System.Math.Pow (levelManager.coinUpgradeData [0].costMultiplier, levelManager.coinUpgradeData [0].multiplierPow);
		if (StaticValue.totalCoins >= coinsPrice) {
			Debug.Log ("Purchase coin upgrades...");
			UpgradManager.Instance.PlotUpgrade(0);
			StaticValue.totalCoins -= coinsPrice;
			UpdateCoin ();
			// Index 0 is read again after the purchase, so the panel shows whichever entry heads
			// coinUpgradeData once PlotUpgrade has run.
			plotUpgradeTitleTxt.text = UpgradeInfoText (0);
			plotUpgradeCostTxt.text = UpgradeCostText (0);
			plotUpgradeIcon.sprite = UpgradeIconSprite (0);
			UpgradeUIScript uiRef = upgradePopup.GetComponent<UpgradeUIScript> ();
			uiRef.sideBarList [barIndex].GetComponent<sideInfoBarScript> ().sideBarTitle.text = "COIN";
			uiRef.sideBarList [barIndex].SetActive (true);
			// Buying during either automation tutorial moves that tutorial to phase 2 and restarts
			// it.
			if (TutorialController.instance.currentTutorial == tutorial.potatoAutomation) {
				TutorialController.instance.iTutoPhase = 2;
				TutorialController.instance.startTutorial();
			}
			else if (TutorialController.instance.currentTutorial == tutorial.onionAutomation) {
				TutorialController.instance.iTutoPhase = 2;
				TutorialController.instance.startTutorial();
			}
		} else {
			Debug.Log ("not enough coins...");
		}
	}
	void CoinUpgrades() {
	}
	/// <summary>
	/// Buys the first karma upgrade. A purchase that would spend more than half the karma goes
	/// through the rupee warning popup instead. With 100 karma, a cost of 40 is bought at once (50
	/// ≥ 40). A cost of 60 opens the warning (50 &lt; 60) and is bought only if
	/// RupeeWarningPopupOkButton is pressed.
	/// </summary>
	public void karmaUpgradeButton() {
		AudioManager.Instance.PlayUpgradeButtonAudio ();
		double rupeeCost = levelManager.karmaUpgradeData [0].prefixCost * System.Math.Pow (levelManager.karmaUpgradeData [0].costMultiplier, levelManager.karmaUpgradeData [0].multiplierPow);
		// During the rupee-upgrade tutorial, an upgrade costing more than half the karma is
		// refused outright with no warning popup.
		if (TutorialController.instance.currentTutorial == tutorial.rupeeUpgrade && StaticValue.totalKarma / 2 < rupeeCost) {
			return;
		}
		if (StaticValue.totalKarma / 2 < rupeeCost) {
			upgradePopup.SetActive (false);
			rupeeWarningPopup.SetActive (true);
			if (TutorialController.instance.currentTutorial == tutorial.rupeeUpgrade) {
				TutorialController.instance.iTutoPhase = 2;
				TutorialController.instance.startTutorial();
			}
		} else if (StaticValue.totalKarma > rupeeCost) {
			UpgradManager.Instance.KarmaUpgrade(0);
			StaticValue.totalKarma -= rupeeCost;
			// Karma-dependent values are recalculated after the deduction, then the title, cost
			// and icon are refreshed from the new head of the list.
			gameManager.KarmaCalculationUpdate ();
			karmaUpgradeTitleTxt.text = KarmaUpgradeInfoText (0);
			karmaUpgradeCostTxt.text = KarmaUpgradeCostText (0);
			karmaUpgradeIcon.sprite = KarmaUpgradeIcon (0);
			UpdateKarma ();
			UpgradeUIScript uiRef = upgradePopup.GetComponent<UpgradeUIScript>();
			uiRef.sideBarList[barIndex].GetComponent<sideInfoBarScript>().sideBarTitle.text = "RUPEE";
			uiRef.sideBarList[barIndex].SetActive(true);
			if (TutorialController.instance.currentTutorial == tutorial.rupeeUpgrade) {
				TutorialController.instance.iTutoPhase = 2;
				TutorialController.instance.startTutorial();
			}
			// Both values are truncated to int for the analytics event.
			meAnalyticsController.instance.setRupeeUpgradeEvent((int)rupeeCost, (int)StaticValue.totalKarma);	
		} else {
			Debug.Log ("not enough karma... " + rupeeCost);
		}
	}
	/// <summary>
	/// Performs the confirmed purchase from the rupee warning popup. It uses the same price and
	/// deduction as karmaUpgradeButton but skips the half-balance test, the panel refresh and
	/// analytics. It still requires the balance to exceed the cost.
	/// </summary>
	void PurchaseRupeeUpgrade() {
		double rupeeCost = levelManager.karmaUpgradeData [0].prefixCost * System.Math.Pow (levelManager.karmaUpgradeData [0].costMultiplier, levelManager.karmaUpgradeData [0].multiplierPow);
		if (StaticValue.totalKarma > rupeeCost) {
			UpgradManager.Instance.KarmaUpgrade(0);
			StaticValue.totalKarma -= rupeeCost;
			gameManager.KarmaCalculationUpdate ();
			UpdateKarma();
		} else {
			Debug.Log ("not enough karma... " + rupeeCost);
		}
	}

	void CoinSeedProfit(int index) {
	}
	
	// -------------------Harvest-----------------
	public void HarvestButton() {
		// The whistle plays before the guards, so it sounds even when a harvest is already
		// underway or plant mode blocks the popup.
		AudioManager.Instance.PlayTrainVissleAudio ();
		if (gameManager.isReadyToHarvest) {
			return;
		}
		if (isPlantModeActive) {
			return;
		}

		TrainAnimControl trainRef = FindObjectOfType<TrainAnimControl>();
		trainRef.TrainTap();
		harvestPopup.SetActive (true);
		TutorialController.instance.onHarvestButton();
	}//end harvest button
	
	/// <summary>
	/// Sell without a video. The non-video path is recorded so the town warning buttons can resume
	/// the right branch. It then asks about the town if the objective is met, shows the first-time
	/// popup if no karma exists yet, or otherwise harvests at once.
	/// </summary>
	public void HarvestNowButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		StaticValue.isHarvestVideoEvent = false;
		Debug.Log ("Harvestnowbutton...");
		
		if(!gameManager.CheckTownObjective())
		{
			if(StaticValue.totalKarma==0)
			{
				firstTimeHarvestPopup.SetActive(true);
				meAnalyticsController.instance.setTutorialEvent("Taps_on_Sell_Now");
			}
			else
			{
				HarvestNowFuntionality();
			}
		}
		else
		{
			unlockTownWarningPopup.SetActive(true);
		}
		// Whichever branch ran, the harvest UI takes over: the HUD, harvest popup and rainbow
		// button animate out, and the city card button is hidden.
		harvestGraident.SetActive(true);
		swipetoSellInfoObject.SetActive(true);
		Animator hudAnim = Instance.hudBarObj.GetComponent<Animator> ();
		hudAnim.enabled = true;
		hudAnim.SetTrigger ("HudOut");
		Animator popupAnim = harvestPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		popupAnim.SetTrigger ("HarvestPopupOut");
		Animator bonusAnim = Instance.rainbowButtonObj.GetComponent<Animator> ();
		bonusAnim.SetTrigger ("bonusOutTrigger");
		Instance.cityCardButtonObj.SetActive (false);


	}
	/// <summary>
	/// Sell with a video. The video path is recorded, then the sell ad plays unless the town
	/// objective is met, in which case the town warning popup decides first.
	/// </summary>
	public void HarvestNowVideoButton()
	{
		Animator popupAnim = harvestPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		popupAnim.SetTrigger ("HarvestPopupOut");
		StaticValue.isHarvestVideoEvent = true;
		if(!gameManager.CheckTownObjective())
		{
			AdsManager.Instance.ShowAds (AdsManager.RewardType.sell);
		}
		else
		{
			unlockTownWarningPopup.SetActive(true);
		}
	}
	/// <summary>
	/// Runs the harvest once the sell video is closed.
	/// </summary>
	public void harvestVideoAdCloseButton()
	{
		HarvestNowFuntionality();
	}
	/// <summary>
	/// Freezes the farm for harvesting. It sets isReadyToHarvest, which blocks most HUD buttons,
	/// and disables every plot's TileManager component along with its progress bar and coin
	/// display.
	/// </summary>
	public void HarvestNowFuntionality()
	{
		harvestPopup.SetActive(false);
		gameManager.isReadyToHarvest = true;
		gameManager.tilesObj.SetActive(true);
		for (int i = 0; i < gameManager.PlotList.Count; i++) {
			TileManager tile = gameManager.PlotList [i].GetComponent<TileManager> ();
			// Plots that are not yet producing are also shown as locked, with cost text hidden and
			// timers and auto-collect stopped.
			if (!tile.isProductionStart) {
				tile.plotCostTxt.gameObject.SetActive (false);
				tile.plotCostShadowTxt.gameObject.SetActive (false);
				tile.plotSprite.sprite = gameManager.plotSpriteData.lockFarmSprite;
				tile.isUnlock = false;
				tile.progressBar.SetActive (false);
				tile.isTimerRun = false;
				tile.isAutoCollect = false;
				tile.plotCoin.SetActive (false);
				tile.TileCoinDisable ();
				tile.enabled = false;
				tile.isProductionStart = false;
				tile.enabled = false;
			}
			tile.enabled = false;
			tile.progressBar.SetActive (false);
			tile.plotCoin.SetActive (false);
			tile.TileCoinDisable ();
		}
		
		Debug.Log ("check town objective <------------------------------------");
		if (gameManager.CheckTownObjective ()) {
			Debug.Log ("-----------------set town data first time-----------------------");
		}

	}

	/// <summary>
	/// Blocked during the harvest tutorial. Otherwise it restores the plots, brings the rainbow
	/// button back and replays the highlight on plots ready to unlock.
	/// </summary>
	public void HarvestPopupCloseButton() {
		if (TutorialController.instance.currentTutorial == tutorial.harvest) {
			return;
		}
		AudioManager.Instance.PlayButtonAudio ();
		Debug.Log ("harvest popup close button...");
		gameManager.tilesObj.SetActive (true);
		Animator anim = harvestPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("HarvestPopupOut");
		Animator bonusAnim = rainbowButtonObj.GetComponent<Animator> ();
		Debug.Log("Bonus in trigger..............................................");
		bonusAnim.SetTrigger ("bonusInTrigger");

		for (int i = 0; i < gameManager.PlotList.Count; i++) {
			UnlockPlot unlockRef = gameManager.PlotList [i].GetComponent<UnlockPlot> ();
			if (unlockRef != null) {
				if (unlockRef.readyToUnlock) {
					TileManager tileRef = gameManager.PlotList [i].GetComponent<TileManager> ();
					tileRef.plotSprite.gameObject.GetComponent<Animator>().SetTrigger("tileActiveTrigger");
				}
			}
		}
	}
	/// <summary>
	/// Resets the collected seed count and sends the train out as the success popup animates away.
	/// </summary>
	public void HarvestSuccessOkButton() {
		Debug.Log ("Harvestsuccessokbutton...");
		gameManager.collectedSeed = 0;
		Animator anim = harvestSuccessPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("HarvestSuccessPopupOut");
		TrainAnimControl trainRef = FindObjectOfType<TrainAnimControl>();
		Debug.Log ("2222222222222222222222222222222222222222222222222222222");
		trainRef.TrainOutEvent ();
	}

	/// <summary>
	/// Wipes per-run progress after a harvest. Each plot's timer, multipliers, earnings, karma and
	/// cost return to the values in levelManager.tileData, which needs an entry for every plot
	/// index.
	/// </summary>
	public void ResetAfterHarvest()
	{
		Debug.Log ("reset game values......");
		for (int i = 0; i < gameManager.PlotList.Count; i++) {
			TileManager tile = gameManager.PlotList[i].GetComponent<TileManager>();
			tile.progressBar.SetActive(false);
			tile.coinGenTimer = levelManager.tileData[i].coinGenTime;
			tile.plotMultiplier = 1;
			tile.plotProfit = 1;
			tile.plantMultiplier = 1;
			tile.initialEarning = levelManager.tileData[i].initialEarning;
			tile.karma = 0;
			tile.tileCost = levelManager.tileData[i].tileCost;
			tile.generatedCoin = 0;
		}
		gameManager.ResetAllPlot();
		// Global bonuses return to their starting values; powerfulSeed starts at 2, not 1.
		StaticValue.cutAllTime = 1;
		StaticValue.allProfit = 1;
		StaticValue.powerfulSeed = 2;
		gameManager.KarmaCalculationUpdate ();
		
		// Both the purchased-id lists and the upgrade data lists are emptied, so the upgrade
		// screens have no entries until something refills them.
		StaticValue.coinUpgradeIds.Clear ();
		levelManager.coinUpgradeData.Clear ();
		StaticValue.karmaUpgradeIds.Clear ();
		levelManager.karmaUpgradeData.Clear ();
		// The harvest timer restarts at 24*60*60 = 86400 only if a harvest timer was running.
		if(StaticValue.isHarvestActive)
		{
			StaticValue.harvestRemainTime = 24*60*60;
		}
		StaticValue.isHarvestActive = false;
		StaticValue.isHarvestDone = true;
		Debug.Log ("&&&&&&&&&&&&&&&&&&&&&& + " + StaticValue.isHarvestDone);
		// A pending town move, set by ActiveTownButton, is applied once here. Karma, rupees and
		// highest sell are divided by 1000, so 2,500,000 karma becomes 2,500, and every card goes
		// back to level 1 with no collected copies.
		if (isReadyToGoTown) {
			isReadyToGoTown = false;
			StaticValue.isTownActiveBool = true;
			StaticValue.totalKarma/=1000;
			StaticValue.totalRupees/=1000;
			StaticValue.highestSell/=1000;
			for(int i = 0; i < CardManager.Instance.cardData.Count; i++)
			{
				CardManager.Instance.cardData[i].cardCollected = 0;
				CardManager.Instance.cardData[i].cardLevel = 1;
			}
		}
		mePluginManager.instance.SellAchievement();
		
		// Saving comes last so the reset state, including any town switch, is what gets persisted.
		meGameController gameRef = FindObjectOfType<meGameController> ();
		gameRef.SaveData ();
	}

	/// <summary>
	/// Grants the pump-it-up video reward. The rain effect is spawned at the well only if no copy
	/// exists yet (Unity names spawned copies "RainControl(Clone)"). The rain timer gains 60*60*3 =
	/// 10800, and the pump chest counter advances.
	/// </summary>
	public void AdCloseButton() {
		GameObject rain = GameObject.Find ("RainControl(Clone)");
		if (rain == null) {
			Vector3 wellPos = GameObject.Find ("well_Normal").transform.position;
			Instantiate (gameManager.rainControl, wellPos, Quaternion.Euler (0, 0, 0));
		}
		pumpItUpPopup.SetActive (true);
		StaticValue.rainRemainTime += (60 * 60 * 3);
		levelManager.pumpitChestIndex++;
		// Every pumpitChestLimit-th reward also grants a chest; with a limit of 3, the third call
		// grants it and the counter returns to 0.
		if (levelManager.pumpitChestIndex >= levelManager.pumpitChestLimit) {
			ChestSys chestRef = FindObjectOfType<ChestSys>();
			chestRef.HarvestChestReward();
			levelManager.pumpitChestIndex = 0;
		}
	}
	// ------------Chest---------------
	public void ChestButton() {
		Debug.Log ("chest button...");
		chestMainPopup.SetActive (true);	
	}

	/// <summary>
	/// Closing the chest popup also refreshes the chest box through GameManager.
	/// </summary>
	public void ChestPopupCloseButton() {
		Debug.Log ("chest popup close button...");
		chestPopup.SetActive (false);
		AudioManager.Instance.PlayButtonAudio();
		gameManager.UpdateChestBox ();
	}
	/// <summary>
	/// Spawns a milestone popup under this UI object at the prefab's own position: the first uses
	/// the left prefab, the second the middle one, and every later one the right.
	/// </summary>
	public void CreatePlantMilestonePopup(string milestoneInfo)
	{
		GameObject popupPref = plantMileStonePopupLeft;
		if (plantMilestonePopupIndex == 1) {
			popupPref = plantMilestonePopupMiddle;
		} else if (plantMilestonePopupIndex >= 2) {
			popupPref = plantMilestonePopupRight;
		}
		GameObject popup = Instantiate (popupPref, popupPref.transform.position, Quaternion.identity);
		// SetParent with worldPositionStays false keeps the prefab's local layout relative to this
		// object.
		popup.transform.SetParent (transform, false);
		popup.GetComponent<plantMilestonePopup> ().milestoneTxt.text = milestoneInfo;
		plantMilestonePopupIndex++;
	}
	public void ChestCollectButton() {
		Debug.Log ("chest collect button...");
	}
	public void ChestVideoPopupClose() {
		Debug.Log ("chest video popup close...");
	}
	public void ChestWatchVideoButton() {
		Debug.Log ("chest watch video button...");
	}

	public void ChestVideoAdsClose() {

	}

	/// <summary>
	/// The card, settings, statistics, karma info, city card and HUD shop buttons all refuse to
	/// open during plant mode or a harvest.
	/// </summary>
	public void CardUIButton() {

		if (isPlantModeActive) {
			return;
		}
		if (gameManager.isReadyToHarvest) {
			return;
		}
		cardUIPopup.SetActive (true);
		AudioManager.Instance.PlayButtonAudio ();
	}

	public void CardUICloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		cardUIPopup.SetActive (false);
	}

	/// <summary>
	/// Grants the rainbow video reward. It advances the disco chest counter, granting a chest and
	/// resetting the counter at discoChestLimit, then starts the rainbow dance.
	/// </summary>
	public void rainbowVideoAdsCloseButton() {
		levelManager.discoChestIndex++;
		if (levelManager.discoChestIndex >= levelManager.discoChestLimit) {
			ChestSys chestRef = FindObjectOfType<ChestSys>();
			chestRef.HarvestChestReward();
			levelManager.discoChestIndex = 0;
		}
		gameManager.rainbowDanceControlObj.SetActive (true);
	}
	public void RainbowSuccessOkButton() {
	}

	/// <summary>
	/// Opens the bonus offer and hides the rainbow button until ActivateRainbowButton shows it
	/// again; it is also blocked during the onion automation tutorial.
	/// </summary>
	public void RainbowButton() {
		if (isPlantModeActive) {
			return;
		}
		if (gameManager.isReadyToHarvest) {
			return;
		}
		if (TutorialController.instance.currentTutorial == tutorial.onionAutomation) {
			return;
		}

		rainbowPopup.SetActive (true);
		rainbowButtonObj.SetActive (false);
		TutorialController.instance.gUIHandObject.SetActive(false);
		TutorialController.instance.gTutorialBlackScreen.SetActive(false);
		meAnalyticsController.instance.setTutorialEvent("Activate_The_Bonus");
	}
	public void DailyDoubleCollectButton() {
		Debug.Log ("Daily double ok button...");
	}
	/// <summary>
	/// After the daily double video, shows the confirmation popup filled by DailyDoubleControl; its
	/// OK button then assigns the bonus to a plot.
	/// </summary>
	public void DailyDoubleVideAdsCloseButton() {
		dailyDoubleOkPopup.SetActive (true);
		DailyDoubleControl dailyDoubleControl = FindObjectOfType<DailyDoubleControl>();
		dailyDoubleControl.LoadDailyDoubleOkPopup ();
	}
	public void DailyDoubleOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		dailyDoubleOkPopup.SetActive (false);
		DailyDoubleControl dailyDoubleControl = FindObjectOfType<DailyDoubleControl>();
		dailyDoubleControl.AssignDailyDoubleToPlot ();
	}

	public void DailyChestVideoAdsPopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
	}
	/// <summary>
	/// isChestVideoAdsFirst is set before the ad starts so it is already in place when the ad
	/// finishes.
	/// </summary>
	public void DailyChestVideoButton() {
		AudioManager.Instance.PlayButtonAudio ();
		chestPopup.SetActive (false);
		StaticValue.isChestVideoAdsFirst = true;
		AdsManager.Instance.ShowAds (AdsManager.RewardType.chest);
	}
	/// <summary>
	/// Starts the 3*60*60 = 10800 chest video cooldown, re-enables the component that counts it
	/// down, and reopens the chest popup.
	/// </summary>
	public void DailyChestVideoAdsCloseButton() {
		StaticValue.chestVideoAdsRemainTime = (3 * 60 * 60);
		ChestVideoAdsTimeControl adsTime = FindObjectOfType<ChestVideoAdsTimeControl>();
		adsTime.enabled = true;
		adsTime.isVideoChestActive = false;
		chestPopup.SetActive (true);
	}

	/// <summary>
	/// In town mode this shows the what's-next popup; on the farm it shows the town objective popup
	/// and logs the tap.
	/// </summary>
	public void CityCardUIButton() {
		if (isPlantModeActive) {
			return;
		}
		if (gameManager.isReadyToHarvest) {
			return;
		}

		AudioManager.Instance.PlayButtonAudio ();
		if(StaticValue.isTownActiveBool)
		{
			whatsNextPopup.SetActive(true);
		}
		else
		{
			townObjectivePopup.SetActive(true);
		    GameObject cityCards = cityCardUIPopup.transform.FindChild("Root").transform.FindChild("CityCards").gameObject;
			GameObject infoText = cityCardUIPopup.transform.FindChild("Root").transform.FindChild("infoTxt").gameObject;
			meAnalyticsController.instance.setScreenEvent(Screens.Tapped_TOWN_BUTTON.Value);
		}
	}
	public void CityCardPopupCloseButton()
	{
		AudioManager.Instance.PlayButtonAudio ();
		townObjectivePopup.SetActive(false);
	}
	/// <summary>
	/// If rain time remains after closing, the well plays its pump animation. Closing during the
	/// pump tutorial is reported to the tutorial as a failed ad.
	/// </summary>
	public void PumpItUpPopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		Animator anim = pumpItUpPopup.transform.FindChild("Root").GetComponent<Animator>();
		anim.SetTrigger ("PumpItUpPopupOut");
		if (TutorialController.instance.currentTutorial == tutorial.pumpItUp) {
			TutorialController.instance.pumpITupAdFail ();
			meAnalyticsController.instance.setTutorialEvent("Pump_Popup_Close");
		}
		if (StaticValue.rainRemainTime > 0) {
			GameObject wellObj = GameObject.Find("well_Normal");
			if (wellObj != null) {
				wellObj.GetComponent<wellAnimControl>().PumpAnim();
			}
		}
	}

	public void PumpItUpButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		AdsManager.Instance.ShowAds (AdsManager.RewardType.pumpit);
		pumpItUpPopup.SetActive (false);
	}

	/// <summary>
	/// The pump works only from tutorial index 17 onward, and only outside plant mode and harvest.
	/// </summary>
	public void RainButton() {
		if (gameManager.isReadyToHarvest) {
			return;
		}
		if (isPlantModeActive) {
			return;
		}
		if (StaticValue.tutorialIndex < 17) {
			return;
		}
		GameObject wellObj = GameObject.Find ("well_Normal");
		if (wellObj != null) {
			wellObj.GetComponent<wellAnimControl> ().PumpTapAnim ();
		}
		AudioManager.Instance.PlayButtonAudio ();
		Debug.Log ("rain remin time.. " + StaticValue.rainRemainTime);
		if (TutorialController.instance.currentTutorial == tutorial.pumpItUp) {
			TutorialController.instance.gGameHandObject.SetActive(false);
			meAnalyticsController.instance.setTutorialEvent("Activate_The_Pump");
		}
		pumpItUpPopup.SetActive (true);
	}

	public void PumpItUpOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		pumpItUpPopup.SetActive (false);
	}
	
	//--------------shop-------------------
	public void ShopPopupCloseButton() {
		// Restores the back button that ShopHUDButton hides, so the next opening from the upgrade
		// popup shows it again.
		Transform backBtnObj = shopPopup.transform.FindChild("ShopBackButton");
		if (backBtnObj != null) {
			backBtnObj.gameObject.SetActive(true);
		}
		Animator anim = shopPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("shopOutTrigger");
		AudioManager.Instance.PlayButtonAudio ();
		meAnalyticsController.instance.setShopCloseEvent ();
	}

	/// <summary>
	/// A connection check runs before any purchase; when offline, the shop closes and the
	/// no-internet popup appears instead.
	/// </summary>
	public void ShopButton(int index) {
		AudioManager.Instance.PlayUpgradeButtonAudio ();
		if (mePluginManager.instance.checkInternetAvailability ()) {
			meInAppController.instance.BuyConsumable (index);
		} else {
			shopPopup.SetActive (false);
			showInternetNotAvailabel();
		}
	}
	public void UpgradeShopButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		if (TutorialController.instance.canLockButtons()) {
			return;
		}
		upgradePopup.SetActive (false);
		shopPopup.SetActive (true);
	}
	/// <summary>
	/// With enough gems for the first gems upgrade, a confirmation popup opens; otherwise the
	/// player is sent to the shop. The gem balance is not changed in this method.
	/// </summary>
	public void GemsUpgradeButton() {
		if (TutorialController.instance.canLockButtons()) {
			return;
		}
		AudioManager.Instance.PlayUpgradeButtonAudio ();
		Debug.Log ("Gems upgrade button...");
		upgradePopup.SetActive (false);
		int gemsPrice = levelManager.gemsUpgradeData[0].gemCost;
		if (StaticValue.totalGems >= gemsPrice) {
			gemsWaringPopup.SetActive (true);
		} else {
			upgradePopup.SetActive (false);
			shopPopup.SetActive (true);
			meAnalyticsController.instance.setShopEnterEvent ("UpgradeHouse");
		}
	}

	/// <summary>
	/// Ends the rainbow dance reward. It restores the HUD, progress bars and coin texts, rechecks
	/// coin upgrades, and starts the 20-second rainbow cooldown.
	/// </summary>
	public void RainbowRewardPopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		Debug.Log ("Rainbow reward popup ok button...");
		rainbowDanceRewardPopup.SetActive (false);
		Instance.hudBarObj.SetActive(true);
		Instance.cityCardButtonObj.SetActive(true);
		for (int i = 0; i < gameManager.PlotList.Count; i++) {
			TileManager tileRef = gameManager.PlotList[i].GetComponent<TileManager>();
			tileRef.progressBar.SetActive(true);
			tileRef.generatedCoinTxt.gameObject.GetComponent<MeshRenderer>().enabled = true;
			tileRef.generatedCoinShadowTxt.gameObject.GetComponent<MeshRenderer>().enabled = true;
		}
		gameManager.CheckCoinUpgradeAvailable();
		isBonuTimeDone = false;
		Invoke ("ActivateRainbowButton", 20);
		// The bonus tutorial advances here. Other unfinished tutorials, apart from the starting
		// one, get their hint message back.
		if (TutorialController.instance.currentTutorial == tutorial.bonus) {
			TutorialController.instance.onNextButton();
		} else if (TutorialController.instance.currentTutorial != tutorial.starting && !TutorialController.instance.isTutorialFinished()) {
			TutorialController.instance.targetMsg.root.SetActive (true);
		}
	}

	public void CoinAwayPopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		Animator anim = coinAwayPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("HarvestSuccessPopupOut");
	}

	/// <summary>
	/// The back buttons swap the detail popup for the main upgrade popup.
	/// </summary>
	public void PlotUpgradePopupBackButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		plotUpgradePopup.SetActive (false);
		upgradePopup.SetActive (true);
	}
	public void KarmaUpgradePopupBackButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		Debug.Log ("Karma upgrade popup back button...");
		karmaUpgradePopup.SetActive (false);
		upgradePopup.SetActive (true);
	}
	public void GemsUpgradePopupBackButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		Debug.Log ("Gems upgrade popup back button...");
		gemsUpgradePopup.SetActive (false);
		upgradePopup.SetActive (true);
	}
	public void ShopBackButton() {
		Debug.Log ("Shop back button...");
		shopPopup.SetActive (false);
		upgradePopup.SetActive (true);
		AudioManager.Instance.PlayButtonAudio ();
	}
	

	

	public void SettingButton() {
		if (isPlantModeActive) {
			return;
		}
		if (gameManager.isReadyToHarvest) {
			return;
		}
		Debug.Log ("Setting button...");
		settingPopup.SetActive (true);
		AudioManager.Instance.PlayButtonAudio ();
	}
	public void SettingPopupCloseButton() {
		Debug.Log ("setting popup close button...");
		AudioManager.Instance.PlayButtonAudio ();
		Animator anim = settingPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("settingOutTrigger");
	}
	/// <summary>
	/// Flips the stored preference between 1 and 2 and swaps the icon; the click sound plays after
	/// the flip.
	/// </summary>
	public void SoundButton() {
		Debug.Log ("sound button...");
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			PlayerPrefs.SetInt("Sound", 2);
			soungImg.sprite = soundOff;
		} else {
			PlayerPrefs.SetInt("Sound", 1);
			soungImg.sprite = soundOn;
		}
		AudioManager.Instance.PlayGreenButtonAudio ();
	}
	/// <summary>
	/// Music also stops or starts the scene object named BackgroundMusic directly, so that object
	/// must exist for GameObject.Find to return it.
	/// </summary>
	public void MusicButton() {
		Debug.Log ("music button...");
		if (PlayerPrefs.GetInt ("Music") == 1) {
			PlayerPrefs.SetInt("Music", 2);
			musicImg.sprite = musicOff;
			GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().Stop();
		} else {
			PlayerPrefs.SetInt("Music", 1);
			musicImg.sprite = musicOn;
			GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().Play();
		}
		AudioManager.Instance.PlayGreenButtonAudio ();
	}

	public void CreditsButton() {
		Debug.Log ("credit button...");
		creditScreen.SetActive (true);
		AudioManager.Instance.PlayGreenButtonAudio ();
	}



	public void KarmaInfoButton() {
		if (isPlantModeActive) {
			return;
		}
		if (gameManager.isReadyToHarvest) {
			return;
		}
		karmaInfoPopup.SetActive (true);
		AudioManager.Instance.PlayButtonAudio ();
		meAnalyticsController.instance.SetHudRupeeTap ();
	}
	
	public void KarmaInfoPopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		Animator anim = karmaInfoPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("rupeeInfoPopupOutTrigger");
	}
	/// <summary>
	/// Opening the shop from the HUD hides the back button, since there is no upgrade popup to
	/// return to.
	/// </summary>
	public void ShopHUDButton() {
		if (isPlantModeActive) {
			return;
		}
		if (gameManager.isReadyToHarvest) {
			return;
		}
		shopPopup.SetActive (true);
		Transform backBtnObj = shopPopup.transform.FindChild("ShopBackButton");
		if (backBtnObj != null) {
			backBtnObj.gameObject.SetActive(false);
		}
		meAnalyticsController.instance.setShopEnterEvent ("HUD");
		AudioManager.Instance.PlayButtonAudio ();
	}
	/// <summary>
	/// Dismissing the bonus offer still starts the 20-second cooldown, just as
	/// RainbowRewardPopupOkButton does after accepting it.
	/// </summary>
	public void RainbowPopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		Animator anim = rainbowPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("RainbowPopupOut");
		isBonuTimeDone = false;
		Invoke ("ActivateRainbowButton", 20);
		if (TutorialController.instance.currentTutorial == tutorial.bonus) {
			TutorialController.instance.onNextButton();
			meAnalyticsController.instance.setTutorialEvent("Bonus_Popup_Close");
		}
	}
	/// <summary>
	/// The rainbow video is requested, and tutorial guidance is hidden while it plays.
	/// </summary>
	public void RainbowPopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		rainbowPopup.SetActive (false);
		AdsManager.Instance.ShowAds(AdsManager.RewardType.raninbow);
		if (TutorialController.instance.currentTutorial == tutorial.bonus) {
			TutorialController.instance.targetMsg.hide();
		} else {
			TutorialController.instance.targetMsg.root.SetActive (false);
		}
	}
	

	public void LetterboxPopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		Animator anim = letterboxPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("LetterBoxPopupOut");
	}
	public void LetterboxPopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		Animator anim = letterboxPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("LetterBoxPopupOut");
	}

	public void InAppSuccessPopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		inAppSuccessPopup.SetActive (false);
	}

	public void RupeeWarningPopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		rupeeWarningPopup.SetActive (false);
	}
	/// <summary>
	/// Confirms a karma upgrade costing more than half the balance.
	/// </summary>
	public void RupeeWarningPopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		rupeeWarningPopup.SetActive (false);
		PurchaseRupeeUpgrade();
	}

	/// <summary>
	/// Declining the first sell puts the plots and the rainbow button back; this is blocked during
	/// the harvest tutorial.
	/// </summary>
	public void FirstTimeHarvestPopupCloseButton() {
		if (TutorialController.instance.currentTutorial == tutorial.harvest) {
			return;
		}
		AudioManager.Instance.PlayButtonAudio ();
		firstTimeHarvestPopup.SetActive (false);
		gameManager.tilesObj.SetActive (true);
		Animator bonusAnim = rainbowButtonObj.GetComponent<Animator> ();
		Debug.Log("Bonus in trigger..............................................");
		bonusAnim.SetTrigger ("bonusInTrigger");
	}
	
	/// <summary>
	/// Accepting the first sell harvests and tells the tutorial.
	/// </summary>
	public void FirstTimeHarvestPopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		firstTimeHarvestPopup.SetActive (false);
		HarvestNowFuntionality();
		TutorialController.instance.onHarvestButton();
	} 
	/// <summary>
	/// Clears isHarvestDone, which ResetAfterHarvest set, and starts the town tutorial when the
	/// town is active.
	/// </summary>
	public void PostHarvestPopupAwsomeButton()
	{
		AudioManager.Instance.PlayGreenButtonAudio();
		postHarvestPopup.SetActive(false);
		StaticValue.isHarvestDone = false;
		TutorialController.instance.onRupeeCollected();
		if(StaticValue.isTownActiveBool)
		{
		Instance.townTutorial.SetActive(true);
		}
	}
	
	// --------------- chest ------------------------
	public void ChestBoxButton() {
		Debug.Log ("chest box button...");
	}
	// --------- add not available -------------
	public void showAdNotAvailable() {
		// Shown when an ad cannot play; hideAdNotAvailable does the follow-up work.
		adsNotAvailablePopup.SetActive (true);
	}
	/// <summary>
	/// Cleans up after a failed ad. From tutorial index 22 the rainbow cooldown restarts. Tutorial
	/// steps waiting on the ad advance or show their hints again. The plots return unless a harvest
	/// is running.
	/// </summary>
	public void hideAdNotAvailable() {
		AudioManager.Instance.PlayButtonAudio ();
		if (StaticValue.tutorialIndex >= 22) {
			Invoke ("ActivateRainbowButton", 20);
			Debug.Log("no ad popup....");
		}
		adsNotAvailablePopup.SetActive (false);
		if (TutorialController.instance.currentTutorial == tutorial.pumpItUp) {
			TutorialController.instance.pumpITupAdFail ();
			meAnalyticsController.instance.setTutorialEvent("Pump_Video_Ad_Fail");
		}
		if (TutorialController.instance.currentTutorial == tutorial.bonus) {
			TutorialController.instance.onNextButton();
			meAnalyticsController.instance.setTutorialEvent("Bonus_Video_Ad_Fail");
		} else if (!TutorialController.instance.isTutorialFinished()) {
			TutorialController.instance.targetMsg.root.SetActive (true);
		}
		if (!gameManager.isReadyToHarvest) {
			gameManager.tilesObj.SetActive (true);
		}
	}
	public void showInternetNotAvailabel() {
		noInternetPopup.SetActive (true);
	}
	/// <summary>
	/// Performs the same cleanup as hideAdNotAvailable for a missing connection, except the plots
	/// are not shown again.
	/// </summary>
	public void hideInternetNotAvailabel() {
		AudioManager.Instance.PlayButtonAudio ();
		noInternetPopup.SetActive (false);
		if (TutorialController.instance.currentTutorial == tutorial.pumpItUp) {
			TutorialController.instance.pumpITupAdFail ();
		}
		if (TutorialController.instance.currentTutorial == tutorial.bonus) {
			TutorialController.instance.onNextButton();
		} else if (!TutorialController.instance.isTutorialFinished()) {
			TutorialController.instance.targetMsg.root.SetActive (true);
		}
		if (StaticValue.tutorialIndex >= 22) {
			Invoke ("ActivateRainbowButton", 20);
			Debug.Log("no ad popup....");
		}
	}

	public void showChooseSaveOption() {
		chooseSavePopup.SetActive (true);
	}
	/// <summary>
	/// Resolves a save conflict in favour of the cloud copy.
	/// </summary>
	public void chooseSaveOptionSaveCloudData() {
		AudioManager.Instance.PlayButtonAudio ();
		chooseSavePopup.SetActive (false);
		mePluginManager.instance.loadCloudDataToLocal ();
	}
	/// <summary>
	/// Marks sync as complete before saving, keeping the local copy.
	/// </summary>
	public void chooseSaveOptionSaveLocalData() {
		AudioManager.Instance.PlayButtonAudio ();
		mePluginManager.instance.gpsController.isSyncCompleted = true;
		chooseSavePopup.SetActive (false);
		mePluginManager.instance.saveLocalData ();
	}

	public void ExitGamePopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		exitGamePopup.SetActive (false);
	}
	/// <summary>
	/// Schedules local notifications, then kills the process directly, so nothing after this line
	/// runs and no save is made in this method.
	/// </summary>
	public void ExitGamePopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		mePluginManager.instance.notification.setLocalNotifications ();
		System.Diagnostics.Process.GetCurrentProcess().Kill();
	}
	
	public void DailyDoublePopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		dailyDoublePopup.SetActive (false);
	}
	/// <summary>
	/// Accepting the daily double hides its popup and plays the daily double ad.
	/// </summary>
	public void DailyDoublePopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		dailyDoublePopup.SetActive (false);
		AdsManager.Instance.ShowAds (AdsManager.RewardType.dailydouble);
	}

	/// <summary>
	/// Checks whether the first plot's collider is enabled, which ShowPlotAssets does only for
	/// producing or ready-to-unlock plots. If it is, the button is shown and the cooldown ends; if
	/// not, the check repeats every 20 seconds.
	/// </summary>
	public void ActivateRainbowButton() {
		Debug.Log ("activate rainbow button.........................................");
		PolygonCollider2D polygonCollider = gameManager.PlotList [0].GetComponent<PolygonCollider2D> ();
		if (polygonCollider.enabled) {
			rainbowButtonObj.SetActive (true);
			isBonuTimeDone = true;
		} else {
			Invoke ("ActivateRainbowButton", 20);
		}
	}

	/// <summary>
	/// Cancelling the gems confirmation returns to the main upgrade popup.
	/// </summary>
	public void GemsUpgradeWarningPopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		gemsWaringPopup.SetActive (false);
		upgradePopup.SetActive (true);
	}
	/// <summary>
	/// Applies the first gems upgrade after confirmation; no gems are deducted in this method.
	/// </summary>
	public void GemsUpgradeWarningPopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		gemsWaringPopup.SetActive (false);
		UpgradManager.Instance.GemsUpgrade (0);
	}

	public void moreGemsUpgradeWarningPopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		moreGemsWarningPopup.SetActive (false);
		gemsUpgradePopup.SetActive (true);
	}
	public void moreGemsUpgradeWarningPopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		UpgradManager.Instance.GemsUpgrade (moreGemsUpgradeIndex);
		moreGemsWarningPopup.SetActive (false);
	}
	public void moreRupeeWarningPopupCloseButton() {
		AudioManager.Instance.PlayButtonAudio ();
		moreRupeeWaningPopup.SetActive (false);
	}
	/// <summary>
	/// Applies the karma upgrade at rupeeUpgradeIndex and deducts its price, which is computed
	/// before the upgrade runs. This method makes no balance check.
	/// </summary>
	public void moreRupeeWarningPopupOkButton() {
		AudioManager.Instance.PlayGreenButtonAudio ();
		moreRupeeWaningPopup.SetActive (false);
		double rupeeCost = levelManager.karmaUpgradeData [rupeeUpgradeIndex].prefixCost * System.Math.Pow (levelManager.karmaUpgradeData [rupeeUpgradeIndex].costMultiplier, levelManager.karmaUpgradeData [rupeeUpgradeIndex].multiplierPow);
		UpgradManager.Instance.KarmaUpgrade (rupeeUpgradeIndex);
		StaticValue.totalKarma -= rupeeCost;
		gameManager.KarmaCalculationUpdate ();
		Instance.UpdateKarma ();
	}
	/// <summary>
	/// Opens a fixed external feedback form in the browser.
	/// </summary>
	public void FeedbackLink()
	{
		Application.OpenURL ("https://docs.google.com/a/studio.example/forms/d/e/FEEDBACK_FORM_ID/viewform?c=0&w=1");
	}
	/// <summary>
	/// Backing out of the town warning returns to the farm and replays the highlight on plots ready
	/// to unlock.
	/// </summary>
	public void UnlockTownWarningPopupCloseButton() {
		unlockTownWarningPopup.SetActive (false);
		gameManager.tilesObj.SetActive (true);
		for (int i = 0; i < gameManager.PlotList.Count; i++) {
			UnlockPlot unlockRef = gameManager.PlotList [i].GetComponent<UnlockPlot> ();
			if (unlockRef != null) {
				if (unlockRef.readyToUnlock) {
					TileManager tileRef = gameManager.PlotList [i].GetComponent<TileManager> ();
					tileRef.plotSprite.gameObject.GetComponent<Animator>().SetTrigger("tileActiveTrigger");
				}
			}
		}
	}

	/// <summary>
	/// Declines the town. It clears the town flag and resumes the sell on the path recorded by
	/// HarvestNowButton or HarvestNowVideoButton.
	/// </summary>
	public void NoBackToFarmButton() {
		unlockTownWarningPopup.SetActive (false);
		StaticValue.isTownActiveBool = false;
		
		if (!StaticValue.isHarvestVideoEvent) {
			if (StaticValue.totalKarma==0) {
				firstTimeHarvestPopup.SetActive(true);
				
			} else {
				HarvestNowFuntionality();
			}
		}
		else
		{
			AdsManager.Instance.ShowAds (AdsManager.RewardType.sell);
		}
		
	}
	
	/// <summary>
	/// Accepts the town. It sets isReadyToGoTown so ResetAfterHarvest applies the switch, then
	/// resumes the sell the same way NoBackToFarmButton does.
	/// </summary>
	public void ActiveTownButton() {
		unlockTownWarningPopup.SetActive (false);
		isReadyToGoTown = true;
		
		if (!StaticValue.isHarvestVideoEvent) {
			if (StaticValue.totalKarma==0) {
				firstTimeHarvestPopup.SetActive(true);
				
			} else {
				HarvestNowFuntionality();
			}
		}
		else
		{
			AdsManager.Instance.ShowAds (AdsManager.RewardType.sell);
		}
		
	}
	/// <summary>
	/// Players who are already logged in go straight to gifts; others see the connect popup first.
	/// </summary>
	public void openFacebookConnectPopup()
	{
		if(FacebookController.controller.isFbLogin())
		{
			FacebookController.controller.openGift();
		}
		else
		{
			facebookConnectPopup.SetActive(true);
		}
	}
	public void closeFacebookConnectPopup()
	{
		AudioManager.Instance.PlayButtonAudio ();
		facebookConnectPopup.SetActive(false);
	}
	public void connectToFacebook()
	{
		closeFacebookConnectPopup();
		FacebookController.controller.loginWithReadPermission();
	}
	/// <summary>
	/// Closing this popup also advances the town tutorial.
	/// </summary>
	public void currencyCahngePopupClose()
	{
		AudioManager.Instance.PlayButtonAudio();
		Animator anim = currencyChangePopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("HarvestSuccessPopupOut");
		TownTutorial.instance.onNextButton();
	}
	public void openStatisticpopup()
	{		
		if (isPlantModeActive) {
			return;
		}
		if (gameManager.isReadyToHarvest) {
			return;
		}
		AudioManager.Instance.PlayButtonAudio ();
		statesticPopup.SetActive(true);
	}
	
	public void closeStatisticpopup()
	{
		AudioManager.Instance.PlayButtonAudio ();
		statesticPopup.SetActive(false);
	}
	public void ChestMainPopupCloseButton()
	{
		AudioManager.Instance.PlayButtonAudio ();
		chestMainPopup.SetActive(false);	
	}
	/// <summary>
	/// Opens a free chest. It clears the chest system's per-opening state, decrements chestCount by
	/// one, flags the chest as free, and initializes the chest UI.
	/// </summary>
	public void FreeChestButton() {
		AudioManager.Instance.PlayButtonAudio ();
		RRChestSystem rrChestSys =  FindObjectOfType<RRChestSystem>();
		rrChestSys.collectedCards.Clear();
		rrChestSys.isGotGems = false;
		rrChestSys.isActivateGemsCard = false;
		Debug.Log ("free chest button...");
		chestMainPopup.SetActive (false);
		chestPopup.SetActive (true);
		StaticValue.chestCount--;
		StaticValue.isFreeChest = true;
		RRChestUIControl chestCtrl = chestPopup.GetComponent<RRChestUIControl>();
		chestCtrl.Init();
	}
	/// <summary>
	/// Clears the same chest state as FreeChestButton but only starts the chest ad; the chest popup
	/// is not opened here.
	/// </summary>
	public void WatchNowChestButton() {
		AudioManager.Instance.PlayButtonAudio ();
		RRChestSystem rrChestSys =  FindObjectOfType<RRChestSystem>();
		rrChestSys.collectedCards.Clear();
		rrChestSys.isGotGems = false;
		rrChestSys.isActivateGemsCard = false;
		Debug.Log ("watch now chest button...");
		AdsManager.Instance.ShowAds (AdsManager.RewardType.chest);
	}
	public void closeRateUsPopup()
	{
		AudioManager.Instance.PlayButtonAudio();
		Animator anim = rateUsPopup.transform.FindChild ("Root").GetComponent<Animator> ();
		anim.SetTrigger ("HarvestSuccessPopupOut");
		
	}
	 /// <summary>
	 /// Both answers store RateUs = 1 in PlayerPrefs before the popup animates out.
	 /// </summary>
	 public void NoThanksButton()
	{
		AudioManager.Instance.PlayButtonAudio();
		PlayerPrefs.SetInt("RateUs",1);
		closeRateUsPopup();
	}
	/// <summary>
	/// Opens the store page built from this app's bundle identifier.
	/// </summary>
	public void RateNow()
	{
		AudioManager.Instance.PlayButtonAudio();
		PlayerPrefs.SetInt("RateUs",1);
		closeRateUsPopup();
		Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
	}
}
