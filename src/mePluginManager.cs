/*
 * Keeps one persistent object that owns the game-service controller and the local notification
 * controller, and turns game events into one-time achievement unlocks. Each achievement method
 * first requires checkInternetAvailability and a logged-in user. Then, for each threshold, it
 * checks a flag in meGameController.playerData, sets that flag and calls
 * gpsController.UnlockAchievement, so a flag set once blocks that unlock from then on. Start
 * schedules three timed callbacks by name: a connection probe every 10 seconds, a single re-login
 * attempt after 8 seconds and a save every 60 seconds. checkInternetAvailability combines platform
 * reachability with the cached result of the last probe.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Linq;
using UnityEngine.UI;
using Prime31;
using UnityEngine.Advertisements;

public class mePluginManager : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to run Awake; any later copy destroys its own GameObject and
    /// leaves this pointing at the first.
    /// </summary>
    public static mePluginManager instance;
    public meGpsController gpsController;
    public me_LocalNotificationController notification;
    /// <summary>
    /// Cached result of CheckForInternetConnection. It is false until the first probe runs, so
    /// checkInternetAvailability returns false during that time.
    /// </summary>
    bool downloadedWelvatiaData;

    public GameObject towngoals;
	// Use this for initialization
	void Awake () {
        // The first instance claims the static slot and any later one is destroyed. The
        // game-service controller is created here in Awake, so it exists before Start runs.
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // Keeps the object across scene loads, so the repeating callbacks set up in Start keep
        // running.
        DontDestroyOnLoad(gameObject);
        gpsController = new meGpsController();
	}
	
	void Start () {
        Debug.Log("gps :: pluguin manager start");
        gpsController.Start();
        // float.Epsilon as the first delay runs the probe almost at once, and it then repeats
        // every 10 seconds. Method names are passed as strings, so renaming
        // CheckForInternetConnection, callLoginIfAleardyLogedIn or saveLocalData silently stops
        // these calls.
        InvokeRepeating("CheckForInternetConnection", float.Epsilon, 10f);


        // Runs once after 8 seconds; by then the connection probe has already run at least once.
        Invoke("callLoginIfAleardyLogedIn", 8);

        InvokeRepeating("saveLocalData", float.Epsilon, 60);
        // Created after the timers are set up. A new controller's counter is 10, so
        // CancelNotifications cancels id 10 and then every notification, clearing anything
        // scheduled earlier.
        notification = new me_LocalNotificationController();
        notification.CancelNotifications();

	}
	void Update () {
	
	
	}


    void CheckAchievements() {

    }

    /// <summary>
    /// Only plot numbers 3, 6 and 9 match, and any other number does nothing. Each flag is set
    /// before its unlock call, so each achievement is requested at most once.
    /// </summary>
    public void PlotUnlocAchievement(int plotNumber) {
        if (checkInternetAvailability() && gpsController.CheckUserLoggedIn()) {

            if (!meGameController.playerData.Achievement_Unlock3rdPlot && plotNumber == 3) {
                meGameController.playerData.Achievement_Unlock3rdPlot = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_01", 5);
                
            }

            if (!meGameController.playerData.Achievement_Unlock6thPlot && plotNumber == 6) {
                meGameController.playerData.Achievement_Unlock6thPlot = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_02", 5);
            }

            if (!meGameController.playerData.Achievement_Unlock9thPlot && plotNumber == 9) {
                meGameController.playerData.Achievement_Unlock9thPlot = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_03", 10);
            }
        }
    }

    // Earn 1 lakh rupee
    public void EarnAchievement() {
        if (checkInternetAvailability() && gpsController.CheckUserLoggedIn()) {


            // The six thresholds, from 1e5 to 1e19, are checked in rising order. Every threshold
            // already passed unlocks in the same call: a total of 2e9 unlocks the 1e5, 1e7 and 1e9
            // achievements if their flags are still false.
            if (!meGameController.playerData.Achievement_Earn1Lakh && StaticValue.totalCoins >= 1e5f) {
                meGameController.playerData.Achievement_Earn1Lakh = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_04", 5);
            }

            if (!meGameController.playerData.Achievement_Earn1Crore && StaticValue.totalCoins >= 1e7f) {
                meGameController.playerData.Achievement_Earn1Crore = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_05", 5);
            }

            if (!meGameController.playerData.Achievement_Earn1a && StaticValue.totalCoins >= 1e9f)
            {
                meGameController.playerData.Achievement_Earn1a = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_06", 5);
            }

            if (!meGameController.playerData.Achievement_Earn1b && StaticValue.totalCoins >= 1e11f)
            {
                meGameController.playerData.Achievement_Earn1b = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_07", 10);
            }

            if (!meGameController.playerData.Achievement_Earn1d && StaticValue.totalCoins >= 1e15f)
            {
                meGameController.playerData.Achievement_Earn1d = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_08", 10);
            }

            if (!meGameController.playerData.Achievement_Earn1f && StaticValue.totalCoins >= 1e19f)
            {
                meGameController.playerData.Achievement_Earn1f = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_09", 10);
            }
        }
    }

    // plant plant 25,50,75,100 on all plot
    public void PlantAchievement() {
        if (checkInternetAvailability() && gpsController.CheckUserLoggedIn()) {

            // FindObjectOfType searches the loaded scenes. PlantList and PlotList are read with
            // the same index i, so PlotList must hold at least as many entries as PlantList.
            GameManager gm = FindObjectOfType<GameManager>();
            int mcount = 0;

            for (int i = 0; i < gm.PlantList.Count; i++)
            {
                PlantingControl plant = gm.PlantList[i].GetComponent<PlantingControl>();
                TileManager tile = gm.PlotList[i].GetComponent<TileManager>();
                // Any plot whose production has not started ends the method with no unlock at all.
                if (!tile.isProductionStart)
                    return;
                // The loop keeps mcount as the lowest plant count seen so far. Later plants at or
                // above it are skipped, and a first or lower count below 25 ends the method. For
                // counts 60, 30 and 80, mcount becomes 60, then 30, and the 80 is skipped, so only
                // the 25 tier unlocks. The range branches below all store the same value.
                if (i > 0 && plant.plantCnt >= mcount)
                    continue;
                if (plant.plantCnt < 25)
                    return;
                else if (plant.plantCnt >= 25 && plant.plantCnt < 50)
                    mcount = (int)plant.plantCnt;
                else if (plant.plantCnt >= 50 && plant.plantCnt < 75)
                    mcount = (int)plant.plantCnt;
                else if (plant.plantCnt >= 75 && plant.plantCnt < 100)
                    mcount = (int)plant.plantCnt;
                else if (plant.plantCnt >= 100)
                    mcount = (int)plant.plantCnt;
                else
                    mcount = 0;
            }

            // mcount stays 0 when PlantList is empty, so nothing unlocks in that case.
            if (!meGameController.playerData.Achievement_Plant25InAll && mcount >= 25)
            {
                meGameController.playerData.Achievement_Plant25InAll = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_10", 5);
            }

            if (!meGameController.playerData.Achievement_Plant50InAll && mcount >= 50)
            {
                meGameController.playerData.Achievement_Plant50InAll = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_11", 10);
            }

            if (!meGameController.playerData.Achievement_Plant75InAll && mcount >= 75)
            {
                meGameController.playerData.Achievement_Plant75InAll = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_12", 10);
            }

            if (!meGameController.playerData.Achievement_Plant100InAll && mcount >= 100)
            {
                meGameController.playerData.Achievement_Plant100InAll = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_13", 20);
            }
        }
    }

    // sell plant 1,3,5,50,100 times
    public void SellAchievement()
    {
        // The running total is raised before the online check, so it counts every call, even
        // offline ones.
        StaticValue.totalHarvestCount++;
        if (checkInternetAvailability() && gpsController.CheckUserLoggedIn())
        {

            // The daily count lives in PlayerPrefs and is raised only on this online, logged-in
            // path. GetInt returns 0 for a missing key, so the first call stores 1.
            int count = PlayerPrefs.GetInt("DailyHarvestCount");
            PlayerPrefs.SetInt("DailyHarvestCount", ++count);
            count = PlayerPrefs.GetInt("DailyHarvestCount");

            if (!meGameController.playerData.Achievement_SellOnce && StaticValue.totalHarvestCount >= 1)
            {
                meGameController.playerData.Achievement_SellOnce = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_14", 5);
            }

            // The 3 and 5 tiers use the PlayerPrefs count, while the once, 50 and 100 tiers use
            // StaticValue.totalHarvestCount. With a daily count of 4, only the 3 tier can unlock
            // in this call.
            if (!meGameController.playerData.Achievement_Sell3TimesInADay && count >= 3)
            {
                meGameController.playerData.Achievement_Sell3TimesInADay = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_15", 5);
            }

            if (!meGameController.playerData.Achievement_Sell5TimesInADay && count >= 5)
            {
                meGameController.playerData.Achievement_Sell5TimesInADay = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_16", 5);
            }
            if (!meGameController.playerData.Achievement_Sell50Times && StaticValue.totalHarvestCount >= 50)
            {
                meGameController.playerData.Achievement_Sell50Times = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_17", 5);
            }

            if (!meGameController.playerData.Achievement_Sell100Times && StaticValue.totalHarvestCount >= 100)
            {
                meGameController.playerData.Achievement_Sell100Times = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_18", 10);
            }
        }
    }

    // watch 10,25,50,100 time video
    public void VideoAchievement()
    {
        if (checkInternetAvailability() && gpsController.CheckUserLoggedIn())
        {

            // Reads StaticValue.totalVideoAds without changing it. A total of 30 unlocks the 10
            // and 25 tiers in one call if their flags are still false.
            if (!meGameController.playerData.Achievement_Watch10Video && StaticValue.totalVideoAds >= 10)
            {
                meGameController.playerData.Achievement_Watch10Video = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_19", 5);
            }
            
            if (!meGameController.playerData.Achievement_Watch25Video && StaticValue.totalVideoAds >= 25)
            {
                meGameController.playerData.Achievement_Watch25Video = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_20", 10);
            }

            if (!meGameController.playerData.Achievement_Watch50Video && StaticValue.totalVideoAds >= 50)
            {
                meGameController.playerData.Achievement_Watch50Video = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_21", 10);
            }

            if (!meGameController.playerData.Achievement_Watch100Video && StaticValue.totalVideoAds >= 100)
            {
                meGameController.playerData.Achievement_Watch100Video = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_22", 20);
            }
        }
    }

    public void UpgradeAchievement(int upgrade)
    {
        if (checkInternetAvailability() && gpsController.CheckUserLoggedIn())
        {

            // upgrade selects a single achievement by value 1, 2 or 3, and other values unlock
            // nothing. The equality tests mean at most one unlock per call, unlike the threshold
            // methods.
            if (!meGameController.playerData.Achievement_FirstgoldUpgrade && upgrade == 1)
            {
                meGameController.playerData.Achievement_FirstgoldUpgrade = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_23", 5);
            }

            if (!meGameController.playerData.Achievement_FirstRupeeUprade && upgrade == 2)
            {
                meGameController.playerData.Achievement_FirstRupeeUprade = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_24", 5);
            }

            if (!meGameController.playerData.Achievement_FirstDiamondUpgrade && upgrade == 3)
            {
                meGameController.playerData.Achievement_FirstDiamondUpgrade = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_25", 10);
            }
        }
    }

    public void unlockTownAchievement() {
        if (checkInternetAvailability() && gpsController.CheckUserLoggedIn()) {
            // A single flag guards this unlock, so repeated calls after the first do nothing.
            if (!meGameController.playerData.Achievement_UnlockTown) {
                meGameController.playerData.Achievement_UnlockTown = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_26", 20);
            }
        }
    
    }
    // reach xp at 5,10,20,50,100,200
    public void xpAchievement(int xplevel) {
        if (checkInternetAvailability() && gpsController.CheckUserLoggedIn()) {

            // Thresholds are cumulative: xplevel 25 unlocks the 5, 10 and 20 tiers in one call if
            // their flags are still false.
            if (!meGameController.playerData.Achievement_ReachXp5 && xplevel >= 5) {
                meGameController.playerData.Achievement_ReachXp5 = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_27", 5);
            }

            if (!meGameController.playerData.Achievement_ReachXp10 && xplevel >= 10) {
                meGameController.playerData.Achievement_ReachXp10 = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_28", 5);
            }

            if (!meGameController.playerData.Achievement_ReachXp20 && xplevel >= 20) {
                meGameController.playerData.Achievement_ReachXp20 = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_29", 5);
            }

            if (!meGameController.playerData.Achievement_ReachXp50 && xplevel >= 50) {
                meGameController.playerData.Achievement_ReachXp50 = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_30", 5);
            }

            if (!meGameController.playerData.Achievement_ReachXp100 && xplevel >= 100) {
                meGameController.playerData.Achievement_ReachXp100 = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_31", 10);
            }

            if (!meGameController.playerData.Achievement_ReachXp200 && xplevel >= 200) {
                meGameController.playerData.Achievement_ReachXp200 = true;
                gpsController.UnlockAchievement("YOUR_ACHIEVEMENT_ID_32", 20);
            }
        }
    }




    private void callLoginIfAleardyLogedIn() {
        Debug.Log("gps if aleardy login :: " + meGameController.playerData.isLogedInGPS +"  login file "+ meGameController.playerData.fileID);
        // Re-authenticates only if playerData records an earlier login. No internet check is made
        // here.
        if (meGameController.playerData.isLogedInGPS) {
            gpsController.AuthenticateUserForGPS();
        }
    }



    void OnApplicationQuit() {
	}

    void OnApplicationFocus(bool hasFocus)
    {
        // notification is assigned only in Start, so it may still be null when focus arrives. The
        // save goes through saveLocalData, which does nothing unless the user is logged in.
        if (hasFocus)
        {
            if (notification != null)
                notification.CancelNotifications();
            if (gpsController != null)
                saveLocalData();
        }
    }

    void OnApplicationPause(bool status)
    {
        Debug.Log("GPS Application ending after " + Time.time + " seconds " + status);
    }




    /* This method calls for autunication for Google play game service 
     * and for Sign out from Google play game service
     */
    public void authonticateUserWithGPS()
    {
        // Works as a toggle: a logged-in user is signed out, and otherwise login starts. When
        // offline, only the message is shown. signOut repeats the internet check, which passes
        // again on this path.
        if (checkInternetAvailability())
        {
            if (gpsController.CheckUserLoggedIn())
            {
                signOut();
            }
            else
            {
                gpsController.AuthenticateUserForGPS();
            }
        }
        else
        {
            UIControl.Instance.showInternetNotAvailabel();
        }
    }

    public void signOut() {
        if (checkInternetAvailability()) {
            gpsController.signOut();
        }
        else
        {
            UIControl.Instance.showInternetNotAvailabel();
        }
    }

    public void loadDataWhenGameStart() { 

        // Unlike saveDataToCloud, this checks only login, not internet availability.
        if(gpsController.CheckUserLoggedIn())
            gpsController.LoadCloudData();
    }

    /// <summary>
    /// Runs every 60 seconds from Start and on regaining focus. When logged in, it saves through
    /// meGameController.controller.SaveDataToCloud rather than gpsController, and it does not check
    /// internet availability.
    /// </summary>
    public void saveLocalData() {
        if (gpsController.CheckUserLoggedIn()) { 
            meGameController.controller.SaveDataToCloud();
        }
    }

    public void saveDataToCloud()
    {
        // Needs both internet and login, then saves through gpsController directly.
        if (checkInternetAvailability() && gpsController.CheckUserLoggedIn())
        {
            gpsController.SaveDataToCloud();

        }
    }

    /// <summary>
    /// Builds a WWW request and reads its error: a null or empty error stores true, another error
    /// or an exception stores false. InvokeRepeating discards the return value, so other code reads
    /// the cached field instead.
    /// </summary>
    private bool CheckForInternetConnection()
    {
        try
        {
            string Url = "https://www.google.com";
            WWW www = new WWW(Url);
            if (www.error == string.Empty || www.error == null)
            {
                downloadedWelvatiaData = true;
            }
            else
            {
                downloadedWelvatiaData = false;
            }
        }
        catch
        {
            downloadedWelvatiaData = false;
        }
        return downloadedWelvatiaData;
    }


    public bool checkInternetAvailability()
    {
        // Either LAN or carrier reachability counts, but the cached probe result must also be
        // true. With no reachability, the result is false whatever the probe said.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability==NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            if (downloadedWelvatiaData)
            {
                return true;
            }
        }
        return false;
    }

    public void loadCloudDataToLocal() { 
    
      gpsController.loadCloudDataToLocal();
    }

    public void setLederboardScore(int score) {
    }

    public void showLeaderboard() {
        gpsController.ShowLeaderBoard();
    }

    public void showAchievements() {
        gpsController.ShowAchievements();
    }
	
}
