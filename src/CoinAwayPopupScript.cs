/*
 * Shows the coins generated by all plots while away. On each enable the tiles' generatedCoin
 * values are summed, scaled by multiplier and formatted by the currency control.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinAwayPopupScript : MonoBehaviour {

   
    public Text coinAwayTxt;
    public bool isDailyDoublePopup;
    public double multiplier = 1;

    void OnEnable()
    {
        double totalGeneratedCoin = 0;
        GameManager gm = GameObject.FindObjectOfType<GameManager>();
        for (int i = 0; i < gm.PlotList.Count; i++)
        {
            TileManager tm = gm.PlotList[i].GetComponent<TileManager>();
            totalGeneratedCoin = totalGeneratedCoin + tm.generatedCoin;
        }
        totalGeneratedCoin = totalGeneratedCoin * multiplier;
        coinAwayTxt.text = gm.currencyControl.myCalc(totalGeneratedCoin);
    }
}
