/*
 * Runs the chest-opening screen: it plays the chest box Spine animations, reveals the reward for
 * the first entry of ChestSys.chestList, and then removes that entry. Control flows from
 * ChestButton, which starts OpenAnim, to State_Complete, which uses the id at chestList[0] to
 * prepare a farm card (1–9), gems (10) or a city card (11) and reveals it through delayed Invoke
 * calls. Each path ends in RemoveAt(0) and ChestTimeManage. Shared state is chestList, the
 * eventName list that gathers reward labels for analytics, and the isChestButtonActive and runOnce
 * flags, which hold off a new open until CloseAnim finishes. Update keeps the countdown text and
 * chest count in step every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class ChestSystem : MonoBehaviour
{
    public GameObject watchNowButton;

    public Text chestInfo01Txt;
    public Text chestInfo02Txt;
    public Text chestInfo03Txt;
    public Text chestVideoRemainTimeTxt;

    public Image chestNotificationBg;
    public Text chestCountTxt;

    public Image chestButtonImg;
    public Sprite chestCloseSprite;
    public Sprite chestOpenSprite;

    public GameObject backButtonObj;


    GameManager gameManager;
    CardManager cardManager;
    ChestVideoAdsTimeControl chestVideoAdsTimeControl;
    ChestBoxAnimControl chestBoxAnimControl;
    ChestSys chestSys;

    BackKeyPopup backKeyPopupScript;

    public GameObject cardRewardObj;
    public GameObject cardProgressObj;
    public TextMesh inGameChestCountTxt;
    public GameObject inGameChestVideoIcon;


    public Image cardBg;
    public Image cardIcon;
    public Text cardTitle;
    public Text cardType;
    
    public Animator cardAnimator;

    public Image cardProgressBg;
    public Image cardProgressIcon;
    public Text cardProgressTitle;
    public Image cardProgressBar;
    public Text cardProgressLevelTxt;
    public Text cardProgressBarTxt;
    public Animator cardProgressAnimator;

    public GameObject cardLevelUpObj;
    public Text cardLevelUpTitleTxt;
    public Text cardLevelInfoTxt;
    public Text cardProfitTxt;

    public SkeletonGraphic leftConflit;
    public SkeletonGraphic rightConflit;

    public GameObject GemsObj;
    public Text gemsTxt;

    public SkeletonGraphic chestBoxAnim;

    public GameObject chesBoxOpenEff;

    public GameObject cityCardObj;
    public Image cityCardIcon;
    public Text cityCardTitle;
    public GameObject cityCardInfoObj;
    public Text cityCardInfoTitle;

    public List<Sprite> cardSprites = new List<Sprite>();
    public List<Sprite> cardIcons = new List<Sprite>();

    /// <summary>
    /// This is cleared when a chest starts opening and set again when CloseAnim completes, so taps
    /// during the animation are ignored.
    /// </summary>
    public bool isChestButtonActive = true;

    int cityCardIndex;

    private void OnEnable()
    {        
        chestButtonImg.sprite = chestCloseSprite;
        cardLevelUpObj.SetActive(false);
        // Each time the screen opens, AppearAnim restarts. Its completion in State_Complete picks
        // the looping animation and shows the count badge, which is hidden until then.
        chestBoxAnim.AnimationState.SetAnimation(0, "AppearAnim", false);
        chestNotificationBg.gameObject.SetActive(false);
        chestCountTxt.gameObject.SetActive(false);
        chesBoxOpenEff.SetActive(false);

        backKeyPopupScript = this.transform.GetComponent<BackKeyPopup>();
        Debug.Log("))))))))))))))))) " + this.gameObject.name);
        // Subscribed on every enable and removed in OnDisable. The two must stay paired, or
        // State_Complete would run more than once per animation.
        chestBoxAnim.AnimationState.Complete += State_Complete;
        
        // These lookups repeat on every enable, so the cached references follow whichever
        // instances exist at that moment.
        gameManager = GameObject.FindObjectOfType<GameManager>();
        cardManager = GameObject.FindObjectOfType<CardManager>();
        chestVideoAdsTimeControl = GameObject.FindObjectOfType<ChestVideoAdsTimeControl>();
        chestBoxAnimControl = GameObject.FindObjectOfType<ChestBoxAnimControl>();
        chestSys = GameObject.FindObjectOfType<ChestSys>();
        // With chests pending, the info texts and watch button are hidden so only the chest
        // remains. With none, the screen shows either the watch button, when the video chest is
        // ready, or the remaining countdown.
        if (chestSys.chestList.Count > 0)
        {
            chestInfo01Txt.gameObject.SetActive(false);
            chestInfo02Txt.gameObject.SetActive(false);
            chestInfo03Txt.gameObject.SetActive(false);
            chestVideoRemainTimeTxt.gameObject.SetActive(false);
            watchNowButton.SetActive(false);
        }
        else
        {
            chestNotificationBg.gameObject.SetActive(false);
            chestCountTxt.gameObject.SetActive(false);
            chestInfo01Txt.gameObject.SetActive(true);
            chestInfo02Txt.gameObject.SetActive(true);
            if (chestVideoAdsTimeControl.isVideoChestActive == true)
            {
                watchNowButton.SetActive(true);
                chestInfo01Txt.gameObject.SetActive(true);
                chestInfo02Txt.gameObject.SetActive(true);
                cardLevelUpObj.SetActive(false);
                cardAnimator.gameObject.SetActive(false);
                GemsObj.SetActive(false);
                cityCardObj.SetActive(false);
                chestInfo03Txt.gameObject.SetActive(false);
                chestVideoRemainTimeTxt.gameObject.SetActive(false);
            }
            else
            {
                watchNowButton.SetActive(false);
                chestInfo03Txt.gameObject.SetActive(true);
                chestVideoRemainTimeTxt.gameObject.SetActive(true);
                chestVideoRemainTimeTxt.text = chestVideoAdsTimeControl.chestRemainTime;
            }
        }
        // Any labels left from a previous visit are dropped, so the analytics event covers only
        // rewards opened since the screen was enabled.
        eventName.Clear();
    }

    private void OnDisable()
    {
        chestBoxAnim.AnimationState.Complete -= State_Complete;
        cardAnimator.gameObject.SetActive(false);
        GemsObj.SetActive(false);
        cityCardObj.SetActive(false);
        cityCardInfoObj.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        // While the countdown runs, the label copies chestRemainTime each frame. Once the video
        // chest is ready and no chests remain, the watch button is shown and the reward views
        // hidden. The activeSelf check makes this happen once rather than every frame.
        if (chestVideoAdsTimeControl.isVideoChestActive == false)
        {
            chestVideoRemainTimeTxt.text = chestVideoAdsTimeControl.chestRemainTime;
        }
        else
        {
            if (watchNowButton.activeSelf == false && chestSys.chestList.Count == 0)
            {
                watchNowButton.SetActive(true);

                cardLevelUpObj.SetActive(false);
                cardAnimator.gameObject.SetActive(false);
                GemsObj.SetActive(false);
                cityCardObj.SetActive(false);

                chestInfo01Txt.gameObject.SetActive(true);
                chestInfo02Txt.gameObject.SetActive(true);
                chestInfo03Txt.gameObject.SetActive(false);
                chestVideoRemainTimeTxt.gameObject.SetActive(false);
            }
        }

        chestCountTxt.text = "" + chestSys.chestList.Count;
        
        // Copied every frame, so the level-up title always matches the last assigned card title.
        cardLevelUpTitleTxt.text = cardTitle.text;
    }

    public void ChestButton()
    {
        // The button does nothing while an open/close cycle is running or when no chest is
        // pending.
        if (isChestButtonActive == false)
        {
            Debug.Log("is chest button active...");
            return;
        }
        if (chestSys.chestList.Count <= 0)
        {
            Debug.Log("chest list is less than 0...");
            return;
        }
        Debug.Log("chest box button...");
        
        // Once three reward labels have gathered, they are sent as one analytics event and the
        // list starts over before this open adds its own.
        if(eventName.Count == 3)
        {
            meAnalyticsController.instance.setChestRewardEvent(eventName[0], eventName[1], eventName[2]);
            eventName.Clear();
        }

        chestBoxAnim.AnimationState.SetAnimation(0, "OpenAnim", false);
        isChestButtonActive = false;
        // This lets the OpenAnim completion handler act exactly once for this press.
        runOnce = true;
        AudioManager.Instance.PlayChestOpenAudio();

        cardAnimator.gameObject.SetActive(false);
        GemsObj.SetActive(false);
        cityCardObj.SetActive(false);
        cityCardInfoObj.SetActive(false);

        chestButtonImg.sprite = chestOpenSprite;
        backButtonObj.SetActive(false);

        // The back key and back button stay off until ChestTimeManage, OpenGems or OpenCityCard
        // turns them on after the last chest.
        backKeyPopupScript.enabled = false;

        cardRewardObj.SetActive(true);
        cardProgressObj.SetActive(false);
        cardLevelUpObj.SetActive(false);
        chesBoxOpenEff.SetActive(true);
        // After 1.5 s CloseAnim plays. Its completion hides the open effect and re-enables the
        // button.
        Invoke("CloseChestBoxAnim", 1.5f);
        
    }

    void CloseChestBoxAnim()
    {
        chestBoxAnim.AnimationState.SetAnimation(0, "CloseAnim", false);
    }

    /// <summary>
    /// Reveal timeline: the card shows now, the flip trigger fires at 1 s, and the count increment
    /// and level check run at 2 s. ChestTimeManage runs here while the entry is still in chestList,
    /// and runs again from UpdateCardCount after removal.
    /// </summary>
    void OpenCard()
    {
        AudioManager.Instance.PlayCardPopAudio();
        cardAnimator.gameObject.SetActive(true);
        chestButtonImg.sprite = chestCloseSprite;
        Invoke("CardRotate", 1f);
        Invoke("UpdateCardCount", 2f);

        ChestTimeManage();
    }

    void ChestTimeManage()
    {
        // Acts only when no chests remain. If StaticValue.isChestVideoAdsFirst is set, it restarts
        // a 10 s video countdown and shows the timer. Otherwise it shows the watch button and
        // hides the reward views.
        if (chestSys.chestList.Count <= 0 && StaticValue.isChestVideoAdsFirst)
        {
            backButtonObj.SetActive(true);
            backKeyPopupScript.enabled = true;
            StaticValue.chestVideoAdsRemainTime = 10f;
            
            ChestVideoAdsTimeControl chestVideoAdsTimeControl = GameObject.FindObjectOfType<ChestVideoAdsTimeControl>();
            chestVideoAdsTimeControl.enabled = true;
            chestVideoAdsTimeControl.isVideoChestActive = false;
            chestInfo03Txt.gameObject.SetActive(true);
            chestVideoRemainTimeTxt.gameObject.SetActive(true);

            // With fewer than three labels, three "0" entries are appended so indices 0–2 always
            // exist. For example, one label gives [label, 0, 0, 0], and the first three are sent.
            if (eventName.Count < 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    eventName.Add("0");
                }
            }
            meAnalyticsController.instance.setChestRewardEvent(eventName[0], eventName[1], eventName[2]);
            eventName.Clear();
        }
        else if (chestSys.chestList.Count == 0)
        {
            backButtonObj.SetActive(true);
            backKeyPopupScript.enabled = true;
            chestInfo01Txt.gameObject.SetActive(true);
            chestInfo02Txt.gameObject.SetActive(true);
            watchNowButton.SetActive(true);
            cardLevelUpObj.SetActive(false);
            cardAnimator.gameObject.SetActive(false);
            GemsObj.SetActive(false);
            cityCardObj.SetActive(false);
            if (eventName.Count < 3)
            {
                for (int i = 0; i < 3; i++)
                {
                    eventName.Add("0");
                }
            }
            meAnalyticsController.instance.setChestRewardEvent(eventName[0], eventName[1], eventName[2]);
            eventName.Clear();
        }
    }

    void CardRotate()
    {
        AudioManager.Instance.PlayCardFlipAudio();
        cardAnimator.SetTrigger("cardRotateTrigger");
    }

    void AssignDataToCard()
    {
        // chestList values are 1-based card ids, so each card's data sits at index id − 1.
        cardIcon.sprite = cardManager.cardData[chestSys.chestList[0] - 1].cardIcon;
        cardProgressIcon.sprite = cardManager.cardData[chestSys.chestList[0] - 1].cardIcon;
        cardTitle.text = cardManager.cardData[chestSys.chestList[0] - 1].Name;        
        cardProgressTitle.text = cardManager.cardData[chestSys.chestList[0] - 1].Name;
        cardProgressLevelTxt.text = "" + cardManager.cardData[chestSys.chestList[0] - 1].cardLevel;


        // The cards needed for the next level are (level + 1)². A level-2 card with 4 collected
        // shows "4/9". Because _cardsNeeded is a float, the fill is 4/9 ≈ 0.44 rather than an
        // integer 0.
        float _cardsNeeded = Mathf.Pow((cardManager.cardData[chestSys.chestList[0] - 1].cardLevel + 1), 2);
        cardProgressBarTxt.text = cardManager.cardData[chestSys.chestList[0] - 1].cardCollected + "/" + ((int)_cardsNeeded);
        float _fill = cardManager.cardData[chestSys.chestList[0] - 1].cardCollected / _cardsNeeded;
        cardProgressBar.fillAmount = _fill;

        // The card name becomes this chest's entry in the reward analytics event.
        eventName.Add(cardManager.cardData[chestSys.chestList[0] - 1].Name);
    }

    void UpdateCardCount()
    {
        Debug.Log("update card count.......");
        // Adds the one card from this chest and redraws the progress bar with the new count; for
        // example, 8 of 9 becomes "9/9" with a fill of 1.
        cardManager.cardData[chestSys.chestList[0] - 1].cardCollected += 1;

        float _cardsNeeded = Mathf.Pow((cardManager.cardData[chestSys.chestList[0] - 1].cardLevel + 1), 2);
        cardProgressBarTxt.text = cardManager.cardData[chestSys.chestList[0] - 1].cardCollected + "/" + ((int)_cardsNeeded);
        float _fill = cardManager.cardData[chestSys.chestList[0] - 1].cardCollected / _cardsNeeded;
        cardProgressBar.fillAmount = _fill;

        // The upgrade check must run before RemoveAt(0), because it reads chestList[0] to find the
        // card and its plots.
        CardUpgradeCalculation();
        chestSys.chestList.RemoveAt(0);
        ChestTimeManage();        
    }

    void CardUpgradeCalculation()
    {
        Debug.Log("card calculation upgrades...");
        double _profit = 0;
        int _prf = 0;
        int level = cardManager.cardData[chestSys.chestList[0] - 1].cardLevel;
        // This is the same threshold as the progress bar, (level + 1)².
        int levelUpNo = (level + 1) * (level + 1);
        Debug.Log("=== " + cardManager.cardData[chestSys.chestList[0] - 1].cardCollected + " === " + levelUpNo);
        // On reaching it, the shown profit is the current level times 30, 50 or 100 by card type;
        // any type other than Common or Rare uses 100. For example, a level-2 Rare card shows
        // "100%" and "LEVEL 3".
        if (cardManager.cardData[chestSys.chestList[0] - 1].cardCollected >= levelUpNo)
        {
            if (cardManager.cardData[chestSys.chestList[0] - 1].cardType == CardManager.CardType.Common)
            {
                _prf = cardManager.cardData[chestSys.chestList[0] - 1].cardLevel * 30; //30*level
            }
            else if (cardManager.cardData[chestSys.chestList[0] - 1].cardType == CardManager.CardType.Rare)
            {
                _prf = cardManager.cardData[chestSys.chestList[0] - 1].cardLevel * 50;
            }
            else
            {
                _prf = cardManager.cardData[chestSys.chestList[0] - 1].cardLevel * 100;
            }

            
            cardLevelUpTitleTxt.text = cardTitle.text;
            cardLevelInfoTxt.text = "LEVEL " + (cardManager.cardData[chestSys.chestList[0] - 1].cardLevel + 1);
            cardProgressLevelTxt.text = "" + (cardManager.cardData[chestSys.chestList[0] - 1].cardLevel + 1);
            cardProfitTxt.text = "" + _prf + "%";
            cardLevelUpObj.SetActive(true);

            leftConflit.AnimationState.SetAnimation(0, "animation", false);
            rightConflit.AnimationState.SetAnimation(0, "animation", false);
        }
        if (cardManager.cardData[chestSys.chestList[0] - 1].cardCollected >= levelUpNo)
        {
            _profit = _prf;

            // The level rises by one and the collected count restarts at 0. With 10 collected
            // against a threshold of 9, the card moves to the next level with 0 collected.
            cardManager.cardData[chestSys.chestList[0] - 1].cardLevel += 1;
            cardManager.cardData[chestSys.chestList[0] - 1].cardCollected = 0;
            
            // Every plot whose plotNumber equals the card id receives the profit as a fraction;
            // 100% is stored as 1.0 in cardProfit.
            for (int i = 0; i < gameManager.PlotList.Count; i++)
            {
                TileManager _tileMngrObj = gameManager.PlotList[i].GetComponent<TileManager>();
                if (chestSys.chestList[0] == _tileMngrObj.plotNumber)
                {
                    _tileMngrObj.cardProfit = _profit / 100f;
                }
            }
        }        
    }

    void UnlockGems()
    {
        // A roll of 0–79 gives 3 gems, 80–94 gives 5, and 95–99 gives 10, added directly to
        // StaticValue.totalGems.
        int _roll = Random.Range(0, 100);
        if(_roll < 80)
        {
            Debug.Log("user get 3 Gems...");
            gemsTxt.text = "+ "+3;
            StaticValue.totalGems += 3;
        }
        else if(_roll >= 80 && _roll < 95)
        {
            Debug.Log("user get 5 gems...");
            gemsTxt.text = "+ " + 5;
            StaticValue.totalGems += 5;
        }
        else if (_roll >= 95 && _roll < 100)
        {
            Debug.Log("user gets  10 gems...");
            gemsTxt.text = "+ " + 10;
            StaticValue.totalGems += 10;
        }
        // The "+ n" label text also serves as this chest's analytics entry.
        eventName.Add(gemsTxt.text);
        UIControl.Instance.UpdateGems();
    }

    void OpenGems()
    {
        GemsObj.SetActive(true);
        chestButtonImg.sprite = chestCloseSprite;
        if (chestSys.chestList.Count <= 0)
        {
            backButtonObj.SetActive(true);
            backKeyPopupScript.enabled = true;
        }
        // Removes the gem chest just revealed. ChestTimeManage then decides whether the screen
        // returns to its empty state.
        chestSys.chestList.RemoveAt(0);
        ChestTimeManage();
    }

    public void State_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // When AppearAnim ends, the looping ActiveAnim is chosen if chests are waiting and
        // IdleAnim otherwise, and only then is the count badge shown.
        if (state.GetCurrent(trackIndex).Animation.Name == "AppearAnim")
        {
            if (chestSys.chestList.Count > 0)
            {
                chestBoxAnim.AnimationState.SetAnimation(0, "ActiveAnim", true);
            }
            else
            {
                chestBoxAnim.AnimationState.SetAnimation(0, "IdleAnim", true);
            }
            chestNotificationBg.gameObject.SetActive(true);
            chestCountTxt.gameObject.SetActive(true);
        }
        if (state.GetCurrent(trackIndex).Animation.Name == "OpenAnim")
        {
            // Keeps the same OpenAnim completion from being handled twice. ChestButton sets
            // runOnce again for each press.
            if(runOnce == false)
            {
                return;
            }
            runOnce = false;
            Debug.Log("animaton complete...++++++++++++++++++++++++ " + chestSys.chestList.Count);
            if(chestSys.chestList.Count <= 0)
            {
                return;
            }
            // The id at chestList[0] selects the reward: 1–9 a farm card, 10 gems, 11 a city card.
            // Each reveal is delayed 0.2 s after its data is prepared.
            if (chestSys.chestList[0] <= 9 && chestSys.chestList.Count > 0)
            {
                AssignDataToCard();
                Invoke("OpenCard", 0.2f);
            }
            else if (chestSys.chestList[0] == 10 && chestSys.chestList.Count > 0)
            {
                UnlockGems();
                Invoke("OpenGems", 0.2f);
            }
            else if (chestSys.chestList[0] == 11 && chestSys.chestList.Count > 0)
            {
                UnlockCityCard();
                Invoke("OpenCityCard", 0.2f);
                // Fires 0.8 s after OpenCityCard, so the info panel appears over an already
                // visible card.
                Invoke("ActiveCityCardInfo", 1f);
            }
        }
        // CloseAnim ends the cycle: the open effect hides and the button accepts the next tap.
        if (state.GetCurrent(trackIndex).Animation.Name == "CloseAnim")
        {
            Debug.Log("animaton complete...---------------------------");
            chesBoxOpenEff.SetActive(false);
            isChestButtonActive = true;
        }

       
    }

    /// <summary>
    /// Reward labels gathered for the chest reward analytics event, one for each revealed chest.
    /// They are sent in groups of three, by ChestButton or by ChestTimeManage.
    /// </summary>
    List<string> eventName = new List<string>();
    /// <summary>
    /// Public and starting true; ChestButton sets it and State_Complete clears it when handling
    /// OpenAnim.
    /// </summary>
    public bool runOnce = true;
    void UnlockCityCard()
    {
        // Without the town active, one of the still-locked silhouette city cards is picked
        // uniformly and unlocked. With the town active, the pick is among locked cardData entries
        // from index 9 onward. Ids are 1-based, hence the − 1.
        if (StaticValue.isTownActiveBool == false)
        {
            cityCardIndex = 0;
            List<int> cityCardID = new List<int>();
            for (int i = 0; i < cardManager.sillOutCityCardData.Count; i++)
            {
                if (cardManager.sillOutCityCardData[i].isLock == true)
                {
                    cityCardID.Add(cardManager.sillOutCityCardData[i].cardID);
                }
            }

            int _index = UnityEngine.Random.Range(0, cityCardID.Count);
            Debug.Log("got city card -====> "+cardManager.sillOutCityCardData[cityCardID[_index] - 1].Name);
            cityCardTitle.text = cardManager.sillOutCityCardData[cityCardID[_index] - 1].Name;
            cityCardInfoTitle.text = cardManager.sillOutCityCardData[cityCardID[_index] - 1].Name;
            cityCardIcon.sprite = cardManager.sillOutCityCardData[cityCardID[_index] - 1].silloutCityCard;
            // The card is unlocked at roll time, before OpenCityCard displays it.
            cardManager.sillOutCityCardData[cityCardID[_index] - 1].isLock = false;
            // Only the silhouette branch advances the shared city card counter.
            StaticValue.cityCardIndex++;
            eventName.Add(cardManager.sillOutCityCardData[cityCardID[_index] - 1].Name);
        }
        else
        {
            cityCardIndex = 0;
            List<int> cityCardID = new List<int>();
            for (int i = 9; i < cardManager.cardData.Count; i++)
            {
                if (cardManager.cardData[i].cardLock == true)
                {
                    cityCardID.Add(cardManager.cardData[i].cardID);

                }
            }

            int _index = UnityEngine.Random.Range(0, cityCardID.Count);
            Debug.Log("got town card ------> " + cardManager.cardData[cityCardID[_index] - 1].Name + " == "+ cityCardID.Count);
            cityCardTitle.text = cardManager.cardData[cityCardID[_index] - 1].Name;
            cityCardInfoTitle.text = cardManager.cardData[cityCardID[_index] - 1].Name;
            cityCardIcon.sprite = cardManager.cardData[cityCardID[_index] - 1].cardIcon;
            cardManager.cardData[cityCardID[_index] - 1].cardLock = false;
        }
    }

    void OpenCityCard()
    {
        cityCardObj.SetActive(true);
        if (chestSys.chestList.Count <= 0)
        {
            backButtonObj.SetActive(true);
            backKeyPopupScript.enabled = true;
        }
        // Removes the revealed chest and clears StaticValue.isCityCardActive before the
        // empty-state check in ChestTimeManage.
        chestSys.chestList.RemoveAt(0);
        StaticValue.isCityCardActive = false;
        ChestTimeManage();
    }

    void ActiveCityCardInfo()
    {
        Debug.Log("city card infor screen ==========================");
        cityCardInfoObj.SetActive(true);
        // Refreshes the silhouette card count once the info panel is visible.
        UIControl.Instance.UpdateCitySiloutCardCount();
    }


}
