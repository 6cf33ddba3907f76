// Stand-in for Unity Ads (UnityEngine.Advertisements): a placement is ready while the host's ads
// switch for it is on; showing it reports a finished view on the next frames (skipped while the host's
// ads for it are skipped), or a failure without fill.
using System;
using StandIns;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady (string placementId)
		{
			return Device.AdsOn ("unity");
		}

		public static void Show (string placementId, ShowOptions options)
		{
			bool fill = Device.AdsOn ("unity");
			Debug.Log ("[Unity Ads] " + placementId + (fill ? " shown" : " not ready"));
			if (options != null && options.resultCallback != null)
				PluginCalls.Later (() => options.resultCallback (!fill ? ShowResult.Failed : Device.AdsSkipped.Contains ("unity") ? ShowResult.Skipped : ShowResult.Finished), fill ? 0.3f : 0.1f);
		}
	}
}
