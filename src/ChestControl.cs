/*
 * Holds references to a chest card panel and its text fields, and writes reward labels into
 * cardNameTxt. GetDailyChest shows the card object, and disabling the component hides it again, so
 * the panel's visibility follows the component's enabled state. SetCard1 and SetCard2 roll
 * Random.Range values and choose a card name or a fixed label from percentage bands.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestControl : MonoBehaviour
{
    public GameObject chestCardObj;
    public int chestCount;
    public int cardno;
    public Text cardNameTxt;
    public Text cardCntTxt;
    public GameObject chestBubbleObj;
    public Text chestCntTxt;

    public ChestManager chestManager;

    private void OnEnable()
    {
        Debug.Log("chest card is enable...");
    }

    private void OnDisable()
    {
        chestCardObj.SetActive(false);
    }

    public void GetDailyChest() //Daily chest
    {
        chestCardObj.SetActive(true);
    }


    void SetCard1()
    {
        // Random.Range with int bounds excludes the upper bound, so rolls fall in 0–99. Below 80 a
        // farm card name is taken from CardManager; otherwise a gem label is chosen.
        int _randNo = Random.Range(0, 100);
        if (_randNo < 80)
        {
            int _setindex = Random.Range(0, 100);
            int _value = Random.Range(0, 3);
            if (_setindex > 20 && _setindex <= 70)
            {
                // Each pass writes to the same text field, so only the name at the band's last
                // index stays on screen; here that is cardData[3].
                for(int i =1; i< 4; i++)
                {
                    cardNameTxt.text = CardManager.Instance.cardData[i].Name; 
                }
                
            }
            if (_setindex > 70 && _setindex < 100)
            {
                for (int i = 4; i < 7; i++)
                {
                    cardNameTxt.text = CardManager.Instance.cardData[i].Name;
                }
            }
            if (_setindex < 20)
            {
                for (int i = 7; i < 10; i++)
                {
                    cardNameTxt.text = CardManager.Instance.cardData[i].Name;
                }

            }
       }
        else 
        {
            int _premiumIndex = Random.Range(0, 100);
            if (_premiumIndex < 80)
            {
                cardNameTxt.text = "3Gems";
            }
            if (_premiumIndex > 80 && _premiumIndex < 95)
            {
                cardNameTxt.text = "5Gems";
            }
            if (_premiumIndex > 95)
            {
                cardNameTxt.text = "10Gems";
            }
        }
    }

    void SetCard2()
    {
        // About 70% of rolls give the three-common label, and the rest are split between the two
        // higher-rarity labels.
        int _randNo = Random.Range(0, 100);
        if (_randNo < 70)
        {
            cardNameTxt.text = "3 Common";
        }
        if (_randNo > 70 && _randNo < 90)
        {
            cardNameTxt.text = "1Rare2Com";
        }
        if (_randNo > 90)
        {
            cardNameTxt.text = "1E1R1C";
        }
    }

}
