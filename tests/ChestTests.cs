/*
 * Tests of chests and cards, in two styles: some play through the screens with taps and clicks,
 * reading the cards RevealThree finds on show, and others call RRChestSystem.OpenChest many times
 * after CardsUnlocked has chosen which cards are owned, then check every roll. Cases are staged by
 * writing StaticValue fields and the card lists of CardManager.Instance directly. Card ids in
 * rolls count from 1, while the lists count from 0. Some tests quit and start again on the same
 * data folder to see saved timers, and several end by checking that Engine.Exceptions is empty.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ChestTests
	{
		static UIControl UI { get { return UIControl.Instance; } }
		/// <summary>
		/// Looked up on each use, so it follows the scene after a restart.
		/// </summary>
		static RRChestSystem Roll { get { return Object.FindObjectOfType<RRChestSystem> (); } }
		static RRChestUIControl ChestUI { get { return UI.chestPopup.GetComponent<RRChestUIControl> (); } }

		// A game past its tutorial with the first six plots unlocked by taps.
		static string SixPlots ()
		{
			string dir = Farm.Start (6);
			Player.Run (1);
			return dir;
		}

		// Taps the chest three times, each reveal after the open animation; returns the three cards' texts.
		static string[] RevealThree ()
		{
			Player.Run (1.5f);
			var texts = new string[3];
			for (int k = 0; k < 3; k++) {
				Player.Do ("click RRChestUIControl.ChestButton");
				Player.Run (1.5f);
				GameObject card = new[] { ChestUI.card1, ChestUI.card2, ChestUI.card3 } [k];
				Assert.True (card.activeSelf);
				// Each card shows either its gems panel or its progress panel; the text is read
				// from whichever one is active.
				Transform shown = card.transform.Find (card.transform.Find ("CardGems").gameObject.activeSelf ? "CardGems/cardTypeTxt" : "CardProgress/cardTitle");
				texts [k] = shown.GetComponent<Text> ().text;
			}
			return texts;
		}

		[Fact]
		public void SixPlotsUnlockTheChestBoxCoinsEarnChestsAndAFreeChestRevealsThreeCards ()
		{
			SixPlots ();
			Assert.Null (GameObject.Find ("ChestBoxLock"));
			Assert.Equal (1, StaticValue.chestCount);
			Assert.True (Roll.chestNotificationObj.activeInHierarchy);

			LevelManager lm = Object.FindObjectOfType<LevelManager> ();
			Player.Run (2);
			Player.Do ("tap tile1");
			Assert.Equal (2, StaticValue.chestCount);
			Assert.Equal (1e6, lm.maxCoinForChest);

			Player.Do ("tap ChestBoxButton");
			Assert.True (UI.chestMainPopup.activeSelf);
			// The show command's output lists the popup with its two chests waiting.
			Assert.Contains ("popup chestMainPopup: 2", Player.Do ("show"));
			Player.Do ("click UIControl.FreeChestButton");
			Assert.Equal (1, StaticValue.chestCount);
			Assert.False (UI.chestMainPopup.activeSelf);
			int gems = StaticValue.totalGems;
			string[] cards = RevealThree ();
			string[] names = CardManager.Instance.cardData.Take (6).Select (c => c.Name).ToArray ();
			// A gem card's text is the gems gained followed by the word Diamonds: 10 gems before
			// and 13 after give "3 Diamonds".
			Assert.All (cards, t => Assert.True (names.Contains (t) || t == StaticValue.totalGems - gems + " Diamonds", t));
			Assert.Equal (0, ChestUI.cardsLeft);

			Player.Do ("tap chestPopup");
			Assert.False (UI.chestPopup.activeSelf);
			Assert.True (UI.chestMainPopup.activeSelf);
			Assert.Empty (Engine.Exceptions);
		}

		[Fact]
		public void AnAdChestOpensAfterTheAdThenTheVideoChestWaitRunsAndIsSaved ()
		{
			string dir = SixPlots ();
			Player.Do ("tap ChestBoxButton");
			Player.Do ("click UIControl.WatchNowChestButton");
			Player.Run (1);
			Assert.True (UI.chestPopup.activeSelf);
			Assert.False (StaticValue.isFreeChest);
			Assert.Equal (1, StaticValue.chestCount);
			RevealThree ();
			// The ad chest's wait is four hours, 14400 seconds, exactly, just after the reveal.
			Assert.Equal (4 * 3600f, StaticValue.chestVideoAdsRemainTime, 0);
			Player.Do ("tap chestPopup");
			Player.Run (10);
			ChestMainPopupScript menu = UI.chestMainPopup.GetComponent<ChestMainPopupScript> ();
			Assert.True (menu.chestVideoAdsTimeControl.enabled);
			Assert.False (menu.chestWatchNowButton.activeSelf);
			// After ten seconds of play the shown wait reads 03:59 and some seconds.
			Assert.StartsWith ("03:59:", menu.adChestWatchNowRemainTimerTxt.text);
			Player.Do ("quit");

			Player.Start (dir, 1);
			Player.Run (1);
			// The wait keeps its saved value across the restart, less the ten to twenty seconds
			// played around it.
			Assert.InRange (StaticValue.chestVideoAdsRemainTime, 4 * 3600f - 20, 4 * 3600f - 10);
			Assert.True (Object.FindObjectOfType<ChestVideoAdsTimeControl> ().enabled);
		}

		// A started game whose first cards are unlocked, for the roll alone.
		static RRChestSystem CardsUnlocked (int count)
		{
			TestScene.Start ();
			Player.Run (1);
			for (int i = 0; i < count; i++)
				CardManager.Instance.cardData [i].cardLock = false;
			StaticValue.unlockCards = count;
			return Roll;
		}

		// The three rolls of one chest, as the chest popup makes them; gems are shown, then cleared.
		static void OpenThree (RRChestSystem r, System.Action reveal)
		{
			// Clearing the collected cards and the gem flag starts a fresh chest; isGotGems is
			// reset after each reveal, so each roll's flag is its own.
			r.collectedCards.Clear ();
			r.isActivateGemsCard = false;
			for (int k = 0; k < 3; k++) {
				r.OpenChest ();
				reveal ();
				r.isGotGems = false;
			}
		}

		[Fact]
		public void AFreeChestRollsGemsOf2_3Or5AtMostOnceAndOtherwiseDifferentOwnedCards ()
		{
			RRChestSystem r = CardsUnlocked (6);
			StaticValue.isFreeChest = true;
			var amounts = new System.Collections.Generic.HashSet<int> ();
			// A hundred chests leave room to see all three gem amounts.
			for (int n = 0; n < 100; n++) {
				int gemCards = 0;
				var ids = new System.Collections.Generic.List<int> ();
				OpenThree (r, () => {
					Assert.False (r.isNewCard);
					if (r.isGotGems) {
						gemCards++;
						amounts.Add (r.gotGemsCnt);
					} else
						ids.Add (r.rewardCardId);
				});
				Assert.InRange (gemCards, 0, 1);
				Assert.Equal (ids.Count, ids.Distinct ().Count ());
				Assert.All (ids, id => Assert.False (CardManager.Instance.cardData [id - 1].cardLock));
			}
			Assert.Equal (new[] { 2, 3, 5 }, amounts.OrderBy (a => a));

			// Chests of one session that keep their drawn cards: with every card drawn, the roll still gives one.
			r.collectedCards.AddRange (Enumerable.Range (1, 6));
			r.isActivateGemsCard = true;
			r.OpenChest ();
			Assert.InRange (r.rewardCardId, 1, 6);
		}

		[Fact]
		public void AnAdChestUnlocksANewCityCardInTheVillageAndANewTownCardInTheTown ()
		{
			RRChestSystem r = CardsUnlocked (9);
			StaticValue.isFreeChest = false;
			// Up to 20 ad chests, stopping at the first that brings a new card; in the village, a
			// new card unlocks the city card with that id.
			for (int n = 0; n < 20 && !r.isNewCard; n++)
				OpenThree (r, () => { if (r.isNewCard) Assert.False (CardManager.Instance.sillOutCityCardData [r.rewardCardId - 1].isLock); });
			Assert.Equal (1, CardManager.Instance.sillOutCityCardData.Count (c => !c.isLock));
			Assert.False (StaticValue.isCityCardActive);

			// In the town the new card has an id from 10 to 18, and cardData then holds 9 + 1 = 10
			// unlocked cards.
			StaticValue.isTownActiveBool = true;
			r.isNewCard = false;
			for (int n = 0; n < 20 && !r.isNewCard; n++)
				OpenThree (r, () => { });
			Assert.True (r.isNewCard);
			Assert.InRange (r.rewardCardId, 10, 18);
			Assert.Equal (10, CardManager.Instance.cardData.Count (c => !c.cardLock));
		}

		[Fact]
		public void WithNoLockedCardLeftAnAdChestGivesOwnedCards ()
		{
			RRChestSystem r = CardsUnlocked (9);
			StaticValue.isFreeChest = false;
			// With every city card unlocked, the town index at 9 and all 18 cards counted, nothing
			// new is left to give; the second loop also unlocks the town cards.
			foreach (CardManager.SilloutCityCardData c in CardManager.Instance.sillOutCityCardData)
				c.isLock = false;
			StaticValue.unlockTownArenaCardIndex = 9;
			StaticValue.unlockCards = 18;
			for (int n = 0; n < 20; n++)
				OpenThree (r, () => Assert.False (r.isNewCard));

			StaticValue.isTownActiveBool = true;
			for (int i = 9; i < 18; i++)
				CardManager.Instance.cardData [i].cardLock = false;
			for (int n = 0; n < 20; n++)
				OpenThree (r, () => Assert.False (r.isNewCard));
		}

		[Fact]
		public void ACopyRaisesTheCardLevelAndItsPlotProfitOnceEnoughCopiesAreCollected ()
		{
			SixPlots ();
			var cards = CardManager.Instance.cardData;
			for (int i = 0; i < 6; i++) {
				// Cards 0 to 2 sit at level 2 with 8 copies, cards 3 and 4 at level 1 with 3, and
				// card 5 at level 1 with none.
				cards [i].cardLevel = i < 3 ? 2 : 1;
				cards [i].cardCollected = i < 3 ? 8 : i < 5 ? 3 : 0;
			}
			Player.Do ("tap ChestBoxButton");
			Player.Do ("click UIControl.FreeChestButton");
			RevealThree ();
			foreach (string name in ChestUI.rewards.Where (n => n != "Diamonds")) {
				int i = cards.FindIndex (c => c.Name == name);
				// One copy lifts cards 0 to 2 to level 3 and cards 3 and 4 to level 2, emptying
				// their counts, and leaves card 5 at level 1 with one copy; profit then works out
				// as (3 - 1) × 0.3 = 0.6 and (2 - 1) × 0.5 = 0.5.
				Assert.Equal (i < 3 ? 3 : i < 5 ? 2 : 1, cards [i].cardLevel);
				Assert.Equal (i < 5 ? 0 : 1, cards [i].cardCollected);
				// The profit the card then shows: a common card 30% a level, a rare one 50%.
				Assert.Equal (i < 3 ? 0.6 : i < 5 ? 0.5 : 0, Farm.Tile (i + 1).cardProfit, 6);
			}
			// FindIndex gives -1 for a Diamonds reward, which both patterns reject.
			Assert.Contains (ChestUI.rewards, n => cards.FindIndex (c => c.Name == n) is >= 0 and < 3);
			Assert.Contains (ChestUI.rewards, n => cards.FindIndex (c => c.Name == n) is 3 or 4);
		}

		// The harvest chest's one card and the gem chest's three come from the producing plots: two here.
		[Fact]
		public void AHarvestChestAddsOneCardAndTheGemChestItsCardsFromTheProducingPlotsAlone ()
		{
			Farm.Start (2);
			ChestSys chests = Object.FindObjectOfType<ChestSys> ();
			LevelManager lm = Object.FindObjectOfType<LevelManager> ();
			int gemChest = lm.gemsUpgradeData.FindIndex (u => u.gemsReward == LevelManager.GemsReward.Chest_Boxes_3);
			for (int n = 0; n < 20; n++) {
				int count = chests.chestList.Count;
				chests.HarvestChestReward ();
				Assert.Equal (count + 1, chests.chestList.Count);
			}

			// Nine cards and every city card unlocked before, as after a sale; two plots bought again.
			StaticValue.unlockCards = 9;
			foreach (CardManager.SilloutCityCardData c in CardManager.Instance.sillOutCityCardData)
				c.isLock = false;
			for (int n = 0; n < 20; n++) {
				chests.HarvestChestReward ();
				// Gems are set to exactly the cost, so each upgrade can be paid.
				StaticValue.totalGems = lm.gemsUpgradeData [gemChest].gemCost;
				UpgradManager.Instance.GemsUpgrade (gemChest);
			}
			Assert.All (chests.chestList, id => Assert.True (id is 1 or 2 or 10 or 11, "" + id));
		}

		static string Text (GameObject slot, string path) { return slot.transform.Find ("Card/CardFront/" + path).GetComponent<Text> ().text; }

		[Fact]
		public void TheCollectionShowsEachCardAnUnlockedCardFlipsAndTheCitySlotsShowTheirCards ()
		{
			SixPlots ();
			CardManager.Instance.cardData [1].cardLevel = 2;
			CardManager.Instance.cardData [1].cardCollected = 3;
			CardManager.Instance.sillOutCityCardData [1].isLock = false;

			Player.Do ("click UIControl.CardUIButton");
			CardUIScript ui = UIControl.Instance.cardUIPopup.GetComponent<CardUIScript> ();
			// The six plot cards and the city card unlocked above make the 7; slot 10 holds that
			// city card.
			Assert.Equal (18, ui.cardList.Count);
			Assert.Equal ("7/18", ui.cardCountTxt.text);
			GameObject onion = ui.cardList [1];
			Assert.Equal ("Onion", Text (onion, "cardTitle"));
			Assert.Equal ("2", Text (onion, "cardLevelTxt"));
			// Level 2 with 3 copies of the 9 it needs.
			Assert.Equal ("3/9", Text (onion, "cardPbValTxt"));
			Assert.Equal ("Profit + 30%", Text (onion, "cardProfitTxt"));
			Assert.Null (onion.transform.Find ("Card/Lock"));
			// Slot 6 is the seventh card, which no plot bought here unlocks.
			Assert.NotNull (ui.cardList [6].transform.Find ("Card/Lock"));
			Assert.Equal (CardManager.Instance.sillOutCityCardData [1].Name, Text (ui.cardList [10], "cardTitle"));
			Assert.Null (ui.cardList [10].transform.Find ("Card/Lock"));

			Player.Do ("click CardFlipControler.onCardTap");
			CardFlipControler potato = ui.cardList [0].GetComponentInChildren<CardFlipControler> ();
			Assert.True (potato.bCardFlip);
			var shown = new System.Collections.Generic.HashSet<string> ();
			// Ten passes of two taps each must together show every line of cardInfo[0]'s info, and
			// no other line.
			for (int k = 0; k < 10; k++) {
				shown.Add (potato.tInfoText.text);
				potato.onCardTap ();
				potato.onCardTap ();
			}
			Assert.Equal (UIControl.Instance.levelManager.cardInfo [0].info.OrderBy (s => s), shown.OrderBy (s => s));
			CardFlipControler mango = ui.cardList [6].GetComponentInChildren<CardFlipControler> ();
			mango.onCardTap ();
			Assert.False (mango.bCardFlip);
			Player.Do ("click UIControl.CardUICloseButton");
			Player.Run (1);

			Player.Do ("click UIControl.CityCardUIButton");
			Assert.True (UIControl.Instance.townObjectivePopup.activeSelf);
			// Sorted by id, so city[0] and city[1] line up with sillOutCityCardData[0] and [1].
			CitySiloutCardStatus[] city = Object.FindObjectsOfType<CitySiloutCardStatus> ().OrderBy (c => c.citySiloutCardId).ToArray ();
			Assert.Equal (9, city.Length);
			Assert.True (city [1].citySiloutIcon.activeSelf && !city [1].citySiloutLock.activeSelf);
			Assert.True (city [0].citySiloutLock.activeSelf && !city [0].citySiloutIcon.activeSelf);
			Assert.Empty (Engine.Exceptions);
		}
	}
}
