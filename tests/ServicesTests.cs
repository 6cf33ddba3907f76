/*
 * Exercises the platform services as the host fakes them, keeping their state as files under the
 * data folder. Google Play Games sign-in writes achievements under the cloud directory, and cloud
 * saves are compared with the local save by file number and account. Facebook friends and gifts
 * live in facebook.json, and notifications are scheduled on pause. Tests read these files directly
 * and rewrite saves with BinaryFormatter to stage what another phone or account left. They restart
 * the player on the same folder with Player.Start, and check Engine.Exceptions where a path must
 * not throw.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Host;
using Prime31;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Issue 12: Google Play Games, Facebook and the local notifications.
	public class ServicesTests
	{
		static UIControl UI { get { return UIControl.Instance; } }

		/// <summary>
		/// The whole of the game's log, read from log.txt in the data folder.
		/// </summary>
		static string Log (string dir) { return File.ReadAllText (Path.Combine (dir, "log.txt")); }

		static string Achievements (string dir)
		{
			string path = Path.Combine (dir, "cloud", "achievements.json");
			// An empty string when nothing has been reported yet, so the Contains checks fail
			// rather than throw.
			return File.Exists (path) ? File.ReadAllText (path) : "";
		}

		[Fact]
		public void GooglePlayGamesSignsInReportsAchievementsOnceAndSignsOut ()
		{
			// Farm.Start runs thirty seconds, long enough for the automatic sign-in.
			string dir = Farm.Start (3);
			Assert.True (Social.localUser.authenticated);
			Player.Do ("click UIControl.SettingButton");
			settingsMenuController settings = settingsMenuController.instance;
			// While signed in, the status line in the settings is hidden and the achievement
			// button is shown.
			Assert.False (settings.googlePlayStatusText.transform.parent.gameObject.activeSelf);
			Assert.True (settings.achievementBtn.activeSelf);
			mePluginManager.instance.PlotUnlocAchievement (3);
			Player.Run (1);
			Assert.Contains ("YOUR_ACHIEVEMENT_ID_01", Achievements (dir));
			// A report must write the achievement to the cloud file and log its completion exactly
			// once.
			Assert.Single (Log (dir).Split ('\n'), l => l.Contains ("Achievement completed + YOUR_ACHIEVEMENT_ID_01"));

			// The same button signs out while signed in, and an achievement reported while signed
			// out is not recorded.
			Player.Do ("click settingsMenuController.onGpsBtnClick");
			Assert.False (Social.localUser.authenticated);
			Assert.Equal ("Sign In", settings.googlePlayStatusText.text);
			Assert.False (settings.achievementBtn.activeSelf);
			mePluginManager.instance.xpAchievement (5);
			Assert.DoesNotContain ("YOUR_ACHIEVEMENT_ID_27", Achievements (dir));

			// Signing in again takes a second; the same report is then recorded.
			Player.Do ("click settingsMenuController.onGpsBtnClick");
			Player.Run (1);
			Assert.True (Social.localUser.authenticated);
			mePluginManager.instance.xpAchievement (5);
			Assert.Contains ("YOUR_ACHIEVEMENT_ID_27", Achievements (dir));
			Player.Do ("click settingsMenuController.onAchievementBtnClick");
			Assert.False (UI.settingPopup.activeSelf);
		}

		static void Rewrite (string path, System.Action<PlayerData> change)
		{
			// Reads the save, applies the change and writes it back over the same file; the read
			// stream is closed before File.Create truncates the file.
			var bf = new BinaryFormatter ();
			PlayerData data;
			using (FileStream f = File.OpenRead (path))
				data = (PlayerData)bf.Deserialize (f);
			change (data);
			using (FileStream f = File.Create (path))
				bf.Serialize (f, data);
		}

		// Every plot must have the plants: eight plots of 30 and a last one of 100 reach only the 25 tier.
		[Fact]
		public void ThePlantAchievementsGoByThePlotWithTheFewestPlants ()
		{
			// Enough coins for all nine plots, so every plot has a plant to count.
			string dir = Farm.Play (1e12);
			for (int i = 1; i <= 9; i++)
				Player.Do ("tap tile" + i);
			GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager> ();
			for (int i = 0; i < gm.PlantList.Count; i++)
				gm.PlantList [i].GetComponent<PlantingControl> ().plantCnt = i == gm.PlantList.Count - 1 ? 100 : 30;
			mePluginManager.instance.PlantAchievement ();
			Assert.Contains ("YOUR_ACHIEVEMENT_ID_10", Achievements (dir));
			Assert.DoesNotContain ("YOUR_ACHIEVEMENT_ID_11", Achievements (dir));
		}

		// A first run that plays and quits, signed in (its save goes to the cloud too); then the cloud
		// save's file number is moved by the given step and its coins set, as if another phone had saved it.
		// With an owner, the phone's own save was last signed in to that other account.
		static string CloudSaved (int step, string owner = null)
		{
			// Thirty seconds to sign in, so the quit saves to the cloud as well.
			string dir = TestScene.Start ();
			Player.Run (30);
			Player.Do ("tap tile1");
			// Local values that tell the saves apart: 500 coins and xp level 2, against the 9000
			// coins written into the cloud copy.
			StaticValue.totalCoins = 500;
			UnityEngine.Object.FindObjectOfType<XPCalculation> ().xpLevel = 2;
			Player.Do ("quit");
			// A positive step makes the cloud save's file number higher than the local one, a
			// negative step lower.
			Rewrite (Path.Combine (dir, "cloud", "saves", "RupeeRace.bin"), data => {
				data.fileID += step;
				data.totalCoins = 9000;
			});
			if (owner != null)
				Rewrite (Path.Combine (dir, "CookingData"), data => data.userID = owner);
			// Restarting on the folder runs the sign-in and the comparison; ten seconds let them
			// finish.
			Player.Start (dir, 1);
			Player.Run (10);
			return dir;
		}

		[Fact]
		public void ANewerCloudSaveIsOfferedAndLoadedWithARestart ()
		{
			CloudSaved (5);
			// Before any choice the local save is still in play: level 2 shown and 500 coins.
			Assert.True (UI.chooseSavePopup.activeSelf);
			Assert.Equal ("2", UI.xpProgressLocalText.text);
			Assert.Equal (500, StaticValue.totalCoins);
			Player.Do ("click UIControl.chooseSaveOptionSaveCloudData");
			Player.Run (1);
			Assert.Equal (9000, StaticValue.totalCoins);
			Assert.False (UI.chooseSavePopup.activeSelf);
			// Loading the cloud save restarts the game, and only one mePluginManager may be left
			// afterward.
			Assert.Single (UnityEngine.Object.FindObjectsOfType<mePluginManager> ());
		}

		[Fact]
		public void KeepingTheLocalSaveSendsItToTheCloud ()
		{
			string dir = CloudSaved (5);
			Player.Do ("click UIControl.chooseSaveOptionSaveLocalData");
			Assert.False (UI.chooseSavePopup.activeSelf);
			Assert.Equal (500, StaticValue.totalCoins);
			// The cloud file now holds the local 500 coins.
			using (FileStream f = File.OpenRead (Path.Combine (dir, "cloud", "saves", "RupeeRace.bin")))
				Assert.Equal (500, ((PlayerData)new BinaryFormatter ().Deserialize (f)).totalCoins);
		}

		[Fact]
		public void AnOlderCloudSaveIsNotOffered ()
		{
			CloudSaved (-5);
			Assert.True (Social.localUser.authenticated);
			Assert.False (UI.chooseSavePopup.activeSelf);
			Assert.Equal (500, StaticValue.totalCoins);
			// No popup is shown, but an explicit sync still pulls in the older cloud save, 9000
			// coins.
			mePluginManager.instance.gpsController.SyncCloudDataToLocal ();
			Player.Run (1);
			Assert.Equal (9000, StaticValue.totalCoins);
		}

		[Fact]
		public void SigningInToAnotherAccountLoadsItsCloudSave ()
		{
			// The cloud save is older, but because the local save was signed in to another account
			// it is loaded without asking.
			CloudSaved (-5, "g98765432109876543210");
			Assert.False (UI.chooseSavePopup.activeSelf);
			Assert.Equal (9000, StaticValue.totalCoins);
		}

		// The first sign-in finds no cloud save: the phone's play is kept and goes to the cloud, and so is a
		// play that another account signed in to.
		[Fact]
		public void AFirstSignInWithoutACloudSaveKeepsThePlay ()
		{
			string dir = TestScene.Start ();
			Player.Run (30);
			Assert.True (Social.localUser.authenticated);
			Assert.Empty (Engine.Exceptions);
			StaticValue.totalCoins = 500;
			Player.Do ("quit");
			// The quit while signed in wrote the cloud save.
			Assert.True (File.Exists (Path.Combine (dir, "cloud", "saves", "RupeeRace.bin")));

			// Deleting the cloud folder leaves the next sign-in no cloud save to compare with.
			Directory.Delete (Path.Combine (dir, "cloud"), true);
			Rewrite (Path.Combine (dir, "CookingData"), data => data.userID = "g98765432109876543210");
			Player.Start (dir, 1);
			Player.Run (10);
			Assert.Equal (500, StaticValue.totalCoins);
			Assert.Empty (Engine.Exceptions);
		}

		[Fact]
		public void WithoutNetworkNothingIsSentAndTheGameGoesOn ()
		{
			string dir = TestScene.Start ();
			// The network is turned off before the thirty seconds, so no sign-in succeeds, no
			// progress dialog is left up and pausing writes no cloud folder.
			Player.Do ("net off");
			Player.Run (30);
			Assert.False (Social.localUser.authenticated);
			Assert.Null (EtceteraAndroid.progressDialog);
			Player.Do ("pause");
			Assert.False (Directory.Exists (Path.Combine (dir, "cloud")));
			Player.Do ("click UIControl.SettingButton");
			Player.Do ("click settingsMenuController.onGpsBtnClick");
			Assert.True (UI.noInternetPopup.activeSelf);
			Assert.Empty (Engine.Exceptions);
		}

		static void Book (string dir, string json)
		{
			// CreateDirectory does nothing if the folder is already there.
			Directory.CreateDirectory (dir);
			File.WriteAllText (Path.Combine (dir, "facebook.json"), json);
		}

		static string[] Names (ReceivedGift list)
		{
			// The names in the order their entries appear under the list's scroll content.
			return list.scrollContaint.GetComponentsInChildren<GiftcontaintBase> ().Select (g => g.containt.txtName.text).ToArray ();
		}

		[Fact]
		public void FacebookConnectListsFriendsAndGiftsSendsAndOpensGifts ()
		{
			string dir = TestScene.Start ();
			// Two friends and one pending gift from the second friend, written before the thirty
			// seconds of start-up.
			Book (dir, "{\"friends\": [{\"id\": \"1001\", \"name\": \"Asha\"}, {\"id\": \"1002\", \"name\": \"Ravi\"}]," +
				" \"gifts\": [{\"id\": \"2001\", \"from\": {\"id\": \"1002\", \"name\": \"Ravi\"}}]}");
			Player.Run (30);
			Player.Do ("click UIControl.openFacebookConnectPopup");
			Assert.True (UI.facebookConnectPopup.activeSelf);
			Player.Do ("click UIControl.connectToFacebook");
			Player.Run (1);
			GiftController gifts = UI.facebookGiftPopup.GetComponent<GiftController> ();
			Assert.True (UI.facebookGiftPopup.activeSelf);
			Assert.Equal (new[] { "Asha", "Ravi" }, Names (gifts.sendGift));
			// Sending to the first friend removes them from the send list and records their id in
			// the file's to field.
			Player.Do ("click GiftcontaintBase.onSend");
			Player.Run (1);
			Assert.Equal (new[] { "Ravi" }, Names (gifts.sendGift));
			Assert.Contains ("\"to\":[\"1001\"]", File.ReadAllText (Path.Combine (dir, "facebook.json")));

			Player.Do ("click GiftController.onReceivedTabClicked");
			Player.Run (1);
			Assert.Equal (new[] { "Ravi" }, Names (gifts.receivedGift));
			GiftcontaintBase gift = gifts.receivedGift.scrollContaint.GetComponentInChildren<GiftcontaintBase> ();
			// Opening the gift shows one of gems, chest or coins and clears it from both the
			// pending list and the file.
			gift.onGiftOpen ();
			Player.Run (1);
			Assert.Contains (gift.containt.giftInfo.GetComponent<UnityEngine.UI.Text> ().text, new[] { "gems", "chest", "coins" });
			Assert.Empty (FacebookController.controller.facebook.pendingGifts);
			Assert.Contains ("\"gifts\":[]", File.ReadAllText (Path.Combine (dir, "facebook.json")));

			Player.Do ("quit");
			// After a restart the Facebook login and the downloaded content are still there.
			Player.Start (dir, 1);
			Player.Run (1);
			Assert.True (FacebookController.controller.isFbLogin ());
			Assert.True (FacebookController.controller.facebook.getIsContentDownloaded ());
		}

		[Fact]
		public void WithoutFriendsTheGiftPopupShowsNoItems ()
		{
			TestScene.Start ();
			Player.Run (30);
			Player.Do ("click UIControl.connectToFacebook");
			Player.Run (1);
			Assert.True (FacebookController.controller.isFbLogin ());
			// With no facebook.json written, the connection still logs in and the gift popup shows
			// its empty state.
			Assert.True (UI.facebookGiftPopup.GetComponent<GiftController> ().noItems.activeSelf);
		}

		[Fact]
		public void PauseSchedulesTheNotificationsAndTheNextStartCancelsThem ()
		{
			string dir = TestScene.Start ();
			Player.Run (30);
			// Preset times for rain, the chest video and the harvest wait, with five plots
			// unlocked; pause then schedules seven notifications whose delays, in order, include
			// 3600, 600 and 1200 from these values.
			StaticValue.rainRemainTime = 3600;
			StaticValue.chestVideoAdsRemainTime = 600;
			StaticValue.unlockPlotIndex = 5;
			StaticValue.harvestRemainTime = 1200;
			Player.Do ("pause");
			Assert.Equal (new long[] { 3000, 3600, 600, 72 * 3600, 120 * 3600, 168 * 3600, 1200 },
				EtceteraAndroid.scheduledNotifications.Select (n => n.secondsFromNow));
			// The harvest wait's notification comes last.
			Assert.Equal ("Train is now ready to go!", EtceteraAndroid.scheduledNotifications.Last ().subtitle);
			Player.Do ("quit");
			// A fresh host process on the same folder reports on start that it cancelled the
			// scheduled notifications.
			Assert.Contains ("notifications cancelled: 6", Farm.Process (dir, "wait 1\nquit\n"));
		}
	}
}
