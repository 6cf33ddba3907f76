// Stand-in for the Unity player's services: Time, Input (the host's pointer and back key), Debug (a log file
// in the data folder), Application, PlayerPrefs (a file in the data folder), Random, Screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime = 0.1f;
		public static int frameCount;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		// Set by the host for the coming frame.
		public static GameObject pointerTarget;
		static bool down, held, up, escape;
		static float axisX;

		public static Vector3 mousePosition { get; private set; }

		public static void Press (GameObject target) { Point (target); down = held = true; }
		public static void Move (GameObject target) { Point (target); axisX = 1; }
		public static void Release () { held = false; up = true; }
		public static void Back () { escape = true; }

		static void Point (GameObject target)
		{
			pointerTarget = target;
			// mousePosition is the target's world position here, or zero with no target; Unity
			// gives screen pixel coordinates.
			mousePosition = target != null ? target.transform.position : Vector3.zero;
		}

		internal static void EndFrame () { down = up = escape = false; axisX = 0; }

		/// <summary>
		/// Only button 0, Escape, the axis "Mouse X" and the button "Fire1" are read here; any
		/// other button, key or axis gives false or zero, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown (int b) { return b == 0 && down; }
		public static bool GetMouseButton (int b) { return b == 0 && held; }
		public static bool GetMouseButtonUp (int b) { return b == 0 && up; }
		public static float GetAxis (string axis) { return axis == "Mouse X" ? axisX : 0; }
		public static float GetAxisRaw (string axis) { return GetAxis (axis); }
		public static bool GetKeyDown (KeyCode k) { return k == KeyCode.Escape && escape; }
		public static bool GetButtonDown (string b) { return b == "Fire1" && down; }
		public static bool GetButton (string b) { return b == "Fire1" && held; }
	}

	public static class Debug
	{
		public static bool verbose;
		public static readonly List<string> errors = new List<string> ();

		static void Write (string kind, object message)
		{
			string line = kind + message;
			if (kind == "ERROR: ")
				errors.Add (line);
			if (verbose)
				Console.Error.WriteLine (line);
			if (Application.persistentDataPath != null)
				try {
					File.AppendAllText (Path.Combine (Application.persistentDataPath, "log.txt"), line + Environment.NewLine);
				} catch (IOException) {
				}
		}

		public static void Log (object message) { Write ("", message); }
		public static void LogWarning (object message) { Write ("WARNING: ", message); }
		public static void LogError (object message) { Write ("ERROR: ", message); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath = "save";
		public static bool isEditor { get { return false; } }
		public static string bundleIdentifier = "com.game.farm";
		public static readonly List<string> openedUrls = new List<string> ();

		public static NetworkReachability internetReachability {
			get { return Device.NetworkOn ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		/// <summary>
		/// Nothing is opened here, unlike Unity.
		/// </summary>
		public static void OpenURL (string url)
		{
			openedUrls.Add (url);
			Console.WriteLine ("open url: " + url);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs = new Dictionary<string, string> ();

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "playerprefs.txt"); } }

		// Reads the prefs file of the data folder (a new run sees the last run's prefs).
		public static void Load ()
		{
			prefs = new Dictionary<string, string> ();
			if (!File.Exists (FilePath))
				return;
			foreach (string line in File.ReadAllLines (FilePath)) {
				int tab = line.IndexOf ('\t');
				if (tab > 0)
					prefs [Uri.UnescapeDataString (line.Substring (0, tab))] = Uri.UnescapeDataString (line.Substring (tab + 1));
			}
		}

		public static void Save ()
		{
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllLines (FilePath, prefs.Select (p => Uri.EscapeDataString (p.Key) + "\t" + Uri.EscapeDataString (p.Value)));
		}

		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static void SetInt (string key, int v) { prefs [key] = v.ToString (CultureInfo.InvariantCulture); }
		public static void SetString (string key, string v) { prefs [key] = v ?? ""; }
		public static int GetInt (string key) { return GetInt (key, 0); }
		public static string GetString (string key) { return GetString (key, ""); }

		public static int GetInt (string key, int def)
		{
			int v;
			return prefs.ContainsKey (key) && int.TryParse (prefs [key], NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : def;
		}

		public static string GetString (string key, string def) { return prefs.ContainsKey (key) ? prefs [key] : def; }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 1, so a run repeats its rolls until InitState is called; Unity seeds its
		/// generator differently each start.
		/// </summary>
		static System.Random rng = new System.Random (1);

		public static void InitState (int seed) { rng = new System.Random (seed); }
		public static float Range (float min, float max) { return min + (float)rng.NextDouble () * (max - min); }
		public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
	}
}
