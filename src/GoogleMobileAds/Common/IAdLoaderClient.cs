namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // Interface of the ad loader.
    public interface IAdLoaderClient
    {
        // Called when the an ad request failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when a Custom Native Template ad is received.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Used to send an ad request to Google.
        void LoadAd(AdRequest request);

    }
}
