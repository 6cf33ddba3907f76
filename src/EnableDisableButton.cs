/*
 * Keeps an upgrade button's state in step with the player's balance. Every frame it recomputes the
 * price of upgrade index from the LevelManager table that buttonType selects and compares it with
 * the matching StaticValue total. An affordable upgrade gets an interactable Button with the child
 * overlay "upgradeButtonDisable" hidden; otherwise the Button is disabled and the overlay shown.
 * OnEnable looks up the LevelManager and the overlay before the first check, and Update depends on
 * both.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableDisableButton : MonoBehaviour
{
    public Material grayMat;
    public int index;
    GameObject thisObject;
    LevelManager levelManager;
    public Transform upgradeButtonDisable;
    public enum ButtonType
    {
        coinUpgradeButton,
        karmaUpgradeButton,
        gemsUpgradeButton
    };
    public ButtonType buttonType;

    void OnEnable()
    {
        levelManager = FindObjectOfType<LevelManager>();
        thisObject = this.gameObject;
        // The child must be named exactly "upgradeButtonDisable", or the SetActive call on the
        // next line throws.
        upgradeButtonDisable = thisObject.transform.FindChild("upgradeButtonDisable");
        upgradeButtonDisable.gameObject.SetActive(false);
        CheckButtonStatus();
    }
    // Update is called once per frame
    void Update()
    {
        CheckButtonStatus();
    }

    void CheckButtonStatus()
    {
        if (buttonType == ButtonType.coinUpgradeButton)
        {
            // Coin and karma buttons use the exponential formula prefixCost * costMultiplier ^
            // multiplierPow, while gem buttons use the flat integer gemCost.
            double upgradePrice = levelManager.coinUpgradeData[index].prefixCost * System.Math.Pow(levelManager.coinUpgradeData[index].costMultiplier, levelManager.coinUpgradeData[index].multiplierPow);
            // Equality counts as affordable, matching the purchase check in the coin popup.
            if (StaticValue.totalCoins >= upgradePrice)
            {
                NormalButton();
            }
            else
            {
                GrayButton();
            }
        }
        else if (buttonType == ButtonType.karmaUpgradeButton)
        {
            double upgradePrice = levelManager.karmaUpgradeData[index].prefixCost * System.Math.Pow(levelManager.karmaUpgradeData[index].costMultiplier, levelManager.karmaUpgradeData[index].multiplierPow);
            if (StaticValue.totalKarma >= upgradePrice)
            {
                NormalButton();
            }
            else
            {
                GrayButton();
            }
        }
        else if (buttonType == EnableDisableButton.ButtonType.gemsUpgradeButton)
        {
            int upgradePrice = levelManager.gemsUpgradeData[index].gemCost;
            if (StaticValue.totalGems >= upgradePrice)
            {
                NormalButton();
            }
            else
            {
                GrayButton();
            }
        }
    }

    void GrayButton()
    {
        thisObject.GetComponent<Button>().interactable = false;
        upgradeButtonDisable.gameObject.SetActive(true);
    }

    public void NormalButton()
    {
        thisObject.GetComponent<Button>().interactable = true;
        upgradeButtonDisable.gameObject.SetActive(false);
    }

}
