/*
 * Routes rewarded-video requests across Pokkt, Unity Ads, Vungle and Chartboost. Pokkt and Vungle
 * availability comes from their SDK events, Chartboost's from a poll in Update, and Unity Ads is
 * queried directly when a request arrives. ShowAds stores the requested RewardType and
 * ShowCustomAd tries the networks in a fixed order. Every network's completion path ends in
 * Reward, which counts the view, sends analytics, grants XP, runs the payout for the type, resets
 * rewardType and requests another Pokkt cache. SDK handlers are attached in OnEnable and detached
 * in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using ChartboostSDK;
using Pokkt;


/// <summary>
/// Singleton that shows a rewarded video from the first network that has one ready. It grants the
/// pending rewardType when that network reports the view as finished or completed.
/// </summary>
public class AdsManager : MonoBehaviour
{

    /// <summary>
    /// Selects which payout Reward runs. With none, Reward hits its default case, so only the
    /// shared steps run: the view count, analytics, XP, the achievement call and the Pokkt
    /// re-cache.
    /// </summary>
    public enum RewardType
    {
        none,
        pumpit,
        raninbow,
        chest,
        sell,
        dailydouble
    }

    public string zoneId;
    public Text rewardTxt;
    public Text adsStatusTxt;

    /// <summary>
    /// Awake assigns this with no duplicate check, so if several AdsManager objects exist, Instance
    /// points at the last one to wake.
    /// </summary>
    public static AdsManager Instance;
    bool isVungleAdAvailable = false;
    /// <summary>
    /// Written by Pokkt's availability and cache events, which store the event's isRewarded value.
    /// Caching failure, show failure, skip, completion and close all set it to false.
    /// </summary>
    bool isPoketAdavailabel = false;
    /// <summary>
    /// The payout for the ad now playing. ShowAds sets it only when an ad will actually be shown;
    /// Reward, HandleShowResult and each payout method reset it to none.
    /// </summary>
    public RewardType rewardType = RewardType.none;
    public int rewardQty = 250;


	/// <summary>
	/// A snapshot of Chartboost.hasRewardedVideo taken in Update, so it can trail the SDK by up to
	/// one poll interval. ShowCustomAd clears it before showing.
	/// </summary>
	bool isCBhasRewardedVideo=false;
    /// <summary>
    /// Counts frames between Chartboost polls and returns to 0 after each poll.
    /// </summary>
    int frameCount=0;


    /// <summary>
    /// Holds a text description of the latest Pokkt event. Each Pokkt callback overwrites it.
    /// </summary>
    string pocketStatus = "Blaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Unity passes true when the app is paused and false when it resumes, and each change is
    /// forwarded to Vungle.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }
    }

    /// <summary>
    /// Unity Ads needs no subscription here because its result arrives through the ShowOptions
    /// callback set in showUnityAd. Any handler added here needs a matching removal in OnDisable,
    /// or re-enabling the object would attach it twice.
    /// </summary>
    void OnEnable()
    {

        // Listen to an event when the SDK is ready to serve ads
        Vungle.adPlayableEvent += isAdsAvailable;

        Vungle.onAdFinishedEvent += OnVungleAdFinished;

		Chartboost.didFailToLoadRewardedVideo += CBdidFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += CBdidDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += CBdidCloseRewardedVideo;
		Chartboost.didCompleteRewardedVideo += CBdidCompleteRewardedVideo;

		PokktAds.VideoAd.AdAvailabilityEvent += OnAdAvailability;
        PokktAds.VideoAd.AdCachingCompletedEvent += OnAdCached;
        PokktAds.VideoAd.AdCachingFailedEvent += OnAdCachingFailed;
        PokktAds.VideoAd.AdDisplayedEvent += OnAdDisplayed;
        PokktAds.VideoAd.AdFailedToShowEvent += OnAdFailedToShow;
        PokktAds.VideoAd.AdSkippedEvent += OnAdSkipped;
        PokktAds.VideoAd.AdCompletedEvent += OnAdCompleted;
        PokktAds.VideoAd.AdClosedEvent += OnAdClosed;
        PokktAds.VideoAd.AdGratifiedEvent += OnAdGratified;
    }

    void OnDisable()
    {
        Vungle.adPlayableEvent -= isAdsAvailable;
		Vungle.onAdFinishedEvent -= OnVungleAdFinished;

		Chartboost.didFailToLoadRewardedVideo -= CBdidFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= CBdidDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= CBdidCloseRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= CBdidCompleteRewardedVideo;

		PokktAds.VideoAd.AdAvailabilityEvent -= OnAdAvailability;
        PokktAds.VideoAd.AdCachingCompletedEvent -= OnAdCached;
        PokktAds.VideoAd.AdCachingFailedEvent -= OnAdCachingFailed;
        PokktAds.VideoAd.AdDisplayedEvent -= OnAdDisplayed;
        PokktAds.VideoAd.AdFailedToShowEvent -= OnAdFailedToShow;
        PokktAds.VideoAd.AdSkippedEvent -= OnAdSkipped;
        PokktAds.VideoAd.AdCompletedEvent -= OnAdCompleted;
        PokktAds.VideoAd.AdClosedEvent -= OnAdClosed;
        PokktAds.VideoAd.AdGratifiedEvent -= OnAdGratified;
    }

    /// <summary>
    /// Chartboost caches ads by itself, but Pokkt does not. The first Pokkt ad is requested here,
    /// and each later one after a payout, a skip or a failure.
    /// </summary>
    void Start()
    {
        Vungle.init("YOUR_VUNGLE_APP_ID", string.Empty, string.Empty);

		Chartboost.setAutoCacheAds(true);

		PokktAds.SetPokktConfig("YOUR_POKKT_APP_ID", "YOUR_POKKT_SECURITY_KEY");
        PokktAds.Debugging.ShouldDebug(true);
        chchePokketAd();
    }


    /// <summary>
    /// Requests an ad only when mePluginManager reports internet access. While offline the request
    /// is simply skipped and is not retried until one of its callers runs again.
    /// </summary>
    void chchePokketAd()
    {
        if (mePluginManager.instance.checkInternetAvailability())
        {
            PokktAds.VideoAd.CacheRewarded("PokktReward");
        }
    }

    /// <summary>
    /// The screen name must match the one used in chchePokketAd, or the cached ad is not the one
    /// asked for.
    /// </summary>
    void showPokketAd()
    {
        PokktAds.VideoAd.ShowRewarded("PokktReward");
    }

    void isPokketAdAvailabel()
    {
            PokktAds.VideoAd.CheckAdAvailability("PokktReward", true);
    }


    #region POCKET CallBacks

    void OnAdAvailability(string screenName, bool isRewarded, bool isAvailable)
    {
			pocketStatus = (isRewarded ? "rewarded" : "non-rewarded") + " video ad for " + screenName + ", is "
					+ (isAvailable ? "available!" : "not available!");

        UnityEngine.Debug.Log((isRewarded ? "rewarded" : "non-rewarded") + " video ad for " + screenName + ", is "
                + (isAvailable ? "available!" : "not available!"));

        isPoketAdavailabel = isRewarded;
    }

    void OnAdCached(string screenName, bool isRewarded, float vc)
    {

        UnityEngine.Debug.Log((isRewarded ? "rewarded" : "non-rewarded") + " video ad is cached for " + screenName
                + ", associated vc is " + vc);

		pocketStatus = (isRewarded ? "rewarded" : "non-rewarded") + " video ad is cached for " + screenName
				+ ", associated vc is " + vc;

        isPoketAdavailabel = isRewarded;
    }

    /// <summary>
    /// The flag is cleared so that ShowCustomAd falls through to the other networks until a new
    /// cache event arrives. A new cache request goes out immediately, provided the device is
    /// online.
    /// </summary>
    void OnAdCachingFailed(string screenName, bool isRewarded, string message)
    {
			UnityEngine.Debug.Log((isRewarded ? "rewarded" : "non-rewarded") + " video ad failed to show for " + screenName
					+ "! message: " + message);


			pocketStatus = (isRewarded ? "rewarded" : "non-rewarded") + " video ad failed to show for " + screenName
					+ "! message: " + message;

        chchePokketAd();
        isPoketAdavailabel = false;
    }

    void OnAdDisplayed(string screenName, bool isRewarded)
    {

        UnityEngine.Debug.Log((isRewarded ? "rewarded" : "non-rewarded") + " video ad is displayed for " + screenName
                + "!");


			pocketStatus = (isRewarded ? "rewarded" : "non-rewarded") + " video ad is displayed for " + screenName
					+ "!";
    }

    /// <summary>
    /// Recovers the same way as a caching failure. rewardType stays as ShowAds set it, and the next
    /// ShowAds call overwrites it.
    /// </summary>
    void OnAdFailedToShow(string screenName, bool isRewarded, string message)
    {

        UnityEngine.Debug.Log((isRewarded ? "rewarded" : "non-rewarded") + " video ad caching failed for " + screenName
					+ "! message: " + message);

        pocketStatus = (isRewarded ? "rewarded" : "non-rewarded") + " video ad caching failed for " + screenName
                + "! message: " + message;
        chchePokketAd();
        isPoketAdavailabel = false;
    }

    void OnAdCompleted(string screenName, bool isRewarded)
    {

        UnityEngine.Debug.Log((isRewarded ? "rewarded" : "non-rewarded") + " video ad is completed for " + screenName + "!");

        pocketStatus = (isRewarded ? "rewarded" : "non-rewarded") + " video ad is completed for " + screenName + "!";

        // Cleared before Reward runs, so Pokkt is not chosen again until a fresh cache event sets
        // the flag.
        isPoketAdavailabel = false;
        // Pokkt grants on completion, as the other networks do. The next cache request comes from the end of Reward.
        Reward(rewardType);


    }

    /// <summary>
    /// A skip pays nothing; it only re-caches and clears the flag.
    /// </summary>
    void OnAdSkipped(string screenName, bool isRewarded)
    {

        UnityEngine.Debug.Log((isRewarded ? "rewarded" : "non-rewarded") + " video ad is skipped for " + screenName
                + "!");

        pocketStatus = (isRewarded ? "rewarded" : "non-rewarded") + " video ad is skipped for " + screenName + "!";

        chchePokketAd();
        isPoketAdavailabel = false;

    }

    /// <summary>
    /// Closing clears the flag without re-caching. After a completed view, the cache request comes
    /// from Reward instead.
    /// </summary>
    void OnAdClosed(string screenName, bool isRewarded)
    {
        UnityEngine.Debug.Log((isRewarded ? "rewarded" : "non-rewarded") + " video ad is closed for " + screenName
                + "!");

        pocketStatus = (isRewarded ? "rewarded" : "non-rewarded") + " video ad is closed for " + screenName + "!";


        isPoketAdavailabel = false;
    }

    /// <summary>
    /// Only records the SDK's reward amount. The game payout runs from OnAdCompleted, not from
    /// here.
    /// </summary>
    void OnAdGratified(string screenName, float reward)
    {
        pocketStatus = "video ad for " + screenName + " is gratified! reward received: " + reward;
        UnityEngine.Debug.Log("video ad for " + screenName + " is gratified! reward received: " + reward);
    }

    #endregion





    /// <summary>
    /// The poll runs when frameCount passes 1500. Counting from 0, that happens on the 1501st
    /// frame, after which frameCount resets and the cycle repeats every 1501 frames. The
    /// availability snapshot is read before cacheRewardedVideo is called, so a video cached by this
    /// call appears only at the next poll.
    /// </summary>
    void Update()
    {

        frameCount++;

		if (frameCount > 1500) {

			isCBhasRewardedVideo = Chartboost.hasRewardedVideo (CBLocation.Default);
			Chartboost.cacheRewardedVideo (CBLocation.Default);

			frameCount = 0;

		}

    }

	void CBdidFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
		
	}


	void CBdidDismissRewardedVideo(CBLocation location) {
		
	}


	void CBdidCloseRewardedVideo(CBLocation location) {
	}


	/// <summary>
	/// The SDK's reward amount is ignored; the payout comes from the rewardType stored by ShowAds.
	/// </summary>
	void CBdidCompleteRewardedVideo(CBLocation location, int reward) {

		Reward(rewardType);

	}

    /// <summary>
    /// Vungle reports changes in playability here, and the flag keeps the latest value.
    /// </summary>
    void isAdsAvailable(bool isAdAvailable)
    {
        UnityEngine.Debug.Log("ads vunglead loaded"+isAdAvailable);
        isVungleAdAvailable = isAdAvailable;
    }

    /// <summary>
    /// Only a completed view pays. After an incomplete view, rewardType stays set until the next
    /// ShowAds call overwrites it.
    /// </summary>
    void OnVungleAdFinished(AdFinishedEventArgs args)
    {
        Debug.Log("ads vunglead showed ad " + args.IsCompletedView);

        if (args.IsCompletedView)
        {
            Reward(rewardType);
        }
        else
        {
        }
    }


    /// <summary>
    /// Checks the same four conditions as ShowCustomAd's chain, so a true result means ShowCustomAd
    /// has a network to play.
    /// </summary>
    public bool isAnyCustomAdLoaded()
    {

        Debug.Log("ads isAnyCustomAdLoaded unity : " + Advertisement.IsReady("rewardedVideo")+ "  vungle : "+isVungleAdAvailable+"  Chartboost : "+isCBhasRewardedVideo);
        if (Advertisement.IsReady("rewardedVideo") || isVungleAdAvailable || isCBhasRewardedVideo || isPoketAdavailabel)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Tries the networks in the order Pokkt, Unity Ads, Vungle, Chartboost. For example, with
    /// Pokkt and Vungle both ready, Pokkt plays and Vungle's flag stays set for the next request.
    /// The Chartboost flag is cleared first because nothing else clears it before the next poll, so
    /// a second request cannot choose the same video.
    /// </summary>
    public void ShowCustomAd()
    {
        if (isPoketAdavailabel)
        {
            showPokketAd();
        }
        else if (Advertisement.IsReady("rewardedVideo"))
        {
            
            showUnityAd();
        }
        else if (isVungleAdAvailable)
        {
            showVungleAd();
            
        }
        else if (isCBhasRewardedVideo)
        {
			isCBhasRewardedVideo = false;
			showChartBoostAd ();
			
        }



    }


    /// <summary>
    /// The placement id must match the one checked in isAnyCustomAdLoaded and ShowCustomAd. The
    /// outcome arrives in HandleShowResult.
    /// </summary>
    void showUnityAd()
    {
              Debug.Log("ads showing unityad");
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);
    
    }

    /// <summary>
    /// Marks the play as incentivized. The result arrives through OnVungleAdFinished.
    /// </summary>
    void showVungleAd()
    {
        Debug.Log("ads showing vunglead");
        Dictionary<string, object> options = new Dictionary<string, object>();

        options["incentivized"] = true;
        Vungle.playAdWithOptions(options);


    }

	/// <summary>
	/// This method is public, and when called directly it neither checks nor clears
	/// isCBhasRewardedVideo and does not set rewardType.
	/// </summary>
	public void showChartBoostAd(){


		Debug.Log("ads showing Chartboost ad");

		Chartboost.showRewardedVideo (CBLocation.Default);
		
	}


    /// <summary>
    /// The request analytics and tutorial events fire before availability is known, and only for a
    /// reward other than none. rewardType changes only when an ad will play, so a failed request
    /// leaves any earlier value untouched.
    /// </summary>
    public void ShowAds(RewardType reward)
    {
        if (reward != RewardType.none)
        {
            meAnalyticsController.instance.setVideoEvent(EventName.Video_Ad_Requested, reward.ToString());

            if (TutorialController.instance.currentTutorial == tutorial.pumpItUp)
            {
                meAnalyticsController.instance.setTutorialEvent("Pump_Video_Ad_Requested ");
            }

            if (TutorialController.instance.currentTutorial == tutorial.bonus)
            {
                meAnalyticsController.instance.setTutorialEvent("Bonus_Video_Ad_Requested");
            }
        }

        if (isAnyCustomAdLoaded())
        {
            rewardType = reward;
            ShowCustomAd();
        }
        else
        {


            // The failure event is sent even for none. The message shown depends on
            // mePluginManager's internet check.
            meAnalyticsController.instance.setVideoEvent(EventName.Video_Ad_Faild, reward.ToString());
            if (!mePluginManager.instance.checkInternetAvailability())
            {
                UIControl.Instance.showInternetNotAvailabel();
            }
            else
            {
                UIControl.Instance.showAdNotAvailable();
            }
        }
    }

    /// <summary>
    /// Only Finished pays. Every outcome ends with rewardType reset to none, so a skipped or failed
    /// Unity ad cannot leave a stale payout behind for a later network callback.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    Reward(rewardType);
                    break;
                }
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }

        rewardType = RewardType.none;
    }

    /// <summary>
    /// The scene must contain an XPCalculation, because the result of FindObjectOfType is used
    /// without a null check before the type-specific payout runs.
    /// </summary>
    void Reward(RewardType rType)
    {
        StaticValue.totalVideoAds++;
        Debug.Log("Video count " + StaticValue.totalVideoAds);

        meAnalyticsController.instance.setVideoEvent(EventName.Video_Ad_Watched, rType.ToString());


        XPCalculation exp = FindObjectOfType<XPCalculation>();
        exp.XPReward(5);

        switch (rType)
        {
            case RewardType.chest:
                Debug.Log("chest video reward...");
                ChestReward();
                break;

            case RewardType.dailydouble:
                Debug.Log("daily double video reward...");
                DailyDoubleReward();
                break;

            case RewardType.pumpit:
                Debug.Log("pump it video reward...");
                PumpItUPReward();
                break;


            case RewardType.raninbow:
                Debug.Log("rainbow video reward...");
                RainbowReward();
                break;


            case RewardType.sell:
                Debug.Log("Sell video rewards...");
                SellReward();
                break;


            default:
                Debug.Log("no rewards...");
                break;


        }

        // Each payout method also resets rewardType; this reset covers the default case, where no
        // payout method runs.
        rewardType = RewardType.none;

        // Runs after every payout, whichever network delivered it.
        mePluginManager.instance.VideoAchievement();
        chchePokketAd();
    }



    /// <summary>
    /// Adds 14400 to StaticValue.rainRemainTime and clamps the total at 86400. For example, a
    /// remaining 80000 becomes 94400, which is clamped to 86400.
    /// </summary>
    void PumpItUPReward()
    {

        GameManager gm = FindObjectOfType<GameManager>();
        // Unity names instantiated copies with a (Clone) suffix, so this finds an earlier spawn
        // and prevents a second rain controller.
        GameObject rainControlObj = GameObject.Find("RainControl(Clone)");

        if (rainControlObj == null)
        {
            // Requires an object named well_Normal in the scene; the rain controller spawns at its
            // position.
            Vector3 wellPos = GameObject.Find("well_Normal").transform.position;
            Instantiate(gm.rainControl, wellPos, Quaternion.Euler(0, 0, 0));
        }



        StaticValue.rainRemainTime += 14400;
        if (StaticValue.rainRemainTime > 86400)
        {
            StaticValue.rainRemainTime = 86400;
        }

        rewardType = RewardType.none;

        // During the pump tutorial the tutorial advances instead of showing the popup.
        if (TutorialController.instance.currentTutorial == tutorial.pumpItUp)
        {
            TutorialController.instance.onNextButton();
            meAnalyticsController.instance.setTutorialEvent("Pump_Video_Ad_Sucess");
        }
        else
        {
            UIControl.Instance.pumpItUpPopup.SetActive(true);
        }

    }

    /// <summary>
    /// Rewrites each plot's coin labels from its generatedCoin through currencyControl.myCalc, then
    /// marks the daily double collected and no longer available. Every PlotList entry must carry a
    /// TileManager.
    /// </summary>
    void DailyDoubleReward()
    {
        UIControl.Instance.dailyDoubleOkPopup.SetActive(true);
        double generatedCoin = 0.0f;
        GameManager gm = FindObjectOfType<GameManager>();


        for (int i = 0; i < gm.PlotList.Count; i++)
        {
            TileManager tm = gm.PlotList[i].GetComponent<TileManager>();
            generatedCoin += tm.generatedCoin;
            tm.generatedCoinShadowTxt.text = gm.currencyControl.myCalc(tm.generatedCoin);
            tm.generatedCoinTxt.text = gm.currencyControl.myCalc(tm.generatedCoin);
        }

        StaticValue.isDailyDoubleCollected = true;
        StaticValue.isDailyDoubleAvailable = false;
        rewardType = RewardType.none;

    }



    /// <summary>
    /// Init is called after the popup is activated, so RRChestUIControl initialises on an active
    /// object.
    /// </summary>
    void ChestReward()
    {

        UIControl.Instance.chestMainPopup.SetActive(false);

        UIControl.Instance.chestPopup.SetActive(true);
        StaticValue.isFreeChest = false;

        Debug.Log("reward free chest " + StaticValue.isFreeChest);

        RRChestUIControl chestControl = UIControl.Instance.chestPopup.GetComponent<RRChestUIControl>();
        chestControl.Init();
        rewardType = RewardType.none;
        meAnalyticsController.instance.setChestReceivedEvent("Video");

    }

    /// <summary>
    /// The bonus success event is sent whether or not a tutorial is running.
    /// </summary>
    void RainbowReward()
    {
        GameManager gm = FindObjectOfType<GameManager>();
        gm.rainbowDanceControlObj.SetActive(true);
        rewardType = RewardType.none;
        meAnalyticsController.instance.setTutorialEvent("Bonus_Video_Ad_Sucess");
    }

    /// <summary>
    /// The HUD animator is enabled before its trigger is set, so the HudOut trigger is evaluated.
    /// </summary>
    void SellReward()
    {
        UIControl.Instance.harvestGraident.SetActive(true);
        UIControl.Instance.swipetoSellInfoObject.SetActive(true);
        UIControl.Instance.HarvestNowFuntionality();

        rewardType = RewardType.none;

        Animator hudBarAnim = UIControl.Instance.hudBarObj.GetComponent<Animator>();
        hudBarAnim.enabled = true;
        hudBarAnim.SetTrigger("HudOut");

        Animator rainbowButtonAnim = UIControl.Instance.rainbowButtonObj.GetComponent<Animator>();
        rainbowButtonAnim.SetTrigger("bonusOutTrigger");

        UIControl.Instance.cityCardButtonObj.SetActive(false);

    }


}
