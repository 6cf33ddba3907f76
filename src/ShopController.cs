/*
 * Fills each shop entry's coinText with the price string from meInAppController at the same
 * position, whenever the shop is enabled and prices are loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class ShopController : MonoBehaviour {
    public List<ShopData> shopData = new List<ShopData>();

    void OnEnable()
    {
        if(meInAppController.instance != null && meInAppController.instance.itemCosts.Count>0)
        {
            int i = 0;
            // i walks itemCosts alongside shopData, so itemCosts needs at least as many entries as
            // shopData.
            foreach(var item in shopData)
            {
                item.coinText.text = meInAppController.instance.itemCosts[i];
                i++;
            }           
        }
    }
}


[Serializable]
public class ShopData
{
    public Text upgradeInfo;
    public Text coinText;
}
