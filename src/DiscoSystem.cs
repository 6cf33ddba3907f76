/*
 * Runs a timed bonus show that gives one producing plot a multiplied coin reward. Enabling the
 * object hides the tutorial UI, coin texts and progress bars, then picks the winning plot by
 * cumulative weights and multiplies its pending coins. It also starts dance animations and a glow
 * that hops between producing plots. Update ends the show after maxTime seconds: it lights the
 * winner, spawns a coin effect and deactivates the object, which runs OnDisable. ShowPopup follows
 * 2.5 seconds later to credit the coins and collect the plot. The fields curReward, curPlotName
 * and rewardPlotID carry the pick from OnEnable to Update and ShowPopup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiscoSystem : MonoBehaviour {

    public GameObject discoLightUI;
    GameManager gameManager;

    public GameObject discoSetupObj;

    public GameObject audioManagerObj;

    /// <summary>
    /// Weight for each plot index, read by PlotUnlockProbability; it needs an entry for every plot
    /// in PlotList.
    /// </summary>
    public List<int> plotProbList = new List<int> ();
    public List<int> rewardProbList = new List<int> ();

    /// <summary>
    /// Running totals of plotProbList over the producing plots, rebuilt on each pick.
    /// </summary>
    public List<int> tempPlotProb = new List<int> ();
    List<int> tempRewardProb = new List<int> ();

    /// <summary>
    /// One glow object per plot, in the same order as PlotList; AnimationPlotEffect and
    /// setDefaultAnimationAfterFinish index PlotList using this list's count.
    /// </summary>
    public List<GameObject> plotGlowList = new List<GameObject> ();

    GameObject handUI;
    GameObject tutUI;

    public GameObject coinEffect;

    public AudioSource discoAudioSource;

    /// <summary>
    /// Holds the last multiplier returned by RewardProbability.
    /// </summary>
    public double rValue;
    public float curTime;
    public bool isTileDiscoActive = false;

    public float maxTimeDiscoLight = 3.0f;
    /// <summary>
    /// Length of the show in seconds; Update ends the show once curTime passes this value.
    /// </summary>
    public float maxTime = 3.0f;

    /// <summary>
    /// Delay between glow hops; OnEnable resets it to 0.2 and PlayGlowAnim shortens it by
    /// tileGlowTimeOffset on each hop.
    /// </summary>
    public float tileGlowTime = 0.2f;
    public float tileGlowTimeOffset = 0;

    /// <summary>
    /// Glows of the producing plots that PlayGlowAnim picks from; it is cleared in OnEnable because
    /// AnimationPlotEffect only appends to it.
    /// </summary>
    public List<GameObject> tempPlotGlow = new List<GameObject> ();

    /// <summary>
    /// Index of the winning plot, set by ShowRainbowRewardPopup and read by Update.
    /// </summary>
    public int rewardPlotID = 0;

    public Animator hudAnimator;
    public Animator cityCardButtonAnimator;
    double curReward;
    string curPlotName;

    GameObject rewardPlot;
    /// <summary>
    /// The glow that PlayGlowAnim currently has lit; it is turned off before the next one lights.
    /// </summary>
    public GameObject oldGlowObj = null;

    void OnEnable() {
        // Cleared so that glows from the previous show are not added a second time.
        tempPlotGlow.Clear ();
        discoLightUI.SetActive (true);
        audioManagerObj.SetActive (false);

        handUI = GameObject.Find ("gameHand");

        if (handUI != null) {
            handUI.SetActive (false);
        }

        tutUI = GameObject.Find ("TutUI");
       
        if (tutUI != null) {
            tutUI.SetActive (false);
        }

        // Bonus music plays only while the town is active; the regular audio manager object was
        // switched off above.
        if (StaticValue.isTownActiveBool) {
            discoAudioSource.clip = AudioManager.Instance.townBonusMusic;
            discoAudioSource.Play ();
        }

        gameManager = FindObjectOfType<GameManager> ();

        int totalActive = 0;
        for(int i = 0; i < gameManager.PlotList.Count; i++) {
            TileManager tileMan = gameManager.PlotList [i].GetComponent<TileManager> ();
            // Progress bars and coin texts are hidden on every plot while the show runs, and
            // producing plots are counted for the branch below.
            tileMan.progressBar.SetActive (false);

            tileMan.generatedCoinTxt.gameObject.GetComponent<MeshRenderer> ().enabled = false;
            tileMan.generatedCoinShadowTxt.gameObject.GetComponent<MeshRenderer> ().enabled = false;

            if (tileMan.isProductionStart) {
                totalActive++;
            }

        }

        // When exactly nine plots are producing, the tiered roll runs; otherwise the weighted pick
        // runs directly.
        if (totalActive == 9) {
            //set all plot probability
            AllPlotUnlockProbability ();
        } else {
            PlotUnlockProbability ();
        }

        // Starts the clock in Update; PlayGlowAnim, scheduled during the pick above, checks this
        // flag before each hop.
        isTileDiscoActive = true;
        hudAnimator.gameObject.SetActive (false);
        cityCardButtonAnimator.gameObject.SetActive (false);

        discoSetupObj.SetActive (true);

        // Resets the hop delay that the previous show shortened.
        tileGlowTime = 0.2f;
    }

    void OnDisable() {
        if(audioManagerObj != null)
            audioManagerObj.SetActive (true);

        // Runs when Update deactivates the object at the end of the show; it restores the audio
        // manager and rechecks coin upgrades.
        gameManager.CheckCoinUpgradeAvailable ();
        Debug.Log ("GameMan");
    }
    //this function will work only all plot are active
    void AllPlotUnlockProbability() {
        // Rolls 0 to 100; the three ranges log different labels, but each one calls
        // PlotUnlockProbability, so the result is the same weighted single-plot pick.
        int tempProb = UnityEngine.Random.Range (0, 101);
        if (tempProb <= 75) {
           
            Debug.Log ("Single plot rewards...");
            PlotUnlockProbability ();
        } else if (tempProb > 75 && tempProb <= 95) {
            
            Debug.Log ("Tripple plot rewards...");
            PlotUnlockProbability ();

        } else {
            
            Debug.Log ("Jackc pot rewards...");
            PlotUnlockProbability ();
        }
    }

    void SinglePlotReward() {
        Debug.Log ("single plot reward...");

        int rPlot = UnityEngine.Random.Range (0, 100);
    }

    void PlotUnlockProbability() {
        Debug.Log ("disco reward...");

        int probTotal = 0;
        tempPlotProb.Clear ();

        for(int i = 0; i < gameManager.PlotList.Count; i++) {
            TileManager tileMan = gameManager.PlotList [i].GetComponent<TileManager> ();
            if (tileMan.isProductionStart) {
                // Idle plots add nothing to the total, so their range is empty and they cannot
                // win.
                probTotal += plotProbList [i];
            }
            // An entry is added for every plot, producing or not, so tempPlotProb[i] lines up with
            // PlotList[i].
            tempPlotProb.Add(probTotal);
        }

        // Random.Range with ints excludes the maximum, so pick lies in 1..probTotal. With weights
        // 10, 20, 30 and plot 2 idle, the totals are 10, 10, 40: picks 1-10 choose plot 1, picks
        // 11-40 choose plot 3, and the range for plot 2, (10, 10], is empty.
        int pick = UnityEngine.Random.Range (1, probTotal + 1);
        Debug.Log ("max number : " + pick);
        if (pick <= tempPlotProb [0]) {
            Debug.Log ("plot 1 reward---> ");

            TileManager t1 = gameManager.PlotList [0].GetComponent<TileManager> ();
            // A plot with no pending coins gets an amount from its elapsed share of
            // currentEarning. That share is scaled by the global and plot profit factors, plus
            // earnOffset, so the multiplier below has something to scale.
            if (t1.generatedCoin == 0) {
                double coinCost = GameCalculations.Instance.RainbowCoinCalculation (t1.coinGenTimer, t1.timer, t1.currentEarning); 
                t1.generatedCoin = (coinCost +
                                     t1.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit *
                                     StaticValue.rainProfit * t1.plotProfit * t1.plantMultiplier * t1.plotMultiplier *
                                     StaticValue.gemsProfit + StaticValue.earnOffset;
            }
            // The multiplied amount replaces the plot's pending coins and is also passed on as the
            // reward that ShowPopup shows and credits.
            t1.generatedCoin = t1.generatedCoin * RewardProbability ();
            t1.UpdatePlotCoins ();
            ShowRainbowRewardPopup (t1.generatedCoin, t1.plotName, 0);

        } else if (pick > tempPlotProb [0] && pick <= tempPlotProb [1]) {
            Debug.Log ("plot 2 reward---> ");

            TileManager t2 = gameManager.PlotList [1].GetComponent<TileManager> ();

            if (t2.generatedCoin == 0) {
                double coinCost = GameCalculations.Instance.RainbowCoinCalculation (t2.coinGenTimer, t2.timer, t2.currentEarning); 
                t2.generatedCoin = (coinCost +
                                     t2.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit *
                                     StaticValue.rainProfit * t2.plotProfit * t2.plantMultiplier * t2.plotMultiplier *
                                     StaticValue.gemsProfit + StaticValue.earnOffset;
                // Each later branch applies the same steps to its own plot index; the multiplier
                // is applied in both arms, which matches plot 1 applying it after its if.
                t2.generatedCoin = t2.generatedCoin * RewardProbability ();
            } else {
                t2.generatedCoin = t2.generatedCoin * RewardProbability ();
            }

            t2.UpdatePlotCoins ();
            ShowRainbowRewardPopup (t2.generatedCoin, t2.plotName, 1);
        } else if (pick > tempPlotProb [1] && pick <= tempPlotProb [2]) {
            Debug.Log ("plot 3 reward---> ");
            TileManager t3 = gameManager.PlotList [2].GetComponent<TileManager> ();

            if (t3.generatedCoin == 0) {
                double coinCost = GameCalculations.Instance.RainbowCoinCalculation (t3.coinGenTimer, t3.timer, t3.currentEarning); 
                t3.generatedCoin = (coinCost +
                                     t3.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit *
                                     StaticValue.rainProfit * t3.plotProfit * t3.plantMultiplier * t3.plotMultiplier *
                                     StaticValue.gemsProfit + StaticValue.earnOffset;
                t3.generatedCoin = t3.generatedCoin * RewardProbability ();
            } else {
                t3.generatedCoin = t3.generatedCoin * RewardProbability ();
            }

            t3.UpdatePlotCoins ();
            ShowRainbowRewardPopup (t3.generatedCoin, t3.plotName, 2);
        } else if (pick > tempPlotProb [2] && pick <= tempPlotProb [3]) {
            Debug.Log ("plot 4 reward---> ");
            TileManager t4 = gameManager.PlotList [3].GetComponent<TileManager> ();

            if (t4.generatedCoin == 0) {
                double coinCost = GameCalculations.Instance.RainbowCoinCalculation (t4.coinGenTimer, t4.timer, t4.currentEarning); 
                t4.generatedCoin = (coinCost +
                                     t4.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit *
                                     StaticValue.rainProfit * t4.plotProfit * t4.plantMultiplier * t4.plotMultiplier *
                                     StaticValue.gemsProfit + StaticValue.earnOffset;
                t4.generatedCoin = t4.generatedCoin * RewardProbability ();
            } else {
                t4.generatedCoin = t4.generatedCoin * RewardProbability ();
            }

            t4.UpdatePlotCoins ();
            ShowRainbowRewardPopup (t4.generatedCoin, t4.plotName, 3);
        } else if (pick > tempPlotProb [3] && pick <= tempPlotProb [4]) {
            Debug.Log ("plot 5 reward---> ");

            TileManager t5 = gameManager.PlotList [4].GetComponent<TileManager> ();

            if (t5.generatedCoin == 0) {
                double coinCost = GameCalculations.Instance.RainbowCoinCalculation (t5.coinGenTimer, t5.timer, t5.currentEarning); 
                t5.generatedCoin = (coinCost +
                                     t5.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit *
                                     StaticValue.rainProfit * t5.plotProfit * t5.plantMultiplier * t5.plotMultiplier *
                                     StaticValue.gemsProfit + StaticValue.earnOffset;
                t5.generatedCoin = t5.generatedCoin * RewardProbability ();
            } else {
                t5.generatedCoin = t5.generatedCoin * RewardProbability ();
            }

            t5.UpdatePlotCoins ();
            ShowRainbowRewardPopup (t5.generatedCoin, t5.plotName, 4);
        } else if (pick > tempPlotProb [4] && pick <= tempPlotProb [5]) {
            Debug.Log ("plot 6 reward---> ");

            TileManager t6 = gameManager.PlotList [5].GetComponent<TileManager> ();

            if (t6.generatedCoin == 0) {
                double coinCost = GameCalculations.Instance.RainbowCoinCalculation (t6.coinGenTimer, t6.timer, t6.currentEarning); 
                t6.generatedCoin = (coinCost +
                                     t6.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit *
                                     StaticValue.rainProfit * t6.plotProfit * t6.plantMultiplier * t6.plotMultiplier *
                                     StaticValue.gemsProfit + StaticValue.earnOffset;
                t6.generatedCoin = t6.generatedCoin * RewardProbability ();
            } else {
                t6.generatedCoin = t6.generatedCoin * RewardProbability ();
            }

            t6.UpdatePlotCoins ();
            ShowRainbowRewardPopup (t6.generatedCoin, t6.plotName, 5);
        } else if (pick > tempPlotProb [5] && pick <= tempPlotProb [6]) {
            Debug.Log ("plot 7 reward---> ");

            TileManager t7 = gameManager.PlotList [6].GetComponent<TileManager> ();

            if (t7.generatedCoin == 0) {
                double coinCost = GameCalculations.Instance.RainbowCoinCalculation (t7.coinGenTimer, t7.timer, t7.currentEarning); 
                t7.generatedCoin = (coinCost +
                                     t7.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit *
                                     StaticValue.rainProfit * t7.plotProfit * t7.plantMultiplier * t7.plotMultiplier *
                                     StaticValue.gemsProfit + StaticValue.earnOffset;
                t7.generatedCoin = t7.generatedCoin * RewardProbability ();
            } else {
                t7.generatedCoin = t7.generatedCoin * RewardProbability ();
            }

            t7.UpdatePlotCoins ();
            ShowRainbowRewardPopup (t7.generatedCoin, t7.plotName, 6);
        } else if (pick > tempPlotProb [6] && pick <= tempPlotProb [7]) {
            Debug.Log ("plot 8 reward---> ");

            TileManager t8 = gameManager.PlotList [7].GetComponent<TileManager> ();

            if (t8.generatedCoin == 0) {
                double coinCost = GameCalculations.Instance.RainbowCoinCalculation (t8.coinGenTimer, t8.timer, t8.currentEarning); 
                t8.generatedCoin = (coinCost +
                                     t8.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit *
                                     StaticValue.rainProfit * t8.plotProfit * t8.plantMultiplier * t8.plotMultiplier *
                                     StaticValue.gemsProfit + StaticValue.earnOffset;
                t8.generatedCoin = t8.generatedCoin * RewardProbability ();
            } else {
                t8.generatedCoin = t8.generatedCoin * RewardProbability ();
            }

            t8.UpdatePlotCoins ();
            ShowRainbowRewardPopup (t8.generatedCoin, t8.plotName, 7);
        } else if (pick > tempPlotProb [7] && pick <= tempPlotProb [8]) {
            Debug.Log ("plot 9 reward---> ");

            TileManager t9 = gameManager.PlotList [8].GetComponent<TileManager> ();

            if (t9.generatedCoin == 0) {
                double coinCost = GameCalculations.Instance.RainbowCoinCalculation (t9.coinGenTimer, t9.timer, t9.currentEarning); 
                t9.generatedCoin = (coinCost +
                                     t9.cardProfit) * StaticValue.earningMultiplier * StaticValue.allProfit *
                                     StaticValue.rainProfit * t9.plotProfit * t9.plantMultiplier * t9.plotMultiplier *
                                     StaticValue.gemsProfit + StaticValue.earnOffset;
                t9.generatedCoin = t9.generatedCoin * RewardProbability ();
            } else {
                t9.generatedCoin = t9.generatedCoin * RewardProbability ();
            }

            t9.UpdatePlotCoins ();
            ShowRainbowRewardPopup (t9.generatedCoin, t9.plotName, 8);
        }

    }

    double RewardProbability() {
        double rv = 0;
        int rand = 0;
        tempRewardProb.Clear ();

        // Rolls 0 to 100 into four ranges with different log labels; each range sets rv to 4, so
        // every roll returns 4, which matches the "4x" text in ShowPopup.
        int probValue = UnityEngine.Random.Range (0, 101);
        if (probValue <= 80) {
            Debug.Log ("reward is - 2x profit...");
            rv = 4;
        } else if (probValue > 80 && probValue <= 90) {
            Debug.Log ("reward is - 3x profit...");
            rv = 4;
        } else if (probValue > 90 && probValue <= 98) {
            Debug.Log ("reward is - 4x profit...");
            rv = 4;
        } else if (probValue > 98 && probValue <= 100) {
            Debug.Log ("reward is - 5x profit...");
            rv = 4;
        }

        // Also stored in the public rValue field.
        rValue = rv;

        return rv;
    } 

    void Update() {
        if (isTileDiscoActive) {
            curTime += Time.deltaTime;
            // Ends the show once maxTime has passed; curTime is reset so the next show starts from
            // zero.
            if (curTime > maxTime) {
                curTime = 0;
                // Clearing the flag also stops PlayGlowAnim from scheduling more hops.
                isTileDiscoActive = false;

                oldGlowObj.SetActive (false);
                plotGlowList [rewardPlotID].SetActive (true);

                discoLightUI.SetActive (false);
                gameObject.SetActive (false);

                rewardPlot = gameManager.PlotList [rewardPlotID];

                Vector3 plotPos = plotGlowList [rewardPlotID].transform.position;

                // The coin effect is placed at the winner's glow, pulled forward to z -1 and
                // turned 270 degrees on x.
                GameObject effObj = Instantiate (coinEffect, new Vector3(plotPos.x, plotPos.y, -1), Quaternion.Euler (270, 0, 0));

                AudioManager.Instance.PlayPlotSelectedAudio ();

                // The other producing plots go back to idle while the winner keeps dancing.
                setDefaultAnimationAfterFinish ();

                // The popup follows 2.5 seconds after the winner lights up.
                Invoke ("ShowPopup", 2.5f);

            }
        }
    }

    void ShowPopup() {
        // Fills the popup texts from curReward and curPlotName, which ShowRainbowRewardPopup set;
        // the item text names 4x, the value RewardProbability returns.
        UIControl.Instance.rainbowDanceRewardPopup.SetActive (true);

        Text rwdTxt = UIControl.Instance.rainbowDanceRewardPopup.transform.FindChild ("Root").transform.FindChild ("rainbowRewardTxt").GetComponent<Text> ();
        rwdTxt.text = "" + gameManager.currencyControl.myCalc (curReward);

        Text rItemTxt = UIControl.Instance.rainbowDanceRewardPopup.transform.FindChild ("Root").transform.FindChild ("rewardItemTxt").GetComponent<Text> ();
        rItemTxt.text = curPlotName + "s Profit : 4x";

        foreach(GameObject obj in plotGlowList)
            obj.SetActive (false);
        
        discoSetupObj.SetActive (false);
        // Adds the reward to the coin total before refreshing the UI, then collects the winning
        // plot through GameManager.
        StaticValue.totalCoins = StaticValue.totalCoins + curReward;

        UIControl.Instance.UpdateCoin ();

        Debug.Log ("coin collection run here...");
        gameManager.CollectCoins(rewardPlot);
    }

    void ShowRainbowRewardPopup(double rewardValue, string plotName, int plotID) {
        Debug.Log ("Reward Plot :-----> " + plotName + " == " + plotID);
        // Stores the reward and plot name for ShowPopup, which runs after the show ends.
        curReward = rewardValue;
        curPlotName = plotName;

        //play the tile animation
        AnimationPlotEffect ();

        // Schedules the first glow hop after tileGlowTime; each hop then schedules the next.
        Invoke ("PlayGlowAnim", tileGlowTime);
        Debug.Log ("finish animation...  " + plotID);

        // Update reads this index when the show ends.
        rewardPlotID = plotID;

        // highestBonus keeps the largest reward seen so far.
        if (StaticValue.highestBonus < rewardValue)
            StaticValue.highestBonus = rewardValue;
    }

    void PlayGlowAnim() {
        // Stops the chain once Update has ended the show.
        if (!isTileDiscoActive)
            return;

        // Hops speed up by tileGlowTimeOffset until the delay is 0.05 or less. With an offset of
        // 0.04, the later delays run 0.16, 0.12, 0.08, 0.04 and then stay at 0.04; with the
        // default of 0 the delay stays at 0.2.
        if (tileGlowTime > 0.05f)
            tileGlowTime -= tileGlowTimeOffset;

        if (tempPlotGlow.Count > 0) {
            if (oldGlowObj != null)
                oldGlowObj.SetActive (false);

            // Picks any producing plot's glow, which may be the same one as the last hop.
            int rand = UnityEngine.Random.Range (0, tempPlotGlow.Count);
            tempPlotGlow [rand].gameObject.SetActive (true);

            oldGlowObj = tempPlotGlow [rand];

            // Reschedules only while there are glows to choose from; an empty list ends the chain.
            Invoke ("PlayGlowAnim", tileGlowTime);
        }

    }

    void AnimationPlotEffect() {
        // Collects the glows of producing plots into tempPlotGlow and starts their dance; the loop
        // runs over plotGlowList and indexes PlotList with the same i.
        for(int i = 0; i < plotGlowList.Count; i++) {
            TileManager tileMan = gameManager.PlotList [i].GetComponent<TileManager> ();
            if (tileMan.isProductionStart) {
                tempPlotGlow.Add (plotGlowList [i]);
                //run the dance animaiton
                tileMan.plotAnimControl.DanceAnimation ();  
            }

        }
    }

    void DisableDiscoLight()
    {
        discoLightUI.SetActive(false);
    }

    void TrippleReward() {
        // Rolls 0 to 99 into bands of 20, 20, 20, 20, 15 and 5 that only log a result, then starts
        // the plot dances.
        int rand = UnityEngine.Random.Range (0, 100);

        if (rand < 20) {
            Debug.Log ("got 3 common cards-------------");
        } else if (rand >= 20 && rand < 40) {
            Debug.Log ("got common, common, epic card------------");
        } else if (rand >= 40 && rand < 60) {
            Debug.Log ("got common, common, rare-----------------");
        } else if (rand >= 60 && rand < 80) {
            Debug.Log ("got common, rare, epic card-------------");
        } else if (rand >= 80 && rand < 95) {
            Debug.Log ("got rare care plot4, plot5, plot6--------------");
        } else {
            Debug.Log ("got epic card plot7, plot8, plot9-----------------");
        }

        AnimationPlotEffect ();
    }

    void setDefaultAnimationAfterFinish() {
        for(int i = 0; i < plotGlowList.Count; i++) {
            TileManager tileMan = gameManager.PlotList [i].GetComponent<TileManager> ();

            // The winner at rewardPlotID is skipped so it keeps dancing; other producing plots get
            // IdleAnimation with their plot number and 0.5.
            if (tileMan.isProductionStart && i != rewardPlotID) {
                tileMan.plotAnimControl.IdleAnimation (tileMan.plotNumber, 0.5f);
            }
        }
    }

} //END Class
