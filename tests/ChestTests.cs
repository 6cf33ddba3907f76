using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ChestTests
	{
		static UIControl UI { get { return UIControl.Instance; } }
		static RRChestSystem Roll { get { return Object.FindObjectOfType<RRChestSystem> (); } }
		static RRChestUIControl ChestUI { get { return UI.chestPopup.GetComponent<RRChestUIControl> (); } }
		static TileManager Tile (int n) { return GameObject.Find ("tile" + n).GetComponent<TileManager> (); }

		// A game past its tutorial with the first six plots unlocked by taps.
		internal static string SixPlots ()
		{
			string dir = TestScene.Start ();
			Player.Run (30);
			StaticValue.tutorialIndex = Object.FindObjectOfType<LevelManager> ().tutorialData.Count;
			StaticValue.totalCoins = 1e7;
			for (int i = 1; i <= 6; i++)
				Player.Do ("tap tile" + i);
			Player.Run (1);
			return dir;
		}

		// Taps the chest three times, each reveal after the open animation; returns the three cards' texts.
		static string[] RevealThree ()
		{
			Player.Run (1.5f);
			var texts = new string[3];
			for (int k = 0; k < 3; k++) {
				Player.Do ("click RRChestUIControl.ChestButton");
				Player.Run (1.5f);
				GameObject card = new[] { ChestUI.card1, ChestUI.card2, ChestUI.card3 } [k];
				Assert.True (card.activeSelf);
				Transform shown = card.transform.Find (card.transform.Find ("CardGems").gameObject.activeSelf ? "CardGems/cardTypeTxt" : "CardProgress/cardTitle");
				texts [k] = shown.GetComponent<Text> ().text;
			}
			return texts;
		}

		[Fact]
		public void SixPlotsUnlockTheChestBoxCoinsEarnChestsAndAFreeChestRevealsThreeCards ()
		{
			SixPlots ();
			Assert.Null (GameObject.Find ("ChestBoxLock"));
			Assert.Equal (1, StaticValue.chestCount);
			Assert.True (Roll.chestNotificationObj.activeInHierarchy);

			LevelManager lm = Object.FindObjectOfType<LevelManager> ();
			Player.Run (2);
			Player.Do ("tap tile1");
			Assert.Equal (2, StaticValue.chestCount);
			Assert.Equal (1e6, lm.maxCoinForChest);

			Player.Do ("tap ChestBoxButton");
			Assert.True (UI.chestMainPopup.activeSelf);
			Assert.Contains ("popup chestMainPopup: 2", Player.Do ("show"));
			Player.Do ("click UIControl.FreeChestButton");
			Assert.Equal (1, StaticValue.chestCount);
			Assert.False (UI.chestMainPopup.activeSelf);
			int gems = StaticValue.totalGems;
			string[] cards = RevealThree ();
			string[] names = CardManager.Instance.cardData.Take (6).Select (c => c.Name).ToArray ();
			Assert.All (cards, t => Assert.True (names.Contains (t) || t == StaticValue.totalGems - gems + " Diamonds", t));
			Assert.Equal (0, ChestUI.cardIndex);

			Player.Do ("tap chestPopup");
			Assert.False (UI.chestPopup.activeSelf);
			Assert.True (UI.chestMainPopup.activeSelf);
			Assert.DoesNotContain (Engine.Exceptions, e => !e.StackTrace.Contains ("meGpsController"));
		}
	}
}
