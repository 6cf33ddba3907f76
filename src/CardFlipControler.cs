/*
 * Drives one card in the card panel. Enabling resets it face-down with its icon from CardManager.
 * Each tap toggles between the flip and reset animations, and before a flip it fills the info text
 * with a random line for this card from the level manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardFlipControler : MonoBehaviour {

    public Animator cardAnimator;
    public bool bCardFlip;
    public Text tInfoText;
    public int cardIndex;
    public Image cardIconImg;

    void OnEnable()
    {   cardIconImg = transform.FindChild("CardBack").transform.FindChild("IconImg").GetComponent<Image>();
        cardAnimator.SetTrigger("cardIdeal");
        bCardFlip = false;
        cardIconImg.sprite = CardManager.Instance.cardData[cardIndex].cardIcon; 
    }

    public void onCardTap()
    {
        // A tap is ignored while a direct child named Lock exists; CardUIScript destroys those
        // Lock children once a card is unlocked.
        if (transform.FindChild("Lock"))
            return;
        cardAnimator.speed = 2;
        if (bCardFlip)
            cardAnimator.SetTrigger("cardFlipResetTrigger");
        else
        {
            if (UIControl.Instance.levelManager.cardInfo[cardIndex].info != null)
                tInfoText.text = UIControl.Instance.levelManager.cardInfo[cardIndex].info[Random.Range(0, UIControl.Instance.levelManager.cardInfo[cardIndex].info.Count)];
            cardAnimator.SetTrigger("cardFlipTrigger");
        }

        bCardFlip = !bCardFlip;
    }

}
