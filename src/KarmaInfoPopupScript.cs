/*
 * On enable, fills the popup with the karma total, the powerfulSeed percentage and their product
 * as the profit boost, formatting the large values through CurrencyControl.myCalc. When the town
 * is active, it swaps in the town rupee icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class KarmaInfoPopupScript : MonoBehaviour {

    public Text karmaPointTxt;
    public Text karmaBoostTxt;
    public Text profitBoostTxt;

    public Image rupeeIcon;


    void OnEnable()
    {
        CurrencyControl currencyControl = FindObjectOfType<CurrencyControl>();
        Debug.Log("total rupee --------------------------> " + StaticValue.totalKarma);
        karmaPointTxt.text = "" + currencyControl.myCalc(StaticValue.totalKarma);
        karmaBoostTxt.text = "" + StaticValue.powerfulSeed + "%";
        // Example: totalKarma 200 and powerfulSeed 2 give 400, which is passed to myCalc and shown
        // with a "%" suffix.
        double profitBoostValue = StaticValue.totalKarma * StaticValue.powerfulSeed;
        profitBoostTxt.text = "" + currencyControl.myCalc(profitBoostValue) + "%";
        if (StaticValue.isTownActiveBool)
        {
            rupeeIcon.sprite = UIControl.Instance.hudTownRupeeSprite;
        }

    }
}
