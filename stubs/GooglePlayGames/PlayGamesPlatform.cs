// Stand-in for Google Play Games' PlayGamesPlatform (the Social platform the game activates): the local
// player signs in while the phone's network is on (answered on the next frame); achievements and
// leaderboard scores are kept in cloud/achievements.json and cloud/leaderboards.json under the data
// folder (id -> progress, board -> best score); the achievement and leaderboard UIs print what they show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using StandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled;

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser ();
		readonly ISavedGameClient savedGames;

		PlayGamesPlatform ()
		{
			savedGames = new CloudSavedGameClient (user);
		}

		public static PlayGamesPlatform Instance {
			get {
				if (instance == null)
					instance = new PlayGamesPlatform ();
				return instance;
			}
		}

		/// <summary>
		/// The configuration is ignored in this stub, and a new platform is made with nothing set
		/// up from it. In the plugin, the configuration builds the client and decides what it may
		/// do, such as saved games.
		/// </summary>
		public static void InitializeInstance (PlayGamesClientConfiguration configuration)
		{
			if (instance != null) {
				OurUtils.Logger.d ("PlayGamesPlatform already initialized. Ignoring this call.");
				return;
			}
			instance = new PlayGamesPlatform ();
		}

		public static PlayGamesPlatform Activate ()
		{
			Social.Active = Instance;
			return Instance;
		}

		// A new player process: nobody signed in, no platform active.
		public static void Reset ()
		{
			instance = null;
			Social.Active = null;
			DebugLogEnabled = false;
		}

		public ILocalUser localUser { get { return user; } }

		public ISavedGameClient SavedGame { get { return savedGames; } }

		public void SignOut ()
		{
			user.authenticated = false;
		}

		public void GetUserEmail (Action<CommonStatusCodes, string> callback)
		{
			bool ok = user.authenticated;
			PluginCalls.Later (() => callback (ok ? CommonStatusCodes.Success : CommonStatusCodes.SignInRequired, ok ? user.email : null));
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated && Device.NetworkOn;
			if (ok) {
				Dictionary<string, double> all = Cloud.Read<double> ("achievements.json");
				double was;
				// For each id, this stub keeps only the highest progress reported, whatever kind
				// of achievement it is. The plugin instead reveals or unlocks the achievement, or
				// sets its steps, from the value given.
				all [achievementID] = all.TryGetValue (achievementID, out was) ? Math.Max (was, progress) : progress;
				Cloud.Write ("achievements.json", all);
			}
			if (callback != null)
				PluginCalls.Later (() => callback (ok));
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated && Device.NetworkOn;
			if (ok) {
				Dictionary<string, long> all = Cloud.Read<long> ("leaderboards.json");
				long was;
				// This stub always keeps the larger score for a board. The Play Games service
				// keeps the best score by the leaderboard's own sort order, and that can be the
				// lower value.
				all [board] = all.TryGetValue (board, out was) ? Math.Max (was, score) : score;
				Cloud.Write ("leaderboards.json", all);
			}
			if (callback != null)
				PluginCalls.Later (() => callback (ok));
		}

		public void ShowAchievementsUI ()
		{
			if (!user.authenticated) {
				Debug.LogError ("ShowAchievementsUI can only be called after authentication.");
				return;
			}
			Dictionary<string, double> all = Cloud.Read<double> ("achievements.json");
			Console.WriteLine ("Google Play Games achievements (" + all.Count + "):");
			foreach (KeyValuePair<string, double> a in all)
				Console.WriteLine ("  " + a.Key + (a.Value >= 100 ? " unlocked" : " " + a.Value + "%"));
		}

		public void ShowLeaderboardUI ()
		{
			if (!user.authenticated) {
				Debug.LogError ("ShowLeaderboardUI can only be called after authentication.");
				return;
			}
			Dictionary<string, long> all = Cloud.Read<long> ("leaderboards.json");
			Console.WriteLine ("Google Play Games leaderboards (" + all.Count + "):");
			foreach (KeyValuePair<string, long> b in all)
				Console.WriteLine ("  " + b.Key + ": " + user.userName + " " + b.Value);
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		internal readonly string email = "player@example.com";

		public string id { get { return authenticated ? "g01234567890123456789" : "0"; } }

		public string userName { get { return authenticated ? "Player" : string.Empty; } }

		public bool authenticated { get; internal set; }

		public void Authenticate (Action<bool> callback)
		{
			if (authenticated) {
				PluginCalls.Run (() => callback (true));
				return;
			}
			PluginCalls.Later (() => {
				authenticated = Device.NetworkOn;
				callback (authenticated);
			});
		}
	}

	// The player's records in the data folder's cloud/ folder.
	internal static class Cloud
	{
		public static string Folder { get { return Path.Combine (Application.persistentDataPath, "cloud"); } }

		public static Dictionary<string, T> Read<T> (string file)
		{
			string path = Path.Combine (Folder, file);
			if (!File.Exists (path))
				return new Dictionary<string, T> ();
			return JsonSerializer.Deserialize<Dictionary<string, T>> (File.ReadAllText (path));
		}

		public static void Write<T> (string file, Dictionary<string, T> records)
		{
			Directory.CreateDirectory (Folder);
			File.WriteAllText (Path.Combine (Folder, file), JsonSerializer.Serialize (records, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
