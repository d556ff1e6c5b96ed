/*
 * Shows a progress bar while the ground, player animations and jerseys are prepared.
 * showLoadingScreen activates the object, enables Update and starts loadAnimations, which resets
 * the bar and starts each preparation step on the objects held by GameManager. Update then polls
 * their progress counters every frame and, once loading is done, hides this screen and starts
 * play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingMenu : MonoBehaviour
{

	public Image progressBar;
	public Text loadingStatusLabel;

	private void Start ()
	{
	
	}

	private void Update ()
	{
		// Completion depends only on these four flags; the keeper and jersey counters below feed
		// the bar but not this check.
		if (GameManager.getInstance ().batsman.isLoadingDone
		    && GameManager.getInstance ().bowler.isLoadingDone
		    && GameManager.getInstance ()._fielderManager.isLoadingDone
		    && GameManager.getInstance ()._groundCreator.isLoadingDone) {

			// Disabling the component and its object stops further Update calls, so startGamePlay
			// runs once per showing.
			enabled = false;
			this.gameObject.SetActive (false);

			GameManager.getInstance ().GetComponent<UIController> ().startGamePlay ();
		} else {
			int totalSteps = GameManager.getInstance ().batsman.totalAnimations
			                 + GameManager.getInstance ().bowler.totalAnimations
			                 + GameManager.getInstance ()._fielderManager.totalAnimations
			                 + GameManager.getInstance ()._keeper.totalAnimations
			                 + GameManager.getInstance ().GetComponent<UIController> ().totalJersys
			                 + GameManager.getInstance ()._groundCreator.totalSteps;

			int currentSteps = GameManager.getInstance ().batsman.currentAnimationIndex
			                   + GameManager.getInstance ().bowler.currentAnimationIndex
			                   + GameManager.getInstance ()._fielderManager.currentAnimationIndex
			                   + GameManager.getInstance ()._keeper.currentAnimationIndex
			                   + GameManager.getInstance ().GetComponent<UIController> ().currentJersey
			                   + GameManager.getInstance ()._groundCreator.currentStep;

			// For example, 50 of 200 steps gives a fill of 0.25 and the label "25 %"; the int cast
			// truncates, so 199 of 200 shows "99 %".
			float progress = (float)currentSteps / totalSteps;
			progressBar.fillAmount = progress;
			loadingStatusLabel.text = (int)(progress * 100) + " %";
		}
	}

	IEnumerator loadAnimations ()
	{
		GameManager.getInstance ().GetComponent<UIController> ().main_bg.SetActive (false);

		// StartCoroutine runs this body up to the yield at once, so the reset and every
		// preparation call happen inside showLoadingScreen.
		progressBar.fillAmount = 0;
		loadingStatusLabel.text = "0 %";
		enabled = true;

		GameManager.getInstance ()._groundCreator.updateGround ();

		GameManager.getInstance ().batsman.updateBatsmanJersey ();
		GameManager.getInstance ().bowler.updateJersey ();
		GameManager.getInstance ()._fielderManager.changeFieldersJersey ();
		GameManager.getInstance ()._keeper.updateJersey ();

		GameManager.getInstance ().GetComponent<UIController> ().updateJersey ();

		yield return null;
	}

	public void showLoadingScreen ()
	{
		gameObject.SetActive (true);
		enabled = true;
		StartCoroutine (loadAnimations ());
	}
}
