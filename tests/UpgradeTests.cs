/*
 * Buys coin, rupee and gem upgrades through the upgrade house, the longer lists and UpgradManager
 * directly. Each test checks the price taken, the effect on tiles, plants and StaticValue, the
 * side info bars, and the warning popups. Coin upgrades are paid at once. Rupee upgrades ask first
 * when they cost over half the rupees held. The house's gem buy asks first, and a short gem
 * balance opens the shop instead. Helpers find an upgrade by reward and plot and fund it exactly,
 * so the balance left proves the price.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UpgradeTests
	{
		static LevelManager Levels { get { return FarmTests.Levels; } }
		static GameManager Game { get { return FarmTests.Game; } }
		static TileManager Tile (int n) { return FarmTests.Tile (n); }
		static PlantingControl Plant (int n) { return FarmTests.Plant (n); }
		static UIControl UI { get { return UIControl.Instance; } }

		static int CoinIndex (LevelManager.rewards r, int plot = 0)
		{
			// Plot 0, the default, selects the general upgrades; FindIndex gives -1 when no such
			// upgrade is listed.
			return Levels.coinUpgradeData.FindIndex (u => u.cReward == r && u.plotNumber == plot);
		}

		static int KarmaIndex (LevelManager.KarmaReward r, string plot = null)
		{
			// A null plotName selects the general rupee upgrades; a name selects that plot's own.
			return Levels.karmaUpgradeData.FindIndex (u => u.karmaReward == r && u.plotName == plot);
		}

		// Buys the coin upgrade through the upgrade list, with just enough coins.
		static void BuyCoinUpgrade (int index)
		{
			LevelManager.CoinUpgrade u = Levels.coinUpgradeData [index];
			// Funding the exact price plus 1 means a correct purchase leaves 1 coin, compared to
			// six decimals to allow for rounding in Math.Pow.
			StaticValue.totalCoins = u.prefixCost * System.Math.Pow (u.costMultiplier, u.multiplierPow) + 1;
			Player.Do ("click CoinUpgradeUIScript.PlotUpgradeButton " + index);
			Assert.Equal (1, StaticValue.totalCoins, 6);
			Assert.Contains (u.id, StaticValue.coinUpgradeIds);
		}

		[Fact]
		public void CoinUpgradesAreBoughtOnceFromTheHouseAndFromTheList ()
		{
			Farm.Play (100);
			Player.Do ("tap tile1");
			Assert.True (Object.FindObjectOfType<ShopButton> ().isShopOpen);
			Player.Do ("click UIControl.UpgradeButton");
			// The house offers tile1's automation for 10, so buying it from 100 leaves 90.
			Assert.Contains ("popup upgradePopup: Automate Potato Profits | 10", Player.Do ("show"));
			Player.Do ("click UIControl.plotUpgradeButton");
			Assert.Equal (90, StaticValue.totalCoins);
			Assert.True (Tile (1).isAutoCollect);
			Assert.DoesNotContain (Levels.coinUpgradeData, u => u.cReward == LevelManager.rewards.automation && u.plotNumber == 1);
			UpgradeUIScript house = UI.upgradePopup.GetComponent<UpgradeUIScript> ();
			// After the buy the house shows the next coin upgrade, and a COIN side bar shows until
			// 2.5 of run time hide it and barIndex returns to 0.
			Assert.Equal ("Potato Cut price 50", house.coinUpgradeInfoTxt.text);
			Assert.True (house.sideBarList [0].activeSelf);
			Assert.Equal ("COIN", house.sideBarList [0].GetComponent<sideInfoBarScript> ().sideBarTitle.text);
			Player.Run (2.5f);
			Assert.False (house.sideBarList [0].activeSelf);
			Assert.Equal (0, UI.barIndex);

			Player.Do ("click UIControl.plotUpgradeButton");
			Assert.Equal (90, StaticValue.totalCoins);
			Player.Do ("click UIControl.MorePlotUpgradeButton");
			Assert.True (UI.plotUpgradePopup.activeSelf);
			Assert.False (UI.upgradePopup.activeSelf);
			CoinUpgradeUIScript list = UI.plotUpgradePopup.GetComponent<CoinUpgradeUIScript> ();
			Assert.Equal ("1.50K", list.coinUpgradeButtonList [0].transform.Find ("upgradeCostTxt").GetComponent<UnityEngine.UI.Text> ().text);
			// The list's first entry costs 1.50K, more than 90 coins, so the click changes
			// nothing; BuyCoinUpgrade then funds it exactly.
			Player.Do ("click CoinUpgradeUIScript.PlotUpgradeButton 0");
			Assert.Equal (90, StaticValue.totalCoins);
			BuyCoinUpgrade (0);
			// A bought upgrade leaves the list, so the first slot now shows the next one.
			Assert.Equal ("Potato Profit x 3", list.coinUpgradeButtonList [0].transform.Find ("upgradeInfoTxt").GetComponent<UnityEngine.UI.Text> ().text);
			Assert.True (list.sideBarList [0].activeSelf);
			Player.Do ("click UIControl.ClosePlotUpgradePopup");
			Player.Run (1);
			Assert.False (UI.plotUpgradePopup.activeSelf);
			StaticValue.totalCoins = 5;
			Player.Do ("tap tile1");
			Assert.False (Object.FindObjectOfType<ShopButton> ().isShopOpen);
		}

		[Fact]
		public void EachCoinUpgradeChangesTheGameAsItsTextSays ()
		{
			Farm.Play (1000);
			Player.Do ("tap tile1");
			Player.Do ("tap tile2");
			Player.Do ("click UIControl.UpgradeButton");
			Player.Do ("click UIControl.MorePlotUpgradeButton");

			BuyCoinUpgrade (CoinIndex (LevelManager.rewards.cutTimeAll));
			// Both timers are halved by cutTimeAll: tile1 goes to 0.5 and tile2 to 1.5, so they
			// were 1 and 3.
			Assert.Equal (0.5f, Tile (1).coinGenTimer);
			Assert.Equal (1.5f, Tile (2).coinGenTimer);
			BuyCoinUpgrade (CoinIndex (LevelManager.rewards.allProfit));
			Assert.Equal (2, StaticValue.allProfit);
			// Rupees are set to 1000 first because the earningMultiplier of 40 is checked against
			// that balance.
			StaticValue.totalKarma = 1000;
			BuyCoinUpgrade (CoinIndex (LevelManager.rewards.seedProfit));
			Assert.Equal (4, StaticValue.powerfulSeed);
			Assert.Equal (40, StaticValue.earningMultiplier);
			BuyCoinUpgrade (CoinIndex (LevelManager.rewards.automation, 2));
			Assert.True (Tile (2).isAutoCollect);
			BuyCoinUpgrade (CoinIndex (LevelManager.rewards.plotProfit, 2));
			Assert.Equal (3, Tile (2).plotMultiplier);
			int cut = CoinIndex (LevelManager.rewards.plotCutPrice, 2);
			Assert.NotEqual (1, cut);
			// The cut value is pinned to 20 so the outcome is known: tile2's planting cost drops
			// to 12 while tile1's stays at 4.
			Levels.coinUpgradeData [cut].plotCutPriceVal = 20;
			BuyCoinUpgrade (cut);
			Assert.Equal (12, Plant (2).currentPlantingCost, 6);
			Assert.Equal (4, Plant (1).currentPlantingCost);
		}

		[Fact]
		public void RupeeUpgradesAskFirstWhenTheyCostOverHalfTheRupees ()
		{
			Farm.Play (0);
			Player.Do ("tap tile1");
			StaticValue.totalKarma = 100;
			Player.Do ("click UIControl.UpgradeButton");
			Player.Do ("click UIControl.karmaUpgradeButton");
			// The first rupee upgrade costs 10, within half of 100, so it is bought without a
			// warning, and the 90 left give earningMultiplier 1.8.
			Assert.Equal (2, StaticValue.allProfit);
			Assert.Equal (90, StaticValue.totalKarma);
			Assert.Equal (1.8, StaticValue.earningMultiplier, 6);
			Assert.Equal ("RUPEE", UI.upgradePopup.GetComponent<UpgradeUIScript> ().sideBarList [0].GetComponent<sideInfoBarScript> ().sideBarTitle.text);

			// At 60 rupees the next upgrade costs 50, more than half, so the warning shows;
			// closing keeps 60, accepting leaves 60 − 50 = 10.
			StaticValue.totalKarma = 60;
			Player.Do ("click UIControl.karmaUpgradeButton");
			Assert.True (UI.rupeeWarningPopup.activeSelf);
			Player.Do ("click UIControl.RupeeWarningPopupCloseButton");
			Assert.Equal (60, StaticValue.totalKarma);
			Player.Do ("click UIControl.UpgradeButton");
			Player.Do ("click UIControl.karmaUpgradeButton");
			Player.Do ("click UIControl.RupeeWarningPopupOkButton");
			Assert.Equal (4, StaticValue.powerfulSeed);
			Assert.Equal (10, StaticValue.totalKarma);

			StaticValue.totalKarma = 1000;
			Player.Do ("click UIControl.UpgradeButton");
			Player.Do ("click UIControl.MoreKarmaUpgradeButton");
			// Picks the first list upgrade costing over 500, more than half of 1000, to trigger
			// the list's warning; accepting spends all 1000.
			int index = Levels.karmaUpgradeData.FindIndex (u => u.prefixCost * System.Math.Pow (u.costMultiplier, u.multiplierPow) > 500);
			Player.Do ("click KarmaUpgradeUIScript.KarmaUpgradeButton " + index);
			Assert.True (UI.moreRupeeWaningPopup.activeSelf);
			Assert.False (UI.karmaUpgradePopup.activeSelf);
			Player.Do ("click UIControl.moreRupeeWarningPopupCloseButton");
			Assert.Equal (1000, StaticValue.totalKarma);
			Player.Do ("click UIControl.UpgradeButton");
			Player.Do ("click UIControl.MoreKarmaUpgradeButton");
			Player.Do ("click KarmaUpgradeUIScript.KarmaUpgradeButton " + index);
			Player.Do ("click UIControl.moreRupeeWarningPopupOkButton");
			Assert.Equal (0, StaticValue.totalKarma);
			Assert.Equal (4, StaticValue.allProfit);
		}

		[Fact]
		public void PlotRupeeUpgradesActOnTheirOwnPlotWithTheirOwnValue ()
		{
			Farm.Play (1e6);
			Player.Do ("tap tile1");
			Player.Do ("tap tile2");
			Levels.ProcessKarmaUpgradeData ();
			int plant = KarmaIndex (LevelManager.KarmaReward.PlantToProduction, "Onion");
			Assert.NotEqual (1, plant);
			// plantProduction pinned to 55 takes the Onion count from 1 to 56, a milestone for
			// tile2 only: two milestone popups open and tile2's cycle drops to 0.75.
			Levels.karmaUpgradeData [plant].plantProduction = 55;
			UpgradManager.Instance.KarmaUpgrade (plant);
			Assert.Equal (56, Plant (2).plantCnt);
			Assert.Equal (1, Plant (1).plantCnt);
			Assert.Equal (2, UI.plantMilestonePopupIndex);
			plantMilestonePopup[] popups = Object.FindObjectsOfType<plantMilestonePopup> ();
			Assert.Equal (new[] { "PlantMilestoneLeft(Clone)", "PlantMilestoneMiddle(Clone)" }, popups.Select (m => m.name).OrderBy (n => n.Length));
			Assert.All (popups, m => Assert.Equal ("Cut time 50%", m.milestoneTxt.text));
			Assert.Equal (0.75f, Tile (2).coinGenTimer);

			int cut = KarmaIndex (LevelManager.KarmaReward.CutPlotPrice, "Onion");
			// cutPlotPrice 10 divides the Onion planting cost by 10; afterwards no rupee upgrade
			// naming Onion remains listed.
			Levels.karmaUpgradeData [cut].cutPlotPrice = 10;
			double price = Plant (2).currentPlantingCost;
			UpgradManager.Instance.KarmaUpgrade (cut);
			Assert.Equal (price / 10, Plant (2).currentPlantingCost, 6);
			Assert.DoesNotContain (Levels.karmaUpgradeData, u => u.plotName == "Onion");
			Player.Run (2.5f);
			// After 2.5 of run time the milestone popups are gone and the popup index is back at
			// 0.
			Assert.Equal (0, UI.plantMilestonePopupIndex);
			Assert.Empty (Object.FindObjectsOfType<plantMilestonePopup> ());
		}

		[Fact]
		public void GemUpgradesAskFirstAndOpenTheShopWhenGemsAreShort ()
		{
			string dir = Farm.Play (0);
			Player.Do ("tap tile1");
			StaticValue.totalGems = 25;
			Player.Do ("click UIControl.UpgradeButton");
			Assert.Contains ("Add 1 Hour to time | 20", Player.Do ("show"));
			Player.Do ("click UIControl.GemsUpgradeButton");
			Assert.True (UI.gemsWaringPopup.activeSelf);
			Player.Do ("click UIControl.GemsUpgradeWarningPopupOkButton");
			// The upgrade costs 20: 25 gems leave 5, and tile1 stops its timer holding 1 generated
			// coin.
			Assert.Equal (5, StaticValue.totalGems);
			Assert.False (Tile (1).isTimerRun);
			Assert.Equal (1, Tile (1).generatedCoin);

			Player.Do ("click UIControl.GemsUpgradeButton");
			// With 5 gems the next buy cannot be paid, so the shop opens instead of the warning; a
			// direct GemsUpgrade also spends nothing and one currency=Diamonds entry is logged.
			Assert.True (UI.shopPopup.activeSelf);
			Assert.False (UI.gemsWaringPopup.activeSelf);
			UpgradManager.Instance.GemsUpgrade (0);
			Assert.Equal (5, StaticValue.totalGems);
			Assert.Equal (1, Farm.Logged (dir, "currency=Diamonds"));
			Player.Do ("click UIControl.ShopBackButton");

			StaticValue.totalGems = 200;
			// Leaving only the first city card locked lets the check show that gem upgrade 5,
			// costing the 200 gems set, unlocks it.
			foreach (CardManager.SilloutCityCardData c in CardManager.Instance.sillOutCityCardData.Skip (1))
				c.isLock = false;
			Player.Do ("click UIControl.MoreGemsUpgradeButton");
			Player.Do ("click GemsUpgradeUIScript.GemsUpgradeButton 5");
			Assert.True (UI.moreGemsWarningPopup.activeSelf);
			Player.Do ("click UIControl.moreGemsUpgradeWarningPopupCloseButton");
			Assert.True (UI.gemsUpgradePopup.activeSelf);
			Assert.Equal (200, StaticValue.totalGems);
			Player.Do ("click GemsUpgradeUIScript.GemsUpgradeButton 5");
			Player.Do ("click UIControl.moreGemsUpgradeWarningPopupOkButton");
			Assert.Equal (0, StaticValue.totalGems);
			Assert.All (CardManager.Instance.sillOutCityCardData, c => Assert.False (c.isLock));
			Assert.Contains ("cards 10", Player.Do ("show"));
		}

		static void Gems (LevelManager.GemsReward r)
		{
			int index = Levels.gemsUpgradeData.FindIndex (u => u.gemsReward == r);
			// Funds exactly the gem cost, so a zero balance afterward proves the full price was
			// taken once.
			StaticValue.totalGems = Levels.gemsUpgradeData [index].gemCost;
			UpgradManager.Instance.GemsUpgrade (index);
			Assert.Equal (0, StaticValue.totalGems);
		}

		[Fact]
		public void EachGemUpgradeGivesItsReward ()
		{
			Farm.Play (1000);
			Player.Do ("tap tile1");
			Player.Do ("tap tile2");
			UpgradManager.Instance.ActivateAutomation (1);
			Player.Run (1.5f);
			// Tile rupees of 30 and 20 add up to the 50 that Claim_Seeds_WO_Harvest must credit to
			// both totals.
			Tile (1).karma = 30;
			Tile (2).karma = 20;

			Gems (LevelManager.GemsReward.Profit_x3);
			Assert.Equal (3, StaticValue.gemsProfit);
			Assert.True (Game.multiplierBoardObj.activeSelf);
			Assert.Equal ("3x", Game.multiplierBoardObj.transform.Find ("perMultTxt").GetComponent<TextMesh> ().text);
			Gems (LevelManager.GemsReward.Claim_Seeds_WO_Harvest);
			Assert.Equal (50, StaticValue.totalKarma);
			Assert.Equal (50, StaticValue.totalRupees);

			double auto = Tile (1).generatedCoin;
			Gems (LevelManager.GemsReward.Add_4_Hours_to_Time);
			// Automated tile1 gains its current coins times the added seconds over 4: four hours
			// give 14400 / 4 = 3600 times its coins.
			Assert.Equal (auto + auto * 14400f / 4f, Tile (1).generatedCoin);
			// Tile2, not automated, instead ends at 8 × 3 plus earnOffset, with its timer stopped.
			Assert.Equal (8 * 3 + StaticValue.earnOffset, Tile (2).generatedCoin);
			Assert.False (Tile (2).isTimerRun);
			auto = Tile (1).generatedCoin;
			Gems (LevelManager.GemsReward.Add_24_Hours_to_Time);
			Assert.Equal (auto + auto * 86400f / 4f, Tile (1).generatedCoin);
			auto = Tile (1).generatedCoin;
			Gems (LevelManager.GemsReward.Add_1_Hours_to_Time);
			Assert.Equal (auto + auto * 3600f / 4f, Tile (1).generatedCoin);

			int chests = Object.FindObjectOfType<ChestSys> ().chestList.Count;
			Gems (LevelManager.GemsReward.Chest_Boxes_3);
			// The chest upgrade adds exactly three entries to ChestSys's chestList.
			Assert.Equal (chests + 3, Object.FindObjectOfType<ChestSys> ().chestList.Count);
		}
	}
}
