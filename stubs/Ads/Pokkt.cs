// Stand-in for the Pokkt SDK (Pokkt.PokktAds): a rewarded video caches while the host's ads switch for it is
// on (a request made without fill waits for it); the cached ad expires when the switch goes off. Showing
// reports a displayed, completed, gratified and closed view on the next frames (displayed, skipped and
// closed while the host's ads for it are skipped), or a failure to show.
using System;
using StandIns;
using UnityEngine;

namespace Pokkt
{
	public static class PokktAds
	{
		public static void SetPokktConfig (string appId, string securityKey)
		{
		}

		public static class Debugging
		{
			public static void ShouldDebug (bool shouldDebug)
			{
			}
		}

		public static class VideoAd
		{
			public delegate void AvailabilityHandler (string screenName, bool isRewarded, bool isAvailable);
			public delegate void CachedHandler (string screenName, bool isRewarded, float vc);
			public delegate void FailedHandler (string screenName, bool isRewarded, string message);
			public delegate void ScreenHandler (string screenName, bool isRewarded);
			public delegate void GratifiedHandler (string screenName, float reward);

			public static event AvailabilityHandler AdAvailabilityEvent;
			public static event CachedHandler AdCachingCompletedEvent;
			public static event FailedHandler AdCachingFailedEvent;
			public static event ScreenHandler AdDisplayedEvent;
			public static event FailedHandler AdFailedToShowEvent;
			public static event ScreenHandler AdSkippedEvent;
			public static event ScreenHandler AdCompletedEvent;
			public static event ScreenHandler AdClosedEvent;
			public static event GratifiedHandler AdGratifiedEvent;

			const float vc = 10;
			static string cached, waiting;

			static VideoAd ()
			{
				AdFill.Changed += (network, on) => {
					if (network != "pokkt")
						return;
					if (on && waiting != null) {
						string screen = waiting;
						waiting = null;
						CacheRewarded (screen);
					} else if (!on && cached != null) {
						string screen = cached;
						cached = null;
						if (AdCachingFailedEvent != null)
							AdCachingFailedEvent (screen, true, "The cached ad has expired.");
					}
				};
			}

			public static void CacheRewarded (string screenName)
			{
				AdFill.Watch ();
				if (!Device.AdsOn ("pokkt")) {
					waiting = screenName;
					return;
				}
				PluginCalls.Later (() => {
					if (!Device.AdsOn ("pokkt")) {
						waiting = screenName;
						return;
					}
					cached = screenName;
					if (AdCachingCompletedEvent != null)
						AdCachingCompletedEvent (screenName, true, vc);
				});
			}

			public static void ShowRewarded (string screenName)
			{
				AdFill.Watch ();
				if (!Device.AdsOn ("pokkt")) {
					PluginCalls.Later (() => {
						if (AdFailedToShowEvent != null)
							AdFailedToShowEvent (screenName, true, "No ad available.");
					});
					return;
				}
				cached = null;
				Debug.Log ("[Pokkt] rewarded video shown for " + screenName);
				PluginCalls.Later (() => Raise (AdDisplayedEvent, screenName));
				PluginCalls.Later (() => {
					if (Device.AdsSkipped.Contains ("pokkt"))
						Raise (AdSkippedEvent, screenName);
					else {
						Raise (AdCompletedEvent, screenName);
						if (AdGratifiedEvent != null)
							AdGratifiedEvent (screenName, vc);
					}
					Raise (AdClosedEvent, screenName);
				}, 0.3f);
			}

			public static void CheckAdAvailability (string screenName, bool isRewarded)
			{
				bool available = Device.AdsOn ("pokkt") && cached == screenName;
				PluginCalls.Later (() => {
					if (AdAvailabilityEvent != null)
						AdAvailabilityEvent (screenName, isRewarded, available);
				});
			}

			// A new player process: no game listens, no ad cached.
			public static void Reset ()
			{
				AdAvailabilityEvent = null;
				AdCachingCompletedEvent = null;
				AdCachingFailedEvent = null;
				AdDisplayedEvent = null;
				AdFailedToShowEvent = null;
				AdSkippedEvent = null;
				AdCompletedEvent = null;
				AdClosedEvent = null;
				AdGratifiedEvent = null;
				cached = waiting = null;
			}

			static void Raise (ScreenHandler e, string screenName)
			{
				if (e != null)
					e (screenName, true);
			}
		}
	}
}
