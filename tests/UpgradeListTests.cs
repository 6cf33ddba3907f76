/*
 * Checks the order and contents of LevelManager's three upgrade lists. Coin upgrades ascend by
 * cost and include only plots that produce. Rupee upgrades ascend by cost and name only unlocked
 * plots, and gem upgrades ascend by gem cost. A bought upgrade stays out when the lists are
 * rebuilt by ProcessKarmaUpgradeData or by a plot purchase.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UpgradeListTests
	{
		/// <summary>
		/// Price is prefixCost × costMultiplier^multiplierPow; with 10, 2 and 3 that is 10 × 8 =
		/// 80. The overload below computes the same for rupee upgrades.
		/// </summary>
		static double Cost (LevelManager.CoinUpgrade u) { return u.prefixCost * System.Math.Pow (u.costMultiplier, u.multiplierPow); }

		[Fact]
		public void CoinUpgradesAreSortedByCostAndFollowTheProducingPlots ()
		{
			TestScene.Start ();
			Player.Run (1);
			LevelManager lm = Object.FindObjectOfType<LevelManager> ();
			Assert.NotEmpty (lm.coinUpgradeData);
			// Before any plot is tapped, only plotNumber 0 entries, the general ones, are listed.
			Assert.All (lm.coinUpgradeData, u => Assert.Equal (0, u.plotNumber));
			var costs = lm.coinUpgradeData.Select (Cost).ToList ();
			Assert.Equal (costs.OrderBy (c => c), costs);

			Player.Do ("tap tile1");
			Assert.True (GameObject.Find ("tile1").GetComponent<TileManager> ().isProductionStart);
			Assert.Contains (lm.coinUpgradeData, u => u.plotNumber == 1);
			Assert.DoesNotContain (lm.coinUpgradeData, u => u.plotNumber > 1);
			costs = lm.coinUpgradeData.Select (Cost).ToList ();
			Assert.Equal (costs.OrderBy (c => c), costs);
		}

		static double Cost (LevelManager.KarmaUpgrade u) { return u.prefixCost * System.Math.Pow (u.costMultiplier, u.multiplierPow); }

		[Fact]
		public void RupeeUpgradesAreSortedByCostAndKeepOnlyTheUnlockedPlotsAndGemUpgradesAreSortedByGems ()
		{
			Farm.Play (1000);
			LevelManager lm = Object.FindObjectOfType<LevelManager> ();
			Assert.All (lm.karmaUpgradeData, u => Assert.Null (u.plotName));
			Player.Do ("tap tile1");
			Player.Do ("tap tile2");
			// Rebuilt by hand after both plots are bought, so the rupee list reflects them.
			lm.ProcessKarmaUpgradeData ();
			Assert.Equal (new[] { "Onion", "Potato" }, lm.karmaUpgradeData.Where (u => u.plotName != null).Select (u => u.plotName).Distinct ().OrderBy (n => n));
			var costs = lm.karmaUpgradeData.Select (Cost).ToList ();
			Assert.Equal (costs.OrderBy (c => c), costs);
			var gems = lm.gemsUpgradeData.Select (u => u.gemCost).ToList ();
			Assert.Equal (gems.OrderBy (c => c), gems);
		}

		[Fact]
		public void ABoughtUpgradeStaysOutOfTheListsWhenTheyAreBuiltAgain ()
		{
			Farm.Play (1000);
			LevelManager lm = Object.FindObjectOfType<LevelManager> ();
			Player.Do ("tap tile1");
			StaticValue.totalKarma = 100;
			// The ids are taken before buying, since the buys change the lists and index 0 would
			// then name other upgrades.
			int coinId = lm.coinUpgradeData [0].id, karmaId = lm.karmaUpgradeData [0].id;
			Player.Do ("click UIControl.UpgradeButton");
			Player.Do ("click UIControl.plotUpgradeButton");
			Player.Do ("click UIControl.karmaUpgradeButton");
			Player.Do ("tap tile2");
			lm.ProcessKarmaUpgradeData ();
			Assert.DoesNotContain (lm.coinUpgradeData, u => u.id == coinId);
			Assert.DoesNotContain (lm.karmaUpgradeData, u => u.id == karmaId);
		}
	}
}
