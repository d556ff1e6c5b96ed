// Stand-in for the Google Mobile Ads SDK: an ad loads at once, shows nothing and prints that it
// was shown.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class CustomNativeEventArgs : EventArgs { }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class InterstitialAd
	{
		readonly string unitId;
		bool loaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public InterstitialAd(string adUnitId) { unitId = adUnitId; }
		/// <summary>
		/// Loading always succeeds at once, so OnAdFailedToLoad is never raised here; the real SDK
		/// loads asynchronously and raises it on failure.
		/// </summary>
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show() { if (loaded) UnityEngine.Host.Say("ad shown: interstitial"); loaded = false; }
		public void Destroy() { loaded = false; }
	}

	public class BannerView
	{
		bool shown;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		public void LoadAd(AdRequest request) { Show(); }
		public void Show() { if (!shown) UnityEngine.Host.Say("ad shown: banner"); shown = true; }
		public void Hide() { shown = false; }
	}
}
