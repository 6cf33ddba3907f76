/*
 * Shows a chest card reward. On enable it collects the unlocked card names of this object's
 * rarity, picks one at random and shows that card's plot icon and name. It then advances
 * collection progress on each plot tile whose plot number equals the card's ID.
 * CardUpgradeCalculation levels the card up once enough copies are collected and writes the new
 * profit rate onto the tile. The first mouse press afterwards fires the exit animation, and
 * runOnce blocks further presses until the object is enabled again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardScript : MonoBehaviour {

    public enum CardType
    {
        common = 0,
        rare = 1,
        epic = 2
    }

    public Animator animator;
    public GameManager gameManager;
    public CardManager cardManager;
    public SpriteRenderer cardIcon;
    public TextMesh cardNameTxt;
    public TextMesh cardNameShadowTxt;
    public GameObject curPlotObj;
    public CardType cardType;
     
    public List<string> commonCardList = new List<string>();
    public List<string> rareCardList = new List<string>();
    public List<string> epicCardList = new List<string>();
    /// <summary>
    /// Reset in OnEnable so Update fires the exit trigger once per showing.
    /// </summary>
    public bool runOnce = true;

    /// <summary>
    /// FindObjectOfType returns the first active instance it finds; OnEnable needs both managers to
    /// have been found here.
    /// </summary>
    void Awake()
    {
        animator = transform.GetComponent<Animator>();
        gameManager = GameObject.FindObjectOfType<GameManager>();
        cardManager = GameObject.FindObjectOfType<CardManager>();
    }

    void OnEnable()
    {
        Debug.Log("enable card script...");
        runOnce = true;
        // The lists are rebuilt on each enable, so unlocks made since the last showing are picked
        // up.
        commonCardList.Clear();
        rareCardList.Clear();
        epicCardList.Clear();
        // Each condition also checks this object's cardType, so only the matching list can receive
        // names. Each name is added twice, which doubles the list but gives every name the same
        // chance.
        for (int i = 0; i < cardManager.cardData.Count; i++)
        {
            if (cardManager.cardData[i].cardType == CardManager.CardType.Common && cardManager.cardData[i].cardLock == false && cardType == CardType.common)
            {
                commonCardList.Add(cardManager.cardData[i].Name);
                commonCardList.Add(cardManager.cardData[i].Name);
            }
            else if (cardManager.cardData[i].cardType == CardManager.CardType.Rare && cardManager.cardData[i].cardLock == false && cardType == CardType.rare)
            {
                rareCardList.Add(cardManager.cardData[i].Name);
                rareCardList.Add(cardManager.cardData[i].Name);
            }
            else if (cardManager.cardData[i].cardType == CardManager.CardType.Epic && cardManager.cardData[i].cardLock == false && cardType == CardType.epic)
            {
                epicCardList.Add(cardManager.cardData[i].Name);
                epicCardList.Add(cardManager.cardData[i].Name);
            }
        }

        // The lists are tested in the order common, rare, epic, but with only one filled this just
        // runs the branch for this object's rarity. If no unlocked card of that rarity exists, the
        // card and tiles are left unchanged.
        if (commonCardList.Count > 0)
        {
            // Random.Range(int, int) excludes the upper bound, so number is a valid index; two
            // unlocked cards give a count of 4 and a number in 0..3.
            int number = Random.Range(0, commonCardList.Count);
            PlotSpriteData plotspritedata = GameObject.FindObjectOfType<PlotSpriteData>();
            Debug.Log("random number ===> " + number);
            for (int i = 0; i < cardManager.cardData.Count; i++)
            {
                if (commonCardList[number] == cardManager.cardData[i].Name)
                {
                    Debug.Log("my card name : " + cardManager.cardData[i].Name + " card id = " + cardManager.cardData[i].cardID);
                    // plotData is indexed by cardID - 1, so card IDs are treated as 1-based;
                    // cardID 1 reads plotData[0].
                    cardIcon.sprite = plotspritedata.plotData[cardManager.cardData[i].cardID - 1].PlotIcon;
                    cardNameTxt.text = plotspritedata.plotData[cardManager.cardData[i].cardID - 1].PlotName;
                    cardNameShadowTxt.text = plotspritedata.plotData[cardManager.cardData[i].cardID - 1].PlotName;
                    // Every tile with a matching plotNumber gets its own upgrade call, and each
                    // call adds one to the card's collected count.
                    for (int j = 0; j < gameManager.PlotList.Count; j++)
                    {
                        TileManager tm = gameManager.PlotList[j].GetComponent<TileManager>();
                        if (tm.plotNumber == cardManager.cardData[i].cardID)
                        {
                            Debug.Log("get tile name : " + tm.gameObject.name);
                            CardUpgradeCalculation(i, tm);
                        }
                    }
                }
            }
        }
        else if (rareCardList.Count > 0)
        {
            // Same selection and tile update as the common branch, using the rare list.
            int number = Random.Range(0, rareCardList.Count);
            PlotSpriteData plotspritedata = GameObject.FindObjectOfType<PlotSpriteData>();
            Debug.Log("random number ===> " + number);
            for (int i = 0; i < cardManager.cardData.Count; i++)
            {
                if (rareCardList[number] == cardManager.cardData[i].Name)
                {
                    Debug.Log("my rare card name : " + cardManager.cardData[i].Name + " rare card id = " + cardManager.cardData[i].cardID);
                    cardIcon.sprite = plotspritedata.plotData[cardManager.cardData[i].cardID - 1].PlotIcon;
                    cardNameTxt.text = plotspritedata.plotData[cardManager.cardData[i].cardID - 1].PlotName;
                    cardNameShadowTxt.text = plotspritedata.plotData[cardManager.cardData[i].cardID - 1].PlotName;
                    for (int j = 0; j < gameManager.PlotList.Count; j++)
                    {
                        TileManager tm = gameManager.PlotList[j].GetComponent<TileManager>();
                        if (tm.plotNumber == cardManager.cardData[i].cardID)
                        {
                            Debug.Log("get rare tile name : " + tm.gameObject.name);
                            CardUpgradeCalculation(i, tm);
                        }
                    }
                }
            }
        }
        else if (epicCardList.Count > 0)
        {
            // Same selection and tile update as the common branch, using the epic list.
            int number = Random.Range(0, epicCardList.Count);
            PlotSpriteData plotspritedata = GameObject.FindObjectOfType<PlotSpriteData>();
            Debug.Log("random number ===> " + number);
            for (int i = 0; i < cardManager.cardData.Count; i++)
            {
                if (epicCardList[number] == cardManager.cardData[i].Name)
                {
                    Debug.Log("my epic card name : " + cardManager.cardData[i].Name + " epic card id = " + cardManager.cardData[i].cardID);
                    cardIcon.sprite = plotspritedata.plotData[cardManager.cardData[i].cardID - 1].PlotIcon;
                    cardNameTxt.text = plotspritedata.plotData[cardManager.cardData[i].cardID - 1].PlotName;
                    cardNameShadowTxt.text = plotspritedata.plotData[cardManager.cardData[i].cardID - 1].PlotName;
                    for (int j = 0; j < gameManager.PlotList.Count; j++)
                    {
                        TileManager tm = gameManager.PlotList[j].GetComponent<TileManager>();
                        if (tm.plotNumber == cardManager.cardData[i].cardID)
                        {
                            Debug.Log("get epic tile name : " + tm.gameObject.name);
                            CardUpgradeCalculation(i, tm);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Adds one collected copy of cardData[index]. When the count reaches (level + 1) squared, the
    /// card levels up and the tile's profit is stored as a fraction.
    /// </summary>
    void CardUpgradeCalculation(int index,TileManager tm)
    {
        double profit = 0;
        curPlotObj = tm.gameObject;
        cardManager.cardData [index].cardCollected += 1;
        int lev = cardManager.cardData[index].cardLevel;
        // For example, level 1 needs 4 copies and level 2 needs 9.
        int nextLev = (lev + 1) * (lev + 1);
        if  (cardManager.cardData[index].cardCollected >= nextLev){
			// Profit uses the level before the increment. A common card at level 1 gives 1 * 30 =
			// 30, so tm.cardProfit becomes 0.3. After the card moves to level 2, CardUIScript
			// shows (2 - 1) * 30 = 30% for it.
			profit = cardManager.cardData [index].cardLevel * (cardManager.cardData [index].cardType == CardManager.CardType.Common ? 30 : cardManager.cardData [index].cardType == CardManager.CardType.Rare ? 50 : 100);
			tm.cardProfit = profit / 100;
			cardManager.cardData [index].cardLevel += 1;
			// The collected count restarts at zero, so the next level needs its full (level + 1)
			// squared from scratch.
			cardManager.cardData [index].cardCollected = 0;
		}
    }

    // Update is called once per frame
    void Update () {
        if (runOnce == false)
            return;
        // Only a press in this frame counts; clearing runOnce first keeps later frames from firing
        // the exit trigger again.
        if (Input.GetMouseButtonDown(0))
        {
            runOnce = false;
            animator.SetTrigger("chestCardExit");
        }
    }
}
