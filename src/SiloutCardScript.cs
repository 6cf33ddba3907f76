/*
 * On enable, picks a random city silhouette card from the part of sillOutCityCardData that matches
 * cardType, shows its sprite, unlocks it and refreshes the UI count.
 */
using UnityEngine;
using System;

public class SiloutCardScript : MonoBehaviour
{
    public enum CardType
    {
        common,
        rare,
        epic
    }

    public CardType cardType;
    public SpriteRenderer cardIcon;
    public Animator animator;

    public bool runOnce = true;

    void OnEnable()
    {
        animator = transform.GetComponent<Animator>();
        CardManager cardManager;
        cardManager = FindObjectOfType<CardManager>();
        runOnce = true;
        if (cardType == CardType.common)
        {
            // Integer Random.Range excludes its maximum, so common picks index 0 to 2, rare 3 to 5
            // and epic 6 to 8. The list needs at least nine entries.
            int cityCardIndex = UnityEngine.Random.Range(0, 3);
            cardIcon.sprite = cardManager.sillOutCityCardData[cityCardIndex].silloutCityCard;
            cardManager.sillOutCityCardData[cityCardIndex].isLock = false;
        }
        else if (cardType == CardType.rare)
        {
            int cityCardIndex = UnityEngine.Random.Range(3, 6);
            cardIcon.sprite = cardManager.sillOutCityCardData[cityCardIndex].silloutCityCard;
            cardManager.sillOutCityCardData[cityCardIndex].isLock = false;
        }
        else
        {
            int cityCardIndex = UnityEngine.Random.Range(6, 9);
            cardIcon.sprite = cardManager.sillOutCityCardData[cityCardIndex].silloutCityCard;
            cardManager.sillOutCityCardData[cityCardIndex].isLock = false;
        }
        UIControl.Instance.UpdateCitySiloutCardCount();
    }

    void Update()
    {
        if (!runOnce)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            // Cleared so the exit trigger fires only once per enable, on the first mouse press.
            runOnce = false;
            animator.SetTrigger("chestCardExit");
        }
    }
}
