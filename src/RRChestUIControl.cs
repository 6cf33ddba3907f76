/*
 * Runs the chest-opening popup, which reveals three rewards one at a time. A Spine skeleton plays
 * "AppearAnim" and then "OpenAnim" for each chest tap. The Spine Complete handler is subscribed in
 * Init and removed in OnDisable, and it routes on the finished animation's name. When "OpenAnim"
 * finishes, OpenCard asks rrChestSystem for the next reward and shows either a diamonds face or a
 * card face. cardsLeft counts down from 3 to 0 and picks the next card slot and Animator trigger;
 * a card's collected count is raised half a second later by the UpdateCardCount coroutine, which
 * then checks for a level-up.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class RRChestUIControl : MonoBehaviour
{
    /// <summary>
    /// Supplies each reward. OpenChest is called first, and then isGotGems, gotGemsCnt, isNewCard
    /// and rewardCardId are read to decide what the card shows.
    /// </summary>
    public RRChestSystem rrChestSystem;
    public GameManager gameManager;
    public SkeletonGraphic chestBoxAnim;
    public GameObject watchNowButtonObj;
    public Text chestInfo01Txt;
    public Text chestVideoRamainTimeTxt;
    public Text chestInfo02Txt;
    public Text chestInfo03Txt;

    public Text chestCountTxt;
    public GameObject chestNotificationBgObj;

    public GameObject chesBoxOpenEff;

    public GameObject card1;
    public GameObject card2;
    public GameObject card3;


    /// <summary>
    /// Set to true only when the third card opens. The first and second cards set it back to false.
    /// </summary>
    public bool isOpenAllCards;

    /// <summary>
    /// Card background sprites, picked by the rewarded card's CardType in OpenCard.
    /// </summary>
    public Sprite commonSprite;
    public Sprite rareSprite;
    public Sprite epicSprite;
    /// <summary>
    /// Receives "chestCard2Trigger" or "chestCard3Trigger" from OpenChestAnim, matching the slot
    /// that opens next.
    /// </summary>
    public Animator anim;

    /// <summary>
    /// Back-key handler. OnEnable turns it off, and only the third card's reveal turns it back on.
    /// </summary>
    public BackKeyPopup bkp;


    /// <summary>
    /// Level-up overlays for slots 1 to 3, shown by CardUpgradeCalculation when a card crosses its
    /// level threshold.
    /// </summary>
    public GameObject levelUpCard1;
    public GameObject levelUpCard2;
    public GameObject levelUpCard3;


    /// <summary>
    /// "Unlocked" overlays for slots 1 to 3, shown by OpenCard for a newly gained card.
    /// </summary>
    public GameObject unlockCard1;
    public GameObject unlockCard2;
    public GameObject unlockCard3;

    public Button chestButton;

    /// <summary>
    /// Counts unrevealed rewards from 3 down to 0. Its value before OpenCard decrements it selects
    /// the slot: 3 picks card1, 2 picks card2 and 1 picks card3.
    /// </summary>
    public int cardsLeft = 3;
    /// <summary>
    /// Next free index in rewards. OpenCard advances it once per reveal, so it runs 0 to 3.
    /// </summary>
    public int rewardIndex = 0;
    /// <summary>
    /// One entry per revealed reward: "Diamonds" or the shown card title. All three are passed to
    /// analytics in OnDisable.
    /// </summary>
    public string[] rewards = new string[3];

    /// <summary>
    /// Scratch list of unlocked card ids that OfflineCards draws from.
    /// </summary>
    public List<int> offlineCardList = new List<int>();

    private void Start()
    {
    }

    void OnEnable()
    {
        // Keeps the back key from closing the popup until the last card has been revealed.
        bkp.enabled = false;
        // Resets the counters for a fresh chest. The rewards array is not cleared here.
        rewardIndex = 0;
        cardsLeft = 3;
        chestCountTxt.gameObject.SetActive(false);
        chestNotificationBgObj.SetActive(false);
        chesBoxOpenEff.SetActive(false);

        unlockCard1.SetActive(false);
        unlockCard2.SetActive(false);
        unlockCard3.SetActive(false);

        levelUpCard1.SetActive(false);
        levelUpCard2.SetActive(false);
        levelUpCard3.SetActive(false);
    }

    public void Init()
    {
        // The button is turned off while a chest is opening and turned back on by OpenCard.
        chestButton.interactable = true;
        // Without this subscription no card is ever revealed, because reveals happen only in
        // State_Complete. OnDisable removes it, so Init has to run again after each enable.
        chestBoxAnim.AnimationState.Complete += State_Complete;
        AppearChestAnim();
    }

    void OnDisable()
    {
        chestBoxAnim.AnimationState.Complete -= State_Complete;

        Debug.Log("chest ui disable.... " + cardsLeft);

        // Sends the three reward names collected by OpenCard during this opening.
        meAnalyticsController.instance.setChestRewardEvent(rewards[0], rewards[1], rewards[2]);

        UIControl.Instance.UpdateCardCount();

        rrChestSystem.UpdateChestNotification();


        // Hides all three card faces so the next enable starts with them closed.
        card1.SetActive(false);
        card2.SetActive(false);
        card3.SetActive(false);
    }

    public void AppearChestAnim()
    {
        chestBoxAnim.AnimationState.SetAnimation(0, "AppearAnim", false);
    }

    void OpenChestAnim()
    {
        chestBoxAnim.AnimationState.SetAnimation(0, "OpenAnim", false);

        // With 3 cards left no trigger fires. With 2 or 1 left, the trigger names the slot about
        // to open.
        switch (cardsLeft)
        {
            case 1:
                anim.SetTrigger("chestCard3Trigger");
                break;
            case 2:
                anim.SetTrigger("chestCard2Trigger");
                break;
        }
    }

    void UpdateChestCardCount()
    {
        // Shows the remaining-count badge only while rewards remain, and refreshes its number.
        if (cardsLeft > 0)
        {
            chestCountTxt.gameObject.SetActive(true);
            chestNotificationBgObj.SetActive(true);
            UpdateCardStatus();
        }
        else
        {
            chestCountTxt.gameObject.SetActive(false);
            chestNotificationBgObj.SetActive(false);
        }
    }

    void Update()
    {
        // Once all three rewards are revealed, any mouse press anywhere closes this popup and
        // shows the main chest popup.
        if (Input.GetMouseButtonDown(0))
        {
            if (cardsLeft == 0)
            {
                UIControl.Instance.chestPopup.SetActive(false);
                UIControl.Instance.chestMainPopup.SetActive(true);
                if (StaticValue.chestCount > 0)
                {
                    UIControl.Instance.chestMainPopup.SetActive(true);
                }
            }

        }

    }

    public void ChestButton()
    {
        Debug.Log("chest button...");
        // Turning it off before on makes its components run OnDisable and OnEnable again, even if
        // it was still active from the previous card.
        chesBoxOpenEff.SetActive(false);
        AudioManager.Instance.PlayChestOpenAudio();
        OpenChestAnim();
        chesBoxOpenEff.SetActive(true);
        // Blocks repeat taps while "OpenAnim" plays. OpenCard makes the button interactable again.
        chestButton.interactable = false;
    }

    public void State_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Routes on the name of the animation that just finished on this track. Any other name is
        // ignored.
        if (state.GetCurrent(trackIndex).Animation.Name == "AppearAnim")
        {
            chestCountTxt.gameObject.SetActive(true);
            chestNotificationBgObj.SetActive(true);


            // Turns the badge on and writes the count, or hides it again if cardsLeft is already
            // 0.
            UpdateChestCardCount();
        }
        else if (state.GetCurrent(trackIndex).Animation.Name == "OpenAnim")
        {
            Debug.Log("open chest animation complete...");

            // cardsLeft has not been decremented yet, so 3 reveals card1, 2 reveals card2 and 1
            // reveals card3. Any other value reveals nothing.
            switch (cardsLeft)
            {
                case 1:
                    OpenCard(card3);
                    isOpenAllCards = true;
                    // Last card: the back key works again.
                    bkp.enabled = true;
                    break;
                case 2:
                    OpenCard(card2);
                    isOpenAllCards = false;
                    break;
                case 3:
                    OpenCard(card1);
                    isOpenAllCards = false;
                    break;
            }
        }
    }


    public void OfflineCards()
    {
        // Does nothing once all rewards have been taken.
        if (cardsLeft == 0)
        {
            return;
        }

        offlineCardList.Clear();


        // One OpenChest call, then its gem count is always credited and isGotGems is left true.
        // cardsLeft drops by one for this gem reward.
        rrChestSystem.OpenChest();
        rrChestSystem.isGotGems = true;
        StaticValue.totalGems += rrChestSystem.gotGemsCnt;
        cardsLeft--;

        Debug.Log("offline gems list  : " + offlineCardList.Count);

        // When the town is not active, only the first nine cardData entries are candidates.
        // Otherwise every entry whose cardLock is false is a candidate.
        if (StaticValue.isTownActiveBool == false)
        {
            for (int i = 0; i < 9; i++)
            {
                if (CardManager.Instance.cardData[i].cardLock == false)
                {
                    Debug.Log("offline card list aaaa  : " + offlineCardList.Count);
                    offlineCardList.Add(CardManager.Instance.cardData[i].cardID);
                }
            }
        }
        else
        {
            for (int i = 0; i < CardManager.Instance.cardData.Count; i++)
            {
                if (CardManager.Instance.cardData[i].cardLock == false)
                {
                    Debug.Log("offline card list bbb : " + offlineCardList.Count);
                    offlineCardList.Add(CardManager.Instance.cardData[i].cardID);
                }
            }
        }
        Debug.Log("offline card list  : " + offlineCardList.Count);

        if (offlineCardList.Count > 0)
        {
            // Uses cardsLeft after the decrement. For example, a fresh chest goes from 3 to 2, so
            // up to two different random unlocked cards each gain one collected copy. The loop
            // stops early if the list runs out.
            for (int i = 0; i < cardsLeft && offlineCardList.Count > 0; i++)
            {
                int cardId = offlineCardList[UnityEngine.Random.Range(0, offlineCardList.Count)];
                // Indexing with cardId - 1 relies on card ids being the one-based positions of
                // entries in cardData.
                CardManager.Instance.cardData[cardId - 1].cardCollected++;

                Debug.Log("offline card ====== " + CardManager.Instance.cardData[cardId - 1].Name);

                // Removing the drawn id keeps the same card from being picked twice in one call.
                offlineCardList.Remove(cardId);
            }
        }
    }

    void OpenCard(GameObject card)
    {
        AudioManager.Instance.PlayCardFlipAudio();
        // Draws this card's reward. Every field read below comes from this call.
        rrChestSystem.OpenChest();
        card.SetActive(true);
        // The card prefab must have children named "CardGems" and "CardProgress". The lookups
        // below also depend on exact child names.
        Transform cardGemsImg = card.transform.FindChild("CardGems").transform;
        Transform cardProgress = card.transform.FindChild("CardProgress").transform;

        // Gem reward: clears the flag, shows the diamond face, credits gotGemsCnt to totalGems and
        // records "Diamonds".
        if (rrChestSystem.isGotGems == true)
        {
            rrChestSystem.isGotGems = false;
            cardProgress.gameObject.SetActive(false);
            cardGemsImg.gameObject.SetActive(true);

            Text cardTypeTxt = cardGemsImg.FindChild("cardTypeTxt").GetComponent<Text>();
            cardTypeTxt.text = string.Empty + rrChestSystem.gotGemsCnt + " Diamonds";
            StaticValue.totalGems += rrChestSystem.gotGemsCnt;
            UIControl.Instance.UpdateGems();
            cardsLeft--;
            rewards[rewardIndex] = "Diamonds";
            rewardIndex++;
        }
        else
        {
            // Card reward. Which card data is used depends on the town flag, and which layout is
            // used depends on whether the card is new.
            cardProgress.gameObject.SetActive(true);
            cardGemsImg.gameObject.SetActive(false);

            Image cardIconImg = card.transform.FindChild("CardProgress").transform.FindChild("cardIcon").GetComponent<Image>();
            Text cardTitleTxt = card.transform.FindChild("CardProgress").transform.FindChild("cardTitle").GetComponent<Text>();
            Image cardProgressBarBgImg = card.transform.FindChild("CardProgress").transform.FindChild("cardLevelProgressBg").GetComponent<Image>();
            Image cardProgressBarImg = card.transform.FindChild("CardProgress").transform.FindChild("cardLevelProgressBar").GetComponent<Image>();
            Image cardLevelImg = card.transform.FindChild("CardProgress").transform.FindChild("cardLevelBg").GetComponent<Image>();
            Text cardLevelTxt = card.transform.FindChild("CardProgress").transform.FindChild("cardLevelTxt").GetComponent<Text>();
            Text cardProgressCntTxt = card.transform.FindChild("CardProgress").transform.FindChild("cardProgressTxt").GetComponent<Text>();
            Image cardTypeImg = card.transform.FindChild("CardProgress").transform.FindChild("cardBg").GetComponent<Image>();
            Text cardTypeTxt = card.transform.FindChild("CardProgress").transform.FindChild("cardTypeTxt").GetComponent<Text>();

            Text cardUnlockTxt = card.transform.FindChild("CardProgress").transform.FindChild("cardUnlockTxt").GetComponent<Text>();


            // The unlock label is hidden by default and shown only for a newly gained card.
            cardUnlockTxt.gameObject.SetActive(false);
            cardsLeft--;
            // Town active: title, icon and rarity all come from cardData, indexed by rewardCardId
            // - 1.
            if (StaticValue.isTownActiveBool == true)
            {
                // New card: the level and progress widgets are hidden and the unlock label is
                // shown.
                if (rrChestSystem.isNewCard == true)
                {
                    Debug.Log("new card name : " + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].Name);

                    cardTitleTxt.text = CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].Name;
                    cardIconImg.sprite = CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardIcon;
                    cardProgressBarBgImg.gameObject.SetActive(false);
                    cardProgressBarImg.gameObject.SetActive(false);
                    cardLevelImg.gameObject.SetActive(false);
                    cardLevelTxt.gameObject.SetActive(false);
                    cardProgressCntTxt.gameObject.SetActive(false);

                    cardUnlockTxt.gameObject.SetActive(true);
                    if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Common)
                    {
                        cardTypeImg.sprite = commonSprite;
                        cardTypeTxt.text = "Common";
                    }
                    else if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Rare)
                    {
                        cardTypeImg.sprite = rareSprite;
                        cardTypeTxt.text = "Rare";
                    }
                    else if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Epic)
                    {
                        cardTypeImg.sprite = epicSprite;
                        cardTypeTxt.text = "Epic";
                    }
                    // Only this branch, a new card while the town is active, increases the unlock
                    // counter.
                    StaticValue.unlockCards++;
                    UIControl.Instance.UpdateCardCount();

                    // The overlay is chosen by the card GameObject's name. Any name other than
                    // "Card1" or "Card2" uses slot 3.
                    if (card.name == "Card1")
                    {
                        unlockCard1.SetActive(true);
                    }
                    else if (card.name == "Card2")
                    {
                        unlockCard2.SetActive(true);
                    }
                    else
                    {
                        unlockCard3.SetActive(true);
                    }
                }
                else
                {
                    Debug.Log("old card name : " + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].Name);

                    cardTitleTxt.text = CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].Name;
                    cardIconImg.sprite = CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardIcon;
                    cardProgressBarBgImg.gameObject.SetActive(true);
                    cardProgressBarImg.gameObject.SetActive(true);
                    cardLevelImg.gameObject.SetActive(true);
                    cardLevelTxt.gameObject.SetActive(true);
                    cardProgressCntTxt.gameObject.SetActive(true);
                    cardLevelTxt.text = string.Empty + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel;
                    // The copies needed for the next level are (level + 1)². For example, at level
                    // 2 nine are needed, so 4 collected reads "4/9" and the bar fills to 0.444.
                    float requireCard = (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel + 1) * (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel + 1);
                    cardProgressCntTxt.text = string.Empty + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardCollected + "/" + (int)requireCard;
                    float barFillAmount = CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardCollected / requireCard;
                    cardProgressBarImg.fillAmount = barFillAmount;
                    if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Common)
                    {
                        cardTypeImg.sprite = commonSprite;
                        cardTypeTxt.text = "Common";
                    }
                    else if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Rare)
                    {
                        cardTypeImg.sprite = rareSprite;
                        cardTypeTxt.text = "Rare";
                    }
                    else if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Epic)
                    {
                        cardTypeImg.sprite = epicSprite;
                        cardTypeTxt.text = "Epic";
                    }
                    // The count shown here is from before this copy is added. Half a second later
                    // the coroutine adds the copy and redraws. It is started by name, so the
                    // string must match the method.
                    StartCoroutine("UpdateCardCount", card);
                }
            }
            else
            {
                // Town not active: a new card takes its title and sprite from sillOutCityCardData,
                // while the background sprite still follows the cardData rarity and the label
                // always reads "Town".
                if (rrChestSystem.isNewCard == true)
                {
                    Debug.Log("new card name : " + CardManager.Instance.sillOutCityCardData[rrChestSystem.rewardCardId - 1].Name);

                    cardTitleTxt.text = CardManager.Instance.sillOutCityCardData[rrChestSystem.rewardCardId - 1].Name;
                    cardIconImg.sprite = CardManager.Instance.sillOutCityCardData[rrChestSystem.rewardCardId - 1].silloutCityCard;

                    cardProgressBarBgImg.gameObject.SetActive(false);
                    cardProgressBarImg.gameObject.SetActive(false);
                    cardLevelImg.gameObject.SetActive(false);
                    cardLevelTxt.gameObject.SetActive(false);
                    cardProgressCntTxt.gameObject.SetActive(false);

                    cardUnlockTxt.gameObject.SetActive(true);
                    if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Common)
                    {
                        cardTypeImg.sprite = commonSprite;
                        cardTypeTxt.text = "Town";
                    }
                    else if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Rare)
                    {
                        cardTypeImg.sprite = rareSprite;
                        cardTypeTxt.text = "Town";
                    }
                    else if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Epic)
                    {
                        cardTypeImg.sprite = epicSprite;
                        cardTypeTxt.text = "Town";
                    }
                    if (card.name == "Card1")
                    {
                        unlockCard1.SetActive(true);
                    }
                    else if (card.name == "Card2")
                    {
                        unlockCard2.SetActive(true);
                    }
                    else
                    {
                        unlockCard3.SetActive(true);
                    }
                }
                else
                {
                    // An already-owned card uses cardData for everything, as in the town branch,
                    // but this branch does not touch the unlock counter.
                    Debug.Log("reward card id : " + rrChestSystem.rewardCardId);
                    Debug.Log("old card name : " + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].Name);

                    cardTitleTxt.text = CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].Name;
                    cardIconImg.sprite = CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardIcon;
                    cardProgressBarBgImg.gameObject.SetActive(true);
                    cardProgressBarImg.gameObject.SetActive(true);
                    cardLevelImg.gameObject.SetActive(true);
                    cardLevelTxt.gameObject.SetActive(true);
                    cardProgressCntTxt.gameObject.SetActive(true);

                    if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Common)
                    {
                        cardTypeImg.sprite = commonSprite;
                        cardTypeTxt.text = "Common";
                    }
                    else if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Rare)
                    {
                        cardTypeImg.sprite = rareSprite;
                        cardTypeTxt.text = "Rare";
                    }
                    else if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Epic)
                    {
                        cardTypeImg.sprite = epicSprite;
                        cardTypeTxt.text = "Epic";
                    }

                    cardLevelTxt.text = string.Empty + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel;
                    float requireCard = (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel + 1) * (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel + 1);
                    cardProgressCntTxt.text = string.Empty + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardCollected + "/" + (int)requireCard;
                    float barFillAmount = CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardCollected / requireCard;
                    cardProgressBarImg.fillAmount = barFillAmount;
                    StartCoroutine("UpdateCardCount", card);
                }
            }
            // Whatever title was shown, including a silhouette card's name, becomes the analytics
            // reward name.
            rewards[rewardIndex] = cardTitleTxt.text;
            rewardIndex++;

        }

        // Refreshes the badge with the decremented count.
        UpdateCardStatus();

        chestButton.interactable = true;
        Debug.Log("is free chest : " + StaticValue.isFreeChest);
        // A non-free chest resets the video-ad countdown to 14400 (4 * 60 * 60). A free chest
        // leaves the countdown as it is.
        if (StaticValue.isFreeChest == false)
        {
            StaticValue.chestVideoAdsRemainTime = 4 * 60 * 60f;
        }
    }

    void UpdateCardStatus()
    {
        chestCountTxt.text = string.Empty + cardsLeft;
    }





    /// <summary>
    /// Called by UpdateCardCount after it adds a copy. It levels the card up once if the collected
    /// count reached (level + 1)².
    /// </summary>
    void CardUpgradeCalculation(GameObject card)
    {
        Debug.Log("card calculation upgrades... ???? " + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].Name);
        double increaseAmount = 0;
        int requireCard = (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel + 1) * (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel + 1);

        if (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardCollected >= requireCard)
        {
            // The bonus uses the level from before the increment, times 30 for Common, 50 for Rare
            // or 100 otherwise. For example, a Rare card at level 2 with 9 copies gets 100 and
            // goes to level 3 with 0 copies.
            increaseAmount = CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel * (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Common ? 30 : CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardType == CardManager.CardType.Rare ? 50 : 100);
            CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel++;
            CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardCollected = 0;

            Text cardLevelTxt = card.transform.FindChild("CardProgress").transform.FindChild("cardLevelTxt").GetComponent<Text>();
            cardLevelTxt.text = string.Empty + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel;

            // A plot matches when its plotNumber equals the rewarded card id. Its cardProfit is
            // replaced, not added to; the example above gives 1.0.
            for (int i = 0; i < gameManager.PlotList.Count; i++)
            {
                TileManager tempPlot = gameManager.PlotList[i].GetComponent<TileManager>();
                if (rrChestSystem.rewardCardId == tempPlot.plotNumber)
                {
                    Debug.Log("Upgrade Plot name :--------------------------->> " + (rrChestSystem.rewardCardId) + " <<>> " + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].Name + "  <>" + tempPlot.plotName);
                    tempPlot.cardProfit = increaseAmount / 100;
                }
            }
            // Same naming rule as the unlock overlays: any name other than "Card1" or "Card2" uses
            // slot 3.
            if (card.name == "Card1")
            {
                levelUpCard1.SetActive(true);
            }
            else if (card.name == "Card2")
            {
                levelUpCard2.SetActive(true);
            }
            else
            {
                levelUpCard3.SetActive(true);
            }
        }
    }

    IEnumerator UpdateCardCount(GameObject card)
    {
        // The card first shows the pre-increment count written by OpenCard. This updates it half a
        // second later.
        yield return new WaitForSeconds(0.5f);
        Debug.Log("update card count....... >>>> " + rrChestSystem.rewardCardId);
        Text cardProgressBarTxt = card.transform.FindChild("CardProgress").transform.FindChild("cardProgressTxt").GetComponent<Text>();
        Image cardProgressBar = card.transform.FindChild("CardProgress").transform.FindChild("cardLevelProgressBar").GetComponent<Image>();
        // rewardCardId is read after the wait, so the reward drawn by the latest OpenChest call is
        // the one credited.
        CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardCollected++;

        float requireCard = (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel + 1) * (CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardLevel + 1);

        cardProgressBarTxt.text = string.Empty + CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardCollected + "/" + (int)requireCard;

        // requireCard is a float, so this is a real division. For example, 5 copies out of 9 fill
        // the bar to about 0.556.
        float barFillAmount = CardManager.Instance.cardData[rrChestSystem.rewardCardId - 1].cardCollected / requireCard;
        cardProgressBar.fillAmount = barFillAmount;

        CardUpgradeCalculation(card);
    }

    /// <summary>
    /// Adds one copy and redraws the progress text and bar for the cardData entry at index
    /// rewardCardId.
    /// </summary>
    void SetCardPreviousValues(GameObject card)
    {
        Text cardProgressBarTxt = card.transform.FindChild("CardProgress").transform.FindChild("cardProgressTxt").GetComponent<Text>();
        Image cardProgressBar = card.transform.FindChild("CardProgress").transform.FindChild("cardLevelProgressBar").GetComponent<Image>();

        CardManager.Instance.cardData[rrChestSystem.rewardCardId].cardCollected++;

        float requireCard = (CardManager.Instance.cardData[rrChestSystem.rewardCardId].cardLevel + 1) * (CardManager.Instance.cardData[rrChestSystem.rewardCardId].cardLevel + 1);

        cardProgressBarTxt.text = string.Empty + CardManager.Instance.cardData[rrChestSystem.rewardCardId].cardCollected + "/" + (int)requireCard;

        float barFillAmount = CardManager.Instance.cardData[rrChestSystem.rewardCardId].cardCollected / requireCard;
        cardProgressBar.fillAmount = barFillAmount;
    }
}
