using UnityEngine;


/// <summary>
/// Each call builds a fresh Java handle and calls static SDK methods, so no state is kept on the C#
/// side between calls.
/// </summary>
public class WnEPlugin
{

public WnEPlugin()
{
}

public static void runSDK()
{
// Constructs an instance of com.unity3d.player.UnityPlayer.
AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
// Get instance of the current activity from the class of UnityPlayer
AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
// Get the application context from the current activity
AndroidJavaObject context = currentActivity.Call<AndroidJavaObject> ("getApplicationContext");
// Constructs an instance of com.zedo.watchandengagesdk.ZedoWatchAndEngage

AndroidJavaObject zedoWatchAndEngageApi  = new AndroidJavaObject("com.zedo.watchandengagesdk.ZedoWatchAndEngage");
// The listener passed here receives every later SDK callback, so the coin reward in onRewarded
// depends on this call having run first.
zedoWatchAndEngageApi.CallStatic("initialize", new object[]{"https://s3.ap-south-1.amazonaws.com/mobile-cloudsync/watchandengage/publishers/Test/TestAdConfigURL.json", new WnEReward(), context, false});
}
/// <summary>
/// This shows whatever the SDK has loaded; it does not check isAdAvailable first.
/// </summary>
public static void showAd()
{
// Constructs an instance of com.unity3d.player.UnityPlayer.
AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
// Get instance of the current activity from the class of UnityPlayer
AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
// Get the application context from the current activity
AndroidJavaObject context = currentActivity.Call<AndroidJavaObject> ("getApplicationContext");
// Constructs an instance of com.zedo.watchandengagesdk.ZedoWatchAndEngage
AndroidJavaObject zedoWatchAndEngageApi  = new AndroidJavaObject("com.zedo.watchandengagesdk.ZedoWatchAndEngage");
zedoWatchAndEngageApi.CallStatic("showAd", new object[]{context});
}

public static void loadAd()
{
// Constructs an instance of com.unity3d.player.UnityPlayer.
AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
// Get instance of the current activity from the class of UnityPlayer
AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
// Get the application context from the current activity
AndroidJavaObject context = currentActivity.Call<AndroidJavaObject> ("getApplicationContext");
// Constructs an instance of com.zedo.watchandengagesdk.ZedoWatchAndEngage
AndroidJavaObject zedoWatchAndEngageApi  = new AndroidJavaObject("com.zedo.watchandengagesdk.ZedoWatchAndEngage");
zedoWatchAndEngageApi.CallStatic("loadAd", new object[]{context});
}

public static bool isInitialized()
{
// The SDK is called through a static method, so the instance built here only serves as the handle
// for CallStatic.
AndroidJavaObject zedoWatchAndEngageAPI  = new AndroidJavaObject("com.zedo.watchandengagesdk.ZedoWatchAndEngage");
return zedoWatchAndEngageAPI.CallStatic<bool>("isInitialized");
}

public static bool isAdAvailable()
{
// Constructs an instance of com.zedo.watchandengagesdk.ZedoWatchAndEngage
AndroidJavaObject zedoWatchAndEngageApi  = new AndroidJavaObject("com.zedo.watchandengagesdk.ZedoWatchAndEngage");
return zedoWatchAndEngageApi.CallStatic<bool>("isAdAvailable");
}

}

/// <summary>
/// The Java side calls these methods by name, so a renamed method is no longer invoked.
/// </summary>
class WnEReward : AndroidJavaProxy
{
// The SDK calls back on its own thread; Unity's main thread context, taken here as runSDK runs
// from ZedoIntegration.Start, runs the reward on the game's thread.
readonly System.Threading.SynchronizationContext mainThread = System.Threading.SynchronizationContext.Current;

public WnEReward() : base("com.zedo.watchandengagesdk.listener.AdBehavior")
{                        
}

public void onAdLoaded()
{
Debug.Log("ENTER callback onAdLoaded");
}
public void onError()
{
Debug.Log("ENTER callback onError");
}
public void onAdOpened()
{
Debug.Log("ENTER callback onAdOpened");
}

public void onVideoStarted()
{
Debug.Log("ENTER callback onVideoStarted");
}

public void onAdClicked()
{
Debug.Log("ENTER callback onAdClicked");
}

public void onAdLeftApplication()
{
Debug.Log("ENTER callback onAdLeftApplication");
}

public void onRewarded()
{
Debug.Log("ENTER callback onRewarded");
mainThread.Post(_ => {
// Each onRewarded call adds 25 coins, so a repeated callback pays again; the save below writes the
// new total.
GameManager.getInstance()._rmsManager.userGameData.coinsEarned += 25;
// The coin display is refreshed before saving so the player sees the new total at once.
GameManager.getInstance().GetComponent<UIController>().updateCoinsObj();
GameManager.getInstance()._rmsManager.SaveData();
}, null);
}

public void onAdClosed()
{
Debug.Log("ENTER callback onAdClosed");
}

public void onInitialized()
{
Debug.Log("ENTER callback onInitialized");
}

public void onInitializationFailed()
{
Debug.Log("ENTER callback onInitializationFailed");
}

public void onAdOpportunityExists()
{
Debug.Log("ENTER callback onAdOpportunityExists");
}

public void onVideoComplete()
{
Debug.Log("ENTER callback onVideoComplete");
}

/// <summary>
/// The Java side chooses between the two onError overloads by parameter count; this one reads the
/// code and description from the error object.
/// </summary>
public void onError(AndroidJavaObject errorObj)
{
Debug.Log("ENTER callback onError(errorObj) - Error Code : " + errorObj.Call<int>("getCode")+ " - Error Description : "+errorObj.Call<string>("getDescription"));

}
}
