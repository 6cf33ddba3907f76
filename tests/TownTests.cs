/*
 * Covers the move from village to town. The goal popup compares bought plots, unlocked city cards
 * and rupees with their targets, and the sale asks before moving to town only when every goal is
 * met. The town's own tiles, cards, upgrades, background, music and tutorial must survive a quit
 * and restart. Village builds a ready village in place; Town saves a town state and restarts into
 * it, so later checks read the reloaded game.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TownTests
	{
		static UIControl UI { get { return UIControl.Instance; } }
		static GameManager GM { get { return Object.FindObjectOfType<GameManager> (); } }
		static LevelManager LM { get { return Object.FindObjectOfType<LevelManager> (); } }
		/// <summary>
		/// Returns the live entry in CardManager's list, so a change made through it is what a
		/// later quit saves, as the last test checks.
		/// </summary>
		static CardManager.CardData Card (int i) { return CardManager.Instance.cardData [i]; }

		// A village past its tutorial with all nine plots bought, the city cards and the rupees as given.
		static string Village (int cityCards, double rupees)
		{
			string dir = Farm.Start (0);
			// 1e11 coins are enough to buy all nine plots by tapping, so the plot goal reads 9/9.
			StaticValue.totalCoins = 1e11;
			for (int i = 1; i <= 9; i++)
				Player.Do ("tap tile" + i);
			for (int i = 0; i < cityCards; i++)
				CardManager.Instance.sillOutCityCardData [i].isLock = false;
			StaticValue.totalKarma = rupees;
			return dir;
		}

		// A game in town: the state saved, then started again.
		static string Town ()
		{
			string dir = Farm.Start (0);
			// The flag is set before quitting so the saved state, read by the restart, holds the
			// town.
			StaticValue.isTownActiveBool = true;
			Player.Do ("quit");
			Player.Start (dir, 1);
			Player.Run (10);
			return dir;
		}

		[Fact]
		public void GoalsMetTheSaleAsksThenMovesToTownWithItsDataAndTutorialAndStaysAfterALoad ()
		{
			string dir = Village (9, 2e7);
			Card (0).cardLevel = 3;
			Player.Do ("click UIControl.CityCardUIButton");
			TownGoalsController goals = UI.townObjectivePopup.GetComponent<TownGoalsController> ();
			// Rupees are shown in Cr units: 2e7 formats as 2.00Cr.
			Assert.Equal (new[] { "9/9", "9/9", "2.00Cr" }, new[] { goals.townGoals.txtTarget1.text, goals.townGoals.txtTarget2.text, goals.townGoals.txtTarget3.text });
			Assert.True (goals.townGoals.checkMark3.activeSelf);
			Player.Do ("click UIControl.CityCardPopupCloseButton");
			Assert.False (UI.townObjectivePopup.activeSelf);

			Player.Do ("tap train");
			Player.Do ("click UIControl.HarvestNowButton");
			Assert.True (UI.unlockTownWarningPopup.activeSelf);
			Player.Do ("click UIControl.ActiveTownButton");
			Player.Do ("swipe " + Farm.Tiles (9));
			Assert.True (StaticValue.isTownActiveBool);
			// From the 2e7 held, rupees land between 2e4 and 2.01e4, about a thousandth, and card
			// 0 falls back from level 3 to 1.
			Assert.InRange (StaticValue.totalKarma, 2e4, 2.01e4);
			Assert.Equal (1, Card (0).cardLevel);
			Player.Run (2);
			Player.Do ("click UIControl.HarvestSuccessOkButton");
			Player.Run (10);

			Assert.True (UI.postHarvestPopup.activeSelf);
			Assert.Equal ("Tomato", LM.tileData [0].Name);
			Assert.NotEmpty (LM.coinUpgradeData);
			// Every active coin upgrade must come from townCoinUpgradeData, so the coin list was
			// rebuilt from the town's data.
			Assert.All (LM.coinUpgradeData, u => Assert.Contains (u, LM.townCoinUpgradeData));
			Assert.Same (GM.townBGSprite, GM.gameBG.sprite);
			Assert.Same (AudioManager.Instance.townBgMusic, AudioManager.Instance.backgroundMusic.clip);
			// activeRainProfit 3 is checked again after the reload to show it is saved, not only
			// set on arrival.
			Assert.Equal (3, StaticValue.activeRainProfit);
			Player.Do ("click UIControl.PostHarvestPopupAwsomeButton");
			Player.Run (3);
			Assert.True (UI.townTutorial.activeSelf);
			Assert.StartsWith ("Welcome to the town", TutorialController.instance.tTutorialMessage.text);

			Player.Do ("quit");
			Player.Start (dir, 1);
			Player.Run (10);
			Assert.True (StaticValue.isTownActiveBool);
			// The village start shows Sunflower on tile9 and the reloaded town shows Marigold, so
			// tile names follow the town data after a load.
			Assert.Contains ("tile9 Marigold: locked", Player.Do ("show"));
			Assert.Equal (3, StaticValue.activeRainProfit);
			Assert.Empty (Engine.Exceptions);
		}

		[Fact]
		public void InTownALockedPlotOffersItsFarmCardAndItsTownCardAndEarnsWithTheChosenOne ()
		{
			string dir = Town ();
			StaticValue.totalCoins = 6000;
			// Unlocking card 11 lets tile3's second card be picked, while tile2's second card
			// still shows lockCardImg.
			Card (11).cardLock = false;
			Player.Run (1);

			Player.Do ("tap tile2");
			ChoosPlotOptionUiController choose = UI.choosePlotPopup.GetComponent<ChoosPlotOptionUiController> ();
			Assert.True (UI.choosePlotPopup.activeSelf);
			Assert.Equal ("Onion", choose.card1TitleTxt.text);
			Assert.True (choose.lockCardImg.gameObject.activeSelf);
			Player.Do ("click ChoosPlotOptionUiController.Plot1OptionButton");
			Assert.False (UI.choosePlotPopup.activeSelf);
			Assert.Equal ("Onion", Farm.Tile (2).plotName);
			Assert.Equal ("PlotAnim2(Clone)", Farm.Tile (2).plotObj.name);

			Player.Do ("tap tile3");
			Assert.Equal ("Banana", choose.card2TitleTxt.text);
			Assert.False (choose.lockCardImg.gameObject.activeSelf);
			Player.Do ("click ChoosPlotOptionUiController.Plot2OptionButton");
			// The 6000 coins are spent down to exactly 0 by the two plots bought here.
			Assert.Equal (0, StaticValue.totalCoins);
			// PlotAnim12 on tile3, against PlotAnim2 on tile2, shows the chosen town card's
			// animation is used; the reload checks it stays.
			Assert.Equal ("PlotAnim12(Clone)", Farm.Tile (3).plotObj.name);
			Player.Run (7);
			Assert.Contains ("tile3 Banana: unlocked, producing, coins 600,", Player.Do ("show"));

			Player.Do ("quit");
			Player.Start (dir, 1);
			Player.Run (10);
			Assert.Contains ("tile2 Onion: unlocked, producing", Player.Do ("show"));
			Assert.Equal ("PlotAnim12(Clone)", Farm.Tile (3).plotObj.name);
			Assert.Empty (Engine.Exceptions);
		}

		[Fact]
		public void OneCityCardShortTheGoalIsUncheckedAndTheSaleDoesNotAsk ()
		{
			Village (8, 2e7);
			Player.Do ("click UIControl.CityCardUIButton");
			TownGoalsController goals = UI.townObjectivePopup.GetComponent<TownGoalsController> ();
			Assert.Equal ("8/9", goals.townGoals.txtTarget2.text);
			Assert.False (goals.townGoals.checkMark2.activeSelf);
			Assert.True (goals.townGoals.checkMark1.activeSelf);
			Player.Do ("click UIControl.CityCardPopupCloseButton");

			Player.Do ("tap train");
			Player.Do ("click UIControl.HarvestNowButton");
			Assert.False (UI.unlockTownWarningPopup.activeSelf);
			// With one goal missing the harvest goes ahead as a plain village sale: no warning,
			// and isReadyToHarvest is set.
			Assert.True (GM.isReadyToHarvest);
		}

		[Fact]
		public void SayingNoToTheTownSellsAndStaysInTheVillage ()
		{
			Village (9, 1e7);
			Player.Do ("tap train");
			Player.Do ("click UIControl.HarvestNowButton");
			Player.Do ("click UIControl.NoBackToFarmButton");
			Assert.False (UI.unlockTownWarningPopup.activeSelf);
			// Declining still sells the nine plots, but the town flag stays off and rupees stay at
			// or above the 1e7 held.
			Player.Do ("swipe " + Farm.Tiles (9));
			Assert.False (StaticValue.isTownActiveBool);
			Assert.True (StaticValue.totalKarma >= 1e7);
		}

		[Fact]
		public void ATownLoadKeepsAllEighteenCardsWithTheirOwnSavedStateAndTheTownsTilesAndUpgrades ()
		{
			string dir = Town ();
			// Town keeps eighteen cards and eighteen card info entries, but only nine tiles, with
			// tile2 priced at 1000.
			Assert.Equal (18, CardManager.Instance.cardData.Count);
			Assert.Equal (18, LM.cardInfo.Count);
			Assert.Equal (9, LM.tileData.Count);
			Assert.Equal (1000, Farm.Tile (2).tileCost);
			Assert.False (Card (8).cardLock);
			Card (13).cardLock = false;
			Card (13).cardLevel = 2;
			Player.Do ("quit");
			Player.Start (dir, 1);
			Player.Run (10);
			Assert.Equal ("Carrot", Card (13).Name);
			Assert.False (Card (13).cardLock);
			Assert.Equal (2, Card (13).cardLevel);
			Assert.True (Card (14).cardLock);
			// unlockCards reads 10 after the reload, with card 13 unlocked and card 14 still
			// locked.
			Assert.Equal (10, StaticValue.unlockCards);
		}
	}
}
