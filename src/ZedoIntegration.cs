/*
 * Static wrappers around WnEPlugin. Start runs the SDK, and Display and showVideoAd show an ad
 * when one is available or request a new one otherwise. showVideoAd also reports whether it showed
 * an ad.
 */
using UnityEngine;
using com.spartonix.g3;

public class ZedoIntegration : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		WnEPlugin.runSDK();
	}

	public static void Load()
	{

		WnEPlugin.loadAd();
	}
	
	public static void Display()
	{
		if (isAdAvailable())
		{
			WnEPlugin.showAd();
		}
		else
		{
			Load();
		}
	}

	public static bool showVideoAd()
	{
		bool status = WnEPlugin.isAdAvailable();

		if (status)
		{
			WnEPlugin.showAd();
		}
		
		else
		{
			Load();
		}

		return status;
	}

	public static bool isInitialized()
	{
		return WnEPlugin.isInitialized();
	}

	public static bool isAdAvailable()
	{
		return WnEPlugin.isAdAvailable();
	}

	public static void showRewards()
	{
		Debug.Log("reward me");
	}
}
