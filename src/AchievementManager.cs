/*
 * Tracks a batting player's score in the current match and their lifetime records, shows popups as
 * milestones are reached, and keeps the records between sessions. Awake loads the saved record
 * first. onRunsScored is then called once per delivery with the runs made. onMatchCompleted adds
 * the match score to the totals, resets the per-match flags and writes the record back through
 * RmsManager under the same file name used for loading.
 */
using System;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class AchievementManager : MonoBehaviour {
	[Serializable]
	public class UserAchievmentData{
		public int bestScore;
		public int total_50s,total_100s;
		public int fastest_50,fastest_100;
		public int total_runs_scored;
		public int total_balls_faced;
		public int total_matches;
		public int total_wins;
		public int total_losts;
		public UserAchievmentData(){

		}}
	public AchievementPopups _popUpObj;
	private int currentScore;
	public UserAchievmentData userRecords;
	private bool isBestScoreShown;
	private bool is_50_ScoreShown;
	private bool is_100_ScoreShown;
	private bool is_achievment_score_shown;
	private int nextAchievementScore;
	private string rmsFileName = "achievement_file";
	// Use this for initialization
	void Awake () {
		loadUserData ();
	}

	/// <summary>
	/// Only one popup can appear per call, because the checks form an else-if chain tested in this
	/// order: 50, 100, best score, lifetime milestone. For example, if a call lifts the score from
	/// 48 to 104 and the 50 popup has not yet shown, only the 50 popup appears and the 100 popup
	/// waits for the next call. The popups read total_50s and total_100s before this match is
	/// counted, so a player's first 50 shows the "First" text while the stored count is still 0.
	/// </summary>
	public void onRunsScored(int runs){
		currentScore = currentScore+runs;
		if (currentScore >= 50 && !is_50_ScoreShown) {
			if (userRecords.total_50s < 1) {
				_popUpObj.showMediumPopup ("First ODI 50", string.Empty);
			} else {
				_popUpObj.showMediumPopup ("50 Runs","Total 50's : "+userRecords.total_50s);
			}
			is_50_ScoreShown = true;
		} else if (currentScore >= 100 && !is_100_ScoreShown) {
			if (userRecords.total_100s < 1) {
				_popUpObj.showMediumPopup ("First ODI 100", string.Empty);
			} else {
				_popUpObj.showMediumPopup ("100 Runs","Total 100's : "+userRecords.total_100s);
			}
			is_100_ScoreShown = true;
		}
		else if (currentScore>10 && currentScore >= userRecords.bestScore) {
			if(!isBestScoreShown){
				_popUpObj.showShortPopup ("Best Score : "+currentScore);
				isBestScoreShown = true;
			}
			userRecords.bestScore = currentScore;
		}else if (userRecords.total_runs_scored > nextAchievementScore) {
			_popUpObj.showMediumPopup ("Congratulations", "" + userRecords.total_runs_scored + " runs");
			nextAchievementScore += 1000;
		}

		// Counted on every call, including calls that score zero runs.
		userRecords.total_balls_faced++;
		userRecords.total_runs_scored += runs;
	}
	public void onMatchCompleted(bool isUserwon){
		// A century counts only toward total_100s, not also toward total_50s.
		if (currentScore >= 100) {
			userRecords.total_100s++;
		} else if (currentScore >= 50) {
			userRecords.total_50s++;
		}
		if (currentScore > userRecords.bestScore) {
			userRecords.bestScore = currentScore;
		}
		if (isUserwon) {
			userRecords.total_wins++;
		} else {
			userRecords.total_losts++;
		}
		userRecords.total_matches++;
		// Clearing the shown flags and currentScore here lets the next match show its popups
		// again.
		is_100_ScoreShown = false;
		is_50_ScoreShown = false;
		isBestScoreShown = false;
		currentScore = 0;
		RmsManager.SaveData (rmsFileName,userRecords);

	}

	public void loadUserData(){
		userRecords = (UserAchievmentData)RmsManager.loadUserGameData(rmsFileName);
		if (userRecords==null) {
			 userRecords = new UserAchievmentData ();
			 nextAchievementScore = 1000;
		} else {
			// Integer division rounds down, so 2350 stored runs gives 2 and a next threshold of
			// 3000; exactly 2000 runs also gives 3000.
			int nextvalue = userRecords.total_runs_scored/1000;
			nextAchievementScore = (nextvalue*1000)+1000;
		}
	}
}
