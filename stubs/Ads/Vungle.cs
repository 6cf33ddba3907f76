// Stand-in for the Vungle SDK: tells the game an ad is playable while the host's ads switch for it is on (and
// when that changes); a played ad reports a completed view on the next frames (an incomplete one while
// the host's ads for it are skipped).
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;

public class AdFinishedEventArgs
{
	public bool IsCompletedView;
}

public static class Vungle
{
	public static event Action<bool> adPlayableEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	static bool started;

	static Vungle ()
	{
		AdFill.Changed += (network, on) => { if (network == "vungle" && started) Playable (on); };
	}

	static void Playable (bool on)
	{
		if (adPlayableEvent != null)
			adPlayableEvent (on);
	}

	public static void init (string androidAppId, string iosAppId, string winAppId)
	{
		started = true;
		AdFill.Watch ();
		PluginCalls.Later (() => Playable (Device.AdsOn ("vungle")));
	}

	public static void playAdWithOptions (Dictionary<string, object> options)
	{
		AdFill.Watch ();
		if (!Device.AdsOn ("vungle")) {
			PluginCalls.Later (() => Playable (false));
			return;
		}
		Debug.Log ("[Vungle] ad played");
		PluginCalls.Later (() => {
			if (onAdFinishedEvent != null)
				onAdFinishedEvent (new AdFinishedEventArgs { IsCompletedView = !Device.AdsSkipped.Contains ("vungle") });
			Playable (Device.AdsOn ("vungle"));
		}, 0.3f);
	}

	// A new player process: no game listens, nothing started.
	public static void Reset ()
	{
		adPlayableEvent = null;
		onAdFinishedEvent = null;
		started = false;
	}

	public static void onPause ()
	{
	}

	public static void onResume ()
	{
	}
}
