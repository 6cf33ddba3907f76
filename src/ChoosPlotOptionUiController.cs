/*
 * Popup offering two cards for the tile in tm: the tile's own card at cardData[plotNumber - 1],
 * and a second card at that index plus tm.nextCardOffset. Init must run after tm is assigned. It
 * fills both cards' icon, title and profit badge, and blocks the second option while that card is
 * locked. Either option button writes the chosen offset into tm.plotIndex, asks GameManager to
 * place the plot and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoosPlotOptionUiController : MonoBehaviour {

    public Image plotOption1Img;
    public Image plotOption2Img;
    public Sprite[] cardImgs = new Sprite[3];
    public Image card1IconImg;
    public Image card2IconImg;
    public Text card1TitleTxt;
    public Text card2TitleTxt;
    public Text card1ProfitTxt;
    public Text card2ProfitTxt;
    public Image lockCardImg;
    public GameObject card1Profit;
    public GameObject card2Profit;
    public TileManager tm;

    public void Init()
    {
        Debug.Log("card number : " + (tm.plotNumber - 1));
        // plotNumber is 1-based, so plot 3 reads cardData[2].
        card1IconImg.sprite = CardManager.Instance.cardData[tm.plotNumber - 1].cardIcon;
        card1TitleTxt.text = CardManager.Instance.cardData[tm.plotNumber - 1].Name;
        // Profit is (level - 1) times 30, 50 or 100 by rarity, matching the card panel. An epic
        // card at level 2 shows 100%, while any level 1 card shows none and its badge is hidden.
        int profit = 0;
        if (CardManager.Instance.cardData[tm.plotNumber - 1].cardType == CardManager.CardType.Common)
        {
            profit = (CardManager.Instance.cardData[tm.plotNumber - 1].cardLevel - 1) * 30;
        }
        else if (CardManager.Instance.cardData[tm.plotNumber - 1].cardType == CardManager.CardType.Rare)
        {
            profit = (CardManager.Instance.cardData[tm.plotNumber - 1].cardLevel - 1) * 50;
        }
        else if (CardManager.Instance.cardData[tm.plotNumber - 1].cardType == CardManager.CardType.Epic)
        {
            profit = (CardManager.Instance.cardData[tm.plotNumber - 1].cardLevel - 1) * 100;
        }
        if (profit > 0)
        {
            card1Profit.SetActive(true);
            card1ProfitTxt.text = "Profit + " + profit + "%";
        }
        else
        {
            card1Profit.SetActive(false);
        }


        //card2 info
        if (CardManager.Instance.cardData[tm.plotNumber - 1 + tm.nextCardOffset].cardLock == false)
        {
            lockCardImg.gameObject.SetActive(false);
            card2IconImg.sprite = CardManager.Instance.cardData[tm.plotNumber - 1 + tm.nextCardOffset].cardIcon;
            card2TitleTxt.text = CardManager.Instance.cardData[tm.plotNumber - 1 + tm.nextCardOffset].Name;
            plotOption2Img.gameObject.GetComponent<Button>().interactable = true;
            if (CardManager.Instance.cardData[tm.plotNumber - 1 + tm.nextCardOffset].cardType == CardManager.CardType.Common)
            {
                profit = (CardManager.Instance.cardData[tm.plotNumber - 1 + tm.nextCardOffset].cardLevel - 1) * 30;
            }
            else if (CardManager.Instance.cardData[tm.plotNumber - 1 + tm.nextCardOffset].cardType == CardManager.CardType.Rare)
            {
                profit = (CardManager.Instance.cardData[tm.plotNumber - 1 + tm.nextCardOffset].cardLevel - 1) * 50;
            }
            else if (CardManager.Instance.cardData[tm.plotNumber - 1 + tm.nextCardOffset].cardType == CardManager.CardType.Epic)
            {
                profit = (CardManager.Instance.cardData[tm.plotNumber - 1 + tm.nextCardOffset].cardLevel - 1) * 100;
            }

            if (profit > 0)
            {
                card2Profit.SetActive(true);
                card2ProfitTxt.text = "Profit + " + profit + "%";
            }
            else
            {
                card2Profit.SetActive(false);
            }
        }
        else
        {
            // A locked second card shows the lock image and makes option 2's button unclickable,
            // so that button cannot trigger Plot2OptionButton.
            lockCardImg.gameObject.SetActive(true);
            plotOption2Img.gameObject.GetComponent<Button>().interactable = false;
            card2Profit.SetActive(false);
        }
    }

    public void Plot1OptionButton()
    {
        Debug.Log("plot option button...");
        GameManager gm = GameObject.FindObjectOfType<GameManager>();
        // plotIndex 0 selects the tile's own card, while option 2 stores nextCardOffset. PlacePlot
        // therefore receives the offset of the chosen card.
        tm.plotIndex = 0;
        gm.PlacePlot(tm);
        gameObject.SetActive(false);
    }

    public void Plot2OptionButton()
    {
        Debug.Log("plot option button...");
        GameManager gm = GameObject.FindObjectOfType<GameManager>();
        tm.plotIndex = tm.nextCardOffset;
        gm.PlacePlot(tm);
        gameObject.SetActive(false);
    }
}
