/*
 * Runs the coin upgrade popup. When it is enabled, it fills ten buttons from
 * levelManager.coinUpgradeData with a description, a formatted price and an icon. A purchase
 * spends StaticValue.totalCoins and refreshes the HUD. The price is always prefixCost *
 * costMultiplier ^ multiplierPow, worked out the same way for display and for purchase. Awake
 * finds the GameManager and LevelManager before OnEnable needs them. OnDisable resets
 * UIControl.barIndex to 0, and barIndex picks which side bar a purchase shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinUpgradeUIScript : MonoBehaviour
{

    public LevelManager levelManager;
    public GameManager gameManager;
    public Sprite automationIcon;
    public Sprite cutTimeIcon;
    public Sprite powerfulSeedIcon;
    public Sprite allProfitIcon;
    public List<GameObject> coinUpgradeButtonList = new List<GameObject>();
    public List<GameObject> sideBarList = new List<GameObject>();

    // Use this for initialization
    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();
        levelManager = FindObjectOfType<LevelManager>();

    }

    void OnEnable()
    {
        Debug.Log("coin upgrade popup...");
        UpdateCoinButton();
    }

    void OnDisable()
    {
        UIControl.Instance.barIndex = 0;
    }

    public void UpdateCoinButton()
    {
        // The bound is fixed at 10, so both coinUpgradeButtonList and coinUpgradeData need at
        // least ten entries. Each button also needs children named upgradeInfoTxt, upgradeCostTxt
        // and upgradeIcon, or the GetComponent calls fail on a null Transform.
        for (int i = 0; i < 10; i++)
        {
            Text infoTxt = coinUpgradeButtonList[i].transform.FindChild("upgradeInfoTxt").GetComponent<Text>();
            Text costTxt = coinUpgradeButtonList[i].transform.FindChild("upgradeCostTxt").GetComponent<Text>();
            Image icon = coinUpgradeButtonList[i].transform.FindChild("upgradeIcon").GetComponent<Image>();
            infoTxt.text = UpgradeInfoText(i);
            costTxt.text = UpgradeCostText(i);
            icon.sprite = UpgradeIcon(i);
        }
    }

    public void PlotUpgradeButton(int index)  //coin
    {
        AudioManager.Instance.PlayUpgradeButtonAudio();

        // Example: prefixCost 100, costMultiplier 1.5 and multiplierPow 2 give 100 * 2.25 = 225
        // coins. A balance of exactly 225 is enough to buy.
        double upgradePrice = levelManager.coinUpgradeData[index].prefixCost * System.Math.Pow(levelManager.coinUpgradeData[index].costMultiplier, levelManager.coinUpgradeData[index].multiplierPow);

        if (StaticValue.totalCoins >= upgradePrice)
        {
            // The upgrade runs and the labels refresh before coins are taken. The charge still
            // uses the price computed above, from before PlotUpgrade ran.
            UpgradManager.Instance.PlotUpgrade(index);
            UpdateCoinButton();
            StaticValue.totalCoins -= upgradePrice;
            UIControl.Instance.UpdateCoin();
            // The side bar is chosen by UIControl.barIndex, retitled "COIN" and then shown.
            sideBarList[UIControl.Instance.barIndex].GetComponent<sideInfoBarScript>().sideBarTitle.text = "COIN";
            sideBarList[UIControl.Instance.barIndex].SetActive(true);
        }
        else
        {
            Debug.Log("not enough coins...");
        }
    }

    string UpgradeInfoText(int index)
    {
        string upgradeText = null;
        if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.automation)
        {
            // plotNumber counts from 1 while PlotList counts from 0, so plotNumber 3 reads
            // PlotList[2]. A plotNumber of 0 would index -1 and throw.
            TileManager plot = gameManager.PlotList[levelManager.coinUpgradeData[index].plotNumber - 1].GetComponent<TileManager>();
            upgradeText = "Automate " + plot.plotName + " Profits";
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.plotProfit)
        {
            TileManager plot = gameManager.PlotList[levelManager.coinUpgradeData[index].plotNumber - 1].GetComponent<TileManager>();
            upgradeText = "" + plot.plotName + " Profit x " + levelManager.coinUpgradeData[index].plotProfitVal;
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.plotCutPrice)
        {
            TileManager plot = gameManager.PlotList[levelManager.coinUpgradeData[index].plotNumber - 1].GetComponent<TileManager>();
            upgradeText = "" + plot.plotName + " Cut price " + levelManager.coinUpgradeData[index].plotCutPriceVal;
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.seedProfit)
        {
            upgradeText = "Seed profit " + levelManager.coinUpgradeData[index].seedProfitVal;
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.allProfit)
        {
            upgradeText = "All profit x " + levelManager.coinUpgradeData[index].allProfitVal;
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.cutTimeAll)
        {
            upgradeText = "Generate Profits 50% faster";
        }
        // Stays null when cReward matches none of the six branches, so that button's text becomes
        // empty.
        return upgradeText;
    }

    string UpgradeCostText(int index)
    {
        double upgradePrice = levelManager.coinUpgradeData[index].prefixCost * System.Math.Pow(levelManager.coinUpgradeData[index].costMultiplier, levelManager.coinUpgradeData[index].multiplierPow);
        // currencyControl.myCalc turns the double price into the displayed string.
        return gameManager.currencyControl.myCalc(upgradePrice);
    }

    Sprite UpgradeIcon(int index)
    {
        // plotProfit and allProfit share allProfitIcon, and plotCutPrice and cutTimeAll share
        // cutTimeIcon. Any other reward leaves the sprite null.
        Sprite upgradeIcon = null;
        if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.automation)
        {
            upgradeIcon = automationIcon;
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.plotProfit)
        {
            upgradeIcon = allProfitIcon;
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.plotCutPrice)
        {
            upgradeIcon = cutTimeIcon;
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.seedProfit)
        {
            upgradeIcon = powerfulSeedIcon;
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.allProfit)
        {
            upgradeIcon = allProfitIcon;
        }
        else if (levelManager.coinUpgradeData[index].cReward == LevelManager.rewards.cutTimeAll)
        {
            upgradeIcon = cutTimeIcon;
        }
        return upgradeIcon;
    }
}
