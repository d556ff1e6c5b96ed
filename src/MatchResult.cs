/*
 * Writes the text shown between innings and at match end from GameManager's two innings records.
 * Index 0 is the side that batted first and index 1 the side batting second. After the second
 * innings it names a winner: by wickets when the chaser passes the total, and by runs otherwise.
 * After the first innings it shows the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchResult : MonoBehaviour {
	public Text matchResultLabel;

	public void showMatchResult () {
		bool isUserWon = false;
		GameManager.TeamStatus[] teamStatus = GameManager.getInstance ().inningStats;
		TournamentManager.TournamentTeamIds userTeamId =  GameManager.getInstance ().userTeamId;
		TournamentManager.TournamentTeamIds opponentTeamId =  GameManager.getInstance ().opponentTeamId;
		string userTeamDisplayName = CricketTeamInfo.getTeamInfo(userTeamId).displayName;
		string opponentTeamDisplayName = CricketTeamInfo.getTeamInfo(opponentTeamId).displayName;
		string matchResultString = string.Empty;
		// Index 1 means the second innings has ended, and isUserBatting then tells whether the
		// user was the chasing side.
		if (GameManager.getInstance ().currentInningIndex == 1) {
			if (teamStatus [0].runsScored == teamStatus [1].runsScored) {
				matchResultString = "Match Tied";
			}else if (GameManager.getInstance ().isUserBatting) {
				if (teamStatus [0].runsScored < teamStatus [1].runsScored) {
					isUserWon = true;
					// The user batted second here and chased the total, so the margin is the
					// wickets left out of ten, e.g. 3 fallen gives 7.
					matchResultString = userTeamDisplayName + " Won By " + (10 - teamStatus[1].wicketsFallen) + " Wickets";
				}else {
					isUserWon = false;
					// The opponent batted first and defended its total, so the margin is in runs.
					matchResultString = opponentTeamDisplayName + " Won By " + (teamStatus [0].runsScored - teamStatus [1].runsScored) + " Runs"; 
				}
			}else {
				// Here the opponent chased, so its win counts in wickets left and a user defence
				// counts in runs; for example, 160 against 145 gives 15 Runs.
				if (teamStatus [0].runsScored < teamStatus [1].runsScored) {
					isUserWon = false;
					matchResultString = opponentTeamDisplayName + " Won By " + (10 - teamStatus[1].wicketsFallen) + " Wickets";
				}else {
					isUserWon = true;
					matchResultString = userTeamDisplayName + " Won By " + (teamStatus [0].runsScored - teamStatus [1].runsScored) + " Runs ";
				}
			}

		}else {
			// After the first innings the side that just batted is still marked as batting, so the
			// other side is named. The target is one more than the first total (150 gives Need 151
			// Runs), over the second record's remaining balls.
			if (GameManager.getInstance ().isUserBatting) {
				matchResultString = opponentTeamDisplayName + " Need " + (teamStatus [0].runsScored + 1) + " Runs In " + teamStatus [1].remainingBalls + " Balls";
			}else {
				matchResultString = userTeamDisplayName + " Need " + (teamStatus [0].runsScored + 1) + " Runs In " + teamStatus [1].remainingBalls + " Balls";
			}
		}
			
		matchResultLabel.text = matchResultString;
		gameObject.SetActive (true);
	}

	public void updateMatchResult(){
		
	}

	/// <summary>
	/// Hides the result, then lets changeInnings advance GameManager's innings before calling
	/// startLoading.
	/// </summary>
	public void onNextBtn(){
		gameObject.SetActive (false);
		GameManager.getInstance ().changeInnings ();
        GameManager.getInstance().GetComponent<UIController>().startLoading();
	}
	public void goToHome(){
		gameObject.SetActive (false);
	}
}
