using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		static TutorialController Tc { get { return TutorialController.instance; } }

		static void Next ()
		{
			Player.Do ("click TutorialController.onNextButton");
		}

		// Skips the typing of the mascot's message and goes on.
		static void NextMessage ()
		{
			Next ();
			Next ();
			Player.Run (1);
		}

		[Fact]
		public void TheTownTutorialTypesItsMessagesOpensTheCurrencyPopupAndShowsFourInfoPanels ()
		{
			TestScene.Start ();
			StaticValue.tutorialIndex = FarmTests.Levels.tutorialData.Count;
			StaticValue.isTownActiveBool = true;
			Player.Run (30);
			Player.Do ("click UIControl.PostHarvestPopupAwsomeButton");
			TownTutorial town = TownTutorial.instance;
			string first = town.msg [0];
			Assert.True (Tc.gTutorialMessage.activeSelf);
			Assert.True (Tc.tTutorialMessage.text.Length < first.Length);
			Next ();
			Assert.Equal (first, Tc.tTutorialMessage.text);
			NextMessage ();
			Assert.Contains ("town tutorial: step 1: " + town.msg [1], Player.Do ("show"));
			Next ();
			Player.Run (1);
			Assert.True (UIControl.Instance.currencyChangePopup.activeSelf);
			Assert.False (Tc.gTutorialMessage.activeSelf);
			Player.Do ("click UIControl.currencyCahngePopupClose");
			Player.Run (1);
			Assert.False (UIControl.Instance.currencyChangePopup.activeSelf);
			Assert.StartsWith (town.msg [3].Substring (0, 3), Tc.tTutorialMessage.text);
			NextMessage ();
			for (int i = 0; i < 4; i++) {
				Assert.Contains ("| info " + i, Player.Do ("show"));
				Assert.True (Tc.gTutorialBlackScreen.activeSelf);
				Next ();
			}
			Assert.DoesNotContain ("town tutorial", Player.Do ("show"));
			Assert.False (town.info.Any (g => g.activeSelf) || Tc.gTutorialBlackScreen.activeSelf);
		}
			static int Step (tutorial t)
		{
			return FarmTests.Levels.tutorialData.FindIndex (d => d.tutorialname == t);
		}

		// A first start with the first plot farmed, its tutorial taken up at the given step as a load would.
		static void StartAt (tutorial t, double coins)
		{
			TestScene.Start ();
			StaticValue.tutorialIndex = Step (tutorial.unlockFirstPlot);
			Player.Run (30);
			Player.Do ("tap tile1");
			StaticValue.tutorialIndex = Step (t);
			StaticValue.totalCoins = coins;
			Tc.startTutorial ();
			Player.Run (1);
		}

		[Fact]
		public void WhileTheAutomationStepLocksThemTheUpgradeHouseButtonsDoNothingUntilItIsBought ()
		{
			StartAt (tutorial.potatoAutomation, 20);
			Player.Do ("tap shop");
			Player.Run (1);
			Assert.Equal (1, Tc.iTutoPhase);
			Player.Do ("click UIControl.CloseUpgradePopup");
			Player.Do ("click UIControl.MorePlotUpgradeButton");
			Player.Do ("click UIControl.UpgradeShopButton");
			Player.Run (1);
			Assert.True (UIControl.Instance.upgradePopup.activeSelf);
			Assert.False (UIControl.Instance.plotUpgradePopup.activeSelf || UIControl.Instance.shopPopup.activeSelf);
			Assert.Equal (tutorial.potatoAutomation, Tc.currentTutorial);
			Player.Do ("click UIControl.plotUpgradeButton");
			Assert.True (FarmTests.Tile (1).isAutoCollect);
			Player.Do ("click UIControl.CloseUpgradePopup");
			Player.Run (1);
			Assert.False (UIControl.Instance.upgradePopup.activeSelf);
			Assert.Equal (Step (tutorial.potatoAutomation) + 1, StaticValue.tutorialIndex);
		}

		[Fact]
		public void AStepWhoseGoalIsMetAlreadyIsSkipped ()
		{
			StartAt (tutorial.collect150Coins, 200);
			Assert.Equal (Step (tutorial.collect150Coins) + 1, StaticValue.tutorialIndex);
			StartAt (tutorial.exitPlantMode, 0);
			Assert.Equal (Step (tutorial.exitPlantMode) + 1, StaticValue.tutorialIndex);
			// The onion's automation is not on offer while the onion plot is locked.
			StartAt (tutorial.onionAutomation, 0);
			Assert.Equal (Step (tutorial.onionAutomation) + 1, StaticValue.tutorialIndex);
		}
	}
}
