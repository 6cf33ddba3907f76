// Stand-in for the ad networks' fill: whether a network has an ad follows the host's ads switch for it
// (Device.AdsOn). Networks that tell the game when an ad comes or goes (Vungle, Pokkt) watch the switches
// each frame through Changed, so the game's own "ad ready" flags follow them a frame later.
using System;
using System.Linq;
using UnityEngine;

namespace StandIns
{
	public static class AdFill
	{
		// The network whose switch has moved, and whether it has an ad now.
		public static event Action<string, bool> Changed;

		static string[] last = new string[0];
		static int generation, lastFrame = -10;

		// Starts the watch if it is not running (a frame loop that was reset stops it).
		public static void Watch ()
		{
			if (Time.frameCount >= lastFrame && Time.frameCount - lastFrame <= 1)
				return;
			last = Device.AdsOff.ToArray ();
			Tick (++generation);
		}

		static void Tick (int g)
		{
			if (g != generation)
				return;
			lastFrame = Time.frameCount;
			Check ();
			Device.Later (0.05f, () => Tick (g));
		}

		// Tells the networks at once when a switch has moved since the last look.
		static void Check ()
		{
			string[] was = last;
			last = Device.AdsOff.ToArray ();
			foreach (string network in Device.AdNetworks.Where (n => was.Contains (n) != last.Contains (n)))
				if (Changed != null)
					PluginCalls.Run (() => Changed (network, Device.AdsOn (network)));
		}

		public static void Reset ()
		{
			generation++;
			lastFrame = -10;
		}
	}
}
