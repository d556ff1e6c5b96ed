/*
 * Makes the splash hierarchy: a canvas, a splash object under it and a loading_progress image
 * under that, whose Image becomes the SplashScreen component's loadingProgress.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 0: the splash screen and its loading bar.</summary>
public static class SplashScene
{
	public static void Build()
	{
		GameObject canvas = new GameObject("canvas", typeof(RectTransform), typeof(Canvas));
		GameObject splash = new GameObject("splash", typeof(RectTransform));
		splash.transform.SetParent(canvas.transform);
		GameObject bar = new GameObject("loading_progress", typeof(RectTransform), typeof(Image));
		bar.transform.SetParent(splash.transform);
		splash.AddComponent<SplashScreen>().loadingProgress = bar.GetComponent<Image>();
	}
}
