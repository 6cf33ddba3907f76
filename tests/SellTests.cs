/*
 * Checks selling the farm by train: the harvest popups, the karma and rupees a sale credits, what
 * a sale resets, the day-long wait before the next free sale, and the chest a sale can give. Each
 * test first buys plots through Farm.Start. It sells either through SellFree or with the same
 * clicks made by hand, then reads the result from StaticValue, from the popups on UIControl and
 * from the LevelManager. Several tests also check values after the post-sale popup or a restart on
 * the same data folder.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SellTests
	{
		static UIControl UI { get { return UIControl.Instance; } }
		static GameManager GM { get { return Object.FindObjectOfType<GameManager> (); } }

		/// <summary>
		/// Sum of the karma held by plots 1 to plots, looked up by object name through Farm.Tile.
		/// </summary>
		static double Karma (int plots) { return Enumerable.Range (1, plots).Sum (i => Farm.Tile (i).karma); }

		// Sells for free (the first sale asks first) and swipes the plots; the train fills.
		static void SellFree (int plots)
		{
			Player.Do ("tap train");
			Player.Do ("click UIControl.HarvestNowButton");
			// Only the first sale shows this popup, so the click is made only while it is up.
			if (UI.firstTimeHarvestPopup.activeSelf)
				Player.Do ("click UIControl.FirstTimeHarvestPopupOkButton");
			// The swipe over every sold plot fills the train; two seconds let the sale finish.
			Player.Do ("swipe " + Farm.Tiles (plots));
			Player.Run (2);
		}

		[Fact]
		public void SellByTrainFromTheTapToTheReload ()
		{
			Farm.Start (5);
			Player.Run (30);
			Player.Do ("swipe " + Farm.Tiles (5));
			// Thirty seconds of production gave karma; the popup must show the same total,
			// formatted by myCalc.
			double karma = Karma (5);
			Assert.True (karma > 0);

			Player.Do ("tap train");
			Assert.True (UI.harvestPopup.activeSelf);
			HarvestNow popup = UI.harvestPopup.GetComponent<HarvestNow> ();
			Assert.Equal (GM.currencyControl.myCalc (karma), popup.generatedKarmaTxt.text);
			Assert.True (popup.harvewNowButton.activeSelf);
			Player.Do ("click UIControl.HarvestNowButton");
			Assert.True (UI.firstTimeHarvestPopup.activeSelf);
			Player.Do ("click UIControl.FirstTimeHarvestPopupOkButton");
			Assert.True (GM.isReadyToHarvest);

			// Swiping four of the five plots leaves the sale open with no karma credited; tapping
			// the fifth completes it and credits the summed karma at once.
			Player.Do ("swipe " + Farm.Tiles (4));
			Assert.True (Farm.Tile (1).tileSpriteFB.activeSelf);
			Assert.Equal (0, StaticValue.totalKarma);
			Player.Do ("tap tile5");
			Assert.Equal (karma, StaticValue.totalKarma);
			Player.Run (2);
			Assert.True (UI.harvestSuccessPopup.activeSelf);

			Player.Do ("click UIControl.HarvestSuccessOkButton");
			Player.Run (10);
			Assert.True (UI.postHarvestPopup.activeSelf);
			Assert.NotNull (GameObject.Find ("HarvestTimer(Clone)"));
			Assert.Equal (karma, StaticValue.totalKarma);
			// After the sale the earning offset is 2% of the karma, the coins are 0 and the plots
			// are locked again.
			Assert.Equal (karma * 2 / 100, StaticValue.earnOffset, 6);
			Assert.Equal (0, StaticValue.totalCoins);
			Assert.False (Farm.Tile (2).isUnlock);
			Player.Do ("click UIControl.PostHarvestPopupAwsomeButton");
			Assert.False (UI.postHarvestPopup.activeSelf);
			Assert.False (StaticValue.isHarvestDone);
		}

		[Fact]
		public void ASaleCountsTheRupeesOnceKeepsTheHighestAndResetsTheMultipliers ()
		{
			Farm.Start (5);
			// Karma 100 + 200 + 300 + 400 + 500 = 1500, credited once: rupees become 10 + 1500 =
			// 1510, and highestSell keeps 2000 because it is higher.
			for (int i = 1; i <= 5; i++)
				Farm.Tile (i).karma = 100 * i;
			Farm.Tile (3).plotMultiplier = 4;
			StaticValue.allProfit = 3;
			StaticValue.cutAllTime = 0.5f;
			StaticValue.coinUpgradeIds.Add (1);
			StaticValue.highestSell = 2000;
			StaticValue.totalRupees = 10;

			SellFree (5);
			Assert.Equal (1500, StaticValue.totalKarma);
			Assert.Equal (1510, StaticValue.totalRupees);
			Assert.Equal (2000, StaticValue.highestSell);
			// The sale resets the per-plot and global boosts and the coin upgrades; the earning
			// multiplier becomes 30, which is 2% of 1500, and the next free sale waits 86400 s,
			// one day.
			Assert.Equal (1, Farm.Tile (3).plotMultiplier);
			Assert.Equal (0, Farm.Tile (3).karma);
			Assert.Equal (1, StaticValue.allProfit);
			Assert.Equal (1, StaticValue.cutAllTime);
			Assert.Empty (StaticValue.coinUpgradeIds);
			Assert.Equal (30, StaticValue.earningMultiplier);
			Assert.Equal (86400, StaticValue.harvestRemainTime);
		}

		[Fact]
		public void DuringTheWaitASaleNeedsAnAdAndTheWaitGoesOnAfterALoad ()
		{
			string dir = Farm.Start (5);
			SellFree (5);
			Player.Do ("click UIControl.HarvestSuccessOkButton");
			Player.Run (10);
			Player.Do ("click UIControl.PostHarvestPopupAwsomeButton");
			Player.Do ("quit");
			// After the reload the wait goes on from the saved time rather than starting again, so
			// it lies within about 100 s below 86400.
			Player.Start (dir, 1);
			Player.Run (10);
			Assert.InRange (StaticValue.harvestRemainTime, 86300, 86400);
			Assert.False (StaticValue.isHarvestActive);

			// During the wait the train popup offers only the video sale, with the remaining time
			// in hours, minutes and seconds.
			Farm.Buy (5);
			Player.Do ("tap train");
			Player.Run (1);
			HarvestNow popup = UI.harvestPopup.GetComponent<HarvestNow> ();
			Assert.False (popup.harvewNowButton.activeSelf);
			Assert.True (popup.harvestNowVideoButton.activeSelf);
			Assert.StartsWith ("Train ready to sell in: 23:59:", popup.harvestTimerTxt.text);
			Player.Do ("click UIControl.HarvestNowVideoButton");
			Player.Run (1);
			// Watching the ad readies the sale and counts one video ad; the swipe then completes
			// it while the wait keeps counting down.
			Assert.True (GM.isReadyToHarvest);
			Assert.Equal (1, StaticValue.totalVideoAds);
			float left = StaticValue.harvestRemainTime;
			Player.Do ("swipe " + Farm.Tiles (5));
			Assert.True (StaticValue.isHarvestDone);
			Assert.True (StaticValue.harvestRemainTime < left);

			// Once the wait runs out the train is active again and its timer object is removed.
			StaticValue.harvestRemainTime = 1;
			Player.Run (2);
			Assert.True (StaticValue.isHarvestActive);
			Assert.Null (GameObject.Find ("HarvestTimer(Clone)"));
		}

		// Past the raised threshold the sale adds a harvest chest's card, and a gem chest after the
		// sale draws its cards, while no plot produces: neither has a card to give, and neither throws.
		[Fact]
		public void ASalePastTheRaisedThresholdAndAGemChestAfterItGiveNoCardOfTheSoldPlots ()
		{
			Farm.Start (6);
			// 2000 karma passes the first chest threshold, yet the threshold afterward is 1500,
			// the same as after a sale of exactly 500.
			Farm.Tile (1).karma = 2000;
			SellFree (6);
			Assert.Equal (1500, FarmTests.Levels.maxRupeeForChest);
			Player.Do ("click UIControl.HarvestSuccessOkButton");
			Player.Run (10);
			Assert.True (UI.postHarvestPopup.activeSelf);
			ChestSys chests = Object.FindObjectOfType<ChestSys> ();
			// Neither the sale's chest nor the gem chest below may add an id under 10 to the chest
			// list.
			Assert.DoesNotContain (chests.chestList, id => id < 10);
			// Finds the gem upgrade with the Chest_Boxes_3 reward and grants exactly its cost in
			// gems before buying it.
			int gemChest = FarmTests.Levels.gemsUpgradeData.FindIndex (u => u.gemsReward == LevelManager.GemsReward.Chest_Boxes_3);
			StaticValue.totalGems = FarmTests.Levels.gemsUpgradeData [gemChest].gemCost;
			UpgradManager.Instance.GemsUpgrade (gemChest);
			Assert.DoesNotContain (chests.chestList, id => id < 10);
			Assert.Empty (Engine.Exceptions);
		}

		[Theory]
		[InlineData (499, 0, 500)]
		[InlineData (500, 1, 1500)]
		public void ASaleAtTheRupeeThresholdGivesAChestThatTheReloadKeeps (double rupees, int chests, double nextThreshold)
		{
			Farm.Start (6);
			int before = StaticValue.chestCount;
			Farm.Tile (1).karma = rupees;
			SellFree (6);
			Assert.Equal (before + chests, StaticValue.chestCount);
			Assert.Equal (nextThreshold, FarmTests.Levels.maxRupeeForChest);
			Player.Do ("click UIControl.HarvestSuccessOkButton");
			Player.Run (10);
			Assert.True (UI.postHarvestPopup.activeSelf);
			Assert.Equal (before + chests, StaticValue.chestCount);
			Assert.Equal (nextThreshold, FarmTests.Levels.maxRupeeForChest);
		}
	}
}
