/*
 * Checks the shop's billing path, the settings popup, the info popups and how the back key steps
 * through open popups, driving the game with clicks, taps and back presses through Player.Do.
 * Billing goes through GoogleIAB.store, which by default leaves purchases unpaid and which
 * PayingStore replaces to approve every one. Opened links are read back from
 * Application.openedUrls and settings from PlayerPrefs. The exit test runs the host in a process
 * of its own through Farm.Process.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Prime31;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Issue 11: the shop, the settings, the info popups and the back key.
	public class ShopSettingsTests
	{
		static UIControl UI { get { return UIControl.Instance; } }

		// A Play store that sells every pack at one price and takes the payment.
		class PayingStore : GoogleIABStore
		{
			/// <summary>
			/// Every sku gets the same price text, so all the shop's price labels can be checked
			/// against one string.
			/// </summary>
			public override string Price (string sku) { return "Rs 10.00"; }
			public override bool Pay (string sku) { return true; }
		}

		[Fact]
		public void TheShopAsksBillingAndAnUnpaidPurchaseGivesNoGems ()
		{
			// With the default store the purchase is not paid: no gems, no success popup, and no
			// network error either.
			Farm.Play (0);
			Player.Do ("click UIControl.ShopHUDButton");
			Assert.True (UI.shopPopup.activeSelf);
			Player.Do ("click UIControl.ShopButton 2");
			Player.Run (1);
			Assert.Equal (0, StaticValue.totalGems);
			Assert.False (UI.inAppSuccessPopup.activeSelf);
			Assert.False (UI.noInternetPopup.activeSelf);
			Assert.Empty (Engine.Exceptions);
		}

		[Fact]
		public void APaidPurchaseShowsThePricesAndGivesThePacksGems ()
		{
			TestScene.Start ();
			// Set before the thirty seconds of start-up so the shop fills its prices from this
			// store.
			GoogleIAB.store = new PayingStore ();
			Player.Run (30);
			Player.Do ("click UIControl.ShopHUDButton");
			Assert.All (UI.shopPopup.GetComponent<ShopController> ().shopData, d => Assert.Equal ("Rs 10.00", d.coinText.text));
			Player.Do ("click UIControl.ShopButton 1");
			Player.Run (1);
			Assert.Equal (600, StaticValue.totalGems);
			Assert.True (UI.inAppSuccessPopup.activeSelf);
		}

		[Fact]
		public void WithoutNetworkTheShopShowsTheNoInternetPopup ()
		{
			Farm.Play (0);
			Player.Do ("click UIControl.ShopHUDButton");
			// The network goes off after the shop opens; the purchase click then closes the shop
			// and shows the no-internet popup instead.
			Player.Do ("net off");
			Player.Do ("click UIControl.ShopButton 0");
			Assert.False (UI.shopPopup.activeSelf);
			Assert.True (UI.noInternetPopup.activeSelf);
		}

		[Fact]
		public void SettingsSwitchSoundAndMusicShowCreditsAndOpenTheFeedbackForm ()
		{
			Farm.Play (0);
			Player.Do ("click UIControl.SettingButton");
			Assert.True (UI.settingPopup.activeSelf);
			Player.Do ("click UIControl.SoundButton");
			Player.Do ("click UIControl.MusicButton");
			// One click each leaves Sound and Music at 2 in PlayerPrefs and stops the background
			// music.
			Assert.Equal (2, PlayerPrefs.GetInt ("Sound"));
			Assert.Equal (2, PlayerPrefs.GetInt ("Music"));
			Assert.False (AudioManager.Instance.backgroundMusic.isPlaying);
			// The credits button must not play the green button sound, so the play count stays the
			// same.
			int plays = AudioManager.Instance.greenButtonAudio.playCount;
			Player.Do ("click UIControl.CreditsButton");
			Assert.Equal (plays, AudioManager.Instance.greenButtonAudio.playCount);
			UICredits credits = UI.creditScreen.GetComponent<UICredits> ();
			Player.Run (2);
			// Two seconds of scrolling move the credits content above -350.
			Assert.True (credits.content.anchoredPosition.y > -350);
			Player.Do ("click UICredits.OnClose");
			Assert.False (UI.creditScreen.activeSelf);
			// A second click on Music starts the background music again.
			Player.Do ("click UIControl.MusicButton");
			Assert.True (AudioManager.Instance.backgroundMusic.isPlaying);
			Player.Do ("click UIControl.FeedbackLink");
			Assert.Contains ("forms", Application.openedUrls.Last ());
		}

		[Fact]
		public void TheRateUsPopupAfterASellOpensTheStoreOnceAndCloses ()
		{
			Farm.Play (0);
			// Two earlier sales and enough coins for five plots; unlocking them brings up the rate
			// popup.
			StaticValue.totalHarvestCount = 2;
			StaticValue.totalCoins = 1e9;
			for (int i = 1; i <= 5; i++)
				Player.Do ("tap tile" + i);
			Assert.True (UI.rateUsPopup.activeSelf);
			Player.Do ("click UIControl.RateNow");
			// Rating opens the store page and stores RateUs as 1, and the popup closes within a
			// second.
			Assert.StartsWith ("http://play.google.com/store/apps/details?id=", Application.openedUrls.Last ());
			Assert.Equal (1, PlayerPrefs.GetInt ("RateUs"));
			Player.Run (1);
			Assert.False (UI.rateUsPopup.activeSelf);
		}

		[Fact]
		public void InfoPopupsShowTheGameState ()
		{
			Farm.Play (0);
			StaticValue.totalVideoAds = 7;
			StaticValue.totalHarvestCount = 3;
			// 1000 karma is shown as 1.00K, and the boost text is powerfulSeed followed by a
			// percent sign.
			StaticValue.totalKarma = 1000;
			Player.Do ("click UIControl.openStatisticpopup");
			Stats stats = UI.statesticPopup.GetComponent<statusticsPopupScript> ().stats;
			Assert.Equal ("7", stats.tTotalVideoAds.text);
			Assert.Equal ("3", stats.tSellSeason.text);
			Player.Do ("click UIControl.closeStatisticpopup");
			Player.Do ("click UIControl.KarmaInfoButton");
			KarmaInfoPopupScript karma = UI.karmaInfoPopup.GetComponent<KarmaInfoPopupScript> ();
			Assert.Equal ("1.00K", karma.karmaPointTxt.text);
			Assert.Equal (StaticValue.powerfulSeed + "%", karma.karmaBoostTxt.text);
			Player.Do ("click UIControl.KarmaInfoPopupCloseButton");
			Player.Run (1);
			// Once the karma popup has closed, tapping letterBox echoes the tap and opens its
			// popup.
			Assert.Equal ("tapped letterBox", Player.Do ("tap letterBox"));
			Assert.True (UI.letterboxPopup.activeSelf);
		}

		[Fact]
		public void InTownTheWhatsNextVoteKeepsTheChoice ()
		{
			Farm.Play (0);
			// The city card leads to the whats-next vote here with the town set active.
			StaticValue.isTownActiveBool = true;
			Player.Do ("click UIControl.CityCardUIButton");
			WhatsNextController next = UI.whatsNextPopup.GetComponent<WhatsNextController> ();
			Assert.True (next.options.activeSelf);
			Player.Do ("click WhatsNextController.onOptionSelected MEGAPOLIS");
			Assert.False (next.options.activeSelf);
			// Choosing an option hides the choices, confirms the choice in the text and stores it
			// in meGameController.playerData.
			Assert.Equal ("You have selected MEGAPOLIS ask your friends to vote!", next.selectedImgTxt.text);
			Assert.Equal ("MEGAPOLIS", meGameController.playerData.whatsNextOption);
			Player.Do ("click WhatsNextController.closePopup");
			Player.Run (1);
			Assert.False (UI.whatsNextPopup.activeSelf);
		}

		[Fact]
		public void BackClosesTheTopPopupElseAsksToExitButNotBeforeTheGameIsReady ()
		{
			TestScene.Start ();
			// One second in, the game is not ready, and back opens no exit popup.
			Player.Run (1);
			Player.Do ("back");
			Assert.False (UI.exitGamePopup.activeSelf);
			Player.Run (30);
			Player.Do ("click UIControl.SettingButton");
			Player.Do ("click UIControl.KarmaInfoButton");
			// Back closes only the top popup, karma info, and leaves settings open.
			Player.Do ("back");
			Player.Run (1);
			Assert.False (UI.karmaInfoPopup.activeSelf);
			Assert.True (UI.settingPopup.activeSelf);
			Assert.False (UI.exitGamePopup.activeSelf);
			Player.Do ("back");
			Player.Run (1);
			Assert.False (UI.settingPopup.activeSelf);
			// With nothing left open, back asks to exit; the close button dismisses the question.
			Player.Do ("back");
			Assert.True (UI.exitGamePopup.activeSelf);
			Player.Do ("click UIControl.ExitGamePopupCloseButton");
			Assert.False (UI.exitGamePopup.activeSelf);
		}

		// The exit ends the player's process: run in a process of its own.
		[Fact]
		public void TheExitSchedulesTheNotificationsAndEndsTheGame ()
		{
			// A new folder, so the process starts a fresh game; it waits thirty seconds and then
			// gets back and the exit's OK before show.
			string dir = Path.Combine (Path.GetTempPath (), "farm-test-" + Guid.NewGuid ().ToString ("N"));
			string output = Farm.Process (dir, "wait 30\nback\nclick UIControl.ExitGamePopupOkButton\nshow\n");
			// The exit schedules notification #12 a week ahead and then ends the process, so
			// neither the click's echo nor the output of show appears.
			Assert.Contains ("notification #12 in 7.00:00:00: Rupee Race: Rupee Race misses you!", output);
			Assert.DoesNotContain ("clicked UIControl.ExitGamePopupOkButton", output);
			Assert.DoesNotContain ("HUD:", output);
		}
	}
}
