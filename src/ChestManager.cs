/*
 * Shows the chest box notification and rolls a chest reward by activating one of several card
 * GameObjects. Start caches the ChestVideoAdsTimeControl on the same object and then refreshes the
 * notification. UpdateChestStatus reads the pending chests from the scene's ChestSys and shows
 * either their count or the video icon. ChestOpen rolls 0–99 to pick a farm card, gems or a
 * silhouette city card, enables the video timer, and then refreshes the status again.
 */
using UnityEngine;

public class ChestManager : MonoBehaviour
{
    public SpriteRenderer chestBoxNotificationBg;
    public TextMesh chestboxNotificationCntTxt;
    public GameObject chestboxPlayVideoIcon;
    public bool isVideoChestActive;
    public GameObject commonCard;
    public GameObject rareCard;
    public GameObject epicCard;
    public GameObject gemsCard;

    public GameObject commonSiloutCard;
    public GameObject rareSiloutCard;
    public GameObject epicSiloutCard;

    public int commonCardCount;
    public int rareCardCount;
    public int epicCardCount;

    ChestVideoAdsTimeControl cvt;
    // Start is called before the first frame update
    void Start()
    {
        // This must be set before UpdateChestStatus runs, because that method reads cvt.enabled
        // when no chests are pending.
        cvt = this.transform.GetComponent<ChestVideoAdsTimeControl>();
        UpdateChestStatus();
    }

    public void UpdateChestStatus()
    {
        ChestSys cs = GameObject.FindObjectOfType<ChestSys>();
        // When chests are pending, the count replaces the video icon. When none are pending, the
        // icon appears only while the timer component is enabled.
        if(cs.chestList.Count > 0)
        {
            chestboxNotificationCntTxt.text = cs.chestList.Count.ToString();
            chestboxNotificationCntTxt.gameObject.SetActive(true);
            chestboxPlayVideoIcon.SetActive(false);
        }
        else if(cvt.enabled == true)
        {
            chestboxNotificationCntTxt.gameObject.SetActive(false);
            chestboxPlayVideoIcon.SetActive(true);
            isVideoChestActive = true;
        }
    }

    public void CompleteChestVideoAds()
    {
        
    }

    public void ChestOpen()
    {
        // When StaticValue.unlockCards is 9, the city card tier becomes possible: index 0–70 (71
        // values) gives a farm card, 71–89 (19 values) gems, and 90–99 (10 values) a city card. In
        // every other case, 0–70 gives a farm card and 71–99 gems.
        if(StaticValue.unlockCards == 9)
        {
            int index = Random.Range(0, 100);
            Debug.Log("card Index >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> " + index);
            if(index <= 70) //70 %
            {
                UnlockFarmCard();
            }
            else if(index > 70 && index <= 89) // 19%
            {
                PremiumCurrency();
            }
            else // 10 %
            {
                UnlockSilloutCityCard();
            }
        }
        else
        {
            int index = Random.Range(0, 100);            
            if(index <= 70)// 70%
            {
                UnlockFarmCard();
            }
            else
            {
                PremiumCurrency();
            }
        }

        // Opening a chest starts the video ad countdown if it is not already running, before the
        // status refresh reads cvt.enabled.
        if(cvt.enabled == false)
        {
            cvt.enabled = true;
        }
        UpdateChestStatus();
    }

    void UnlockSilloutCityCard()
    {
        Debug.Log("unlock city card...............................");
        // A roll of 0–50 (51 values) gives common, 51–79 rare, and 80–99 epic.
        int roll = Random.Range(0, 100);

        if(roll <= 50) //Common card 50 % 
        {
            commonSiloutCard.SetActive(true);
        }
        else if(roll > 50 && roll < 80) // Rare card 
        {
            rareSiloutCard.SetActive(true);
        }
        else
        {
            epicSiloutCard.SetActive(true);
        }
    }
    
    void UnlockFarmCard()
    {
        int index = Random.Range(0, 100);
        CardManager cm = GameObject.FindObjectOfType<CardManager>();
        // The counts are reset before tallying unlocked cards, so repeated opens do not add up
        // across calls.
        commonCardCount = 0;
        rareCardCount = 0;
        epicCardCount = 0;
        for (int i = 0; i < cm.cardData.Count; i++)
        {
            if (cm.cardData[i].cardType == CardManager.CardType.Common && cm.cardData[i].cardLock == false)
            {
                commonCardCount++;
            }
            if (cm.cardData[i].cardType == CardManager.CardType.Rare && cm.cardData[i].cardLock == false)
            {
                rareCardCount++;
            }
            if (cm.cardData[i].cardType == CardManager.CardType.Epic && cm.cardData[i].cardLock == false)
            {
                epicCardCount++;
            }
        }

        // Rare and epic appear only when at least one unlocked card of that type exists. A roll
        // whose tier has none falls to the last else and shows a common card; for example, index
        // 95 with epicCardCount 0 ends in commonCard.
        if (index <= 65)
        {
            commonCard.SetActive(true);           
        }
        else if(index > 65 && index < 90 && rareCardCount > 0)
        {
            rareCard.SetActive(true);               
        }
        else if(index > 90 && index < 100 && epicCardCount > 0)
        {
            epicCard.SetActive(true);
        }
        else
        {
            commonCard.SetActive(true);
        }

    }

    void PremiumCurrency()
    {
        int roll = Random.Range(0, 100);
        // A roll of 0–80 gives 3 gems, 81–95 gives 5, and 96–99 gives 10. The count is written to
        // GemsCardScript before the card is activated, so the card shows the new value.
        if(roll<=80)
        {
            Debug.Log("==> 3 gems...");
            gemsCard.GetComponent<GemsCardScript>().gemsCount = 3;
            gemsCard.SetActive(true);
        }
        else if(roll > 80 && roll <= 95)
        {
            Debug.Log("==> 5 gems...");
            gemsCard.GetComponent<GemsCardScript>().gemsCount = 5;
            gemsCard.SetActive(true);
        }
        else
        {
            Debug.Log("==> 10 gems...");
            gemsCard.GetComponent<GemsCardScript>().gemsCount = 10;
            gemsCard.SetActive(true);
        }
    }
}
