using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UpgradeListTests
	{
		static double Cost (LevelManager.CoinUpgrade u) { return u.prefixCost * System.Math.Pow (u.costMultiplier, u.multiplierPow); }

		[Fact]
		public void CoinUpgradesAreSortedByCostAndFollowTheProducingPlots ()
		{
			TestScene.Start ();
			Player.Run (1);
			LevelManager lm = Object.FindObjectOfType<LevelManager> ();
			Assert.NotEmpty (lm.coinUpgradeData);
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
	}
}
