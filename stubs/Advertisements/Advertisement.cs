// Stand-in for Unity Ads: a video is ready at once, shows nothing, prints that it was shown and
// reports a finished view.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get { return false; } }
		public static void Initialize(string gameId) { isInitialized = true; }
		public static bool IsReady() { return isInitialized; }
		public static bool IsReady(string placementId) { return isInitialized; }
		public static void Show() { Show(null, null); }
		public static void Show(string placementId) { Show(placementId, null); }
		public static void Show(ShowOptions options) { Show(null, options); }
		public static void Show(string placementId, ShowOptions options)
		{
			Host.Say("ad shown: video" + (placementId == null ? "" : " " + placementId));
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
