// The Unity player's part: starts the game in a data folder (a new process each time: the engine and
// the game's statics start afresh), runs frames of 0.1 s and turns the player's commands into input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Player
	{
		public const float FrameTime = 0.1f;
		/// <summary>
		/// Set only by the quit command; the command loop stops reading input once it is true, and
		/// Start clears it again.
		/// </summary>
		public static bool Quit;

		/// <summary>
		/// Order matters: the data path is set before anything loads, statics return to their first
		/// values before the engine and scene restart, and Random is seeded before LoadScene so one
		/// seed gives the same draws.
		/// </summary>
		public static void Start (string dataDir, int seed, bool verbose = false)
		{
			Directory.CreateDirectory (dataDir);
			Application.persistentDataPath = Path.GetFullPath (dataDir);
			Debug.verbose = verbose;
			Quit = false;
			ResetStatics (typeof(GameManager).Assembly);
			Engine.Reset ();
			UnityEngine.Random.InitState (seed);
			Engine.SceneBuilder = Scene.Build;
			Engine.LoadScene ();
		}

		/// <summary>
		/// Snapshot of every settable static field of the game, taken on the first Start and
		/// reapplied on each later one.
		/// </summary>
		static Dictionary<FieldInfo, object> firstValues;

		// A new process: every static of the game back to its first value.
		static void ResetStatics (Assembly a)
		{
			if (firstValues == null) {
				firstValues = new Dictionary<FieldInfo, object> ();
				// Open generic types are skipped because their statics can't be read without type
				// arguments; const and readonly fields are left untouched.
				foreach (Type t in a.GetTypes ().Where (t => !t.IsGenericTypeDefinition))
					foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsLiteral && !f.IsInitOnly)
							firstValues [f] = Copy (f.GetValue (null));
			}
			foreach (var v in firstValues)
				v.Key.SetValue (null, Copy (v.Value));
		}

		/// <summary>
		/// Shallow copy: a generic list becomes a new list of the same type with the same elements,
		/// an array is cloned, and anything else, such as a dictionary, comes back as the same
		/// instance.
		/// </summary>
		static object Copy (object v)
		{
			if (v is IList && v.GetType ().IsGenericType) {
				IList n = (IList)Activator.CreateInstance (v.GetType ());
				foreach (object e in (IList)v)
					n.Add (e);
				return n;
			}
			return v is Array ? ((Array)v).Clone () : v;
		}

		public static void Run (float seconds)
		{
			// The 1e-4 margin stops float rounding from adding a frame: 1 s runs 10 frames, and a
			// time between steps rounds up, so 0.25 s runs 3.
			for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
				Engine.Frame (FrameTime);
		}

		/// <summary>
		/// A trailing m, h or d scales the number, otherwise it counts seconds: "1.5m" gives 90,
		/// "2h" 7200; text that isn't a number throws FormatException, which Do reports.
		/// </summary>
		public static float Seconds (string s)
		{
			float k = 1;
			if (s.EndsWith ("m"))
				k = 60;
			else if (s.EndsWith ("h"))
				k = 3600;
			else if (s.EndsWith ("d"))
				k = 86400;
			return float.Parse (s.TrimEnd ('s', 'm', 'h', 'd'), CultureInfo.InvariantCulture) * k;
		}

		// An active object of the scene by name (or path).
		public static GameObject Find (string name)
		{
			return GameObject.Find (name) ?? Engine.AllObjects ().FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		// Runs one command line; returns what the player sees of it.
		public static string Do (string line)
		{
			string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring (w [0].Length).Trim ();
			// An argument past the end of w, or one that won't parse, becomes a message instead of
			// ending the command loop.
			try {
				switch (w [0]) {
				case "wait":
					Run (Seconds (w [1]));
					return "waited " + w [1];
				case "tap":
					return Swipe (new[] { w [1] }) ?? "tapped " + w [1];
				case "swipe":
					return Swipe (w.Skip (1).ToArray ()) ?? "swiped " + rest;
				case "click":
					return Click (w [1], w.Length > 2 ? string.Join (" ", w.Skip (2)) : null);
				case "type":
					// Only the first active field gets the text; onValueChanged is invoked by hand
					// so its listeners run, then one frame passes.
					UnityEngine.UI.InputField field = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.InputField> ().FirstOrDefault (f => f.isActiveAndEnabled);
					if (field == null)
						return "no input field";
					field.text = rest;
					field.onValueChanged.Invoke (rest);
					Run (FrameTime);
					return "typed " + rest;
				case "back":
					Input.Back ();
					Run (FrameTime);
					return "back";
				case "ads":
					// With no names after the mode, every known network changes; "off" mutes ads,
					// "skip" makes them skip, and any other word clears both, e.g. "ads on".
					foreach (string network in w.Length > 2 ? w.Skip (2) : Device.AdNetworks) {
						if (w [1] == "off")
							Device.AdsOff.Add (network);
						else
							Device.AdsOff.Remove (network);
						if (w [1] == "skip")
							Device.AdsSkipped.Add (network);
						else
							Device.AdsSkipped.Remove (network);
					}
					return "ads " + rest;
				case "net":
					Device.NetworkOn = w [1] == "on";
					return "net " + w [1];
				case "show":
					return Show.Text ();
				case "pause":
					Engine.Pause (true);
					Run (FrameTime);
					return "paused";
				case "resume":
					Engine.Pause (false);
					Run (FrameTime);
					return "resumed";
				case "quit":
					Engine.Quit ();
					Quit = true;
					return "quit";
				}
				return "unknown command: " + w [0];
			} catch (IndexOutOfRangeException) {
				return "missing argument: " + line;
			} catch (FormatException) {
				return "bad argument: " + line;
			}
		}

		/// <summary>
		/// All names resolve before any input, so an unknown name sends nothing; press, each move
		/// and release are followed by one frame, so swipe A B C runs 4 frames.
		/// </summary>
		static string Swipe (string[] names)
		{
			GameObject[] targets = names.Select (Find).ToArray ();
			int missing = Array.FindIndex (targets, g => g == null);
			if (missing >= 0)
				return "no object " + names [missing];
			Input.Press (targets [0]);
			Engine.Frame (FrameTime);
			foreach (GameObject g in targets.Skip (1)) {
				Input.Move (g);
				Engine.Frame (FrameTime);
			}
			Input.Release ();
			Engine.Frame (FrameTime);
			return null;
		}

		// A UI button: the public method on the active scene component of that type.
		static string Click (string target, string arg)
		{
			int dot = target.LastIndexOf ('.');
			if (dot < 0)
				return "use click Type.Method";
			Type type = typeof(GameManager).Assembly.GetType (target.Substring (0, dot));
			if (type == null)
				return "no type " + target.Substring (0, dot);
			UnityEngine.Object c = UnityEngine.Object.FindObjectsOfType (type).FirstOrDefault (o => ((Behaviour)o).isActiveAndEnabled) ?? UnityEngine.Object.FindObjectOfType (type);
			if (c == null)
				return "no active " + type.Name;
			string name = target.Substring (dot + 1);
			MethodInfo m = type.GetMethods (BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == (arg == null ? 0 : 1));
			if (m == null)
				return "no method " + target;
			object[] args = arg == null ? null : new[] { Convert.ChangeType (arg, m.GetParameters () [0].ParameterType, CultureInfo.InvariantCulture) };
			try {
				m.Invoke (c, args);
			} catch (TargetInvocationException e) {
				Debug.LogError ("Exception in " + target + ": " + e.InnerException);
				Engine.Exceptions.Add (e.InnerException);
			}
			Engine.Frame (FrameTime);
			return "clicked " + target + (arg == null ? "" : " " + arg);
		}
	}
}
