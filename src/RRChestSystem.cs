/*
 * Chooses the reward for one chest opening: a gem amount, a card the player has already unlocked,
 * or a newly unlocked city or town card. OpenChest rolls 0–99 and routes the call. GetArenaCards
 * builds rarity pools of unlocked cards, minus those already handed out, and FindRewardedCard
 * draws from those pools. The result is left in rewardCardId, isNewCard and gotGemsCnt for the
 * caller to read. OnEnable clears collectedCards and finds the CardManager, so it must run before
 * OpenChest.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RRChestSystem : MonoBehaviour
{
    public CardManager cardManager;

    public int chestCount;
    public int unlockCardIndex;
    public int rewardCardId;
    public bool isNewCard;

    public List<int> cardList = new List<int>();
    public List<int> commonIDs = new List<int>();
    public List<int> rareIDs = new List<int>();
    public List<int> epicIDs = new List<int>();
    /// <summary>
    /// Caps how many locked cards chests may unlock. Both unlock methods decrement it, and once it
    /// reaches 0 OpenChest only gives gems or already unlocked cards.
    /// </summary>
    public int maxNewCardUnlock = 3;
    public bool isNewCardAvailable = true;
    public List<int> newTownCardIds = new List<int>();
    public GameObject chestNotificationObj;
    /// <summary>
    /// Card ids handed out since the last OnEnable. They are removed from the rarity pools, which
    /// keeps repeats out while other cards remain.
    /// </summary>
    public List<int> collectedCards = new List<int>();
    public bool isGotGems;
    public bool isActivateGemsCard;
    public int gotGemsCnt;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Resets the per-session duplicate tracking and looks up the CardManager that every reward
    /// method reads.
    /// </summary>
    void OnEnable()
    {
        collectedCards.Clear();
        cardManager = GameObject.FindObjectOfType<CardManager>();
        isNewCardAvailable = true;
    }

    public void UpdateChestNotification()
    {
        if (chestNotificationObj != null)
        {
            // Reads the shared StaticValue.chestCount, not this component's own chestCount field.
            if (StaticValue.chestCount > 0)
            {
                chestNotificationObj.SetActive(true);
            }
            else {
                chestNotificationObj.SetActive(false);
            }
        }
    }

    public void ResetExitstingCardIds()
    {
        commonIDs.Clear();
        rareIDs.Clear();
        epicIDs.Clear();
    }

    /// <summary>
    /// Counts the unlocked cards among the first nine cardData entries, which requires at least
    /// nine entries. It returns 0 whenever the town is active.
    /// </summary>
    int GetUnlockVillageCard() {
        int totalCnt = 0;
        if (!StaticValue.isTownActiveBool)
        {
            for (int k = 0; k < 9; k++)
            {
                if (!cardManager.cardData[k].cardLock)
                {
                    totalCnt++;
                }
            }
        }
        return totalCnt;
    }
    /// <summary>
    /// With unlocks remaining, a roll of 0–19 gives gems and 20–59 gives an unlocked card. A roll
    /// of 60–99 tries to unlock a new card only if every condition below holds; otherwise it also
    /// gives an unlocked card. For example, roll 72 with unlockCardIndex 0,
    /// unlockTownArenaCardIndex 4, not a free chest and unlockCards 9 takes the new-card path. With
    /// no unlocks left, 0–29 gives gems and anything else gives an unlocked card.
    /// </summary>
    public void OpenChest() {
        rewardCardId = 0;
        isNewCard = false;
        // The integer Random.Range excludes its upper bound, so roll is 0–99.
        int roll = Random.Range(0, 100);
       
        if (maxNewCardUnlock > 0)
        {
            if (roll < 20)
            {
                GetDiamonds();
            }
            else if(roll >=20 && roll <60) {
                GetArenaCards();
            }
           else if (unlockCardIndex == 0 && StaticValue.unlockTownArenaCardIndex <= 9 && !StaticValue.isFreeChest&& StaticValue.unlockCards>=9)
		    {
		        if (!StaticValue.isTownActiveBool) {
                    Debug.Log("village card : "+GetUnlockVillageCard());
		            // In the village, a city card unlocks only when all nine first cards are
		            // unlocked and isCityCardActive is set. Otherwise the player gets an unlocked
		            // card.
		            if (GetUnlockVillageCard() >=9 && StaticValue.isCityCardActive)
		            {
		                UnlockNewCityCards();
		            }
		            else {
		                GetArenaCards();
		            }
		        }else
		        UnlockNewTownCards();
		    }
		    else {
		        GetArenaCards();
		    }
        }
        else {
			if (roll < 30)
			{
				GetDiamonds();
			}
			else {
				GetArenaCards();
			}
        }       
    }
    /// <summary>
    /// Gems are granted only while both flags are false. Both are then set true, and nothing here
    /// clears them, so later calls give a card instead. The split is prob 0–69 for 2 gems, 70–89
    /// for 3 and 90–99 for 5.
    /// </summary>
    void GetDiamonds() {
        if (!isGotGems && !isActivateGemsCard)
        {
            int prob = Random.Range(0, 100);
            if (prob < 70)
            {
                gotGemsCnt = 2;
            }
            else if (prob >= 70 && prob < 90)
            {
                gotGemsCnt = 3;
            }
            else
            {
                gotGemsCnt = 5;
            }
            isGotGems = true;
            isActivateGemsCard = true;
        }
        else {
            GetArenaCards();
        }
    }
    void GetArenaCards() {
        Debug.Log("Got village cards...............");
        // The pools are rebuilt on every call, so they match the current lock state. A card whose
        // type is none of the three goes in no pool.
        commonIDs.Clear();
        rareIDs.Clear();
        epicIDs.Clear();
        for (int k = 0; k < cardManager.cardData.Count; k++)
        {
            if (!cardManager.cardData[k].cardLock)
            {
                if (cardManager.cardData[k].cardType == CardManager.CardType.Common)
                {
                    commonIDs.Add(cardManager.cardData[k].cardID);
                }
                if (cardManager.cardData[k].cardType == CardManager.CardType.Rare)
                {
                    rareIDs.Add(cardManager.cardData[k].cardID);
                }
                if (cardManager.cardData[k].cardType == CardManager.CardType.Epic)
                {
                    epicIDs.Add(cardManager.cardData[k].cardID);
                }
            }
        }
        // List.Remove drops only the first match and does nothing when the id is absent.
        for (int k = 0; k < collectedCards.Count; k++)
        {
            commonIDs.Remove(collectedCards[k]);
            rareIDs.Remove(collectedCards[k]);
            epicIDs.Remove(collectedCards[k]);
        }

        FindRewardedCard();
    }

    /// <summary>
    /// Unlocks a random locked city card, or gives an unlocked card when none are locked.
    /// </summary>
    void UnlockNewCityCards() {
        List<int> tempLockCardIDs = new List<int>();
        for (int k = 0; k < cardManager.sillOutCityCardData.Count; k++)
        {
            if (cardManager.sillOutCityCardData[k].isLock)
            {
                tempLockCardIDs.Add(cardManager.sillOutCityCardData[k].cardID);
            }
        }
        if (tempLockCardIDs.Count == 0)
        {
            GetArenaCards();
            return;
        }

        int rand = Random.Range(0, tempLockCardIDs.Count);
        // The entry is found by cardID - 1, so city card ids are taken to be 1-based and to match
        // their list position.
        cardManager.sillOutCityCardData[tempLockCardIDs[rand] - 1].isLock = false;
        StaticValue.unlockTownArenaCardIndex++;
        rewardCardId = cardManager.sillOutCityCardData[tempLockCardIDs[rand] - 1].cardID;
        isNewCard = true;
        isNewCardAvailable = false;
        // Clearing isCityCardActive keeps the next chest from taking the city branch unless the
        // flag is set again.
        StaticValue.isCityCardActive = false;
        maxNewCardUnlock--;
    }

    void GetTownCards() { 
    
    }

    /// <summary>
    /// Town cards are the cardData entries from index 9 on. The chosen one is again found by cardID
    /// - 1.
    /// </summary>
    void UnlockNewTownCards() {
        newTownCardIds.Clear();
        for (int k = 9; k < cardManager.cardData.Count; k++)
        {
            if (cardManager.cardData[k].cardLock)
            {
                newTownCardIds.Add(cardManager.cardData[k].cardID);
            }
        }
        if (newTownCardIds.Count > 0)
        {
            int rand = Random.Range(0, newTownCardIds.Count);
            cardManager.cardData[newTownCardIds[rand] - 1].cardLock = false;
            StaticValue.unlockNewTownCardIndex++;
            rewardCardId = cardManager.cardData[newTownCardIds[rand] - 1].cardID;
            isNewCard = true;
            isNewCardAvailable = false;
        }
        else
        {
            GetArenaCards();
        }        
        // This runs even when no locked town card existed and an unlocked card was given instead.
        maxNewCardUnlock--;
    }
    

    /// <summary>
    /// prob 0–49 draws from common, 50–79 from rare, and anything else from epic. An empty pool
    /// also falls to the epic branch; for example, prob 30 with no commons draws an epic. If epic
    /// is also empty, a random id is taken from FindRandomCard: ids 1–5 in the village, or 1 to
    /// unlockCards in town.
    /// </summary>
    void FindRewardedCard() {
        int prob = Random.Range(0, 100);

        int cardId = 0;
        if (prob < 50 && commonIDs.Count>0)
        {
			int rand = Random.Range(0, commonIDs.Count);
            cardId = commonIDs[rand];
            collectedCards.Add(cardId);
            commonIDs.Remove(cardId);
        }
        else if (prob >= 50 && prob < 80 && rareIDs.Count > 0)
        {
			int rand = Random.Range(0, rareIDs.Count);
            cardId = rareIDs[rand];
            collectedCards.Add(cardId);
            rareIDs.Remove(cardId);
        }
        else
        {
			if (epicIDs.Count > 0)
			{
				int rand = Random.Range(0, epicIDs.Count);
				cardId = epicIDs[rand];
				collectedCards.Add(cardId);
				epicIDs.Remove(cardId);
			}
			else {
				Debug.Log("i m here...........");
				if (!StaticValue.isTownActiveBool)
				   cardId = FindRandomCard(6);
				else 
				   cardId = FindRandomCard(StaticValue.unlockCards+1);
				collectedCards.Add(cardId);
			}
        }
        rewardCardId = cardId;
        isNewCard = false;
    }

    /// <summary>
    /// Draws an id from 1 to max - 1. If that id was already collected and some id in that range is
    /// still uncollected, it recurses and draws again. Once every id in the range is collected, it
    /// returns the duplicate. For example, max 6 with 1–5 all collected returns whatever it drew.
    /// </summary>
    int FindRandomCard(int max) {
        int id = Random.Range(1, max);
        bool isMatch = false;
        foreach (var item in collectedCards)
        {
            if (item == id)
            {
                isMatch = true;
                break;
            }
        }
        if (isMatch && Enumerable.Range(1, max - 1).Any(k => !collectedCards.Contains(k)))
        {
            return FindRandomCard(max);
        }
        else {
            return id;
        }
    }
}
