/*
 * Tracks when the daily double reward can be offered and applies it to plots. Awake seeds a saved
 * timestamp under "StoreDate", and CheckDailyDouble compares today with it to raise the
 * StaticValue availability flags. AssignDailyDoubleToPlot doubles the pending coins of every
 * producing plot and saves the timestamp again, which closes the window until the date moves
 * forward. CalculateTotalCoinForDailyDouble supplies the amount shown in both popup texts, and
 * LoadDailyDoubleOkPopup marks the reward collected before filling its text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyDoubleControl : MonoBehaviour {
    public int totalSeconds = 0;
    public int offsetSeconds = 0;
    public int maxSeconds = 86400;
    public int addTime = 82800;
    public int diffTime = 0;

    int hourSec;
    int minSec;

    public string curTime;

    public double dailyDoublTotalCoins = 0;

    GameManager gameManager;

    int cur_time;
    int old_time;

    void Awake() {
        gameManager = FindObjectOfType<GameManager> ();

        // Seeds the timestamp on first run so CheckDailyDouble always finds a value to parse with
        // Convert.ToInt64; ToBinary keeps the DateTime kind so FromBinary can restore it.
        if (!PlayerPrefs.HasKey ("StoreDate")) {
            DateTime now = DateTime.Now;
            PlayerPrefs.SetString ("StoreDate", now.ToBinary ().ToString ());
        }
    }

    public void CheckDailyDouble() {
        DateTime now = DateTime.Now;
        string data = PlayerPrefs.GetString ("StoreDate");
        long storeDateBinary = Convert.ToInt64 (data);
        DateTime storeDate = DateTime.FromBinary (storeDateBinary);

        // Fields are compared one by one, so any later day, month or year counts as a new date:
        // with 31 Dec stored and now 1 Jan, the day and month tests fail but the year test passes.
        if (now.Day > storeDate.Day || now.Month > storeDate.Month || now.Year > storeDate.Year) {
            StaticValue.isDailyDoubleAvailable = true;
            StaticValue.isDailyDoubleCollected = false;
           Debug.Log ("reward available...=========================");
        }
    }

    public void LoadDailyDouble() {
        hourSec = DateTime.Now.Hour * 3600;
        minSec = DateTime.Now.Minute * 60;
        // Seconds since local midnight plus offsetSeconds; at 14:05:09 with no offset this is
        // 50400 + 300 + 9 = 50709.
        totalSeconds = hourSec + minSec + DateTime.Now.Second + offsetSeconds;

        float hours = (totalSeconds / 3600.0f);
        float minutes = (totalSeconds % 3600.0f / 60.0f);
        float seconds = (totalSeconds % 3600.0f % 60.0f);

        // The parts are not zero padded, so 50709 shows as "14:5:9".
        curTime = "" + (int)hours + ":" + (int)minutes + ":" + (int)seconds;

        // Seconds since midnight top out at 86399, so this reset only happens when offsetSeconds
        // pushes the total to 86400 or more.
        if (totalSeconds >= maxSeconds && StaticValue.isDailyDoubleCollected) {
            Debug.Log ("daily double available...");
            StaticValue.isDailyDoubleCollected = false;
        }

        if (!StaticValue.isDailyDoubleCollected) {
            Debug.Log ("daily double is collected...");
            StaticValue.isDailyDoubleAvailable = true;
        }
    }

    void LoadDailyDoubleCollectPopup() {
        CalculateTotalCoinForDailyDouble ();

        // A total of zero means no plot is producing, so no popup is shown.
        if (dailyDoublTotalCoins == 0)
            return;

        UIControl.Instance.dailyDoubleCollectPopup.SetActive (true);
        Text collectionTxt = UIControl.Instance.dailyDoubleCollectPopup.transform.FindChild ("dailyDoubleCollectionTxt").GetComponent<Text> ();

        collectionTxt.text = "" + gameManager.currencyControl.myCalc (dailyDoublTotalCoins);
    }

    public void LoadDailyDoubleOkPopup() {
        // The collected flag is set before the total is computed; this method fills the text but
        // does not activate the popup.
        StaticValue.isDailyDoubleCollected = true;

        CalculateTotalCoinForDailyDouble ();

        Text collectionTxt = UIControl.Instance.dailyDoubleOkPopup.transform.FindChild ("dailyDoubleCollectionTxt").GetComponent<Text> ();
        collectionTxt.text = "" + gameManager.currencyControl.myCalc (dailyDoublTotalCoins);
    }

    public void CalculateTotalCoinForDailyDouble() {
        // The total is reset first so repeated calls do not add onto the previous sum.
        dailyDoublTotalCoins = 0;
        for (int i = 0; i < gameManager.PlotList.Count; i++) {
            TileManager tileMan = gameManager.PlotList [i].GetComponent<TileManager> ();

            if (tileMan.isProductionStart) {
                dailyDoublTotalCoins = dailyDoublTotalCoins + tileMan.generatedCoin;
            }
        }
    }

    public void AssignDailyDoubleToPlot() {
        for (int i = 0; i < gameManager.PlotList.Count; i++) {
            TileManager tileMan = gameManager.PlotList [i].GetComponent<TileManager> ();

            if (tileMan.isProductionStart) {
                // Only producing plots are doubled, and both text meshes are refreshed so the new
                // amount shows at once.
                tileMan.generatedCoin = tileMan.generatedCoin * 2;
                tileMan.generatedCoinTxt.text = gameManager.currencyControl.myCalc (tileMan.generatedCoin);
                tileMan.generatedCoinShadowTxt.text = gameManager.currencyControl.myCalc (tileMan.generatedCoin);
            }
        }
        Debug.Log ("old double time : " + old_time);
        DateTime now = DateTime.Now;
        // Saving the current time here means CheckDailyDouble reports nothing new until the
        // calendar date advances.
        PlayerPrefs.SetString ("StoreDate", now.ToBinary ().ToString ());
    }
}
