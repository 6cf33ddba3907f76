/*
 * Shows one city silhouette slot as locked or unlocked. On each enable it looks up the CardManager
 * entry whose cardID equals citySiloutCardId and toggles the icon and lock children to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class CitySiloutCardStatus : MonoBehaviour {

    public int citySiloutCardId;
    public GameObject citySiloutIcon;
    public GameObject citySiloutLock;
    CardManager cardManager;
    public Image bgImg;
    void OnEnable()
    {
        cardManager = GameObject.FindObjectOfType<CardManager>();
        bgImg = transform.GetComponent<Image>();
        citySiloutIcon = transform.FindChild("citySiloutIcon").gameObject;
        citySiloutLock = transform.FindChild("citySiloutLock").gameObject;
        // If no entry matches, the children keep whatever state they had; in both matched cases
        // the background image is enabled.
        for (int i = 0; i < cardManager.sillOutCityCardData.Count; i++)
        {
            if (citySiloutCardId == cardManager.sillOutCityCardData[i].cardID)
            {
                if (cardManager.sillOutCityCardData[i].isLock == true)
                {
                    citySiloutIcon.SetActive(false);
                    citySiloutLock.SetActive(true);
                    bgImg.enabled = true;
                }
                else
                {
                    citySiloutIcon.SetActive(true);
                    citySiloutLock.SetActive(false);
                    bgImg.enabled = true;
                }
            }
        }
    }

}
