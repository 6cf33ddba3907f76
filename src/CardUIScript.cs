/*
 * Fills the card collection panel from CardManager. In town mode all slots are switched on and the
 * first 18 cardData entries are drawn. Otherwise slots from 9 onward are first filled from the
 * city silhouette cards, then the first 9 slots are drawn from cardData. Each drawn slot gets its
 * icon, title, rarity background, profit percentage, level and collection bar, and its Lock child
 * is destroyed once the card is unlocked. Finally the unlocked total is stored in
 * StaticValue.unlockCards, shown out of 18, and reported to analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CardUIScript : MonoBehaviour {

    CardManager cardManager;
    public Text cardCountTxt;
    public Sprite commonCardSprite;
    public Sprite epicCardSprite;
    public Sprite rareCardSprite;
    public Sprite commonCardInfoSprite;
    public Sprite epicCardInfoSprite;
    public Sprite rareCardInfoSprite;
    /// <summary>
    /// Slot order matters: slot i shows cardData[i], and in village mode slot i + 9 shows
    /// sillOutCityCardData[i].
    /// </summary>
    public List<GameObject> cardList = new List<GameObject>();

    void OnEnable()
    {
        cardManager = GameObject.FindObjectOfType<CardManager>();
        if (StaticValue.isTownActiveBool)
        {
            foreach (GameObject townCard in cardList)
            {
                townCard.SetActive(true);
            }
        }
        else
            UpdateUnlockCardUI();
        UpdateCardUI();
    }

  


    void UpdateCardUI()
    {
        int cardUnlockCount = 0;
        // The loop bound requires cardList and cardData to hold at least 18 entries in town mode
        // and 9 otherwise.
        for (int i = 0; i < (StaticValue.isTownActiveBool ? 18 : 9); i++)
        {
            Transform card = cardList[i].transform.FindChild("Card");
            Transform cardFrontTrans = card.FindChild("CardFront");
            Text pTxt = cardFrontTrans.FindChild("cardProfitTxt").GetComponent<Text>();
            Text lTxt = cardFrontTrans.FindChild("cardLevelTxt").GetComponent<Text>();
            Text pbValTxt = cardFrontTrans.FindChild("cardPbValTxt").GetComponent<Text>();
            Image pbBar = cardFrontTrans.FindChild("cardPbBar").GetComponent<Image>();
            Transform cardLock = card.FindChild("Lock");
            Image iconSprite = cardFrontTrans.FindChild("cardIcon").GetComponent<Image>();
            Text cTitle = cardFrontTrans.FindChild("cardTitle").GetComponent<Text>();
            Text cType = cardFrontTrans.FindChild("cardType").GetComponent<Text>();
			Image bg = cardFrontTrans.transform.FindChild ("Image").gameObject.GetComponent<Image> ();
			Image cardInfoImg = cardFrontTrans.transform.FindChild ("InfoImage").gameObject.GetComponent<Image> ();
            int profitPercent = 0;
            iconSprite.sprite = cardManager.cardData[i].cardIcon;
           cTitle.text = cardManager.cardData[i].Name;
            if (StaticValue.isTownActiveBool)
                cType.text = "" + cardManager.cardData[i].cardType;

			if (cardManager.cardData [i].cardType == CardManager.CardType.Common) {
				// Profit percent is (level - 1) times 30, 50 or 100 by rarity. A level 1 card
				// shows 0 and its profit text is hidden; a rare card at level 3 shows 100%.
				profitPercent = (cardManager.cardData [i].cardLevel - 1) * 30;



				bg.sprite = commonCardSprite;
				cardInfoImg.sprite = commonCardInfoSprite;
			}
			else if (cardManager.cardData [i].cardType == CardManager.CardType.Rare) {
				profitPercent = (cardManager.cardData [i].cardLevel - 1) * 50;
				bg.sprite = rareCardSprite;
				cardInfoImg.sprite = rareCardInfoSprite;
			}
			else {
				profitPercent = (cardManager.cardData [i].cardLevel - 1) * 100;
				bg.sprite = epicCardSprite;
				cardInfoImg.sprite = epicCardInfoSprite;
			}

            pTxt.text = "Profit + " + profitPercent + "%";
            if (profitPercent == 0)
            {
                pTxt.gameObject.SetActive(false);
            }
            else
            {
                pTxt.gameObject.SetActive(true);
            }
            lTxt.text = cardManager.cardData[i].cardLevel.ToString();
            // The bar target matches CardScript's level-up threshold of (level + 1) squared. At
            // level 2 with 4 collected, the text reads 4/9 and the bar fills to about 0.44.
            float cardsNeeded = Mathf.Pow(cardManager.cardData[i].cardLevel + 1, 2);
            pbValTxt.text = cardManager.cardData[i].cardCollected + "/" + (int)cardsNeeded;
            float fill = cardManager.cardData[i].cardCollected / cardsNeeded;
            pbBar.fillAmount = fill;
            // The null check lets this run on every enable; once a Lock child has been destroyed,
            // later enables no longer find it.
            if (cardManager.cardData[i].cardLock == false && cardLock != null)
            {
                Destroy(cardLock.gameObject);
                cardUnlockCount = cardUnlockCount + 1;

                Debug.Log("Tester :totalCard ::   "+ cardUnlockCount);
            }
        }
        UpdateUnlockCardCount();

    }

    /// <summary>
    /// In village mode the total is the unlocked entries among the first 9 cardData plus the
    /// unlocked city silhouettes. In town mode every unlocked cardData entry is counted. In both
    /// modes the shown denominator is fixed at 18.
    /// </summary>
    void UpdateUnlockCardCount()
    {
        if (!StaticValue.isTownActiveBool)
        {
            int villageCardCount = 0;
            int cityCardUnlock = 0;
            for (int i = 0; i < CardManager.Instance.sillOutCityCardData.Count; i++)
            {
                if (CardManager.Instance.sillOutCityCardData[i].isLock == false)
                {
                    cityCardUnlock = cityCardUnlock + 1;
                }
                
            }
            for (int i = 0; i < 9; i++)
            {
                if (CardManager.Instance.cardData[i].cardLock == false)
                {
                    villageCardCount = villageCardCount + 1;
                }
            }
            StaticValue.unlockCards = villageCardCount + cityCardUnlock;
            cardCountTxt.text = "" + StaticValue.unlockCards + "/18";
        }
        else
        {
            int TownCardCount = 0;
            for (int i = 0; i < CardManager.Instance.cardData.Count; i++)
            {
                if (CardManager.Instance.cardData[i].cardLock == false)
                {
                    TownCardCount = TownCardCount + 1;
                }
            }
            StaticValue.unlockCards = TownCardCount;
            cardCountTxt.text = "" + StaticValue.unlockCards + "/18";
        }

        // This is reached on every refresh, so the analytics event fires each time the panel is
        // enabled.
        meAnalyticsController.instance.SetHudCardTap();
    }

    //for unlock card ui
    void UpdateUnlockCardUI()
    {
        int cardUnlockCount = 0;
        Debug.Log("unlcok city card infor....");
        for (int i = 0; i < cardManager.sillOutCityCardData.Count; i++)
        {

            Transform card = cardList[i + 9].transform.FindChild("Card");
            Transform cardFrontTrans = card.FindChild("CardFront");
            Transform cardBackTrans = card.FindChild("CardBack");
            Text pTxt = cardFrontTrans.FindChild("cardProfitTxt").GetComponent<Text>();
            Text lTxt = cardFrontTrans.FindChild("cardLevelTxt").GetComponent<Text>();
            Text pbValTxt = cardFrontTrans.FindChild("cardPbValTxt").GetComponent<Text>();
            Image pbBar = cardFrontTrans.FindChild("cardPbBar").GetComponent<Image>();
            Transform cardLock = card.FindChild("Lock");
            Image iconSprite = cardFrontTrans.FindChild("cardIcon").GetComponent<Image>();
            Text cTitle = cardFrontTrans.FindChild("cardTitle").GetComponent<Text>();
            Transform prifitBg = cardFrontTrans.FindChild("cardPBBg");
            Transform profitIcon = cardFrontTrans.FindChild("cardPBIcon");

            Image cardBackIcon = cardBackTrans.FindChild("IconImg").GetComponent<Image>();
            Text cType = cardFrontTrans.FindChild("cardType").GetComponent<Text>();
            cType.text = "Town Card";

			Image bg = cardFrontTrans.transform.FindChild ("Image").gameObject.GetComponent<Image> ();
			Image cardInfoImg = cardFrontTrans.transform.FindChild ("InfoImage").gameObject.GetComponent<Image> ();

            pbBar.gameObject.SetActive(false);

            iconSprite.sprite = cardManager.sillOutCityCardData[i].silloutCityCard;
            cTitle.text = cardManager.sillOutCityCardData[i].Name;
            cardBackIcon.sprite = cardManager.sillOutCityCardData[i].silloutCityCard;
            // Only unlocked city cards get a rarity background, have their level, progress and
            // profit widgets hidden, and lose their lock; locked ones keep the Lock overlay.
            if (cardManager.sillOutCityCardData[i].isLock == false)
            {
                Debug.Log("card type : "+ (int)cardManager.sillOutCityCardData[i].cardType);
                if (cardManager.sillOutCityCardData[i].cardType == CardManager.CardType.Common)
                {
					bg.sprite = commonCardSprite;
					cardInfoImg.sprite = commonCardInfoSprite;
                }
				else if (cardManager.sillOutCityCardData[i].cardType == CardManager.CardType.Rare)
                {
					bg.sprite = rareCardSprite;
					cardInfoImg.sprite = rareCardInfoSprite;
                }
                else
                {
					bg.sprite = epicCardSprite;
					cardInfoImg.sprite = epicCardInfoSprite;
                }

                pbBar.gameObject.SetActive(false);
                pbValTxt.gameObject.SetActive(false);
                lTxt.gameObject.SetActive(false);
                prifitBg.gameObject.SetActive(false);
                profitIcon.gameObject.SetActive(false);
				if (cardLock != null) {
					Destroy (cardLock.gameObject);
					cardUnlockCount = cardUnlockCount + 1;
				}
            }
        }
    }
}
