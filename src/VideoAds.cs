/*
 * Wraps Unity Ads. Start initialises the service, and showVideoAds plays the "video" placement
 * when an ad is ready. showRewardVideoAd plays the default ad and calls the stored delegate once
 * the viewer finishes it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
public class VideoAds : MonoBehaviour {
	public delegate void VideoAdsDelegate();
	public VideoAdsDelegate _videoAdCallback;

	// Use this for initialization
	void Start () {
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
	}
		
	/// <summary>
	/// Checks every frame until an ad is ready, then shows the default placement.
	/// </summary>
	IEnumerator showWhenReady ()
		{
			while (!Advertisement.IsReady())
				yield return null;

			Advertisement.Show();
		}
		
		
	/// <summary>
	/// The callback is stored before the ready check; if no ad is ready, nothing plays and no
	/// callback runs.
	/// </summary>
	public void showRewardVideoAd(VideoAdsDelegate rewardCallback)
		{
				ShowOptions options = new ShowOptions();
				options.resultCallback = AdCallbackhandler;
				_videoAdCallback = rewardCallback;
				if (Advertisement.IsReady ()) {
					Advertisement.Show (options);
				}
		}

	public void showVideoAds (){
		if (Advertisement.IsReady ()) {
			Advertisement.Show ("video");
		}
	}
		
	/// <summary>
	/// Only a finished view runs the reward callback; skipped and failed results grant nothing.
	/// </summary>
	void AdCallbackhandler(ShowResult result)
		{
			switch (result)
			{
				case ShowResult.Finished:
					Debug.Log("Ad Finished. Rewarding player...");
					if (_videoAdCallback != null) {
						_videoAdCallback ();
					}

					break;
				case ShowResult.Skipped:
					Debug.Log("Ad skipped. Son, I am dissapointed in you");
					break;
				case ShowResult.Failed:
					break;
			}
		}
		
	/// <summary>
	/// Freezes game time while an ad plays and restores the previous time scale afterward; the
	/// first yield gives the ad a frame to start showing.
	/// </summary>
	IEnumerator WaitForAd()
	{
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		
		yield return null;
		
		while (Advertisement.isShowing)
			yield return null;
		
		Time.timeScale = currentTimeScale;
	}
	
	public static void print(){
		Debug.Log ("printed");
	}
}
