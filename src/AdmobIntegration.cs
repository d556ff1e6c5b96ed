using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class AdmobIntegration : MonoBehaviour
{
    InterstitialAd interstitial;
    BannerView bannerView;

    public float adRequestSkipTime = 1;
    /// <summary>
    /// Starting far below zero lets the first showInterstitial call pass the skip-time check.
    /// </summary>
    float adShownTime = -100;

    private void RequestBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";
        // Create a 320x50 banner at the top of the screen.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    /// <summary>
    /// Unlike RequestInterstitial, this attaches no failure handler and tries to show the ad
    /// shortly after loading.
    /// </summary>
    private void requestInterstitial(string adUnitId)
    {

        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

        // The coroutine waits a quarter second and shows the ad only if it has loaded by then;
        // otherwise nothing is shown.
        StartCoroutine(showAd());
    }

    private void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";

        // The interstitial this one replaces is released first.
        if (interstitial != null)
            interstitial.Destroy();
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void showVideoAdOnly()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
        // Shown once loaded, as requestInterstitial does.
        StartCoroutine(showAd());
    }

    IEnumerator showAd()
    {
        yield return new WaitForSeconds(0.25f);
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }

    }

    public void showIntersitialOnly()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";

        if (interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
            else
            {
                // When no interstitial is ready, the other network's ads are shown at once while a
                // new interstitial is requested.
                GameManager.getInstance().showZedoAds();
                requestInterstitial(adUnitId);
            }
        }
        else
        {
            requestInterstitial(adUnitId);
        }
    }
    public void showInterstitial()
    {
        // Calls within adRequestSkipTime seconds of the last shown ad are ignored; with the
        // default of 1, a call at 10.5 after a show at 10.0 returns.
        if (Time.time - adShownTime < adRequestSkipTime)
        {
            return;
        }

        if (interstitial == null)
        {
            RequestInterstitial();
        }
        else if (interstitial.IsLoaded())
        {
            interstitial.Show();
            adShownTime = Time.time;
        }
        else
        {
            // This fallback runs, then a new request replaces the unready interstitial;
            // adShownTime is left unchanged.
            GameManager.getInstance().showVideoAds();
            RequestInterstitial();
        }
    }

    public void showBannerAd()
    {
        // The first call only creates and loads the banner; later calls show the existing one.
        if (bannerView == null)
        {
            RequestBanner();
        }
        else
        {
            bannerView.Show();
        }
    }

    public void hideBannerAd()
    {
        if(bannerView != null)
            bannerView.Hide();
    }

    /// <summary>
    /// Any failed interstitial load switches to the other network's video ads.
    /// </summary>
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Admob ad failed HandleOnAdFailedToLoad");
        GameManager.getInstance().showVideoAds();
    }
}
