// Stand-in for the way the plugins answer: a phone's SDK calls the game back on a later frame, and an
// exception thrown by the game's callback is logged as Unity logs it, without stopping the frame.
using System;
using UnityEngine;

namespace StandIns
{
	internal static class PluginCalls
	{
		// Runs the game's callback now; its exception is logged and recorded like any script exception.
		public static void Run (Action a)
		{
			try {
				a ();
			} catch (Exception e) {
				Engine.Exception (e, null);
			}
		}

		// Runs the game's callback after some game time (0.1 s: the next frame).
		public static void Later (Action a, float seconds = 0.1f)
		{
			Device.Later (seconds, () => Run (a));
		}
	}

	// Forgets what the plugins remember in statics (a new player process), for tests.
	public static class Plugins
	{
		public static void Reset ()
		{
			GooglePlayGames.PlayGamesPlatform.Reset ();
			Facebook.Unity.FB.Reset ();
			Prime31.EtceteraAndroid.Reset ();
			Prime31.GoogleIAB.Reset ();
			AdFill.Reset ();
			Vungle.Reset ();
			Pokkt.PokktAds.VideoAd.Reset ();
			ChartboostSDK.Chartboost.Reset ();
		}
	}
}
