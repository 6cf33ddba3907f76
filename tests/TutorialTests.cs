/*
 * Walks the village tutorial from its first message to its gem reward and checks it stays finished
 * after a restart. It then checks the town tutorial's typed messages, currency popup and four info
 * panels, and finally single steps started directly. Next clicks the tutorial's next button;
 * NextMessage clicks twice to finish and dismiss a typed message; Expect runs on and checks
 * currentTutorial. StartAt sets tutorialIndex from the step's position in tutorialData and calls
 * startTutorial, so the order of that list decides each index the tests expect.
 */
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
			// The first click completes the typing and the second moves on; one click alone leaves
			// the same message showing, as the town test's first Next shows.
			Next ();
			Next ();
			Player.Run (1);
		}

		static void Collect (string wait, int plots)
		{
			// Waits first so the plots have coins, then taps plots 1 to plots in order to collect
			// them.
			Player.Do ("wait " + wait);
			for (int i = 1; i <= plots; i++)
				Player.Do ("tap tile" + i);
		}

		static void Expect (tutorial t)
		{
			// Runs on before checking so that a step change triggered by the last action has time
			// to happen.
			Player.Run (1);
			Assert.Equal (t, Tc.currentTutorial);
		}

		// The upgrade house's first upgrade bought; the popup closed once the hand points at its close button.
		static void Upgrade (string button)
		{
			Player.Do ("tap shop");
			Player.Do ("click UIControl." + button);
			Player.Run (1);
			// The hand showing is the sign the upgrade counted; only then should closing the popup
			// advance the step.
			Assert.True (Tc.gUIHandObject.activeSelf);
			Player.Do ("click UIControl.CloseUpgradePopup");
		}

		[Fact]
		public void TheFirstStartLeadsThroughTheVillageTutorialToItsGems ()
		{
			string dir = TestScene.Start ();
			Player.Run (30);
			// The HUD object at index 4 stays hidden until the coin-collecting step ends.
			Assert.StartsWith ("Nam", Tc.tTutorialMessage.text);
			Assert.False (Tc.lHudObjects [4].activeSelf);
			Next ();
			Assert.Equal (FarmTests.Levels.tutorialData [0].tutorialInfo, Tc.tTutorialMessage.text);
			Next ();
			NextMessage ();
			Assert.Contains ("step 2 unlockFirstPlot | target: Tap the first plot", Player.Do ("show"));
			Assert.True (Tc.gGameHandObject.activeSelf && Tc.gTutorialBlackScreen.activeSelf);
			Player.Do ("tap tile1");
			Expect (tutorial.collect15Conins);
			// Collects until the step changes rather than a fixed number of times, since the taps
			// needed to reach 15 coins depend on earnings.
			while (Tc.currentTutorial == tutorial.collect15Conins)
				Collect ("1.2", 1);
			Assert.True (Tc.lHudObjects [4].activeSelf);
			NextMessage ();
			NextMessage ();
			Upgrade ("plotUpgradeButton");
			Expect (tutorial.showMessage);
			NextMessage ();
			Collect ("30", 1);
			NextMessage ();
			Expect (tutorial.plant10Seeds);
			Player.Do ("tap plough");
			for (int i = 0; i < 5; i++) {
				Player.Run (1);
				Player.Do ("tap plant1");
			}
			Expect (tutorial.getUserName);
			Assert.True (Tc.gNameSelectScreen.activeSelf);
			// The name typed here is read back in later messages, so the message checks below
			// depend on it.
			Player.Do ("type Asha");
			Player.Do ("click NameSelectController.onOkClick");
			Assert.False (Tc.gNameSelectScreen.activeSelf);
			Player.Run (1);
			Next ();
			Assert.StartsWith ("Asha, what a lovely name!", Tc.tTutorialMessage.text);
			NextMessage ();
			Player.Do ("tap plough");
			Expect (tutorial.collect150Coins);
			Collect ("60", 1);
			NextMessage ();
			Player.Do ("tap tile2");
			Expect (tutorial.showMessage);
			NextMessage ();
			Expect (tutorial.pumpItUp);
			Player.Do ("tap well_Normal");
			Player.Do ("click UIControl.PumpItUpButton");
			Expect (tutorial.collect500Coins);
			Collect ("30", 2);
			NextMessage ();
			Collect ("60", 3);
			Expect (tutorial.showMessage);
			NextMessage ();
			Expect (tutorial.bonus);
			Player.Do ("click UIControl.RainbowButton");
			Player.Do ("click UIControl.RainbowPopupOkButton");
			Player.Run (7);
			Player.Do ("click UIControl.RainbowRewardPopupOkButton");
			for (int i = 0; i < 3; i++)
				NextMessage ();
			// Same loop as the first collect step: it repeats until collect2ThCoin is left.
			while (Tc.currentTutorial == tutorial.collect2ThCoin)
				Collect ("30", 3);
			Expect (tutorial.onionAutomation);
			Upgrade ("plotUpgradeButton");
			Expect (tutorial.showMessage);
			NextMessage ();
			NextMessage ();
			Expect (tutorial.unlock5thPlot);
			// The long waits fund the fourth and fifth plots; tile5 must be bought before the
			// harvest step appears.
			Collect ("20m", 3);
			Player.Do ("tap tile4");
			for (int i = 0; i < 2; i++)
				Collect ("30m", 4);
			Player.Do ("tap tile5");
			Player.Run (3);
			NextMessage ();
			Expect (tutorial.harvest);
			Player.Do ("tap train");
			Player.Do ("click UIControl.HarvestNowButton");
			Player.Do ("click UIControl.FirstTimeHarvestPopupOkButton");
			Player.Do ("swipe tile1 tile2 tile3 tile4 tile5");
			Player.Run (3);
			Player.Do ("click UIControl.HarvestSuccessOkButton");
			Player.Run (10);
			Player.Do ("click UIControl.PostHarvestPopupAwsomeButton");
			Expect (tutorial.rupeeUpgrade);
			Upgrade ("karmaUpgradeButton");
			Player.Run (1);
			Next ();
			Assert.StartsWith ("Thats it Asha, ", Tc.tTutorialMessage.text);
			// Gems are read just before the last messages so the +50 reward is measured alone; the
			// gem text is checked after more run time because the HUD text updates later.
			int gems = StaticValue.totalGems;
			Next ();
			Player.Run (1);
			NextMessage ();
			Assert.True (Tc.isTutorialFinished ());
			Assert.Equal (gems + 50, StaticValue.totalGems);
			Player.Run (3);
			Assert.Equal (gems + 50 + "", UIControl.Instance.gemTxt.text);
			Assert.True (Tc.lHudObjects.All (g => g.activeSelf));
			Assert.Empty (Engine.Exceptions);
			Player.Do ("quit");
			Player.Start (dir, 1);
			Player.Run (30);
			// After the reload the finished tutorial stays off: currentTutorial is NONE and the
			// show output names no tutorial.
			Assert.True (Tc.isTutorialFinished ());
			Assert.Equal (tutorial.NONE, Tc.currentTutorial);
			Assert.DoesNotContain ("tutorial", Player.Do ("show"));
		}

		[Fact]
		public void TheTownTutorialTypesItsMessagesOpensTheCurrencyPopupAndShowsFourInfoPanels ()
		{
			TestScene.Start ();
			// tutorialIndex set to the length of tutorialData puts the village tutorial past its
			// end, so with the town flag on only the town tutorial runs.
			StaticValue.tutorialIndex = FarmTests.Levels.tutorialData.Count;
			StaticValue.isTownActiveBool = true;
			Player.Run (30);
			Player.Do ("click UIControl.PostHarvestPopupAwsomeButton");
			TownTutorial town = TownTutorial.instance;
			string first = town.msg [0];
			Assert.True (Tc.gTutorialMessage.activeSelf);
			// Text shorter than msg[0] shows the message is still being typed; one Next shows it
			// whole.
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
			// After the popup closes the tutorial resumes with the message at index 3, matched on
			// its first three characters since typing may not have finished.
			Assert.StartsWith (town.msg [3].Substring (0, 3), Tc.tTutorialMessage.text);
			NextMessage ();
			// Each Next steps through info 0 to 3 with the black screen kept up; after the fourth
			// no panel and no black screen remain.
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
			// FindIndex gives -1 for a step missing from tutorialData.
			return FarmTests.Levels.tutorialData.FindIndex (d => d.tutorialname == t);
		}

		// A first start with the first plot farmed, its tutorial taken up at the given step as a load would.
		static void StartAt (tutorial t, double coins)
		{
			TestScene.Start ();
			// Starts at unlockFirstPlot so tapping tile1 farms the first plot; only then is the
			// step under test set, with the coins given, and startTutorial called as a load would.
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
			// iTutoPhase 1 marks the step waiting inside the upgrade house; in that phase the
			// close, more-plot and shop buttons leave the popup open.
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
			// Buying the automation and then closing advances tutorialIndex by exactly one.
			Assert.Equal (Step (tutorial.potatoAutomation) + 1, StaticValue.tutorialIndex);
		}

		[Fact]
		public void AStepWhoseGoalIsMetAlreadyIsSkipped ()
		{
			// 200 coins already exceed the 150-coin goal, so starting at that step moves straight
			// on to the next.
			StartAt (tutorial.collect150Coins, 200);
			Assert.Equal (Step (tutorial.collect150Coins) + 1, StaticValue.tutorialIndex);
			StartAt (tutorial.exitPlantMode, 0);
			Assert.Equal (Step (tutorial.exitPlantMode) + 1, StaticValue.tutorialIndex);
			// The onion's automation is not on offer while the onion plot is locked.
			StartAt (tutorial.onionAutomation, 0);
			Assert.Equal (Step (tutorial.onionAutomation) + 1, StaticValue.tutorialIndex);
		}

		[Fact]
		public void WithoutAnAdThePumpStepSaysItCanWaitAndNextShowsThatMessageWhole ()
		{
			StartAt (tutorial.pumpItUp, 1000);
			// With ads off the pump button leads to the not-available notice; closing it makes the
			// tutorial type its fallback message, shown whole after one Next.
			Player.Do ("ads off");
			Player.Do ("tap well_Normal");
			Player.Do ("click UIControl.PumpItUpButton");
			Player.Do ("click UIControl.hideAdNotAvailable");
			Player.Run (2);
			Assert.StartsWith ("Not to", Tc.tTutorialMessage.text);
			Next ();
			Assert.Equal ("Not to Worry! you can activate the pump later on.", Tc.tTutorialMessage.text);
		}
	}
}
