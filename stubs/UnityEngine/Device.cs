// Stand-in for the phone and the Unity player's switches: the host sets the network and the ad fill here,
// and the plugin stand-ins read them. Later() runs an action after some game time, from the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Device
	{
		public static bool NetworkOn = true;
		public static bool AdsOn = true;
		// The player skips the videos shown (they close before the end).
		public static bool AdsSkipped;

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
			AdsOn = true;
			AdsSkipped = false;
		}
	}
}
