/*
 * Asks whether to resume a saved quick-play match or tournament. Resume either rebuilds the
 * quick-play match from saved state and starts loading, or resumes the tournament, then destroys
 * the prompt. New game clears and saves the match state, or resets and reschedules the tournament,
 * then goes to team selection.
 */
using UnityEngine;

public class ResumeConfirmation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void onResume()
	{

		if (GameManager.getInstance ().getGameMode () == GameManager.GameModes.QUICK_PLAY) {

			//loading game play
			GameManager.getInstance().resetCricketGame();
			// The game is reset before the saved match is loaded into it, so loading starts from a
			// fresh game state.
			GameManager.getInstance().loadCurrentMatchRMS ();

			GameManager.getInstance().gameObject.GetComponent<UIController>().startLoading();

		}
		//Tournment
		else
		{

			GameManager.getInstance().GetComponent<TournamentManager>().resumeTournament();

			GameManager.getInstance().gameObject.GetComponent<UIController>().showTournamentMenu();
		}


		// Resume destroys the prompt, while onNewGame only deactivates it.
		Destroy (this.gameObject);

	}

	public void onNewGame()
	{


		if (GameManager.getInstance ().getGameMode () == GameManager.GameModes.QUICK_PLAY) {

			this.gameObject.SetActive (false);

			GameManager.getInstance ().resetCricketGame ();


			//resetting match data
			GameManager.getInstance()._rmsManager.resetCurrentMatchRms();
			GameManager.getInstance()._rmsManager.saveCurrentMatchRms();

			GameManager.getInstance().gameObject.GetComponent<UIController>().showTeamSelection();
		}

		//reset tournament
		else
		{
			this.gameObject.SetActive (false);

			GameManager.getInstance().GetComponent<TournamentManager>().resetTournament ();

			GameManager.getInstance().GetComponent<TournamentManager>().saveTournamentRms(false);


			GameManager.getInstance().GetComponent<TournamentManager>().rescheduleLastTournament();

			GameManager.getInstance().gameObject.GetComponent<UIController>().showTeamSelection();
		}


	}

	public void onMainMenu()
	{

		GameManager.getInstance().gameObject.GetComponent<UIController>().showHomeMenu();

		Destroy (this.gameObject);

	}

}
