/*
 * Drives the in-game pause UI as a small state machine: a pause button, a menu whose variant
 * depends on game mode, and hand-offs to score cards, autoplay and exit confirmation through
 * UIController. The component's enabled flag works only as a timer switch. Update runs while
 * enabled, and that happens only in multiplayer, where play resumes by itself five seconds after
 * the menu opens.
 */
using UnityEngine;

public class IngamePause : MonoBehaviour {
	/// <summary>
	/// Tracks which pause screen is up. showPauseMenu pauses the game only when coming from
	/// PAUSE_BTN, so other states reopen the menu without pausing again.
	/// </summary>
	public enum IngamePauseState
	{
		PAUSE_BTN,PAUSE_MENU,PAUSE_EXIT_CONFIRMATION,PAUSE_SCORE_CARD,PAUSE_AUTOPLAY_MENU,PAUSE_AUTOPLAY_CONFIRMATION,PAUSE_AUTOPLAY_UPDATE,PAUSE_AUTOPLAY_UPDATE_COMPLETED
	}

	public GameObject pauseBtn;
	public GameObject pauseMenuContainer;
	public GameObject netsPauseMenu;
	public GameObject gamePauseMenu;
	private float updateTime;
	public IngamePauseState currentPauseState;

	/// <summary>
	/// Counts time since showPauseMenu or onExit reset updateTime. After 5 seconds it disables
	/// itself before resuming, so the resume fires once.
	/// </summary>
	void Update(){
		updateTime += Time.deltaTime;
		if (updateTime > 5) {
			enabled = false;
			onResume ();
		}
	}

	/// <summary>
	/// Starts with the timer off, so Update does nothing until multiplayer turns it on.
	/// </summary>
	void Start () {
		enabled = false;
	}

	public void showPauseMenu(){
		gameObject.SetActive (true);
		updateTime = 0;
		// Only an open from the pause button pauses the game. Outside multiplayer an interstitial
		// ad is shown and the timer stays off.
		if (currentPauseState == IngamePauseState.PAUSE_BTN) {
			if (GameManager.getInstance ().getGameMode () != GameManager.GameModes.MULTIPLAYER) {
				GameManager.getInstance ().GetComponent<AdmobIntegration> ().showInterstitial ();
				enabled = false;
			}else	
				enabled = true;
			GameManager.getInstance ().onPause ();
		}

		// Net practice and multiplayer share the nets menu, and every other mode gets the game
		// menu.
		if (GameManager.getInstance ().getGameMode () == GameManager.GameModes.NET_PRACTICE || GameManager.getInstance ().getGameMode () == GameManager.GameModes.MULTIPLAYER) {
			netsPauseMenu.SetActive (true);
			gamePauseMenu.SetActive (false);
		} else {
			netsPauseMenu.SetActive (false);
			gamePauseMenu.SetActive (true);
		}
		pauseBtn.SetActive (false);
		pauseMenuContainer.SetActive (true);

		setIngamePauseState (IngamePauseState.PAUSE_MENU);

		// Re-enables the timer in multiplayer even when the menu reopens from another state, such
		// as a score card, and the count restarts from zero.
		if (GameManager.getInstance ().getGameMode () == GameManager.GameModes.MULTIPLAYER) {
			enabled = true;
		}
	}

	public void showPauseBtn(){
		gameObject.SetActive (true);
		pauseMenuContainer.SetActive (false);
		pauseBtn.SetActive (true);
		setIngamePauseState (IngamePauseState.PAUSE_BTN);
	}
		

	public void onResume(){
		enabled = false;
		showPauseBtn ();
		GameManager.getInstance ().onResume ();
	}

	public void onBattingDetails(){
		GameManager.getInstance ().GetComponent<UIController> ().scoreCard.GetComponent<ScoreBoard> ().showBattingScoreBoard ();
		setIngamePauseState (IngamePauseState.PAUSE_SCORE_CARD);
	}

	public void onBowlingDetails(){
		GameManager.getInstance ().GetComponent<UIController> ().scoreCard.GetComponent<ScoreBoard> ().showBowlingScoreBoard ();
		setIngamePauseState (IngamePauseState.PAUSE_SCORE_CARD);
	}

	/// <summary>
	/// Hides the whole pause object, not just the menu, before UIController shows the autoplay
	/// menu.
	/// </summary>
	public void onAutoplayBtn(){
		gameObject.SetActive (false);
		GameManager.getInstance ().GetComponent<UIController> ().showAutoplayMenu ();
	}

	public void onExit(){
		setIngamePauseState (IngamePauseState.PAUSE_EXIT_CONFIRMATION);
		GameManager.getInstance ().GetComponent<UIController> ().showExitConfirmation ();
		// Stops the timer so onResume cannot fire while the exit confirmation is shown.
		enabled = false;
		updateTime = 0;
	}

	public void setIngamePauseState(IngamePauseState state){
		currentPauseState = state;
	}
}
