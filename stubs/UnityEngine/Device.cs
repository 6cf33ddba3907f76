// Stand-in for the phone and the Unity player's switches: the host sets the network and each ad network's
// fill here, and the plugin stand-ins read them. Later() runs an action after some game time, from the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Device
	{
		public static bool NetworkOn = true;
		public static readonly string[] AdNetworks = { "unity", "pokkt", "vungle", "chartboost" };
		// The ad networks that have no ad, and those whose videos the player skips (they close before the end).
		public static readonly HashSet<string> AdsOff = new HashSet<string> (), AdsSkipped = new HashSet<string> ();

		public static bool AdsOn (string network) { return !AdsOff.Contains (network); }

		static readonly List<KeyValuePair<float, Action>> later = new List<KeyValuePair<float, Action>> ();

		public static void Later (float seconds, Action action)
		{
			later.Add (new KeyValuePair<float, Action> (Time.time + seconds, action));
		}

		// Called once a frame by the engine loop.
		public static void RunDue ()
		{
			for (int i = 0; i < later.Count; i++) {
				if (later [i].Key <= Time.time) {
					Action a = later [i].Value;
					later.RemoveAt (i);
					i--;
					a ();
				}
			}
		}

		public static void Reset ()
		{
			later.Clear ();
			NetworkOn = true;
			AdsOff.Clear ();
			AdsSkipped.Clear ();
		}
	}
}
