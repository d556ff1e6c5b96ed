/*
 * Plays a quick match from the main menu with clicks and frames, then checks the screen text for
 * what follows each ball: out cards, scorecards, over summaries, milestone and six add-ons, the
 * innings break, the result, coins and saved records. QuickMatch leads into UserBowls, or into
 * SendOpeners when the user bats. After that, Ball feeds each result straight into
 * GameManager.onRunsRecieved and runs frames so the UI can react. Every helper works on the
 * GameManager singleton through Gm. Nearly every test ends by checking that Host.Errors stayed
 * empty.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What follows the balls: wickets, overs, celebrations, add-ons, the innings break and the
/// match's end. A ball's result goes in through GameManager.onRunsRecieved (the entry the
/// multiplayer score uses) while the user bowls, when the game waits for the user's taps.
/// </summary>
public class MatchEndTests : GameTest
{
	/// <summary>
	/// The getter looks the instance up on each use, so after Host.Reset and StartGame it reaches
	/// the new manager.
	/// </summary>
	static GameManager Gm { get { return GameManager.getInstance(); } }

	/// <summary>A quick match from the main menu (the toss is won at seed 1), up to the first selection screen.</summary>
	static void QuickMatch(string oversIndex, bool bat)
	{
		StartGame();
		// The seed is set after start-up and before any menu, so the heads call meets the same
		// random sequence on every run.
		UnityEngine.Random.InitState(1);
		Click("onPlayBtn");
		// The index is passed as a string; "0" gives a one-over innings (six balls end it) and "1"
		// gives two overs ("Ovrs 1.0/2").
		Click("updateOvers", oversIndex);
		Click("onPlaybtn");
		Click("onHeadsBtn");
		Host.Frames(3);
		Click(bat ? "onBatBtn" : "onBowlBtn");
		Host.Frames(3);
		// The centre tap passes the screen shown after the bat or bowl choice and lands on the
		// first selection screen.
		Host.Tap(640, 360);
	}

	static void UserBowls(string oversIndex)
	{
		QuickMatch(oversIndex, false);
		// Row 4 of the user's bowlers is chosen, and onSelect confirms it.
		Click("onBowlerSelect", "4");
		Click("onSelect");
	}

	static void SendOpeners()
	{
		// Each opener needs its own select and confirm pair, so the two pairs send in players 0
		// and 1.
		Click("onBatsmanSelect", "0");
		Click("onSelect");
		Click("onBatsmanSelect", "1");
		Click("onSelect");
	}

	static void AutoplayTheInnings()
	{
		// Autoplay is reached through the pause menu, set for the whole innings, then confirmed.
		Click("showPauseMenu");
		Click("onAutoplayBtn");
		Click("onInningsBtn");
		Click("autoplayYes");
	}

	/// <summary>
	/// Unlike Click, this names the object, because several panels offer the same method, such as
	/// onNextBtn on score_card and match_completed.
	/// </summary>
	static void ClickOn(string objectName, string method, string arg = null)
	{
		Host.Click(objectName, method, arg);
		Host.Frame();
	}

	/// <summary>One ball's result, then the flip board's second.</summary>
	static void Ball(int runs, GameManager.BallStatus status = GameManager.BallStatus.BALL_STATUS_RUNS_SCORED, PlayerStats.OutType outType = PlayerStats.OutType.OUT_NONE)
	{
		// The flag is written on every ball, so a no-ball never carries over into the next
		// delivery.
		Gm.isNoBall = status == GameManager.BallStatus.BALL_STATUS_NOBALL;
		Gm.onRunsRecieved(runs, outType, status);
		// 1.2 s lets the flip board finish its second before any assertion reads the screen.
		Host.Frames(1.2f);
	}

	static void Wicket() { Ball(0, GameManager.BallStatus.BALL_STATUS_OUT, PlayerStats.OutType.OUT_BOWLED); }

	static string Ai(int player) { return Gm.aiTeamPlayersData[player].playerName; }

	static string CelebrationImage { get { return Gm.GetComponent<UIController>().canvasObj.Find("batsman_celebration").GetComponent<BatsmanCelebration>().celebrationImage.sprite.name; } }

	[Fact]
	public void WicketShowsTheOutCardThenTheScorecardThenTheNextBatsman()
	{
		UserBowls("0");
		// The computer's openers come in without a card; only a batsman sent in later gets one.
		Assert.DoesNotContain("panel batsman_entry", Screen);
		Wicket();
		Assert.Contains("panel batsman_out_info", Screen);
		Assert.Contains("batsman_out_info/batsman_name_label: " + Ai(0), Screen);
		// The wicket ball counts as faced, so the out batsman shows one ball.
		Assert.Contains("batsman_out_info/batsman_balls_label: Balls  1", Screen);

		// After three seconds the out card gives way to the scorecard.
		Host.Frames(3);
		Assert.DoesNotContain("panel batsman_out_info", Screen);
		Assert.Contains("panel score_card", Screen);
		// A bowled dismissal is credited to the bowler picked at row 4, looked up through
		// currentBowlerId.
		Assert.Contains("batting_row_0/status: b " + Gm.userTeamPlayersData[Gm.bowler.currentBowlerId].playerName, Screen);
		Assert.Contains("batting_row_0/balls: ( 1 )", Screen);

		// The computer sends its next batsman in, and his card shows for three seconds.
		ClickOn("score_card", "onNextBtn");
		Assert.Contains("panel batsman_entry", Screen);
		// Players 0 and 1 opened, so index 2 is the next one in.
		Assert.Contains("batsman_entry/batsman_name_label: " + Ai(2), Screen);
		// 3.2 s covers the card's three seconds with a small margin.
		Host.Frames(3.2f);
		Assert.DoesNotContain("panel batsman_entry", Screen);
		Assert.Equal(GameManager.GameState.GAME_STATE_IDLE, Gm.getGameState());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OverSummaryListsTheBallsThenTheUserPicksTheNextBowler()
	{
		UserBowls("1");
		// The wide's 1 is the extra itself and shows as "wd 0". Each no-ball adds one to its runs,
		// and none of these three counts toward the over.
		Ball(1, GameManager.BallStatus.BALL_STATUS_WIDE);
		Ball(0, GameManager.BallStatus.BALL_STATUS_NOBALL);
		Ball(2, GameManager.BallStatus.BALL_STATUS_NOBALL);
		// The score bar's first line is one of four, picked at random each time.
		string line = "";
		// At most 100 redraws; with four possible lines, missing "This Over" every time is
		// practically impossible.
		for (int i = 0; i < 100 && !line.StartsWith("This Over"); i++)
		{
			Gm._scoreBar.updateScoreBar();
			line = Gm._scoreBar.infoLable_1.text;
		}
		// The score bar writes "0Nb  2Nb" with double spaces, unlike the end-of-over label below.
		Assert.Equal("This Over : wd 0Nb  2Nb  ", line);

		foreach (int runs in new[] { 1, 0, 0, 0, 0, 4 }) Ball(runs);
		string screen = Screen;
		Assert.Contains("panel end_of_the_over", screen);
		// Worked total: wide 1, no-ball 0+1, no-ball 2+1, then 1+0+0+0+0+4 gives 1+1+3+5 = 10 with
		// no wicket.
		Assert.Contains("end_of_the_over/score_label: " + CricketTeamInfo.getTeamInfo(Gm.opponentTeamId).displayName + "   10/0", screen);
		Assert.Contains("end_of_the_over/over_label: 1.0 Overs", screen);
		Assert.Contains("end_of_the_over/ball_by_ball_status_label: This Over : wd 0Nb 2Nb 1 0 0 0 0 4 ", screen);

		ClickOn("end_of_the_over", "onTapToContinue");
		Assert.Contains("panel bowler_selection", Screen);
		// Row 3 is a different bowler from the row 4 who bowled the first over.
		Click("onBowlerSelect", "3");
		Click("onSelect");
		Assert.DoesNotContain("panel bowler_selection", Screen);
		// The second over has not started yet, so the label reads 1.0 of the two overs.
		Assert.Contains("overs_label: Ovrs 1.0/2", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CelebrationCardShowsAtFiftyAndAgainAtAHundred()
	{
		UserBowls("0");
		int striker = Gm.batsman.getCurrentBatsmanInfo().playerId;
		// Starting at 46, a four lands exactly on 50; later 96 plus 4 lands on 100.
		Gm.playersStats.aiTeamStats[striker].runsScored = 46;
		Ball(4);
		Assert.Contains("panel batsman_celebration", Screen);
		Assert.Contains("batsman_celebration/batsman_runs_label: Runs   50", Screen);
		Assert.Equal("ui/celebration/fifty", CelebrationImage);
		Host.Frames(3.2f);
		Assert.DoesNotContain("panel batsman_celebration", Screen);

		Gm.playersStats.aiTeamStats[striker].runsScored = 96;
		Ball(4);
		Assert.Contains("panel batsman_celebration", Screen);
		Assert.Contains("batsman_celebration/batsman_runs_label: Runs   100", Screen);
		Assert.Equal("ui/celebration/hundred", CelebrationImage);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SixShowsItsDistanceThenThePartnershipAndTheStrikersWagonWheel()
	{
		UserBowls("0");
		// Both sixes land behind the batsman, to his left.
		Gm._fielderManager.ballEndPoint = new Vector2(-20, -15);
		Ball(6);
		Assert.Contains("panel six_distance_addon", Screen);
		Host.Frames(1);
		// The label shows the ball's sixDistance rounded to whole metres.
		Assert.Contains("six_distance_addon/six_distance: " + Mathf.RoundToInt(Gm._cricketBall.GetComponent<FieldBall>().sixDistance) + " M", Screen);
		Host.Frames(2.5f);
		Assert.DoesNotContain("panel six_distance_addon", Screen);

		// A second six takes the partnership past 10 and the striker past his card's 10 runs.
		Ball(6);
		Assert.Contains("panel six_distance_addon", Screen);
		Host.Frames(3.1f);
		Assert.Contains("panel partnership_addon", Screen);
		// Two sixes give a partnership of 6+6 = 12.
		Assert.Contains("partnership_addon/total_partnership_runs: Total Runs 12", Screen);
		Host.Frames(3.1f);
		Assert.Contains("panel batsman_info_addon", Screen);
		Assert.Contains("batsman_info_addon/info/batsman_runs_label: 12   Runs", Screen);
		// Item 3 is read as the batsman info add-on. The ground should hold three children, and
		// child 1 should point into 180–270°, matching the end point set above.
		Transform ground = Gm.GetComponent<AddOnsManager>()._addOnItems[3].GetComponent<NewBallBatsmanInfo>().groundObj;
		Assert.Equal(3, ground.childCount);
		Assert.InRange(ground.GetChild(1).eulerAngles.z, 180, 270);
		Host.Frames(3.1f);
		Assert.Equal(GameManager.GameState.GAME_STATE_IDLE, Gm.getGameState());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void InningsBreakSetsTheTargetAndTheSecondInningsChasesIt()
	{
		UserBowls("0");
		// 4+6+1+0+2+0 = 13. Ai(0) takes 4, 6 and the single (11), and the single gives strike to
		// the other opener for the remaining 2.
		foreach (int runs in new[] { 4, 6, 1, 0, 2, 0 }) Ball(runs);
		string screen = Screen;
		Assert.Contains("panel match_completed", screen);
		Assert.Contains("first_inn_team_label: " + CricketTeamInfo.getTeamInfo(Gm.opponentTeamId).displayName, screen);
		Assert.Contains("first_inn_total: 13/0", screen);
		Assert.Contains("first_inn_overs: 1.0 Overs", screen);
		Assert.Contains("first_inn_table/row_0/batsman: " + Ai(0), screen);
		Assert.Contains("first_inn_table/row_0/runs: 11", screen);
		// The target is the total plus one, so 13 becomes 14.
		Assert.Contains("win_status_label: NEED 14 RUNS TO WIN", screen);

		ClickOn("match_completed", "onNextBtn");
		Host.Frames(5);
		// Five seconds of frames and a tap move from the innings break to the chase's batsman
		// selection.
		Host.Tap(640, 360);
		Assert.Contains("panel batsman_selection", Screen);
		SendOpeners();
		Assert.Equal(1, Gm.currentInningIndex);
		Assert.Equal(14, Gm.inningStats[1].targetScore);
		Assert.Contains("batting_team_score_label: " + CricketTeamInfo.getTeamInfo(Gm.userTeamId).shortName + " 0/0", Screen);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// The user bats first: the first ball takes a wicket and the user sends the next batsman in;
	/// after one more ball autoplay finishes the innings. The user bowls the chase and takes a
	/// wicket. The result, achievements, leaderboards and coins follow.
	/// </summary>
	[Fact]
	public void WholeQuickMatchEndsWithTheResultAndTheCoinsKeptAfterARestart()
	{
		QuickMatch("0", true);
		SendOpeners();
		// The loop polls in 0.1 s steps, capped at 20 s of frames, until the computer's first ball
		// to the user has been bowled.
		for (int i = 0; i < 200 && Gm.inningStats[0].ballsPlayed == 0; i++) Host.Frames(0.1f);
		Assert.Equal(1, Gm.inningStats[0].wicketsFallen);
		Host.Frames(4.2f);
		ClickOn("score_card", "onNextBtn");
		Assert.Contains("panel batsman_selection", Screen);
		Click("onBatsmanSelect", "2");
		Click("onSelect");
		// The cap is 40 s this time, waiting for the second ball, before autoplay takes over.
		for (int i = 0; i < 400 && Gm.inningStats[0].ballsPlayed == 1; i++) Host.Frames(0.1f);
		Host.Frames(1.5f);
		AutoplayTheInnings();
		Host.Frames(8);
		Click("onTapToContinue");
		Host.Frames(1);

		// The target is read back because autoplay decides the first innings' runs.
		int target = Gm.inningStats[0].runsScored + 1;
		string user = CricketTeamInfo.getTeamInfo(Gm.userTeamId).displayName;
		Assert.Contains("win_status_label: NEED " + target + " RUNS TO WIN", Screen);
		Assert.Equal("ui/logos/" + CricketTeamInfo.getTeamInfo(Gm.opponentTeamId).flagFile, Gm.GetComponent<UIController>().matchCompletedObj.GetComponent<MatchSummary>().secondInnFlag.sprite.name);

		ClickOn("match_completed", "onNextBtn");
		Host.Frames(5);
		Host.Tap(640, 360);
		Click("onBowlerSelect", "4");
		Click("onSelect");
		// A dot ball, a wicket and then four dots make six balls, so the one-over chase ends at
		// 0/1.
		Ball(0);
		Wicket();
		Host.Frames(3);
		ClickOn("score_card", "onNextBtn");
		Host.Frames(3.2f);
		// Exactly 100 is a hundred: the maiden century, not the half century.
		Gm.playersStats.userTeamStats[2].runsScored = 100;
		foreach (int runs in new[] { 0, 0, 0, 0 }) Ball(runs);

		string screen = Screen;
		Assert.Contains("second_inn_total: 0/1", screen);
		// The chase scored nothing, so the margin equals the first innings' runs, which is target
		// - 1.
		Assert.Contains("win_status_label: " + user + " WON BY " + (target - 1) + " RUNS", screen);
		Assert.Contains("second_inn_table/row_0/bowler: " + Gm.userTeamPlayersData[Gm.bowler.currentBowlerId].playerName, screen);

		GameManager.TeamStatus batted = Gm.inningStats[0];
		// 2 coins per four, 3 per six, one per run not scored in autoplay, plus 10 for the one
		// wicket. Example: one four, one six and 20 runs with 15 from autoplay give 2+3+5+10 = 20.
		int coins = batted.totalFours * 2 + batted.totalSixes * 3 + batted.runsScored - batted.autoplayRuns + 10;
		int before = Gm._rmsManager.userGameData.coinsEarned;
		ClickOn("match_completed", "onNextBtn");
		Assert.Contains("panel coins_summary", Screen);
		Assert.Contains("coins_summary/coins_from_wickets: 10", Screen);
		Assert.Contains("coins_summary/coins_total: " + coins, Screen);
		// This reads the save file rather than the in-memory data, so the coins must already have
		// been written.
		Assert.Equal(before + coins, ((RmsManager.UserData)RmsManager.loadUserGameData("UserData")).coinsEarned);
		AchievementManager.UserAchievmentData records = (AchievementManager.UserAchievmentData)RmsManager.loadUserGameData("achievement_file");
		Assert.Equal(1, records.total_matches);
		Assert.Equal(1, records.total_wins);
		Assert.True(records.total_balls_faced > 0);

		ClickOn("coins_summary", "onCoinsNext");
		Assert.Contains("panel main_menu", Screen);
		Assert.Contains("coins_label: " + (before + coins), Screen);

		// Achievements and leaderboards went to the ids Play Games knows.
		Click("onShowAllAchievements");
		string achievements = Host.output.ToString();
		Assert.Contains(GPGSId.achievement_win_first_match + " 100%", achievements);
		Assert.Contains(GPGSId.achievement_maiden_century + " 100%", achievements);
		Assert.DoesNotContain(GPGSId.achievement_maiden_half_century, achievements);
		Assert.Contains(GPGSId.achievement_win_10_matches + " 1 steps", achievements);
		Assert.Contains(GPGSId.achievement_100_wickets + " 1 steps", achievements);
		Click("showHeighScores");
		Click("onWicketsBtn");
		Assert.Contains("high_scores/rows/leaderboard_row(Clone)/score: 1", Screen);
		Assert.Empty(Host.Errors);

		// A reset and a fresh start act as a relaunch. The coins must come back from the save
		// folder, which GameTest keeps until Dispose.
		Host.Reset();
		StartGame();
		Assert.Contains("coins_label: " + (before + coins), Screen);
	}

	/// <summary>The user bats first (autoplay) and bowls the chase, whose last ball levels the scores.</summary>
	[Fact]
	public void EqualTotalsTieTheMatchAndNobodyWins()
	{
		QuickMatch("0", true);
		SendOpeners();
		AutoplayTheInnings();
		Host.Frames(8);
		Click("onTapToContinue");
		Host.Frames(1);
		ClickOn("match_completed", "onNextBtn");
		Host.Frames(5);
		Host.Tap(640, 360);
		Click("onBowlerSelect", "4");
		Click("onSelect");
		foreach (int runs in new[] { 0, 0, 0, 0, 0 }) Ball(runs);
		// The chase is set one run short, so the last ball of 1 levels it; for a first innings of
		// 17, 16 + 1 = 17.
		Gm.inningStats[1].runsScored = Gm.inningStats[0].runsScored - 1;
		Ball(1);

		Assert.Contains("win_status_label: MATCH TIED", Screen);
		ClickOn("match_completed", "onNextBtn");
		AchievementManager.UserAchievmentData records = (AchievementManager.UserAchievmentData)RmsManager.loadUserGameData("achievement_file");
		Assert.Equal(1, records.total_matches);
		Assert.Equal(0, records.total_wins);
		ClickOn("coins_summary", "onCoinsNext");
		Click("onShowAllAchievements");
		Assert.DoesNotContain(GPGSId.achievement_win_first_match, Host.output.ToString());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AutoplayOfAChaseStopsOnceTheTotalIsPassed()
	{
		UserBowls("0");
		// Six dots leave the first innings at 0/0, so the chase needs just 1.
		foreach (int runs in new[] { 0, 0, 0, 0, 0, 0 }) Ball(runs);
		ClickOn("match_completed", "onNextBtn");
		Host.Frames(5);
		Host.Tap(640, 360);
		SendOpeners();
		AutoplayTheInnings();
		GameManager.TeamStatus chase = Gm.inningStats[1];
		// Autoplay should stop on the ball that passes 0, and one ball scores at most 6.
		Assert.InRange(chase.runsScored, 1, 6);
		Assert.True(chase.remainingBalls > 0, "the chase went on after it was won");
		Host.Frames(8);
		Click("onTapToContinue");
		Host.Frames(1);
		// The margin in wickets is 10 minus the wickets the chase lost.
		Assert.Contains("win_status_label: " + CricketTeamInfo.getTeamInfo(Gm.userTeamId).displayName + " WON BY " + (10 - chase.wicketsFallen) + " WICKETS", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BowlerSelectionShowsEveryRowOfALaterSideWithMoreBowlers()
	{
		QuickMatch("0", false);
		Assert.Contains("bowler_selection/rows/row_5/name", Screen);
		// The default side lists six bowlers, in rows 0 to 5.
		Assert.DoesNotContain("bowler_selection/rows/row_6/name", Screen);

		// A side with seven bowlers, as a multiplayer side may be, is listed on the same screen.
		GameManager.TeamPlayersData opener = Gm.userTeamPlayersData[0];
		opener.bowlingType = "F";
		// The changed entry is stored back, and createBowlerSelection rebuilds the rows from the
		// updated list.
		Gm.userTeamPlayersData[0] = opener;
		Gm.GetComponent<UIController>().createBowlerSelection();
		Assert.Contains("bowler_selection/rows/row_0/name: " + opener.playerName, Screen);
		// Player 0 now leads at row 0 and player 10 ends on row 6, seven bowlers on one screen.
		Assert.Contains("bowler_selection/rows/row_6/name: " + Gm.userTeamPlayersData[10].playerName, Screen);
		Assert.Empty(Host.Errors);
	}
}
