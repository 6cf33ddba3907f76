using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;

namespace Game.Tests
{
	// A started game past its tutorial, with the first plots bought and producing.
	public static class Farm
	{
		public static string Start (int plots)
		{
			string dir = Play (1e7);
			Buy (plots);
			return dir;
		}

		// A game past its tutorial, with the coins given.
		public static string Play (double coins)
		{
			string dir = TestScene.Start ();
			Player.Run (30);
			StaticValue.tutorialIndex = Object.FindObjectOfType<LevelManager> ().tutorialData.Count;
			TutorialController.instance.startTutorial ();
			StaticValue.totalCoins = coins;
			Player.Run (0.2f);
			return dir;
		}

		public static void Buy (int plots)
		{
			StaticValue.totalCoins = 1e7;
			for (int i = 1; i <= plots; i++)
				Player.Do ("tap tile" + i);
		}

		public static TileManager Tile (int i) { return GameObject.Find ("tile" + i).GetComponent<TileManager> (); }

		public static string Tiles (int plots) { return string.Join (" ", Enumerable.Range (1, plots).Select (i => "tile" + i)); }

		// Runs the host in a process of its own on the data folder, with the commands; what it printed.
		public static string Process (string dir, string commands)
		{
			var start = new ProcessStartInfo ("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
			start.ArgumentList.Add (Path.Combine (System.AppContext.BaseDirectory, "Host.dll"));
			start.ArgumentList.Add ("--data");
			start.ArgumentList.Add (dir);
			using (System.Diagnostics.Process p = System.Diagnostics.Process.Start (start)) {
				p.StandardInput.Write (commands);
				p.StandardInput.Close ();
				string output = p.StandardOutput.ReadToEnd ();
				Xunit.Assert.True (p.WaitForExit (60000));
				return output;
			}
		}

		// How many lines of the game's log carry the text.
		public static int Logged (string dir, string text)
		{
			return Regex.Matches (File.ReadAllText (Path.Combine (dir, "log.txt")), Regex.Escape (text)).Count;
		}
	}
}
