/*
 * Drives the tournament hub from TournamentManager state. showTournamentMenu either shows the next
 * fixture with both teams' flags and names, or for a finished tournament names the winner, swaps
 * Play for Play Again and pays a one-time, mode-dependent prize if the user's team won. onPlayBtn
 * loads the saved match record for the current mode: an available record goes straight to
 * gotoMainGame, otherwise a match fee is asked, paid in coins or with a reward video, and both
 * paths end in gotoMainGame. Other handlers toggle panels, show ads by chance or return to
 * UIController screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentMenu : MonoBehaviour {

	public TournamentFixtures tournamentFixtures;
	public GameObject btnsContainer;
	public GameObject exitConfirmation;
	public GameObject tournamentMenuObj;
	public Text tournamentWinnerTeam;
	public Text nextMatchHeading;
	public GameObject playBtn;
	public GameObject playAgainBtn;
	public GameObject resumeOptions;
	public Image userFlag;
	public Image aiFlag;
	public Image userFlag_2;
	public Text vsTeamLabel;

	public GameObject tournamentWinObj;

	public GameObject matchFeeConfirmationObj;
	public GameObject noCoinsInfoObj;
	public GameObject matchFeeInfoObj;

	public void showTournamentMenu()
	{
		matchFeeConfirmationObj.SetActive(false);
		tournamentMenuObj.SetActive(true);
		tournamentFixtures.gameObject.SetActive(false);
		resumeOptions.SetActive(false);

		TournamentManager tManager = GameManager.getInstance().GetComponent<TournamentManager>();

		this.gameObject.SetActive(true);


		if (tManager.getIstournamentCompleted())
		{
			nextMatchHeading.text = "Tournament Completed";
			tournamentFixtures.gameObject.SetActive(false);

			TournamentManager.TournamentTeamIds winnerTeam = tManager.getTournamentWinner();
			vsTeamLabel.text = "Winner  :  "+CricketTeamInfo.getTeamInfo(winnerTeam).displayName;
			userFlag.gameObject.SetActive(false);
			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(winnerTeam).flagFile,aiFlag,0);

			bool isUserWinner = (tManager.getTournamentWinner() == tManager.getUserSelectedTeam());
			playBtn.SetActive(false);
			playAgainBtn.SetActive(true);

			// Prize by game mode, e.g. 25000 for TOURNAMENT_T20; a mode not listed leaves it at 0.
			int coins = 0;
			switch (GameManager.getInstance().getGameMode()) 
			{

				case GameManager.GameModes.TOURNAMENT_ASIA_CUP:

				coins = 10000;
				break;

				case GameManager.GameModes.TOURNAMENT_CHAMPIONS_CUP:

				coins = 15000;
				break;

				case GameManager.GameModes.TOURNAMENT_IPL:

				coins = 10000;
				break;

				case GameManager.GameModes.TOURNAMENT_T20:

				coins = 25000;
				break;

				case GameManager.GameModes.TOURNAMENT_WORLD_CUP:

				coins = 25000;
				break;
			}

				
			if (isUserWinner)
			{
				tournamentWinObj.SetActive(true);
				// 999 marks the prize as paid; it is stored with the tournament record after the
				// coins are saved, so reopening the menu for the same finished tournament does not
				// pay again.
				if(tManager.currentTournamentRms.isCoinsCollected != 999)
				{
					GameManager.getInstance()._rmsManager.userGameData.coinsEarned +=coins;
					GameManager.getInstance()._rmsManager.SaveData();
					tManager.currentTournamentRms.isCoinsCollected = 999;
					tManager.saveTournamentRms(true);
				}

			}

		}
		else
		{
			playBtn.SetActive(true);
			playAgainBtn.SetActive(false);
			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(tManager.getUserSelectedTeam()).flagFile,userFlag,0);
			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(tManager.getUserSelectedTeam()).flagFile,userFlag_2,0);
			userFlag_2.preserveAspect = true;
			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(tManager.getOpponentTeam()).flagFile,aiFlag,0);
			vsTeamLabel.text = CricketTeamInfo.getTeamInfo(tManager.getUserSelectedTeam()).displayName +" vs "+CricketTeamInfo.getTeamInfo(tManager.getOpponentTeam()).displayName;
			tournamentWinObj.SetActive(false);
		}

		// Always resets to the button panel with the exit confirmation hidden.
		showExitConfirmation(false);

		// Random.Range with int bounds returns 0–99, so this shows a video ad about 30% of the
		// time.
		if(Random.Range(0,100)<30)
		{
			GameManager.getInstance().GetComponent<AdmobIntegration>().showVideoAdOnly();	
		}
	}

	public void onPlayBtn()
	{
		// Loads the saved match record for this mode, e.g. mode TOURNAMENT_T20 reads key
		// match_tournament_t20.
		GameManager.getInstance()._rmsManager.loadCurrentMatchRms("match_"+GameManager.getInstance().getGameMode().ToString().ToLower());
		// An available record skips the fee; otherwise the player must pay coins or watch a video.
		if (GameManager.getInstance()._rmsManager.currentMatchRms.isAvailable) 
		{
			gotoMainGame();
		} 
		else 
		{
			showMatchFeeConfirmation ();
		}
	}

	public void gotoMainGame()
	{
		// Resets the game before loading the match record, then copies teams and overs from
		// TournamentManager.
		GameManager.getInstance().resetCricketGame();
		GameManager.getInstance().loadCurrentMatchRMS();

		GameManager.getInstance().userTeamId = GameManager.getInstance().GetComponent<TournamentManager>().getUserSelectedTeam();
		GameManager.getInstance().opponentTeamId = GameManager.getInstance().GetComponent<TournamentManager>().getOpponentTeam();
		GameManager.getInstance().totalOvers = GameManager.getInstance().GetComponent<TournamentManager>().tournamentOvers;

		this.gameObject.SetActive(false);

		// An available match record goes to loading, while a new match starts with the toss.
		if (GameManager.getInstance()._rmsManager.currentMatchRms.isAvailable) 
		{
			GameManager.getInstance().GetComponent<UIController>().startLoading();
		} 
		else 
		{
			GameManager.getInstance().GetComponent<UIController>().showTossSelection();
		}
	}

	public void tournamentCompleteRetryBtn()
	{


	}


	public void onTournamentCompleteNextBtn()
	{

		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the hub and builds the fixtures view; hideFixtures reverses this.
	/// </summary>
	public void onShowFixtures()
	{
		tournamentMenuObj.SetActive(false);
		tournamentFixtures.createFixtures();
	}

	public void hideFixtures()
	{
		tournamentMenuObj.SetActive(true);
		tournamentFixtures.gameObject.SetActive(false);
	}

	public void resumeTournament()
	{
		GameManager.getInstance().GetComponent<TournamentManager>().resumeTournament();
		GameManager.getInstance().userTeamId = GameManager.getInstance().GetComponent<TournamentManager>().getUserSelectedTeam();
		GameManager.getInstance().opponentTeamId = GameManager.getInstance().GetComponent<TournamentManager>().getOpponentTeam();
		this.gameObject.SetActive(false);
	}

	void showExitConfirmation(bool canShow)
	{
		exitConfirmation.SetActive(canShow);
		btnsContainer.SetActive(!canShow);
	}

	public void onExitBtn()
	{
		showExitConfirmation(true);

		// About a 20% chance of an interstitial.
		if(Random.Range(0,100)<20)
		{
			GameManager.getInstance().GetComponent<AdmobIntegration>().showIntersitialOnly();
		}
	}

	public void onExitNoBtn()
	{
		showExitConfirmation(false);
	}

	public void onExitYesBtn()
	{
		GameManager.getInstance().GetComponent<UIController>().showHomeMenu();
		// Destroys this menu's object, so this instance is not used again.
		Destroy(this.gameObject);
	}

	public void onPlayAgainBtn()
	{
		// Order: reset the tournament, save it, reschedule the last tournament, then return to
		// team selection.
		GameManager.getInstance().GetComponent<TournamentManager>().resetTournament();
		GameManager.getInstance().GetComponent<TournamentManager>().saveTournamentRms(false);
		GameManager.getInstance().GetComponent<TournamentManager>().rescheduleLastTournament();
		GameManager.getInstance().GetComponent<UIController>().showTeamSelection();
		Destroy(this.gameObject);
	}

	public void hideTournamentWin()
	{
		tournamentWinObj.SetActive(false);
	}


	void showMatchFeeConfirmation()
	{
		noCoinsInfoObj.SetActive(false);
		matchFeeInfoObj.SetActive (true);
		matchFeeConfirmationObj.SetActive (true);
	}


	public void onPayCoins()
	{
		// Fixed fee of 25 coins; a balance of exactly 25 is enough because the test is strict
		// less-than, and it leaves 0.
		int matchFee = 25;
		if(GameManager.getInstance()._rmsManager.userGameData.coinsEarned <  matchFee)
		{
			// Too few coins swaps the fee text for the no-coins message and keeps the dialog open.
			noCoinsInfoObj.SetActive(true);
			matchFeeInfoObj.SetActive (false);

		}else{

			GameManager.getInstance()._rmsManager.userGameData.coinsEarned -= matchFee;
			GameManager.getInstance()._rmsManager.SaveData();
			gotoMainGame ();
		}
	}


	public void onWatchVideo()
	{
		// The callback passed here starts the match without charging coins.
		GameManager.getInstance().showRewardVideoAds(onVideoAdSucess);
	}

	public void onNoCoinsOk()
	{
		matchFeeConfirmationObj.SetActive (false);
	}

	public void onBuyCoins()
	{

	}



	public void onVideoAdSucess()
	{
		Debug.Log ("onVideoAdSucess");
		gotoMainGame ();
	}
}
