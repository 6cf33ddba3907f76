/*
 * A debug panel that rewrites every label each frame from StaticValue globals and from managers
 * found in Start. TotalKarma adds up the karma of every plot in the GameManager's PlotList and
 * formats the total with CurrencyControl.myCalc. Update reads the found references directly, so
 * the scene must contain one instance of each manager type.
 */
using UnityEngine;
using UnityEngine.UI;


public class tempUIScript : MonoBehaviour {

    public Text totalKarmaTxt;
    public Text karmaMultiplierTxt;
    public Text powerfulSeedTxt;
    public Text allProfitTxt;
    public Text harvestTimeTxt;
    public Text harvestStatusTxt;
    public Text unlockPlotIndexTxt;
    public Text UiStatusTxt;
    public Text dailyDoubleStatusTxt;
    public Text dailyDoubleTimeTxt;
    public Text chestCountTxt;
    public Text unlockCardTxt;
    public Text tutorialIndexTxt;
    public Text messageIndexTxt;
    public Text isCityCardActiveTxt;
    public Text earnOffsetTxt;
    public Text cityCardIndexTxt;
    public Text townActiveTxt;

    public GameManager gameManager;
    public CurrencyControl currencyControl;
    public DailyDoubleControl dailyDoubleControl;
    public ChestSys chestSys;
    // Use this for initialization
    void Start ()
    {
        // FindObjectOfType returns null when no instance exists, and Update dereferences all four
        // of these results every frame.
        gameManager = FindObjectOfType<GameManager>();
        currencyControl = FindObjectOfType<CurrencyControl>();
        dailyDoubleControl = FindObjectOfType<DailyDoubleControl>();
        chestSys = FindObjectOfType<ChestSys>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        totalKarmaTxt.text = "Karma : " + TotalKarma();
        // Two fixed decimals, so a multiplier of 1.5 shows as "1.50".
        karmaMultiplierTxt.text = "Karma Multiplier : " + StaticValue.earningMultiplier.ToString("0.00");
        powerfulSeedTxt.text = "Powerful Seed : " + StaticValue.powerfulSeed;
        allProfitTxt.text = "All Profit : " + StaticValue.allProfit;
        harvestTimeTxt.text = "Harvest Time: " + StaticValue.harvestRemainTime;
        harvestStatusTxt.text = "Harvest Status: " + StaticValue.isHarvestActive;
        unlockPlotIndexTxt.text = "Unlock Plot: " + StaticValue.unlockPlotIndex;
        UiStatusTxt.text = "UI Status : " + StaticValue.isUiActive;
        dailyDoubleStatusTxt.text = "Daily Double Status: " + StaticValue.isDailyDoubleCollected;
        dailyDoubleTimeTxt.text = "Daily Double Time: " + dailyDoubleControl.curTime;
        // The chest count is read live from ChestSys, so the label tracks additions and removals.
        chestCountTxt.text = "Chest Count : " + chestSys.chestList.Count;
        unlockCardTxt.text = "Unlock Card: " + StaticValue.unlockCards;
        tutorialIndexTxt.text = "Tutorial Index: " + StaticValue.tutorialIndex;
        messageIndexTxt.text = "Message Index: " + StaticValue.messageIndex;
        isCityCardActiveTxt.text = "IsCityCardActive: " + StaticValue.isCityCardActive;
        earnOffsetTxt.text = "Earn Offset : " + StaticValue.earnOffset;
        cityCardIndexTxt.text = "City Card Index : " + StaticValue.cityCardIndex;
        townActiveTxt.text = "TownActive : " + StaticValue.isTownActiveBool; 
    }

    /// <summary>
    /// Every object in PlotList must carry a TileManager. An empty list gives a sum of 0, which is
    /// still passed through myCalc.
    /// </summary>
    string TotalKarma()
    {
        double karmaSum = 0;
        for (int i = 0; i < gameManager.PlotList.Count; i++)
        {
            TileManager tile = gameManager.PlotList[i].GetComponent<TileManager>();
            karmaSum += tile.karma;
        }

        return currencyControl.myCalc(karmaSum);
    }
}
