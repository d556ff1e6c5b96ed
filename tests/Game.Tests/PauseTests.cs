using System;
using UnityEngine;
using Xunit;

/// <summary>
/// In a started quick match: pause and resume, the scorecards from the pause menu, autoplay, field
/// settings, leaving and resuming a match, and quitting from the main menu.
/// </summary>
public class PauseTests : GameTest
{
	static GameManager Gm { get { return GameManager.getInstance(); } }
	static UIController Ui { get { return Gm.GetComponent<UIController>(); } }
	static IngamePause Pause { get { return Ui.pauseMenuObj.GetComponent<IngamePause>(); } }
	static FieldSettings Field { get { return Ui.fieldSettings.GetComponent<FieldSettings>(); } }
	static GameManager.TeamStatus Innings { get { return Gm.inningStats[Gm.currentInningIndex]; } }

	/// <summary>
	/// A quick match from the main menu, the user batting: overs button (1 = 2 overs, 3 = 10 overs),
	/// the toss won with tails (seed 1), the intro tapped away and the first two batsmen sent in.
	/// </summary>
	static void StartBatting(int oversBtn = 1)
	{
		UnityEngine.Random.InitState(1);
		StartGame();
		Click("onPlayBtn");
		Click("updateOvers", "" + oversBtn);
		Click("onPlaybtn");
		Click("onTailsBtn");
		Host.Frames(3);
		Click("onBatBtn");
		Host.Frames(3);
		Host.Tap(640, 360);
		Click("onBatsmanSelect", "0");
		Click("onSelect");
		Click("onBatsmanSelect", "1");
		Click("onSelect");
	}

	/// <summary>The toss lost with heads (seed 1): the computer bats; the user picks the first bowler.</summary>
	static void StartBowling()
	{
		UnityEngine.Random.InitState(1);
		StartGame();
		Click("onPlayBtn");
		Click("onPlaybtn");
		Click("onHeadsBtn");
		Host.Frames(8);
		Host.Tap(640, 360);
		Click("onSelect");
		Host.Frames(1);
	}

