/*
 * Fills six gem upgrade buttons from levelManager.gemsUpgradeData with a description, the integer
 * gem cost and an icon each time the popup is enabled. The purchase handler spends no gems itself.
 * It records the chosen index in UIControl.moreGemsUpgradeIndex, then opens moreGemsWarningPopup
 * when the player can afford the upgrade, or the shop when they cannot. This popup closes in both
 * cases. Disabling resets UIControl.barIndex to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GemsUpgradeUIScript : MonoBehaviour
{
    LevelManager levelManager;
    public Sprite automationIcon;
    public Sprite cutTimeIcon;
    public Sprite powerfulSeedIcon;
    public Sprite allProfitIcon;
    public Sprite skipTimeIcon;
    public Sprite sevenDaySkipTimeIcon;
    public Sprite claimWOSeedIcon;
    public List<GameObject> gemsUpgradeButtonList = new List<GameObject>();
    public List<GameObject> sideBarList = new List<GameObject>();

    // Use this for initialization
    void OnEnable()
    {
        // The LevelManager is looked up here rather than in Awake, so it is found again on every
        // enable just before UpdateGemsButton reads it.
        levelManager = FindObjectOfType<LevelManager>();
        UpdateGemsButton();
    }

    void OnDisable()
    {
        UIControl.Instance.barIndex = 0;
    }

    void UpdateGemsButton()
    {
        // The count is fixed at 6, so gemsUpgradeButtonList and gemsUpgradeData need at least six
        // entries each.
        for (int i = 0; i < 6; i++)
        {
            Text infoTxt = gemsUpgradeButtonList[i].transform.FindChild("upgradeInfoTxt").GetComponent<Text>();
            Text costTxt = gemsUpgradeButtonList[i].transform.FindChild("upgradeCostTxt").GetComponent<Text>();
            Image icon = gemsUpgradeButtonList[i].transform.FindChild("upgradeIcon").GetComponent<Image>();
            infoTxt.text = GemsUpgradeInfoText(i);
            costTxt.text = GemsUpgradeCostText(i);
            icon.sprite = GemsUpgradeIcon(i);
        }
    }

    public void GemsUpgradeButton(int index)
    {
        AudioManager.Instance.PlayUpgradeButtonAudio();
        Debug.Log("Gems upgrade button...");

        // The index is stored before the balance check, so it is set whichever popup opens next.
        UIControl.Instance.moreGemsUpgradeIndex = index;

        Debug.Log("index =================== " + UIControl.Instance.moreGemsUpgradeIndex);

        int upgradePrice = levelManager.gemsUpgradeData[index].gemCost;
        // A balance exactly equal to gemCost is enough to open the confirmation popup.
        if (StaticValue.totalGems >= upgradePrice)
        {
            UIControl.Instance.moreGemsWarningPopup.SetActive(true);
        }
        else
        {
            // When gems are short, the general upgrade popup is closed as well and the shop opens.
            UIControl.Instance.upgradePopup.SetActive(false);
            UIControl.Instance.shopPopup.SetActive(true);
        }
        // Runs in both branches, so this popup always closes after a press.
        UIControl.Instance.gemsUpgradePopup.SetActive(false);
    }

    string GemsUpgradeInfoText(int index)
    {
        // Eight GemsReward values are mapped to fixed strings. Any other value leaves the text
        // null.
        string upgradeText = null;
        if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Profit_x3)
        {
            upgradeText = "Permanent Profit x 3";
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Claim_Seeds_WO_Harvest)
        {
            upgradeText = "Get Rupees without Selling";
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_4_Hours_to_Time)
        {
            upgradeText = "Add 4 Hours to Time";
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_7_Days_to_Time)
        {
            upgradeText = "Add 7 Days to Time";
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_24_Hours_to_Time)
        {
            upgradeText = "Add 24 Hours to Time";
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Chest_Boxes_3)
        {
            upgradeText = "3 Chest Boxes";
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Guaranteed_Unique_Card)
        {
            upgradeText = "Guaranteed Unique Card";
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_1_Hours_to_Time)
        {
            upgradeText = "Add 1 Hour to Time";
        }
        return upgradeText;
    }

    string GemsUpgradeCostText(int index)
    {
        return "" + levelManager.gemsUpgradeData[index].gemCost;
    }

    Sprite GemsUpgradeIcon(int index)
    {
        // All three hour-based time rewards (1, 4 and 24 hours) share skipTimeIcon, and the 7-day
        // one has its own. Profit_x3, Chest_Boxes_3 and Guaranteed_Unique_Card all use
        // allProfitIcon.
        Sprite upgradeIcon = null;
        if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Profit_x3)
        {
            upgradeIcon = allProfitIcon;
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Claim_Seeds_WO_Harvest)
        {
            upgradeIcon = claimWOSeedIcon;
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_4_Hours_to_Time)
        {
            upgradeIcon = skipTimeIcon;
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_7_Days_to_Time)
        {
            upgradeIcon = sevenDaySkipTimeIcon;
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_24_Hours_to_Time)
        {
            upgradeIcon = skipTimeIcon;
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Chest_Boxes_3)
        {
            upgradeIcon = allProfitIcon;
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Guaranteed_Unique_Card)
        {
            upgradeIcon = allProfitIcon;
        }
        else if (levelManager.gemsUpgradeData[index].gemsReward == LevelManager.GemsReward.Add_1_Hours_to_Time)
        {
            upgradeIcon = skipTimeIcon;
        }
        return upgradeIcon;
    }
}
