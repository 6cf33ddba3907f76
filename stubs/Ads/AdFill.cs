// Stand-in for the ad networks' fill: whether an ad can be had follows the host's ads switch
// (Device.AdsOn). Networks that tell the game when an ad comes or goes (Vungle, Pokkt) watch the switch
// each frame through Changed, so the game's own "ad ready" flags follow it a frame later.
using System;
using UnityEngine;

namespace StandIns
{
	public static class AdFill
	{
		public static event Action<bool> Changed;

		static bool last;
		static int generation, lastFrame = -10;

		// Starts the watch if it is not running (a frame loop that was reset stops it).
		public static void Watch ()
		{
			if (Time.frameCount >= lastFrame && Time.frameCount - lastFrame <= 1)
				return;
			last = Device.AdsOn;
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

		// Tells the networks at once when the switch has moved since the last look.
		public static void Check ()
		{
			if (Device.AdsOn == last)
				return;
			last = Device.AdsOn;
			if (Changed != null)
				PluginCalls.Run (() => Changed (last));
		}

		public static void Reset ()
		{
			generation++;
			lastFrame = -10;
		}
	}
}
