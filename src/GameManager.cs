/*
 * Runs the farm-plot loop. Awake copies each tile's data from LevelManager onto the matching
 * TileManager and PlantingControl by list index. Start loads the save, names and initialises the
 * tiles and prunes karma upgrades. Each frame, a tap or drag on a collider tagged "tile" either
 * collects that plot's coins (unlocking it first if locked) or, while isReadyToHarvest is set,
 * harvests it. A sell completes once every unlocked plot is harvested, turning karma into rupees.
 * Most shared state is in static StaticValue fields, and town mode swaps art, animations, music
 * and card lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake by FindObjectOfType, which replaces any value assigned in the inspector.
    /// </summary>
    public LevelManager levelManager;
    public PlotSpriteData plotSpriteData;
    public CurrencyControl currencyControl;
    public UIControl uiControl;
    /// <summary>
    /// Each entry carries a TileManager. Index i pairs with PlantList[i] and
    /// levelManager.tileData[i], so all three lists must be at least PlotList.Count long.
    /// UnlockChestBox also reads index 5 directly.
    /// </summary>
    public List<GameObject> PlotList = new List<GameObject>();
    public List<GameObject> PlantList = new List<GameObject>();
    public GameObject tilesObj;
    public GameObject plantingObj;
    /// <summary>
    /// While true, taps and drags on tiles harvest instead of collecting coins.
    /// </summary>
    public bool isReadyToHarvest;
    public double tKarma;
    public GameObject rainControl;
    public GameObject harvestControl;
    public GameObject rainbowSystem;
    public GameObject trainObj;
    public GameObject multiplierBoardObj;
    public GameObject rainbowDanceControlObj;
    public Animator plotCoinEffectAnimator;
    public List<string> plantEventNameList = new List<string>();
    public List<RectTransform> coinEffectAnimatorList;
    public GameObject chestFromPlotEff;
    public GameObject coinEffectPF;
    public Animator coinHUDAnimator;
    /// <summary>
    /// Set by any horizontal mouse motion while the button is held and cleared on release.
    /// CollectCoins returns early on a locked plot while it is set, so dragging across a locked
    /// plot never buys it.
    /// </summary>
    public bool isMouseMove;
    public string newTile;
    /// <summary>
    /// Drag actions fire only when the collider under the pointer has a different name from this
    /// value.
    /// </summary>
    public string curTile;
    /// <summary>
    /// Re-armed whenever a drag crosses a non-tile collider and cleared after a drag collection.
    /// One drag therefore collects one tile between crossings of non-tile colliders.
    /// </summary>
    public bool isSwipeCollect;

    /// <summary>
    /// Running total of karma banked by ResetAllPlot and by a completed harvest. Nothing in this
    /// class resets it. Each harvest copies it into StaticValue.gotRupees.
    /// </summary>
    public double collectedSeed;
    /// <summary>
    /// Counts producing plots harvested. The sell completes when it equals
    /// StaticValue.unlockPlotIndex. Nothing in this class resets it.
    /// </summary>
    public int harvestIndex;
    public SpriteRenderer gameBG;

    public Spine.Unity.SkeletonAnimation upgradeButtonAnimation;
    public Spine.Unity.SkeletonAnimation multiplierButtonAnimation;
    public Spine.Unity.SkeletonAnimation shopButtonAnimation;
    public Spine.Unity.SkeletonAnimation trainButtonAnimation;

    /// <summary>
    /// Skeleton assets swapped onto the four HUD buttons by SetTownData.
    /// </summary>
    public Spine.Unity.SkeletonDataAsset townUpgradeButtonAnim;
    public Spine.Unity.SkeletonDataAsset townMultiplierButtonAnim;
    public Spine.Unity.SkeletonDataAsset townShopButtonAnim;
    public Spine.Unity.SkeletonDataAsset townTrainButtonAnim;

    public Sprite villageBGSprite;
    public Sprite townBGSprite;
    public Sprite whatsNextSprite;

    /// <summary>
    /// The lookups must come first, because SetPlotData reads levelManager, currencyControl and
    /// plotSpriteData. The train stays hidden until ActiveTrain sees five unlocked plots.
    /// </summary>
    void Awake()
    {
        levelManager = FindObjectOfType<LevelManager>();
        currencyControl = FindObjectOfType<CurrencyControl>();
        plotSpriteData = FindObjectOfType<PlotSpriteData>();
        uiControl = FindObjectOfType<UIControl>();

        trainObj.SetActive(false);
        SetPlotData();
    }

    void Start()
    {
        // Save data is loaded before the upgrade processing and TileInit below, so those steps see
        // the restored values.
        meGameController gameData = FindObjectOfType<meGameController>();
        gameData.LoadData();



        SetPlotName();
        TimeManager timeManager = FindObjectOfType<TimeManager>();
        timeManager.isGameLoaded = true;

        levelManager.ProcessCoinUpgradeData();
        levelManager.ProcessKarmaUpgradeData();

        // Removes karma upgrade entries whose id appears in StaticValue.karmaUpgradeIds. Both
        // lists come from LevelManager processing and static state.
        for (int i = 0; i < StaticValue.karmaUpgradeIds.Count; i++)
        {
            for (int j = 0; j < levelManager.karmaUpgradeData.Count; j++)
            {
                if (StaticValue.karmaUpgradeIds[i] == levelManager.karmaUpgradeData[j].id)
                {
                    levelManager.karmaUpgradeData.RemoveAt(j);
                }
            }
        }

        // Tiles are initialised last, after names and upgrade data are in place.
        for (int i = 0; i < PlotList.Count; i++)
        {
            TileManager tm = PlotList[i].GetComponent<TileManager>();
            tm.TileInit();
        }

        uiControl.cityCardButtonObj.SetActive(true);
    }

    /// <summary>
    /// Copies names by index, so levelManager.tileData needs at least PlotList.Count entries.
    /// </summary>
    void SetPlotName()
    {
        for (int i = 0; i < (PlotList.Count); i++)
        {
            TileManager tm = PlotList[i].GetComponent<TileManager>();
            tm.plotName = levelManager.tileData[i].Name;
        }
    }

    void Update()
    {
        // All tap and swipe handling stops while StaticValue.isUiActive is set.
        if (StaticValue.isUiActive) return;

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // GetRayIntersection returns the first 2D collider along the camera ray through the
            // pointer. hit.collider is null when nothing is hit.
            RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);

            if (hit.collider != null && hit.collider.tag == "tile" && !isReadyToHarvest)
            {
                CollectCoins(hit.collider.gameObject);
                // Only a coin collection re-checks whether the cheapest coin upgrade has become
                // affordable.
                CheckCoinUpgradeAvailable();
            }
            else if (hit.collider != null && hit.collider.tag == "tile" && isReadyToHarvest)
            {
                HarvestPlot(hit.collider.gameObject);
            }
        }

        // Runs every frame, including the press frame, because GetMouseButton is also true on that
        // frame. Its own guards decide whether the hit acts again.
        SwipeToCollectCoin();
    }

    void CheckMouseMovement()
    {
        // Only horizontal motion counts, in either direction. Vertical movement alone leaves the
        // flag unchanged.
        if (Input.GetAxis("Mouse X") < 0)
            isMouseMove = true;
        if (Input.GetAxis("Mouse X") > 0)
            isMouseMove = true;

    }

    void SwipeToCollectCoin()
    {
        if (Input.GetMouseButton(0))
        {
            CheckMouseMovement();

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);

            if (hit.collider != null)
            {
                // Records the name of whatever collider is under the pointer, tile or not.
                newTile = hit.collider.name;
                if (hit.collider.tag != "tile")
                {
                    isSwipeCollect = true;
                }
            }

            // Example: drag from tile A over a non-tile collider onto tile B. The crossing sets
            // isSwipeCollect, B is collected and the flag clears. Moving on to tile C without
            // crossing another non-tile collider collects nothing. Harvesting while dragging needs
            // no such crossing.
            if (hit.collider != null && hit.collider.tag == "tile" && curTile != newTile && !isReadyToHarvest && isSwipeCollect)
            {
                CollectCoins(hit.collider.gameObject);
                isSwipeCollect = false;
                CheckCoinUpgradeAvailable();
            }
            else if (hit.collider != null && hit.collider.tag == "tile" && curTile != newTile && isReadyToHarvest)
            {
                HarvestPlot(hit.collider.gameObject);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Release clears the movement flag so that the next plain tap can unlock a plot.
            isMouseMove = false;
        }
    }

    void ChoosePlot(TileManager tm)
    {
        uiControl.choosePlotPopup.SetActive(true);
        // The popup controller is given the TileManager before Init, so Init can read the chosen
        // plot.
        uiControl.choosePlotPopup.GetComponent<ChoosPlotOptionUiController>().tm = tm;
        uiControl.choosePlotPopup.GetComponent<ChoosPlotOptionUiController>().Init();
    }

    /// <summary>
    /// Public unlock path that matches the village branch of CollectCoins. Unlike that branch, it
    /// also resets currentEarning to initialEarning and shows the rainbow button without checking
    /// isBonuTimeDone.
    /// </summary>
    public void PlacePlot(TileManager tm)
    {
        AudioManager.Instance.PlayUnlockPlotAudio();
        tm.plotSprite.GetComponent<Animator>().enabled = true;
        tm.plotSprite.GetComponent<Animator>().enabled = false;
        // The plot sprite is left at a fixed 0.9 scale.
        tm.plotSprite.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        // Removing UnlockPlot from the tile object.
        Destroy(tm.gameObject.GetComponent<UnlockPlot>());

        tm.SetTileSprites(tm.gameObject.name, tm);

        tm.isProductionStart = true;
        tm.currentEarning = tm.initialEarning;
        tm.isUnlock = true;

        tm.plotCostTxt.gameObject.SetActive(false);
        tm.plotCostShadowTxt.gameObject.SetActive(false);

        // The plot's cost is subtracted from the global coin total and the HUD is refreshed.
        StaticValue.totalCoins -= tm.tileCost;
        UIControl.Instance.UpdateCoin();

        // Production starts with a fresh timer and a fully visible progress bar, coin icon
        // included.
        tm.isTimerRun = true;
        tm.timer = 0;
        tm.progressBarControl.enabled = true;
        tm.progressBarControl.pbBG.enabled = true;
        tm.progressBarControl.pbBar.enabled = true;
        tm.progressBarControl.coinIcon.enabled = true;

        // Counts unlocked plots. Harvest completion, the rainbow button (3 or more) and the train
        // (exactly 5) all read it.
        StaticValue.unlockPlotIndex += 1;

        levelManager.ProcessCoinUpgradeData();

        CardManager cm = FindObjectOfType<CardManager>();
        if (cm != null)
        {
            // cardData is indexed by plotNumber - 1, so plot numbers are 1-based.
            cm.cardData[tm.plotNumber - 1].cardLock = false;
        }
        // Raises unlockCards to at least unlockPlotIndex, otherwise adds one. Example: unlockCards
        // 2 and new index 3 gives 3. unlockCards 4 and new index 3 gives 5.
        if (StaticValue.unlockCards < StaticValue.unlockPlotIndex)
        {
            StaticValue.unlockCards = StaticValue.unlockPlotIndex;
            uiControl.UpdateCardCount();
        }
        else
        {
            StaticValue.unlockCards += 1;
            uiControl.UpdateCardCount();
        }

        if (StaticValue.unlockPlotIndex >= 3)
            UIControl.Instance.ActivateRainbowButton();

        UnlockChestBox();
        ActiveTrain();

        if (!TutorialController.instance.isTutorialFinished())
        {
            TutorialController.instance.onPlotUnlock(tm.plotNumber);
        }

        meAnalyticsController.instance.setPlotUnlockEvent(tm.plotNumber);
        mePluginManager.instance.PlotUnlocAchievement(tm.plotNumber);

        // The rate-us popup appears only when plot 5 is unlocked, the harvest count is positive
        // and even, and no "RateUs" key is saved. Counts 2 and 4 qualify; 0, 1 and 3 do not.
        if (StaticValue.totalHarvestCount > 0 && tm.plotNumber == 5 && (StaticValue.totalHarvestCount % 2) == 0 && !PlayerPrefs.HasKey("RateUs"))
        {
            UIControl.Instance.rateUsPopup.SetActive(true);
        }
    }

    /// <summary>
    /// Works in two phases. First, a plot that is not producing is unlocked while plant mode is
    /// off; in town mode the choose-plot popup opens instead. Second, any generated coins are paid
    /// out, which may award a chest.
    /// </summary>
    public void CollectCoins(GameObject plotObj)
    {
        TileManager tm = plotObj.GetComponent<TileManager>();
        if (!tm.isProductionStart && !uiControl.isPlantModeActive)
        {
            // A moving drag skips unlocking and also returns before collecting anything.
            if (isMouseMove) return;
            if (StaticValue.isTownActiveBool)
            {
                ChoosePlot(tm);
            }
            else
            {
                AudioManager.Instance.PlayUnlockPlotAudio();
                tm.plotSprite.GetComponent<Animator>().enabled = true;
                tm.plotSprite.GetComponent<Animator>().enabled = false;
                tm.plotSprite.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                Destroy(tm.gameObject.GetComponent<UnlockPlot>());

                tm.SetTileSprites(plotObj.name, tm);

                tm.isProductionStart = true;
                tm.isUnlock = true;

                tm.plotCostTxt.gameObject.SetActive(false);
                tm.plotCostShadowTxt.gameObject.SetActive(false);

                StaticValue.totalCoins -= tm.tileCost;
                UIControl.Instance.UpdateCoin();

                tm.isTimerRun = true;
                tm.timer = 0;
                tm.progressBarControl.enabled = true;
                tm.progressBarControl.pbBG.enabled = true;
                tm.progressBarControl.pbBar.enabled = true;
                tm.progressBarControl.coinIcon.enabled = true;

                StaticValue.unlockPlotIndex += 1;

                levelManager.ProcessCoinUpgradeData();


                CardManager cm = FindObjectOfType<CardManager>();
                if (cm != null)
                {
                    cm.cardData[tm.plotNumber - 1].cardLock = false;
                }
                if (StaticValue.unlockCards < StaticValue.unlockPlotIndex)
                {
                    StaticValue.unlockCards = StaticValue.unlockPlotIndex;
                    uiControl.UpdateCardCount();
                }
                else
                {
                    StaticValue.unlockCards += 1;
                    uiControl.UpdateCardCount();
                }

                // In the village, the rainbow button also waits for uiControl.isBonuTimeDone.
                if (StaticValue.unlockPlotIndex >= 3 && uiControl.isBonuTimeDone)
                    UIControl.Instance.ActivateRainbowButton();

                UnlockChestBox();
                ActiveTrain();

                if (!TutorialController.instance.isTutorialFinished())
                {
                    TutorialController.instance.onPlotUnlock(tm.plotNumber);
                }

                meAnalyticsController.instance.setPlotUnlockEvent(tm.plotNumber);
                mePluginManager.instance.PlotUnlocAchievement(tm.plotNumber);

                if (StaticValue.totalHarvestCount > 0 && tm.plotNumber == 5 && (StaticValue.totalHarvestCount % 2) == 0 && !PlayerPrefs.HasKey("RateUs"))
                {
                    UIControl.Instance.rateUsPopup.SetActive(true);
                }
            }
        }

        // A plot with no generated coins ends here, so the payout, chest check, effects and XP
        // below run only when coins exist.
        if (tm.generatedCoin == 0) return;

        // Restarts a stopped production timer. Here the coin icon is hidden, whereas the unlock
        // path shows it.
        if (!tm.isTimerRun)
        {
            tm.isTimerRun = true;
            tm.timer = 0;
            tm.progressBarControl.enabled = true;
            tm.progressBarControl.pbBG.enabled = true;
            tm.progressBarControl.pbBar.enabled = true;
            tm.progressBarControl.coinIcon.enabled = false;
        }

        XPCalculation xpCalculation = FindObjectOfType<XPCalculation>();
        // The payout is generatedCoin times rainbowProfit, added to four separate totals. Example:
        // 50 coins at rainbowProfit 2 adds 100 to each.
        StaticValue.totalCoins += tm.generatedCoin * StaticValue.rainbowProfit;
        tm.totalGeneratedCoins += tm.generatedCoin * StaticValue.rainbowProfit;
        StaticValue.collectedCoinsForXP += tm.generatedCoin * StaticValue.rainbowProfit;
        StaticValue.rainbowProfitCollected += tm.generatedCoin * StaticValue.rainbowProfit;

        tm.generatedCoin = 0;
        tm.generatedCoinTxt.text = "" + tm.generatedCoin;
        tm.generatedCoinShadowTxt.text = "" + tm.generatedCoin;
        tm.TileCoinDisable();
        tm.plotCoin.SetActive(false);
        // Runs after totalGeneratedCoins has been increased by this payout.
        tm.KarmaCalculation();

        UIControl.Instance.UpdateCoin();

        tm.plotAnimControl.TouchAnimation(1f);

        if (TutorialController.instance.isCollectionTutorial())
        {
            StaticValue.tutorialIndex += 1;
            TutorialController.instance.startTutorial();
        }

        // The coin threshold grows geometrically. Example: maxCoinForChest 1000 with multiplier 10
        // awards one chest and moves the next threshold to 10000. At most one chest is awarded per
        // collection, however far the total overshoots.
        if (StaticValue.totalCoins >= levelManager.maxCoinForChest && StaticValue.unlockCards >= 6)
        {
            Debug.Log("============================================= Got Chest ===================================================");
            chestFromPlotEff.SetActive(true);
            Debug.Log("aaaaaaaaaaaaaaaaaa chest added....");
            StaticValue.chestCount++;

            RRChestSystem rrChestSys = FindObjectOfType<RRChestSystem>();
            rrChestSys.UpdateChestNotification();

            levelManager.maxCoinForChest *= levelManager.nextCoinForChestMultiplier;
            UpdateChestBox();
            meAnalyticsController.instance.setChestReceivedEvent("Coin_Collection");
        }

        tm.progressBarControl.coinIcon.GetComponent<AudioSource>().Play();

        // Flies a UI coin from the plot's coin icon to the HUD coin icon.
        CreateCoinCollectEffect(tm.plotNumber, tm.progressBarControl.coinIcon.transform.position);

        // XP is computed last, using the XPCalculation found before the payout.
        xpCalculation.TapXpCalculation(plotObj);

        mePluginManager.instance.EarnAchievement();
    }

    void CreateCoinCollectEffect(int index, Vector2 pos)
    {
        // No effect is created while UI is active.
        if (StaticValue.isUiActive) return;

        GameObject eff = Instantiate(coinEffectPF, new Vector3(0, 0, 0), Quaternion.identity);
        // Setting transform.parent keeps the world transform, which rescales the object under the
        // UI. The next line restores a local scale of 1.
        eff.transform.parent = uiControl.transform;
        eff.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        eff.GetComponent<UIFlyToPos>().FlyToPos(pos, uiControl.hudCoinIcon.gameObject);
    }

    /// <summary>
    /// Compares total coins with the price of the first coin upgrade, prefixCost * costMultiplier ^
    /// multiplierPow. Example: 100 * 1.5^2 = 225. coinUpgradeData must not be empty. The open
    /// animation and sound play only when the shop is not already marked open; otherwise the button
    /// goes idle.
    /// </summary>
    public void CheckCoinUpgradeAvailable()
    {
        Debug.Log("upgrade sizes : " + levelManager.coinUpgradeData.Count);

        double cost = levelManager.coinUpgradeData[0].prefixCost * Math.Pow(levelManager.coinUpgradeData[0].costMultiplier, levelManager.coinUpgradeData[0].multiplierPow);
        ShopButton shopButton = FindObjectOfType<ShopButton>();
        if (StaticValue.totalCoins >= cost)
        {
            if (!shopButton.isShopOpen)
            {
                Debug.Log("shop animation player................");
                shopButton.ShopOpenAnimation();
                AudioManager.Instance.PlayUpgradeAvailableAudio();
            }
        }
        else
        {
            shopButton.ShopIdleAnimation();
        }

    }

    public void ActiveTrain()
    {
        // Fires only when exactly five plots are unlocked, so later unlocks do not replay it.
        if (StaticValue.unlockPlotIndex == 5)
        {
            trainObj.SetActive(true);
            AudioManager.Instance.PlayTrainInAudio();
        }
    }

    /// <summary>
    /// Pushes per-index tile data onto every plot and planting control, caches the cost labels and
    /// shows them only for a positive cost. The lock sprite follows whatever isUnlock value the
    /// TileManager holds at that moment.
    /// </summary>
    public void SetPlotData()
    {
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        for (int i = 0; i < PlotList.Count; i++)
        {
            TileManager tm = PlotList[i].GetComponent<TileManager>();
            PlantingControl pt = PlantList[i].GetComponent<PlantingControl>();

            tm.coinGenTimer = levelManager.tileData[i].coinGenTime;
            tm.initialEarning = levelManager.tileData[i].initialEarning;
            tm.currentEarning = levelManager.tileData[i].initialEarning;
            tm.valA = levelManager.tileData[i].valA_harvest;
            tm.valX = levelManager.tileData[i].valX_harvest;
            tm.tileCost = levelManager.tileData[i].tileCost;
            tm.plotName =levelManager.tileData[i].Name;
            pt.initialPlantingCost = levelManager.tileData[i].initialPlantCost;

            //show tile cost
            tm.plotCostTxt = PlotList[i].transform.FindChild("tileGrp").transform.FindChild("cost").GetComponent<TextMesh>();
            tm.plotCostShadowTxt = PlotList[i].transform.FindChild("tileGrp").transform.FindChild("costShadow").GetComponent<TextMesh>();
            tm.plotCostTxt.text = currencyControl.myCalc(tm.tileCost);
            tm.plotCostShadowTxt.text = currencyControl.myCalc(tm.tileCost);

            if (tm.tileCost > 0)
            {
                tm.plotCostTxt.gameObject.SetActive(true);
                tm.plotCostShadowTxt.gameObject.SetActive(true);
            }
            else
            {
                tm.plotCostTxt.gameObject.SetActive(false);
                tm.plotCostShadowTxt.gameObject.SetActive(false);
            }

            if (tm.isUnlock)
            {
                tm.plotSprite.sprite = plotSpriteData.unlockFarmSprite;
            }
            else
            {
                tm.plotSprite.sprite = plotSpriteData.lockFarmSprite;
            }
        }
    }

    public void ResetAllPlot()
    {
        // Handles only unlocked plots; locked plots are untouched. Each one banks its karma into
        // collectedSeed and StaticValue.totalKarma, then zeroes its timers and coin counters. The
        // global coin total is set to 0 inside the loop, so that happens only if some plot was
        // unlocked. The plot named "tile1" is marked unlocked again with the unlocked sprite; all
        // others get the lock sprite.
        for (int i = 0; i < PlotList.Count; i++)
        {
            TileManager tm = PlotList[i].GetComponent<TileManager>();
            PlantingControl pt = PlantList[i].GetComponent<PlantingControl>();
            if (tm.isUnlock)
            {
                // The collider is disabled for every reset plot, "tile1" included, and nothing in
                // this method re-enables it.
                tm.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                tm.isUnlock = false;
                Debug.Log("---------------------------------------unlock disable here... " + tm.gameObject.name + " unnlock " + tm.isUnlock);

                tm.isTimerRun = false;
                tm.isAutoCollect = false;
                tm.isProductionStart = false;

                collectedSeed += tm.karma;
                StaticValue.totalKarma += tm.karma;
                uiControl.UpdateKarma();
                tm.karma = 0;

                tm.timer = 0;
                tm.generatedCoin = 0;
                tm.totalGeneratedCoins = 0;
                tm.currentEarning = tm.initialEarning;

                StaticValue.totalCoins = 0;
                tm.tileGrp.transform.FindChild("generatedCoins").gameObject.SetActive(false);
                tm.tileGrp.transform.FindChild("goldCoin1").gameObject.SetActive(false);

                if (tm.gameObject.name == "tile1")
                {
                    Debug.Log("unlock tile here++++++++++++++++++++++++++");
                    tm.isUnlock = true;
                    tm.plotSprite.sprite = plotSpriteData.unlockFarmSprite;

                    // GetComponentsInChildren also returns the root transform, so the tile itself
                    // is destroyed if it carries the "tileAnim" tag.
                    Transform[] childObjs = tm.gameObject.transform.GetComponentsInChildren<Transform>();
                    foreach (Transform child in childObjs)
                    {
                        if (child.gameObject.tag == "tileAnim")
                        {
                            Destroy(child.gameObject);
                        }
                    }
                }
                else
                {
                    tm.plotSprite.sprite = plotSpriteData.lockFarmSprite;


                    Transform[] childObjs = tm.gameObject.transform.GetComponentsInChildren<Transform>();
                    foreach (Transform child in childObjs)
                    {
                        if (child.gameObject.tag == "tileAnim")
                        {
                            Destroy(child.gameObject);
                        }
                    }
                }

                // Planting cost returns to its initial value and the plant count returns to 1.
                pt.currentPlantingCost = pt.initialPlantingCost;
                pt.nextPlantingCost = 0;
                pt.plantCnt = 1f;
            }
        }
    }

    public void HarvestPlot(GameObject plot)
    {
        Debug.Log("harvest plot here... " + StaticValue.unlockPlotIndex);
        TileManager tm = plot.gameObject.GetComponent<TileManager>();

        if (tm == null)
            return;
        
        // Only producing plots can be harvested. Disabling the collider stops later raycasts from
        // hitting this plot again during the same drag.
        if (tm.isProductionStart)
        {
            harvestIndex++;
            tm.tileGrp.SetActive(false);
            tm.GetComponent<PolygonCollider2D>().enabled = false;

            tm.foodBoxAnimator.gameObject.SetActive(true);
            tm.tileSpriteFB.SetActive(true);

            // A box-appearance effect is spawned at the world origin.
            GameObject boxApperEff = Instantiate(AudioManager.Instance.boxAppearPref, Vector3.zero, Quaternion.identity);


            // Completes the sell on the harvest that brings harvestIndex up to unlockPlotIndex.
            // Example: with 4 unlocked plots, the fourth harvest triggers it. Karma from every
            // unlocked plot is then added to collectedSeed and StaticValue.totalKarma.
            if (harvestIndex == StaticValue.unlockPlotIndex)
            {
                for (int i = 0; i < PlotList.Count; i++)
                {
                    tm = PlotList[i].GetComponent<TileManager>();
                    PlantingControl pt = PlantList[i].GetComponent<PlantingControl>();
                    if (tm.isUnlock)
                    {
                        collectedSeed += tm.karma;
                        StaticValue.totalKarma += tm.karma;
                    }
                }
                TutorialController.instance.gHarvestHAndObject.SetActive(false);

                UIControl.Instance.swipetoSellInfoObject.SetActive(false);

                // highestSell keeps the largest collectedSeed value seen.
                if (StaticValue.highestSell <= collectedSeed)
                {
                    StaticValue.highestSell = collectedSeed;
                }

                StaticValue.totalRupees += collectedSeed;

                Debug.Log("highestSell " + StaticValue.highestSell + "collectedSeed" + collectedSeed);
                Debug.Log("highestSell " + StaticValue.highestSell + "collectedSeed" + collectedSeed);

                // The analytics event is labelled "Video" or "Free" according to
                // StaticValue.isHarvestVideoEvent.
                if (StaticValue.isHarvestVideoEvent)
                {
                    meAnalyticsController.instance.setHarvestEvent("Video", collectedSeed.ToString());
                }
                else
                {
                    meAnalyticsController.instance.setHarvestEvent("Free", collectedSeed.ToString());
                }


                meAnalyticsController.instance.setTutorialEvent("Sell_Complete");
                UIControl.Instance.ResetAfterHarvest();
                TrainFill();
            }

            // Cost labels are hidden on every plot after each harvest, not just the last one.
            for (int i = 0; i < PlotList.Count; i++)
            {
                PlotList[i].GetComponent<TileManager>().plotCostTxt.gameObject.SetActive(false);
                PlotList[i].GetComponent<TileManager>().plotCostShadowTxt.gameObject.SetActive(false);
            }

            // gotRupees is overwritten with collectedSeed on every harvest, including before the
            // sell completes, and stored formatted under "GotRupee".
            StaticValue.gotRupees = collectedSeed;
            PlayerPrefs.SetString("GotRupee", currencyControl.myCalc(StaticValue.gotRupees));

            // Works like the coin chest: one chest per harvest, then the rupee threshold is
            // multiplied up.
            if (StaticValue.gotRupees >= levelManager.maxRupeeForChest && StaticValue.unlockCards >= 6)
            {
                Debug.Log("============================================= Got Chest ===================================================");
                chestFromPlotEff.SetActive(true);
                Debug.Log("bbbbbbbbbbbbbbbbb chest added...");
                StaticValue.chestCount++;

                RRChestSystem rrChestSys = FindObjectOfType<RRChestSystem>();
                rrChestSys.UpdateChestNotification();

                levelManager.maxRupeeForChest *= levelManager.nextRupeeForChestMultiplier;
                UpdateChestBox();
                meAnalyticsController.instance.setChestReceivedEvent("Sell");
            }

            // This comparison uses the threshold as it stands after any increase above. Example:
            // threshold 100, multiplier 5, gotRupees 600 awards a chest, raises the threshold to
            // 500 and, since 600 > 500, also grants HarvestChestReward. gotRupees 300 awards the
            // chest but no reward.
            if (StaticValue.gotRupees > levelManager.maxRupeeForChest)
            {
                ChestSys chestSys = FindObjectOfType<ChestSys>();
                chestSys.HarvestChestReward();
            }
        }
    }

    void TrainFill()
    {
        TrainAnimControl tc = FindObjectOfType<TrainAnimControl>();
        tc.TrainFillAnim();
    }

    public void KarmaCalculationUpdate()
    {

        // Example: totalKarma 250 and powerfulSeed 2 give 5, so earningMultiplier becomes 5 and
        // earnOffset 0. A result below 1 leaves the multiplier at 1 and stores that result in
        // earnOffset instead.
        double tempEarnMulti = StaticValue.totalKarma * StaticValue.powerfulSeed/100;
        Debug.Log("temp earn multi =======================> " + tempEarnMulti);
        if (tempEarnMulti >= 1)
        {
            Debug.Log("temp earn multi greater than 1 =======================> " + tempEarnMulti);
            StaticValue.earningMultiplier = (StaticValue.totalKarma * StaticValue.powerfulSeed) / 100;
            StaticValue.earnOffset = 0;
        }
        else
        {
            Debug.Log("temp earn multi less than 1 =======================> " + tempEarnMulti);

            StaticValue.earningMultiplier = 1;
            StaticValue.earnOffset = (StaticValue.totalKarma * StaticValue.powerfulSeed) / 100;
        }
    }

    //--------------multiplier board------------------
    public void ActiveMultiplierBoard()
    {
        // Writes gemsProfit followed by "x" into the board's "perMultTxt" child.
        multiplierBoardObj.SetActive(true);

        TextMesh txtMesh = multiplierBoardObj.transform.FindChild("perMultTxt").GetComponent<TextMesh>();
        txtMesh.text = StaticValue.gemsProfit + "x";
    }
    //----------chest box---------------

    public void UnlockChestBox()
    {
        // Needs at least six plots. Once the sixth plot is producing, the chest box is unlocked a
        // single time: the lock object is destroyed, the animator is enabled, chestCount is set to
        // 1 (not incremented) and the notification is shown. If "ChestBoxButton" is not found,
        // isChestUnlock stays false and later calls try again.
        TileManager tm = PlotList[5].GetComponent<TileManager>();

        if (tm.isProductionStart && !StaticValue.isChestUnlock)
        {
            GameObject objUnlocked = GameObject.Find("ChestBoxButton");
            GameObject objLocked = GameObject.Find("ChestBoxLock");

            if (objLocked != null)
                Destroy(objLocked);
            
            if (objUnlocked != null)
            {
                objUnlocked.GetComponent<Animator>().enabled = true;

                AudioManager.Instance.PlayChestDropAudio();
                StaticValue.chestCount = 1;

                RRChestSystem rrChestSys = FindObjectOfType<RRChestSystem>();
                rrChestSys.chestNotificationObj.SetActive(true);

                ChestBoxAnimControl cbac = objUnlocked.GetComponent<ChestBoxAnimControl>();


                StaticValue.isChestUnlock = true;
            }

        }
    }

    public void UpdateChestBox()
    {

        CardManager cm = FindObjectOfType<CardManager>();

        Debug.Log("update chest box....++++++++++++++++++ " + StaticValue.chestCount);

        // The village branch needs six or more unlocked cards and the sixth card unlocked. The
        // notification then tracks whether chestCount is above zero. When unlockCards is below 6,
        // the check stops before cm is read.
        if (StaticValue.unlockCards >= 6 && !cm.cardData[5].cardLock && !StaticValue.isTownActiveBool)
        {
            GameObject objLocked = GameObject.Find("ChestBoxLock");
            if (objLocked != null)
                Destroy(objLocked);

            GameObject objUnlocked = GameObject.Find("ChestBoxButton");

            if (objUnlocked != null)
            {
                objUnlocked.GetComponent<Animator>().enabled = true;

                RRChestSystem rrChestSys = FindObjectOfType<RRChestSystem>();
                if (StaticValue.chestCount > 0)
                {
                    rrChestSys.chestNotificationObj.SetActive(true);
                }
                else
                {
                    rrChestSys.chestNotificationObj.SetActive(false);
                }

                ChestBoxAnimControl cbac = objUnlocked.GetComponent<ChestBoxAnimControl>();
            }

        }
        else if (StaticValue.isTownActiveBool)
        {
            GameObject objLocked = GameObject.Find("ChestBoxLock");
            if (objLocked != null)
                Destroy(objLocked);

            GameObject objUnlocked = GameObject.Find("ChestBoxButton");

            if (objUnlocked != null)
            {
                objUnlocked.GetComponent<Animator>().enabled = true;

                RRChestSystem rrChestSys = FindObjectOfType<RRChestSystem>();
                rrChestSys.chestNotificationObj.SetActive(false);
            }
        }
    }

    //-------------------town------------------------

    public bool CheckTownObjective()
    {
        // True only when the first nine cardData entries are unlocked, at least nine sold-out city
        // cards are unlocked, totalKarma is at least 10,000,000 and town mode is not already
        // active. cardData must hold at least nine entries.
        bool isTown = false;

        int cardNo = 0;
        int townCardNo = 0;
        for (int i = 0; i < 9; i++)
        {
            if (!CardManager.Instance.cardData[i].cardLock)
            {
                cardNo++;
            }
        }

        for (int i = 0; i < CardManager.Instance.sillOutCityCardData.Count; i++)
        {
            if (!CardManager.Instance.sillOutCityCardData[i].isLock)
            {
                townCardNo++;
            }
        }


        if (cardNo >= 9 && townCardNo >= 9 && StaticValue.totalKarma >= 10000000 && !StaticValue.isTownActiveBool)
        {
            isTown = true;
        }

        return isTown;
    }

    public void SetTownData()
    {
        // Also runs when town mode is already active, so it can reapply the town look after a
        // load.
        if (CheckTownObjective() || StaticValue.isTownActiveBool)
        {

            Debug.Log("set town data here for card data...............");
            // plotBGSpriteList shrinks only after the loop, so the guard holds for all nine
            // passes: nine leading entries leave plotData, cardData and cardInfo. Example: with
            // two background sprites, nine entries are removed and one sprite follows. A second
            // call finds one sprite and removes nothing.
            for (int i = 0; i < 9; i++)
            {
                if (plotSpriteData.plotBGSpriteList.Count >= 2)
                {
                    plotSpriteData.plotData.RemoveAt(0);
                    CardManager.Instance.cardData.RemoveAt(0);
                    levelManager.cardInfo.RemoveAt(0);
                }
            }
            if (plotSpriteData.plotBGSpriteList.Count >= 2)
            {
                plotSpriteData.plotBGSpriteList.RemoveAt(0);
            }


            gameBG.sprite = townBGSprite;

            upgradeButtonAnimation.skeletonDataAsset = townUpgradeButtonAnim;
            // Initialize(true) rebuilds each button's skeleton from the newly assigned data asset.
            upgradeButtonAnimation.Initialize(true);

            multiplierButtonAnimation.skeletonDataAsset = townMultiplierButtonAnim;
            multiplierButtonAnimation.Initialize(true);

            // The rain control is found by its instantiated clone name. When present, it switches
            // to the well animation.
            GameObject tempRainControl = GameObject.Find("RainControl(Clone)");

            if (tempRainControl != null)
            {
                Debug.Log("33333333333333333333333333333333333333333333333 " + tempRainControl.name);
                RainTimerControl rtc = tempRainControl.GetComponent<RainTimerControl>();
                rtc.playWellAnim();
            }

            Debug.Log("55555555555555555555555555555555555555555555555555555 ");
            shopButtonAnimation.skeletonDataAsset = townShopButtonAnim;
            shopButtonAnimation.Initialize(true);

            trainButtonAnimation.skeletonDataAsset = townTrainButtonAnim;
            trainButtonAnimation.Initialize(true);

            // The TrainAnimControl sits on the parent of the train button's skeleton. Its smoke
            // effect is turned off.
            TrainAnimControl trainControl = trainButtonAnimation.transform.parent.gameObject.GetComponent<TrainAnimControl>();
            trainControl.InitializeTrainAnim();
            trainControl.trainSmokeEff.SetActive(false);

            // Town constants. powerfulSeed feeds KarmaCalculationUpdate.
            StaticValue.powerfulSeed = 2;
            StaticValue.activeRainProfit = 3;

            AudioManager.Instance.backgroundMusic.clip = AudioManager.Instance.townBgMusic;
            // The town clip is always assigned but plays only when the "Music" preference equals
            // 1.
            if (PlayerPrefs.GetInt("Music") == 1)
            {
                AudioManager.Instance.backgroundMusic.Play();
            }


            // The town button shows whatsNextSprite, and its "CardHUD (1)" child is hidden.
            Image img = uiControl.townButton.transform.FindChild("Image").GetComponent<Image>();
            img.sprite = whatsNextSprite;

            Transform txtInfoTr = uiControl.townButton.transform.FindChild("CardHUD (1)");
            txtInfoTr.gameObject.SetActive(false);
        }
    }
}
