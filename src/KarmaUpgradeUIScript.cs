/*
 * Runs the karma upgrade popup in the same way as the coin popup. When it is enabled, it labels
 * ten buttons from levelManager.karmaUpgradeData with a description, a price of prefixCost *
 * costMultiplier ^ multiplierPow and an icon. A purchase spends StaticValue.totalKarma, but only
 * when the price is at most half the balance; otherwise a warning popup replaces this one. After
 * spending, it has gameManager recalculate karma effects, refreshes the HUD, shows a side bar
 * titled "RUPEE" and sends an analytics event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KarmaUpgradeUIScript : MonoBehaviour {

    public LevelManager levelManager;

    public GameManager gameManager;

    public Sprite automationIcon;
    public Sprite cutTimeIcon;
    public Sprite powerfulSeedIcon;
    public Sprite allProfitIcon;
    public Sprite powerfullSeedTownIcon;

    public List <GameObject> karmaUpgradeButtonList = new List<GameObject>();
    public List<GameObject> sideBarList = new List<GameObject>();

    // Use this for initialization
    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
        levelManager = FindObjectOfType<LevelManager>();
    }

    void OnEnable()
    {
        Debug.Log("karma upgrade popup...");
        UpdateKarmaButton();
    }

    void OnDisable()
    {

        UIControl.Instance.barIndex = 0;
    }

    public void UpdateKarmaButton()
    {
        // The bound is fixed at 10, so karmaUpgradeButtonList and karmaUpgradeData need at least
        // ten entries.
        for (int i = 0; i < 10; i++)
        {
            Text infoTxt = karmaUpgradeButtonList[i].transform.FindChild("upgradeInfoTxt").GetComponent<Text>();
            Text costTxt = karmaUpgradeButtonList[i].transform.FindChild("upgradeCostTxt").GetComponent<Text>();
            Image icon = karmaUpgradeButtonList[i].transform.FindChild("upgradeIcon").GetComponent<Image>();
            infoTxt.text = KarmaUpgradeInfoText(i);
            costTxt.text = KarmaUpgradeCostText(i);
            icon.sprite = KarmaUpgradeIcon(i);
        }
    }

    public void KarmaUpgradeButton(int index)  //karma
    {
        AudioManager.Instance.PlayUpgradeButtonAudio();

        double upgradePrice = levelManager.karmaUpgradeData[index].prefixCost * System.Math.Pow(levelManager.karmaUpgradeData[index].costMultiplier, levelManager.karmaUpgradeData[index].multiplierPow);

        // Example with totalKarma 1000: a price of 600 exceeds 500 and opens the warning, while a
        // price of 500 passes both checks and leaves 500. The final else is reached only when the
        // balance is zero or negative.
        if (StaticValue.totalKarma / 2 < upgradePrice)
        {
            UIControl.Instance.karmaUpgradePopup.SetActive(false);
            UIControl.Instance.moreRupeeWaningPopup.SetActive(true);

            // The chosen upgrade index is kept in UIControl.rupeeUpgradeIndex once the warning
            // popup is shown.
            UIControl.Instance.rupeeUpgradeIndex = index;
            
        }
        else if (StaticValue.totalKarma > upgradePrice)
        {
            // The upgrade is applied and the labels refreshed before karma is deducted. The
            // deduction uses the price computed above, from before the upgrade.
            UpgradManager.Instance.KarmaUpgrade(index);
            UpdateKarmaButton();
            StaticValue.totalKarma -= upgradePrice;

            gameManager.KarmaCalculationUpdate();
            UIControl.Instance.UpdateKarma();
            sideBarList[UIControl.Instance.barIndex].GetComponent<sideInfoBarScript>().sideBarTitle.text = "RUPEE";
            sideBarList[UIControl.Instance.barIndex].SetActive(true);

            // Both the price and the new balance are cast to int for the event, which drops any
            // fractional part.
            meAnalyticsController.instance.setRupeeUpgradeEvent((int)upgradePrice,(int)StaticValue.totalKarma);

        }
        else
        {
            Debug.Log("not enough karma...");
        }
    }

    public void PurchaseKarmaUpgrade(int index,double karmaUpgradeCost)
    {
    }

    string KarmaUpgradeInfoText(int index)
    {
        // Four KarmaReward values produce text. Any other value leaves it null.
        string upgradeText = null;
        if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.PowerfulSeed)
        {
            upgradeText = "" + levelManager.karmaUpgradeData[index].powerfulSeed + "% Powerful Rupees";
        }
        else if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.PlantToProduction)
        {
            upgradeText = "" + levelManager.karmaUpgradeData[index].plantProduction+ " " + levelManager.karmaUpgradeData[index].plotName + " Plant to Production";
        }
        else if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.CutPlotPrice)
        {
            upgradeText = "Cut " + levelManager.karmaUpgradeData[index].plotName + " prices to " + levelManager.karmaUpgradeData[index].cutPlotPrice + "%";
        }
        else if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.AllProfit)
        {
            upgradeText = "All profit x " + levelManager.karmaUpgradeData[index].allProfit;
        }
        return upgradeText;
    }

    string KarmaUpgradeCostText(int index)
    {
        double upgradePrice = levelManager.karmaUpgradeData[index].prefixCost * System.Math.Pow(levelManager.karmaUpgradeData[index].costMultiplier, levelManager.karmaUpgradeData[index].multiplierPow);
        return gameManager.currencyControl.myCalc(upgradePrice);
    }

    Sprite KarmaUpgradeIcon(int index)
    {
        Sprite upgradeIcon = null;
        if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.PowerfulSeed)
        {
            // PowerfulSeed rewards get a different icon while the town is active.
            if (!StaticValue.isTownActiveBool)
            {
                upgradeIcon = powerfulSeedIcon;
            }
            else
            { upgradeIcon = powerfullSeedTownIcon; }
            
        }
        else if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.PlantToProduction)
        {
            upgradeIcon = allProfitIcon;
        }
        else if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.CutPlotPrice)
        {
            upgradeIcon = cutTimeIcon;
        }
        else if (levelManager.karmaUpgradeData[index].karmaReward == LevelManager.KarmaReward.AllProfit)
        {
            upgradeIcon = allProfitIcon;
        }
        return upgradeIcon;
    }
}
