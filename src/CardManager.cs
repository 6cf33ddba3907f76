/*
 * Holds the card records in two serialized public lists, one for crop cards with level, collected
 * count and lock state and one for city cards with a sprite and lock flag; Awake publishes the
 * instance through the static Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card data: one card for each plot crop (village and town) and the city cards.
/// </summary>
public class CardManager : MonoBehaviour
{
	public enum CardType
	{
		Common,
		Rare,
		Epic
	}

	[Serializable]
	public class CardData
	{
		public int cardID;
		public string Name;
		public Sprite cardIcon;
		public CardManager.CardType cardType;
		/// <summary>
		/// Cards start at level 1 and locked.
		/// </summary>
		public int cardLevel = 1;
		public int cardCollected;
		public bool cardLock = true;
	}

	[Serializable]
	public class SilloutCityCardData
	{
		public int cardID;
		public string Name;
		public Sprite silloutCityCard;
		public CardManager.CardType cardType;
		public bool isLock = true;
	}

	public static CardManager Instance;

	public List<CardManager.CardData> cardData = new List<CardManager.CardData> ();

	public List<CardManager.SilloutCityCardData> sillOutCityCardData = new List<CardManager.SilloutCityCardData> ();

	void Awake ()
	{
		Instance = this;
	}
}
