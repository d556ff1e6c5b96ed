/*
 * Splash scene that activates the Google Play Games platform and starts sign-in without waiting
 * for the result. It then loads build scene 1 asynchronously, holding back activation while the
 * fill bar shows progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

using GooglePlayGames;



public class SplashScreen : MonoBehaviour {

	public Image loadingProgress;

	private AsyncOperation ao;


	/**
	 * first scene to load, then load game screen
	 */
	void Awake () {

		loadingProgress.fillAmount = 0.0f;

		// Stops the device screen from dimming while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		StartCoroutine ( gotoGame () );

	}


	private IEnumerator gotoGame()
	{

		//initialize google play games
		PlayGamesPlatform.Activate();

		yield return new WaitForSeconds (0.5f);

		//login to google play game

		Social.localUser.Authenticate (success=>
			{
			});


		ao = SceneManager.LoadSceneAsync (1);
		ao.allowSceneActivation = false;


		while (!ao.isDone) {

			loadingProgress.fillAmount = ao.progress;

			// Unity holds progress at 0.9 while allowSceneActivation is false, so reaching that
			// value releases the activation.
			if (ao.progress == 0.9f) {

				ao.allowSceneActivation = true;

			}

			yield return null;
		}


	}


}
