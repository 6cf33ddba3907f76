// Stand-in for the Chartboost SDK (ChartboostSDK): a rewarded video is cached while the host's ads
// switch for it is on; showing it reports a completed, rewarded view on the next frames (dismissed without the
// reward while the host's ads for it are skipped), or a load failure.
using System;
using StandIns;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation ("Default");

		readonly string name;

		public CBLocation (string name) { this.name = name; }

		public override string ToString () { return name; }
	}

	public enum CBImpressionError { InternetUnavailable, NoAdFound }

	public static class Chartboost
	{
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void setAutoCacheAds (bool autoCacheAds)
		{
		}

		public static bool hasRewardedVideo (CBLocation location)
		{
			return Device.AdsOn ("chartboost");
		}

		public static void cacheRewardedVideo (CBLocation location)
		{
			if (!Device.AdsOn ("chartboost"))
				PluginCalls.Later (() => Failed (location));
		}

		public static void showRewardedVideo (CBLocation location)
		{
			if (!Device.AdsOn ("chartboost")) {
				PluginCalls.Later (() => Failed (location));
				return;
			}
			Debug.Log ("[Chartboost] rewarded video shown at " + location);
			PluginCalls.Later (() => {
				if (didCompleteRewardedVideo != null && !Device.AdsSkipped.Contains ("chartboost"))
					didCompleteRewardedVideo (location, 1);
				if (didDismissRewardedVideo != null)
					didDismissRewardedVideo (location);
				if (didCloseRewardedVideo != null)
					didCloseRewardedVideo (location);
			}, 0.3f);
		}

		// A new player process: no game listens.
		public static void Reset ()
		{
			didFailToLoadRewardedVideo = null;
			didDismissRewardedVideo = null;
			didCloseRewardedVideo = null;
			didCompleteRewardedVideo = null;
		}

		static void Failed (CBLocation location)
		{
			if (didFailToLoadRewardedVideo != null)
				didFailToLoadRewardedVideo (location, Device.NetworkOn ? CBImpressionError.NoAdFound : CBImpressionError.InternetUnavailable);
		}
	}
}