	static void FramesUntil(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds / Host.FrameTime && !condition(); i++) Host.Frame();
		Assert.True(condition());
	}

	/// <summary>Runs frames until the innings has counted more balls (a wide or no-ball is bowled again).</summary>
	static void PlayBalls(int balls)
	{
		int target = Innings.ballsPlayed + balls;
		FramesUntil(() => Innings.ballsPlayed >= target, 20 * balls);
	}

	static void RunAutoplay(string mode)
	{
		Click("showPauseMenu");
		Click("onAutoplayBtn");
		Click(mode);
		Click("autoplayYes");
	}

	/// <summary>The text of one line of the screen, found by its object path.</summary>
	static string Line(string path)
	{
		foreach (string line in Screen.Split('\n'))
			if (line.StartsWith(path + ": ")) return line.Trim();
		return null;
	}

	[Fact]
	public void PauseMidDeliveryKeepsTheBallAndEscapeStepsBack()
	{
		StartBatting();
		// Balls that count: a fair first ball, then one more without a wicket.
		UnityEngine.Random.InitState(18);
		CricketBall ball = Gm._cricketBall;
		FramesUntil(() => ball.enabled && ball.transform.position.y > 0.3f, 10);
		Vector3 flying = ball.transform.position;

		Click("showPauseMenu");
		Assert.Contains("game_pause_menu/resume_btn/label: Resume", Screen);
		Host.Frames(3);
		Assert.Equal(flying, ball.transform.position);
		Assert.Equal(0, Innings.ballsPlayed);

		// The delivery goes on from where it stopped, not bowled again from the hand.
		Host.Click("pause_menu", "onResume");
		float lowest = flying.y;
		FramesUntil(() =>
		{
			if (Gm.currentGameState == GameManager.GameState.GAME_STATE_UPDDATE_BOWLING_BALL) lowest = Mathf.Min(lowest, ball.transform.position.y);
			return Innings.ballsPlayed == 1;
		}, 5);
		Assert.Equal(flying.y, lowest);

		// Back: the pause button opens the menu, the menu resumes, a sub-panel returns to the menu.
		Host.Key(KeyCode.Escape);
		Assert.Equal(IngamePause.IngamePauseState.PAUSE_MENU, Pause.currentPauseState);
		Assert.Equal(GameManager.GameState.GAME_STATE_IDLE, Gm.currentGameState);
		Click("onExit");
		Assert.Contains("panel exit_confirmation", Screen);
		Host.Key(KeyCode.Escape);
		Assert.DoesNotContain("panel exit_confirmation", Screen);
		Assert.Equal(IngamePause.IngamePauseState.PAUSE_MENU, Pause.currentPauseState);
		Host.Key(KeyCode.Escape);
		Assert.Equal(IngamePause.IngamePauseState.PAUSE_BTN, Pause.currentPauseState);
		Assert.Contains("pause_btn/label: Pause", Screen);
		PlayBalls(1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ScorecardPagesFromThePauseMenu()
	{
		StartBatting();
		PlayBalls(1);
		Click("showPauseMenu");

		Click("onBattingDetails");
		Assert.Contains("batting_row_0/status: Not Out", Screen);
		Assert.Contains("batting_row_0/balls: ( 1 )", Screen);
		Click("onNextScoreCardBtn");
		Assert.Contains("bowling_row_0/overs:  0.1", Screen);
		Assert.DoesNotContain("batting_row_0", Screen);
		Click("onPreviousScoreCardBtn");
		Assert.Contains("batting_row_0/status: Not Out", Screen);
		// Back past the first page: the partnerships, only the openers' on a new save.
		Click("onPreviousScoreCardBtn");
		Assert.Contains("partnership_row_0/total: ", Screen);
		Assert.DoesNotContain("partnership_row_1", Screen);
		Host.Click("score_card", "onBackBtn");
		Host.Frame();
		Assert.DoesNotContain("panel score_card", Screen);
		Assert.Contains("game_pause_menu/exit_btn/label: Exit", Screen);

		Click("onBowlingDetails");
		Assert.Contains("bowling_heading: BOWLER   O   R   W   ECON", Screen);
		Host.Key(KeyCode.Escape);
		Assert.DoesNotContain("panel score_card", Screen);
		Assert.Equal(IngamePause.IngamePauseState.PAUSE_MENU, Pause.currentPauseState);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AutoplayOfTheInningsGivesATotalAndPlayGoesOn()
	{
		StartBatting();
		PlayBalls(1);
		Click("showPauseMenu");
		Click("onAutoplayBtn");
		Click("onCancelBtn");
		Assert.DoesNotContain("panel autoplay", Screen);
		Assert.Equal(IngamePause.IngamePauseState.PAUSE_MENU, Pause.currentPauseState);

		Click("onAutoplayBtn");
		Click("onInningsBtn");
		Click("autoplayNo");
		Assert.Contains("autoplay_btns/label: Autoplay 5 Overs Or The Innings", Screen);
		Click("onInningsBtn");
		Click("autoplayYes");
		Host.Frames(3);
		string total = Innings.runsScored + "/" + Innings.wicketsFallen;
		Assert.Equal(12, Innings.ballsPlayed);
		Assert.Contains("team_score: " + total, Screen);
		Assert.Contains("overs: 2.0", Screen);
		Assert.Contains("tap_to_continue/label: Tap To Continue", Screen);

		Click("onTapToContinue");
		Assert.Contains("first_inn_total: " + total, Screen);
		Click("onNextBtn");
		Host.Frames(8);
		Host.Tap(640, 360);
		Assert.Equal(1, Gm.currentInningIndex);
		Assert.Contains("panel bowler_selection", Screen);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// In the second innings, the user bowling: the third page is the first innings' batting, and
	/// the score that the bowling view hides comes back on the scorecard after a wicket.
	/// </summary>
	[Fact]
	public void SecondInningsScorecardPagesAndTheScoreAfterAWicket()
	{
		StartBatting();
		RunAutoplay("onInningsBtn");
		Host.Frames(3);
		Click("onTapToContinue");
		Click("onNextBtn");
		Host.Frames(8);
		Host.Tap(640, 360);
		Click("onSelect");
		Click("showPauseMenu");
		Click("onBattingDetails");
		Click("onNextScoreCardBtn");
		int ads = Host.output.ToString().Split("ad shown: interstitial").Length;
		Click("onNextScoreCardBtn");
		Assert.Contains("batting_row_0/name: " + Gm.userTeamPlayersData[0].playerName, Screen);
		Assert.DoesNotContain("partnership_heading", Screen);
		Assert.Equal(ads, Host.output.ToString().Split("ad shown: interstitial").Length);
		Host.Click("score_card", "onBackBtn");
		Host.Frame();

		Click("onBowlingDetails");
		Assert.DoesNotContain("batting_team_score:", Screen);
		Host.Key(KeyCode.Escape);
		Host.Click("pause_menu", "onResume");
		Host.Frame();
		Gm.onRunsRecieved(0, PlayerStats.OutType.OUT_BOWLED, GameManager.BallStatus.BALL_STATUS_OUT);
		FramesUntil(() => Ui.scoreCard.activeSelf, 6);
		Assert.Contains("score_card/batting_team_score: 0/1", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ChosenLayoutMovesTheFieldersAndCloseReverts()
	{
		StartBowling();
		Click("enableFieldSettings");
		Assert.DoesNotContain("done_btn", Screen);
		Host.Frames(0.5f);
		Assert.Contains("done_btn/label: Done", Screen);
		Assert.Contains("right_arrow_btn/label: >", Screen);

		Click("onRightBtn");
		// Slot 2 of layout 1 is (95, 85) on the 400 x 400 mini map, y counted from the top.
		Assert.Equal(new Vector2(95, 400 - 85), Field._fielderObjs[2].anchoredPosition);
		Click("onFieldSettingsDone");
		Assert.Equal(1, Field.currentFieldSetting);
		Assert.False(Field.isFieldSettingsActive);
		// The map's 0..400 spans the boundary's -48..48 and 27.25..-27.25.
		Vector3 fielder = Gm._fielderManager.totalFielders[0].transform.position;
		Assert.Equal(95 / 400f * 96 - 48, fielder.x, 3);
		Assert.Equal(-(85 / 400f * 54.5f - 27.25f), fielder.y, 3);

		Click("enableFieldSettings");
		Host.Frames(0.5f);
		Click("onLeftBtn");
		Assert.Equal(new Vector2(170, 400 - 140), Field._fielderObjs[2].anchoredPosition);
		Click("onCloseFieldSettings");
		Assert.Equal(1, Field.currentFieldSetting);
		Assert.Equal(new Vector2(95, 400 - 85), Field._fielderObjs[2].anchoredPosition);
		Assert.Equal(fielder, Gm._fielderManager.totalFielders[0].transform.position);
		// Play goes on: the user bowls with two taps, speed then spin.
		FramesUntil(() => Ui.bowlingControls.activeSelf, 10);
		Host.Tap(640, 360);
		Host.Frames(0.5f);
		Host.Tap(640, 360);
		PlayBalls(1);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LeavingSavesTheMatchAndResumeContinuesWithItsScoreAndOvers()
	{
		StartBatting(3);
		PlayBalls(1);
		RunAutoplay("onOversBtn");
		Host.Frames(5);
		Click("onTapToContinue");
		int runs = Innings.runsScored, balls = Innings.ballsPlayed;
		Assert.Equal(31, balls);
		string score = Line("canvas/score_bar/batting_team_score_label");
		Assert.EndsWith(" " + runs + "/" + Innings.wicketsFallen, score);

		Click("showPauseMenu");
		Click("onExit");
		Click("onNo");
		Assert.Contains("game_pause_menu/exit_btn/label: Exit", Screen);
		Click("onExit");
		Click("onYes");
		Assert.Contains("panel main_menu", Screen);
		RmsManager.CricketMatchRms saved = (RmsManager.CricketMatchRms)RmsManager.loadUserGameData("quick_play");
		Assert.True(saved.isAvailable);
		Assert.Equal(runs, saved.inningStats[0].runsScored);
		Assert.Equal(balls, saved.inningStats[0].ballsPlayed);

		Click("onPlayBtn");
		Assert.Contains("resume_btn/label: Resume", Screen);
		Host.Click("resume_confirmation", "onResume");
		Host.Frames(8);
		Host.Tap(640, 360);
		Host.Frames(1);
		Assert.Equal(score, Line("canvas/score_bar/batting_team_score_label"));
		Assert.Contains("overs_label: Ovrs 5.1/10", Screen);
		Assert.Equal(10 * 6 - balls, Innings.remainingBalls);
		PlayBalls(1);
		Assert.Contains("overs_label: Ovrs 5.2/10", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EscapeOnTheMainMenuAsksAndYesQuits()
	{
		StartGame();
		Host.Key(KeyCode.Escape);
		Assert.Contains("exit_confirmation/label: Do You Want To Exit?", Screen);
		Click("onNo");
		Assert.DoesNotContain("panel exit_confirmation", Screen);
		Assert.False(Host.Quit);

		Host.Key(KeyCode.Escape);
		Click("onYes");
		Assert.Contains("notification: Champions Cricket - All Teams Are Waiting For You", Host.output.ToString());
		Assert.True(Host.Quit);
	}

	[Fact]
	public void AutoplayAddsItsRunsAndWicketsToTheInnings()
	{
		StartBatting(4);
		PlayBalls(1);
		GameManager.TeamStatus before = Innings;
		int[] players = PlayerTotals();
		RunAutoplay("onInningsBtn");

		GameManager.TeamStatus after = Innings;
		int runs = after.runsScored - before.runsScored, wickets = after.wicketsFallen - before.wicketsFallen;
		Assert.True(wickets > 0, "no wicket fell in the autoplay");
		Assert.Equal(runs, after.autoplayRuns);
		Assert.Equal(wickets, after.autoplayWickets);
		Assert.True(after.remainingBalls == 0 || after.wicketsFallen == 10);
		Assert.Equal(after.ballsPlayed - before.ballsPlayed, before.remainingBalls - after.remainingBalls);
		// The batsmen's runs and dismissals and the bowlers' balls add up to the innings'.
		int[] now = PlayerTotals();
		Assert.Equal(runs, now[0] - players[0]);
		Assert.Equal(wickets, now[1] - players[1]);
		Assert.Equal(after.ballsPlayed - before.ballsPlayed, now[2] - players[2]);
		Assert.Equal(wickets, now[3] - players[3]);
	}

	/// <summary>The user side's batting runs and outs, the computer side's balls bowled and wickets taken.</summary>
	static int[] PlayerTotals()
	{
		int[] t = new int[4];
		for (int i = 0; i < 11; i++)
		{
			PlayerStats.Stats batsman = Gm.playersStats.userTeamStats[i], bowler = Gm.playersStats.aiTeamStats[i];
			t[0] += batsman.runsScored;
			if (batsman.battingStatus == PlayerStats.BattingStatus.OUT) t[1]++;
			t[2] += bowler.ballsBowled;
			t[3] += bowler.wicketsTaken;
		}
		return t;
	}

	[Fact]
	public void AutoplayGraphScalesToTheProjectedScore()
	{
		// Five overs of a ten-over innings, after two balls: the top of the y axis is the runs so far
		// plus the remaining balls at the same runs per ball.
		StartBatting(3);
		PlayBalls(2);
		RunAutoplay("onOversBtn");
		GameManager.TeamStatus innings = Innings;
		float perOver = (float)innings.runsScored / innings.ballsPlayed * 6;
		int projected = innings.runsScored + (int)(innings.remainingBalls * perOver / 6);
		Assert.True(innings.runsScored % innings.ballsPlayed != 0, "a whole number of runs a ball");
		Assert.Contains("y_values/value_4: " + projected / 4 * 4, Screen);
		Host.Frames(5);
		// One point a ball; the last stands at the total's share of the projected score.
		Autoplay autoplay = Ui.autoplayObj.GetComponent<Autoplay>();
		Assert.Equal(30, autoplay._graphLine.positionCount);
		float height = autoplay._graphLine.GetPosition(29).y - autoplay.graph_x_obj.transform.position.y;
		Assert.Equal((float)innings.runsScored / projected * autoplay.graph_y_obj.bounds.size.y, height, 3);
	}

	[Fact]
	public void BuyingMatchesForALockedLayoutTakesItsPrice()
	{
		RmsManager.SaveData("UserData", new RmsManager.UserData { coinsEarned = 260 });
		StartBowling();
		RmsManager.UserData user = Gm._rmsManager.userGameData;
		int coins = user.coinsEarned;
		Click("enableFieldSettings");
		Host.Frames(0.5f);
		Click("onRightBtn");
		Click("onRightBtn");
		Assert.Contains("unlock_heading: Locked", Screen);
		Assert.DoesNotContain("done_btn", Screen);

		Click("onUnlockFieldingBtn");
		Assert.Contains("matches_label: 2 Matches", Screen);
		Assert.Contains("coins_to_pay: 150", Screen);
		Click("onUpdateFieldingRightBtn");
		Assert.Contains("coins_to_pay: 200", Screen);
		Click("onSaveFieldeingUpateBtn");
		Assert.Equal(coins - 200, user.coinsEarned);
		Assert.Equal(3, user.fieldSettings[2]);
		Assert.Contains("unlock_heading: UnLocked", Screen);
		Assert.Contains("done_btn/label: Done", Screen);
		RmsManager.UserData saved = (RmsManager.UserData)RmsManager.loadUserGameData("UserData");
		Assert.Equal(coins - 200, saved.coinsEarned);
		Assert.Equal(3, saved.fieldSettings[2]);

		// Too few coins for the next layout: the notification, and nothing bought.
		Click("onRightBtn");
		coins = user.coinsEarned;
		Assert.InRange(coins, 0, 149);
		Click("onUnlockFieldingBtn");
		Click("onSaveFieldeingUpateBtn");
		Assert.Contains("not_enough_coins: Not enough coins", Screen);
		Assert.Equal(coins, user.coinsEarned);
		Assert.Equal(0, user.fieldSettings[3]);
		Assert.Empty(Host.Errors);
	}
}
