/*
 * Drives the ad rewards through the host the way a player would: each test starts a farm with
 * Farm.Start, acts through Player.Do commands and lets game time pass with Player.Run. It then
 * checks StaticValue, UIControl's popups and line counts in the data folder's log, read through
 * Farm.Logged. Tests that keep the folder returned by Farm.Start quit and start again on it to
 * check what a reload keeps.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AdsTests
	{
		static UIControl UI { get { return UIControl.Instance; } }

		/// <summary>
		/// Name of the animation playing on track 0 of the well's animation state.
		/// </summary>
		static string WellAnim { get { return GameObject.Find ("well_Normal").GetComponent<wellAnimControl> ().wellAnim.state.GetCurrent (0).Animation.Name; } }

		/// <summary>
		/// The second of play after the click gives the ad's reward time to arrive before the
		/// caller's checks run.
		/// </summary>
		static void PumpAd ()
		{
			Player.Do ("click UIControl.PumpItUpButton");
			Player.Run (1);
		}

		[Fact]
		public void PumpItUpDoublesProfitForFourHoursAndGoesOnAfterALoad ()
		{
			string dir = Farm.Start (3);
			// A press on the well let go elsewhere, then a press elsewhere let go on the well: no tap.
			Player.Do ("swipe well_Normal Background");
			Assert.Equal (1, GameObject.Find ("well_Normal").transform.localScale.x);
			Player.Do ("swipe Background well_Normal");
			Assert.False (UI.pumpItUpPopup.activeSelf);
			Player.Do ("tap well_Normal");
			Assert.True (UI.pumpItUpPopup.activeSelf);
			PumpAd ();
			Assert.NotNull (GameObject.Find ("RainControl(Clone)"));
			// Four hours are 14400 seconds; the range leaves up to ten seconds for the play that
			// has already passed.
			Assert.InRange (StaticValue.rainRemainTime, 14390, 14400);
			Assert.Equal (2, StaticValue.rainProfit);
			Assert.Equal ("ActiveAnim", WellAnim);
			Assert.True (UI.pumpItUpPopup.activeSelf);
			PumpAd ();
			// A second ad adds another four hours: 2 × 14400 = 28800.
			Assert.InRange (StaticValue.rainRemainTime, 28790, 28800);

			Player.Do ("quit");
			// Starting again on the same folder reloads the saved game; after ten more seconds the
			// timer sits ten to thirty seconds under 28800.
			Player.Start (dir, 1);
			Player.Run (10);
			Assert.NotNull (GameObject.Find ("RainControl(Clone)"));
			Assert.InRange (StaticValue.rainRemainTime, 28770, 28790);
			Assert.Equal (2, StaticValue.rainProfit);
		}

		[Fact]
		public void ThePumpIsCappedAt24HoursAndEndsBackAtSingleProfit ()
		{
			Farm.Start (3);
			// 80000 + 14400 would be 94400, over the 86400 seconds of 24 hours, so the range
			// checks the cap.
			StaticValue.rainRemainTime = 80000;
			PumpAd ();
			Assert.InRange (StaticValue.rainRemainTime, 86390, 86400);
			// With one second left, two seconds of play end the rain and its effects.
			StaticValue.rainRemainTime = 1;
			Player.Run (2);
			Assert.Equal (1, StaticValue.rainProfit);
			Assert.Null (GameObject.Find ("RainControl(Clone)"));
			Assert.Null (GameObject.Find ("PumpEffect(Clone)"));
		}

		[Fact]
		public void TheBonusAfterAnAdMultipliesAPlotsCoinsAndShowsTheReward ()
		{
			Farm.Start (3);
			Assert.True (UI.rainbowButtonObj.activeSelf);
			Player.Run (7);
			double[] coins = Enumerable.Range (1, 3).Select (i => Farm.Tile (i).generatedCoin).ToArray ();
			double total = StaticValue.totalCoins;
			Player.Do ("click UIControl.RainbowButton");
			Assert.True (UI.rainbowPopup.activeSelf);
			Player.Do ("click UIControl.RainbowPopupOkButton");
			Player.Run (1);
			DiscoSystem disco = UnityEngine.Object.FindObjectOfType<DiscoSystem> ();
			Assert.NotNull (disco);
			int plot = disco.rewardPlotID;
			// Tile numbers start at 1 while rewardPlotID starts at 0, hence Tile(plot + 1) checked
			// against coins[plot].
			Assert.Equal (4 * coins [plot], Farm.Tile (plot + 1).generatedCoin);
			Player.Run (6);
			Assert.True (UI.rainbowDanceRewardPopup.activeSelf);
			// The one coin of slack keeps the check from failing on rounding of doubles.
			Assert.True (StaticValue.totalCoins > total + 4 * coins [plot] - 1);
			Player.Do ("click UIControl.RainbowRewardPopupOkButton");
			Assert.False (UI.rainbowDanceRewardPopup.activeSelf);
		}

		// After a sale the bonus is on offer from the first plot bought: it goes to that plot, with the coins
		// its timer has made so far.
		[Fact]
		public void TheBonusGoesToAProducingPlotAndPaysTheCoinsItHasMadeSoFar ()
		{
			foreach (int plot in new[] { 3, 1 }) {
				Farm.Play (1e7);
				StaticValue.unlockPlotIndex = 5;
				Player.Do ("tap tile" + plot);
				Assert.True (UI.rainbowButtonObj.activeSelf);
				Player.Do ("click UIControl.RainbowButton");
				Player.Do ("click UIControl.RainbowPopupOkButton");
				Player.Run (1);
				// rewardPlotID counts from 0, so tile 3 gives 2 and tile 1 gives 0.
				Assert.Equal (plot - 1, UnityEngine.Object.FindObjectOfType<DiscoSystem> ().rewardPlotID);
				Player.Run (6);
				Assert.NotEqual ("0", UI.rainbowDanceRewardPopup.transform.Find ("Root/rainbowRewardTxt").GetComponent<UnityEngine.UI.Text> ().text);
			}
		}

		[Fact]
		public void TheDailyDoubleComesOnceADayAndItsAdDoublesEveryPlotsCoins ()
		{
			string dir = Farm.Start (3);
			Player.Run (7);
			// Storing yesterday's date as DateTime binary text makes the restart see a new day.
			PlayerPrefs.SetString ("StoreDate", DateTime.Now.AddDays (-1).ToBinary ().ToString ());
			Player.Do ("quit");
			Player.Start (dir, 1);
			Player.Run (10);
			Assert.True (UI.dailyDoublePopup.activeSelf);
			double[] coins = Enumerable.Range (1, 3).Select (i => Farm.Tile (i).generatedCoin).ToArray ();
			Assert.All (coins, c => Assert.True (c > 0));
			Player.Do ("click UIControl.DailyDoublePopupOkButton");
			Player.Run (1);
			Assert.True (UI.dailyDoubleOkPopup.activeSelf);
			UnityEngine.UI.Text shown = UI.dailyDoubleOkPopup.transform.Find ("dailyDoubleCollectionTxt").GetComponent<UnityEngine.UI.Text> ();
			// Closing the ad view, even twice, leaves the text at the plain sum of the plots'
			// coins as myCalc formats it.
			for (int i = 0; i < 2; i++) {
				Player.Do ("click UIControl.DailyDoubleVideAdsCloseButton");
				Assert.Equal (UnityEngine.Object.FindObjectOfType<GameManager> ().currencyControl.myCalc (coins.Sum ()), shown.text);
			}
			Player.Do ("click UIControl.DailyDoubleOkButton");
			Assert.Equal (coins.Select (c => 2 * c), Enumerable.Range (1, 3).Select (i => Farm.Tile (i).generatedCoin));
			// The stored date moves to today, so the next restart on the same day brings the coin
			// away popup instead.
			Assert.Equal (DateTime.Now.Date, DateTime.FromBinary (long.Parse (PlayerPrefs.GetString ("StoreDate"))).Date);

			Player.Do ("quit");
			Player.Start (dir, 1);
			Player.Run (10);
			Assert.False (UI.dailyDoublePopup.activeSelf);
			Assert.True (UI.coinAwayPopup.activeSelf);
		}

		[Fact]
		public void ANetworkWithoutAnAdLeavesTheViewToTheNextAndWithoutAnyTheNotAvailablePopupShows ()
		{
			string dir = Farm.Start (3);
			Player.Do ("ads off unity");
			Player.Do ("ads off pokkt");
			Player.Run (1);
			PumpAd ();
			Assert.Equal (1, Farm.Logged (dir, "ads showing vunglead"));
			Player.Do ("ads off vungle");
			// Chartboost's fill is read every 1500 frames.
			Player.Run (150);
			PumpAd ();
			Assert.Equal (1, Farm.Logged (dir, "ads showing Chartboost ad"));
			Assert.Equal (2, StaticValue.totalVideoAds);
			float left = StaticValue.rainRemainTime;
			// Eight hours of pump, less the 150 or so seconds played since the first ad.
			Assert.InRange (left, 28600, 28800);

			Player.Do ("ads off");
			Player.Run (1);
			PumpAd ();
			Assert.True (UI.adsNotAvailablePopup.activeSelf);
			// With no network left, the count stays at 2 and the rain timer keeps running down.
			Assert.Equal (2, StaticValue.totalVideoAds);
			Assert.True (StaticValue.rainRemainTime < left);
			Assert.Equal (1, Farm.Logged (dir, "Video_Ad_Faild reward=pumpit"));
		}

		[Fact]
		public void ASkippedViewGrantsNothing ()
		{
			Farm.Start (3);
			Player.Do ("ads skip");
			PumpAd ();
			Assert.Equal (0, StaticValue.totalVideoAds);
			Assert.Null (GameObject.Find ("RainControl(Clone)"));
			Player.Do ("ads on");
			PumpAd ();
			Assert.Equal (5, UnityEngine.Object.FindObjectOfType<XPCalculation> ().xpCount);
			float left = StaticValue.rainRemainTime;
			// A skipped view while the rain runs leaves the count at 1 and adds no time.
			Player.Do ("ads skip");
			PumpAd ();
			Assert.Equal (1, StaticValue.totalVideoAds);
			Assert.True (StaticValue.rainRemainTime < left);
		}
	}
}
