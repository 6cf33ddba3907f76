/*
 * Drives the farm through the host's player commands and checks plots, earnings, experience and
 * plant mode against the game's own components. Each test starts a fresh game with Farm.Play and
 * acts through Player.Do: taps, swipes and clicks. It moves time on with Player.Run and then reads
 * fields the game keeps in StaticValue or on the scene's managers. The static helpers below look
 * their objects up again on every call, so they still find them after Player.Start reloads the
 * scene.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FarmTests
	{
		internal static LevelManager Levels { get { return Object.FindObjectOfType<LevelManager> (); } }
		internal static GameManager Game { get { return Object.FindObjectOfType<GameManager> (); } }
		/// <summary>
		/// Plots are numbered from 1 in commands but PlotList counts from 0, so Tile(2) is
		/// PlotList[1]; Farm.Tile instead finds the plot by its object name.
		/// </summary>
		internal static TileManager Tile (int n) { return Game.PlotList [n - 1].GetComponent<TileManager> (); }
		internal static PlantingControl Plant (int n) { return Game.PlantList [n - 1].GetComponent<PlantingControl> (); }

		[Fact]
		public void TappingALockedPlotPaysItsCostOnceAndUnlocksItButNotWithTooFewCoins ()
		{
			// 150 coins: tile2 takes 100 of them and leaves 50, which then falls short for tile3.
			Farm.Play (150);
			Player.Do ("tap tile2");
			TileManager t = Tile (2);
			Assert.True (t.isUnlock && t.isProductionStart && t.isTimerRun);
			Assert.Equal (50, StaticValue.totalCoins);
			Assert.False (CardManager.Instance.cardData [1].cardLock);
			// A second tap on a plot that is already unlocked must not charge again, so the coins
			// stay at 50.
			Player.Do ("tap tile2");
			Assert.Equal (50, StaticValue.totalCoins);
			Assert.True (t.progressBarControl.enabled);
			Player.Run (1.5f);
			Assert.InRange (t.progressBarControl.pbBar.transform.localScale.x, 0.4f, 0.7f);
			// Unlocking removes the UnlockPlot component and turns the plot's collider on, so
			// later taps reach it.
			Assert.False (t.GetComponent<UnlockPlot> ());
			Assert.True (t.GetComponent<PolygonCollider2D> ().enabled);

			// With 50 coins left the third plot stays locked, nothing is taken, and the show
			// command lists it as locked.
			Player.Do ("tap tile3");
			Assert.False (Tile (3).isUnlock);
			Assert.Equal (50, StaticValue.totalCoins);
			Assert.Contains ("tile3 Orange: locked", Player.Do ("show"));
		}

		[Fact]
		public void TheTrainComesWithTheFifthPlot ()
		{
			Farm.Play (1e6);
			for (int n = 1; n <= 4; n++)
				Player.Do ("tap tile" + n);
			Assert.False (Game.trainObj.activeSelf);
			Player.Do ("tap tile5");
			Assert.True (Game.trainObj.activeSelf);
			Assert.Equal (5, StaticValue.unlockPlotIndex);
		}

		[Fact]
		public void PlotsEarnOnTheirTimerAndTapOrSwipeCollects ()
		{
			Farm.Play (1000);
			Player.Do ("tap tile1");
			Player.Do ("tap tile2");
			// After 3.5 s tile1 has earned 1 and tile2 8; the swipe crosses Background between
			// them and must still collect both, 1 + 8 = 9.
			Player.Run (3.5f);
			Assert.Equal (1, Tile (1).generatedCoin);
			Assert.Equal (8, Tile (2).generatedCoin);
			double coins = StaticValue.totalCoins;
			Player.Do ("swipe tile1 Background tile2");
			Assert.Equal (coins + 9, StaticValue.totalCoins);
			Assert.Equal (0, Tile (1).generatedCoin + Tile (2).generatedCoin);
			Assert.True (Tile (1).isTimerRun && Tile (2).isTimerRun);
			// The coin effects spawned by the collection are gone within half a second.
			Player.Run (0.5f);
			Assert.DoesNotContain (Engine.AllObjects (), g => g.name == "CoinEffect(Clone)");
		}

		[Fact]
		public void CoinsFromTheTimerCarryEveryMultiplierAndOnlyAutomatedPlotsKeepEarning ()
		{
			Farm.Play (1000);
			Player.Do ("tap tile2");
			Player.Do ("tap tile3");
			// Tile2 is expected to earn 8 × 2 × 3 × 5 × 7 = 1680. Tile3 has only the global
			// factors, 60 × 2 × 3 = 360 per cycle, and its automation lets it go on earning.
			StaticValue.allProfit = 2;
			StaticValue.gemsProfit = 3;
			Tile (2).plotMultiplier = 5;
			Tile (2).plantMultiplier = 7;
			UpgradManager.Instance.ActivateAutomation (3);
			Player.Run (6.5f);
			Assert.Equal (8 * 2 * 3 * 5 * 7, Tile (2).generatedCoin);
			// A plot without automation stops its timer while a cycle's coins wait to be
			// collected, so another 6 s leave tile2 at 1680 while the automated tile3 doubles to
			// 720.
			Assert.False (Tile (2).isTimerRun);
			Assert.Equal (60 * 2 * 3, Tile (3).generatedCoin);
			Player.Run (6);
			Assert.Equal (8 * 2 * 3 * 5 * 7, Tile (2).generatedCoin);
			Assert.Equal (2 * 60 * 2 * 3, Tile (3).generatedCoin);
		}

		[Fact]
		public void TapsGiveXpAndALevelUpGivesGemsThatFlyToTheHud ()
		{
			Farm.Play (0);
			Player.Do ("tap tile1");
			XPCalculation xp = Object.FindObjectOfType<XPCalculation> ();
			for (int i = 0; i < 10; i++) {
				Player.Run (1);
				Player.Do ("tap tile1");
			}
			// Ten timed taps give 10 xp and a bar of 0.2, a fifth of the level.
			Assert.Equal (10, xp.xpCount);
			Assert.Equal (0.2f, xp.progressVal, 3);
			// Preset just short of the level, 40 xp and a tap count of 9, so the next tap lifts
			// xpLevel to 2.
			xp.xpCount = 40;
			xp.tapCount = 9;
			Player.Run (1);
			Player.Do ("tap tile1");
			Assert.Equal (2, StaticValue.xpLevel);
			Assert.True (xp.levelUpUI.activeSelf);
			Assert.Equal ("levelUpTrigger", xp.levelUpAnimator.lastTrigger);
			Player.Run (1);
			// Within a second of the level-up the 10 gems are credited and every gem effect object
			// is gone.
			Assert.Equal (10, StaticValue.totalGems);
			Assert.DoesNotContain (Engine.AllObjects (), g => g.name.StartsWith ("GemsEffect"));
		}

		[Fact]
		public void PlantModeBuysPlantsAndLeavingItRestoresThePlots ()
		{
			Farm.Play (100);
			// With no plot unlocked the plough does not enter plant mode.
			Player.Do ("tap plough");
			Player.Run (1);
			Assert.False (UIControl.Instance.isPlantModeActive);
			Player.Do ("tap tile1");
			Assert.True (Tile (1).isUnlock);
			Player.Do ("tap plough");
			Player.Run (1.5f);
			// In plant mode only the unlocked plot's plant shows, and the plot's collider is off
			// so taps reach the plant instead.
			Assert.True (UIControl.Instance.isPlantModeActive);
			Assert.True (Game.PlantList [0].activeSelf);
			Assert.False (Game.PlantList [1].activeSelf);
			Assert.False (Tile (1).GetComponent<PolygonCollider2D> ().enabled);

			Player.Do ("tap plant1");
			PlantingControl p = Plant (1);
			// The first plant costs 4 (100 − 4 = 96), and each purchase raises the cost by 7% to 4
			// × 1.07; the count reaches 2 and the bar stands at 1 of 25.
			Assert.Equal (96, StaticValue.totalCoins, 6);
			Assert.Equal (4 * 1.07, p.currentPlantingCost, 6);
			Assert.Equal (2, p.plantCnt);
			Assert.Equal (2, Tile (1).currentEarning);
			Assert.Equal (1 / 25f, p.plantProgressBarPov.transform.localScale.x, 4);
			// Half a second passes before the next tap, as between every pair of plant purchases
			// in these tests.
			Player.Run (0.5f);
			Player.Do ("tap plant1");
			Assert.Equal (3, p.plantCnt);

			// Leaving plant mode hides the plants and gives back the plot's group and collider.
			Player.Do ("click UIControl.PlantingButton");
			Player.Run (1);
			Assert.False (UIControl.Instance.isPlantModeActive);
			Assert.False (Game.PlantList [0].activeSelf);
			Assert.True (Tile (1).tileGrp.activeSelf);
			Assert.True (Tile (1).GetComponent<PolygonCollider2D> ().enabled);
			string shown = Player.Do ("show");
			Assert.Contains ("plants 3", shown);
			Assert.Contains ("plant mode off", shown);
		}

		[Fact]
		public void APlantMilestoneShowsItsRewardAndAppliesIt ()
		{
			Farm.Play (1000);
			Player.Do ("tap tile1");
			Player.Do ("tap plough");
			Player.Run (1.5f);
			PlantingControl p = Plant (1);
			// 24 + 1 = 25 reaches the first milestone: the timer drops to 0.5 (shown as 50%
			// Faster), the level index moves to 2 and the next milestone is 50.
			p.plantCnt = 24;
			Player.Do ("tap plant1");
			Assert.Equal (0.5f, Tile (1).coinGenTimer);
			Assert.Equal (2, p.plantLevelIndex);
			Assert.Equal (50, p.plantingMilestone.plantMilestoneList [0].plantCnt);
			GameObject info = Engine.AllObjects ().First (g => g.name == "MilestoneInfo(Clone)");
			Assert.Equal ("50% Faster", info.transform.Find ("Root/mileStoneTxt").GetComponent<TextMesh> ().text);

			// From 74, two purchases bring the count to 76, and the milestone passed on the way
			// sets the plot's plant multiplier to 2.
			p.plantCnt = 74;
			Player.Run (0.5f);
			Player.Do ("tap plant1");
			Player.Run (0.5f);
			Player.Do ("tap plant1");
			Assert.Equal (2, Tile (1).plantMultiplier);

			// With the milestone list emptied a purchase still counts, 76 → 77, and the bar falls
			// back to 1/25.
			p.plantingMilestone.plantMilestoneList.Clear ();
			Player.Run (0.5f);
			Player.Do ("tap plant1");
			Assert.Equal (77, p.plantCnt);
			Assert.Equal (1 / 25f, p.plantProgressBarPov.transform.localScale.x, 4);
		}

		[Fact]
		public void ALoadSkipsEveryPlantMilestoneTheSavedPlantsReached ()
		{
			string dir = Farm.Play (1000);
			Player.Do ("tap tile1");
			// 610 plants are saved; the load skips every milestone up to that count, leaving level
			// index 25, bar index 10 and the next milestone at 625.
			Plant (1).plantCnt = 610;
			Player.Do ("quit");
			// Player.Start on the same folder reloads the saved game.
			Player.Start (dir, 1);
			Player.Run (0.2f);
			Assert.Equal (25, Plant (1).plantLevelIndex);
			Assert.Equal (10, Plant (1).progressBarIndex);
			Assert.Equal (625, Plant (1).plantingMilestone.plantMilestoneList [0].plantCnt);
		}
	}
}
