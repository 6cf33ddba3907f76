/*
 * Drives start-up through the test host in four cases: a first run from logo and story to title
 * and HUD into the tutorial, a restart after a sale, a quit and reload that restores coins, gems
 * and automation with offline time capped, and cloud saving against local saving. Assertions read
 * live scene objects through Load or singletons, so they depend on which scene is loaded at that
 * moment.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		/// <summary>
		/// Looked up on every access, so after SceneManager.LoadScene it returns the LoadGame of
		/// the newly loaded scene.
		/// </summary>
		static LoadGame Load { get { return UnityEngine.Object.FindObjectOfType<LoadGame> (); } }

		[Fact]
		public void FirstRunShowsLogoStoryTitleHudThenStartsTheTutorial ()
		{
			TestScene.Start ();
			// The checks follow cumulative run time: logo at 1; story at 4; title at 24 with the
			// HUD animator off; HUD on at 30.
			Player.Run (1);
			Assert.True (Load.makeInIndiaLogo.activeSelf);
			Player.Run (3);
			Assert.False (Load.makeInIndiaLogo.activeSelf);
			Assert.True (Load.storyObj.activeSelf);
			Player.Run (20);
			Assert.True (Load.titleObj.activeSelf);
			Assert.False (Load.hudAnimator.enabled);
			Player.Run (6);
			Assert.True (Load.hudAnimator.enabled);
			Assert.False (Load.splashScreenObj.activeSelf);
			Assert.Equal (tutorial.showMessage, TutorialController.instance.currentTutorial);
			Assert.True (StaticValue.bIsStoryFinished);
			Assert.Equal (1, PlayerPrefs.GetInt ("ForceLogin"));
			Assert.Contains ("tile9 Sunflower: locked", Player.Do ("show"));
		}

		[Fact]
		public void StartAfterASellSkipsTheLogoAndShowsThePostSellPopup ()
		{
			TestScene.Start ();
			Player.Run (30);
			// Setting isHarvestDone before reloading scene 0 sends start-up down the post-sale
			// path: no logo, and the popup appears only after 7 more of run time.
			StaticValue.isHarvestDone = true;
			SceneManager.LoadScene (0);
			Player.Run (0.2f);
			Assert.False (Load.makeInIndiaLogo.activeSelf);
			Assert.False (UIControl.Instance.postHarvestPopup.activeSelf);
			Player.Run (7);
			Assert.True (UIControl.Instance.postHarvestPopup.activeSelf);
		}

		// Sets the quit time of the save back, as if the player had been away.
		static void Away (string dir, int seconds)
		{
			string path = Path.Combine (dir, "CookingData");
			var bf = new BinaryFormatter ();
			PlayerData data;
			using (FileStream f = File.OpenRead (path))
				data = (PlayerData)bf.Deserialize (f);
			// quitTime counts seconds, since callers pass 30 * 3600 for thirty hours away.
			data.quitTime -= seconds;
			using (FileStream f = File.Create (path))
				bf.Serialize (f, data);
		}

		[Fact]
		public void QuitSavesAndTheNextRunLoadsWithOfflineEarningsCappedAt20Hours ()
		{
			string dir = Farm.Play (0);
			Player.Do ("tap tile1");
			Player.Run (2);
			Player.Do ("tap tile1");
			UpgradManager.Instance.ActivateAutomation (1);
			StaticValue.totalGems = 7;
			double coins = StaticValue.totalCoins;
			Assert.True (coins > 0);
			Player.Do ("quit");
			Assert.True (File.Exists (Path.Combine (dir, "CookingData")));
			Assert.True (File.Exists (Path.Combine (dir, "playerprefs.txt")));
			// Thirty hours back is 108000 seconds, past the 20-hour cap, so the reload must report
			// diffTime 72000 rather than 108000.
			Away (dir, 30 * 3600);

			Player.Start (dir, 1);
			Player.Run (0.2f);
			Assert.Equal (coins, StaticValue.totalCoins);
			Assert.Equal (7, StaticValue.totalGems);
			TileManager tile1 = GameObject.Find ("tile1").GetComponent<TileManager> ();
			Assert.True (tile1.isUnlock && tile1.isAutoCollect);
			Assert.Equal (72000, UnityEngine.Object.FindObjectOfType<TimeManager> ().diffTime);
			// Offline gold is the capped 72000 divided by the plot's cycle time, times its earning
			// per cycle, compared to three decimals.
			Assert.Equal (72000 / tile1.coinGenTimer * tile1.initialEarning, tile1.offlineCollectedGold, 3);
			Player.Run (8);
			Assert.True (UIControl.Instance.coinAwayPopup.activeSelf || UIControl.Instance.dailyDoublePopup.activeSelf);
		}

		[Fact]
		public void TheGameSavesToTheCloudEveryMinuteAndLocallyOnPause ()
		{
			string dir = TestScene.Start (), save = Path.Combine (dir, "CookingData"), cloud = Path.Combine (dir, "cloud", "saves");
			Player.Run (30);
			// Clearing the cloud folder and local save first means any file found later comes from
			// the minute of running after this.
			if (Directory.Exists (cloud))
				Directory.Delete (cloud, true);
			File.Delete (save);
			Player.Run (60);
			Assert.NotEmpty (Directory.GetFiles (cloud, "*.bin"));
			Assert.False (File.Exists (save));
			Player.Do ("pause");
			Assert.True (File.Exists (save));
		}
	}
}
