using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using GameState = GameManager.GameState;

/// <summary>
/// Balls of a quick match and of net practice, played through the game's own controls: the
/// computer bowling to a swipe, the user bowling with the pitch pointer and the two-tap gauge, and
/// what each ball adds to the score.
/// </summary>
public class BallTests : GameTest
{
	static GameManager Gm { get { return GameManager.getInstance(); } }

	/// <summary>
	/// A quick match from the main menu at a fixed seed: heads, then bat or bowl when the toss is
	/// won, the flags intro tapped away after its second, and the openers or the bowler chosen.
	/// Returns whether the user bats.
	/// </summary>
	static bool StartMatch(int seed, bool bat, int opener = 0, int partner = 1)
	{
		StartGame();
		UnityEngine.Random.InitState(seed);
		Click("onPlayBtn");
		Click("onPlaybtn");
		Click("onHeadsBtn");
		Host.Frames(3);
		if (Screen.Contains("You Won The Toss")) Click(bat ? "onBatBtn" : "onBowlBtn");
		UIController ui = Gm.GetComponent<UIController>();
		for (int i = 0; i < 1000 && !(ui.currentMenuState == UIController.MenuStates.MENU_STATE_FLAGS_INTRO && ui.updateTime > 1); i++) Host.Frame();
		Host.Tap(640, 360);
		if (Gm.isUserBatting)
		{
			Click("onBatsmanSelect", "" + opener);
			Click("onSelect");
			Click("onBatsmanSelect", "" + partner);
			Click("onSelect");
		}
		else
		{
			Click("onBowlerSelect", "4");
			Click("onSelect");
		}
		return Gm.isUserBatting;
	}

	/// <summary>A new start of the game, with no saved match.</summary>
	void Restart()
	{
		Directory.Delete(saveFolder, true);
		Directory.CreateDirectory(saveFolder);
		Host.Reset();
		GooglePlayGames.PlayGamesPlatform.Reset();
	}

	static void FramesUntil(Func<bool> done, int limit = 3000)
	{
		for (int i = 0; i < limit && !done(); i++) Host.Frame();
		Assert.True(done(), "timed out");
	}

	static bool BallInPlay
	{
		get
		{
			GameState s = Gm.currentGameState;
			return s == GameState.GAME_STATE_BOWLING || s == GameState.GAME_STATE_UPDDATE_BOWLING_BALL
				|| s == GameState.GAME_STATE_UPDDATE_FIELD_BALL || s == GameState.GAME_STATE_WAITINGFOR_UMPIRE_DECISION;
		}
	}

	/// <summary>Runs frames until the bowler lets go of the ball.</summary>
	static void WaitForRelease()
	{
		FramesUntil(() => Gm._cricketBall.enabled && Gm.ballReachTimeToBatsman < 100);
	}

	/// <summary>
	/// Swipes from the middle of the screen at the angle (0 right, 90 up), released 'late' seconds
	/// after the perfect moment: the ball's arrival at the bat less the shot's 0.325 s lead.
	/// </summary>
	static void SwipeShot(float angle, float late = 0)
	{
		float release = Gm.ballReachTimeToBatsman - Gm.batsman.getPerfectTime() + late;
		// A swipe lasts six frames; the shot is read on the last.
		FramesUntil(() => Gm._cricketBall.getUpdateTime() + 6 * Host.FrameTime >= release - 0.001f);
		Host.Swipe(640, 360, 640 + 150 * Mathf.Cos(angle * Mathf.Deg2Rad), 360 + 150 * Mathf.Sin(angle * Mathf.Deg2Rad));
	}

	/// <summary>Runs frames until the ball in play is over and counted (or the over's end is shown).</summary>
	static void Settle()
	{
		FramesUntil(() => !BallInPlay || Gm.GetComponent<UIController>().endOfTheOverObj.activeInHierarchy);
	}

	/// <summary>
	/// The user bowls: parks the easing pitch pointer with a drag, drags it to (x, y) (200 pixels a
	/// unit) and taps it; then taps after 'speedWait' seconds to fix the bouncing speed bar and after
	/// 'spinWait' more to fix the spin and bowl.
	/// </summary>
	static void Bowl(float x, float y, float speedWait = 0.2f, float spinWait = 0.1f)
	{
		Transform pointer = Gm.pitchPointer.transform;
		BowlingCotrols controls = Gm.GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>();
		FramesUntil(() => Gm.pitchPointer.GetComponent<PitchPointer>().enabled);
		Host.Swipe(640, 300, 640, 360);
		float dx = (x - pointer.position.x) * 200, dy = (y - pointer.position.y) * 200;
		Host.Swipe(640, 360, 640 + dx, 360 + dy);
		if (!controls.isActiveAndEnabled) Host.Tap(640 + dx, 360 + dy);
		Assert.True(controls.isActiveAndEnabled);
		Host.Frames(speedWait);
		Host.Tap(640, 360);
		Host.Frames(spinWait);
		Host.Tap(640, 360);
	}

	static GameManager.TeamStatus Innings { get { return Gm.inningStats[Gm.currentInningIndex]; } }

	[Fact]
	public void UserBatsABallAndItsRunsAreCounted()
	{
		Assert.True(StartMatch(2, true));
		int striker = Gm.batsman.getCurrentBatsmanInfo().playerId;
		WaitForRelease();
		SwipeShot(270);
		Assert.Equal(5, Gm.batsman._controls.battingShotId);
		FramesUntil(() => Screen.Contains("flip_board_3/label: FOUR"));
		Settle();

		Assert.Equal(4, Innings.runsScored);
		Assert.Equal(1, Innings.ballsPlayed);
		Assert.Equal(1, Innings.totalFours);
		Assert.Equal(4, Gm.playersStats.userTeamStats[striker].runsScored);
		Assert.StartsWith("sounds/commentary/four_", Gm._commentary.GetComponent<AudioSource>().clip.name);
		Assert.Contains("score_bar/overs_label: Ovrs 0.1/2", Screen);
		Assert.Contains(" 4/0", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void UserBowlsABallAndTheComputersShotIsCounted()
	{
		Assert.False(StartMatch(2, false));
		int striker = Gm.batsman.getCurrentBatsmanInfo().playerId, bowler = Gm.bowler.currentBowlerId;
		Bowl(-0.2f, 0.8f);
		WaitForRelease();
		Assert.Equal(-0.2f, Gm.pitchPointer.transform.position.x, 2);
		Assert.True(Gm.batsman._controls.canBatsmanHitShot);
		Settle();

		int runs = Innings.runsScored;
		Assert.True(runs > 0);
		Assert.Equal(1, Innings.ballsPlayed);
		Assert.Equal(runs, Gm.playersStats.aiTeamStats[striker].runsScored);
		Assert.Equal(runs, Gm.playersStats.userTeamStats[bowler].runsGiven);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void NetPracticePlaysASecondBall()
	{
		StartGame();
		UnityEngine.Random.InitState(3);
		Click("onNetPractice");
		int released = 0;
		bool flying = false;
		FramesUntil(() =>
		{
			if (Gm._cricketBall.enabled && !flying) released++;
			flying = Gm._cricketBall.enabled;
			return released == 2;
		});
		Assert.Equal(GameManager.GameModes.NET_PRACTICE, Gm.getGameMode());
		SwipeShot(270);
		Settle();

		Assert.DoesNotContain("panel score_bar", Screen);
		Assert.Equal(0, Innings.runsScored);
		Assert.Equal(0, Innings.ballsPlayed);
		Assert.Empty(Host.Errors);
	}

	/// <summary>The umpire's signal and the flip board shown while the ball is counted.</summary>
	static string Signal()
	{
		FramesUntil(() => Gm._flipBoards.gameObject.activeSelf);
		return string.Join("; ", Screen.Split('\n').Where(l => l.Contains("umpire_") || l.Contains("flip_board_")));
	}

	[Fact]
	public void WideAndNoBallAddARunAndUseNoBall()
	{
		Assert.False(StartMatch(2, false));
		int bowler = Gm.bowler.currentBowlerId;

		// Pitched a unit outside off: the ball passes the stumps' line outside the wide mark.
		Bowl(-1, 0.8f);
		WaitForRelease();
		Assert.True(Gm.canCheckWide);
		Assert.Equal("canvas/flip_boards/flip_board_6/label: WIDE; match/umpire/umpire_wide: Wide", Signal());
		Settle();
		Assert.Equal(1, Innings.runsScored);
		Assert.Equal(0, Innings.ballsPlayed);

		// The speed bar stopped in its red top quarter.
		Bowl(-0.2f, 0.8f, 0.36f);
		WaitForRelease();
		Assert.True(Gm.isNoBall);
		Assert.Equal("canvas/flip_boards/flip_board_7/label: NO BALL; match/umpire/umpire_no_ball: No Ball", Signal());
		int batRuns = Gm._pitchRunning.runsTaken;
		Settle();
		Assert.Equal(1 + 1 + batRuns, Innings.runsScored);
		Assert.Equal(0, Innings.ballsPlayed);
		Assert.Equal(new[] { -2, -10 - batRuns }, Gm.getBallByBallStatus());
		Assert.Equal(2 + batRuns, Gm.playersStats.userTeamStats[bowler].runsGiven);
		Assert.Contains("overs_label: Ovrs 0.0/2", Screen);
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Before the ball, while the pitch pointer settles, taps move the striker 0.1 a tap toward the
	/// tapped half of the screen (left is off side for a right-hander).
	/// </summary>
	static void StepBatsman(int taps)
	{
		FramesUntil(() => Gm.pitchPointer.GetComponent<PitchPointer>().enabled);
		for (int i = 0; i < Math.Abs(taps); i++) Host.Tap(taps < 0 ? 320 : 960, 360);
	}

	[Fact]
	public void LbwAppealIsGivenOutOnlyWhenTheBallWouldHitTheStumps()
	{
		// Left alone, the ball drifts onto the pad wide of the stumps: not out, and no wicket.
		Assert.True(StartMatch(2, true));
		WaitForRelease();
		Assert.False(Gm.canBallHitWicket);
		FramesUntil(() => Gm.currentGameState == GameState.GAME_STATE_WAITINGFOR_UMPIRE_DECISION);
		Assert.Contains("umpire_not_out: Not Out", Screen);
		Settle();
		Assert.Equal(0, Innings.wicketsFallen);

		// Stepping across in front of the stumps to a straight ball: out.
		Restart();
		Assert.True(StartMatch(8, true));
		int striker = Gm.batsman.getCurrentBatsmanInfo().playerId;
		StepBatsman(-4);
		WaitForRelease();
		Assert.True(Gm.canBallHitWicket);
		FramesUntil(() => Gm.currentGameState == GameState.GAME_STATE_WAITINGFOR_UMPIRE_DECISION);
		Assert.Contains("umpire_out: Out", Screen);
		Assert.Contains("flip_board_5/label: OUT", Signal());
		Settle();
		Assert.Equal(1, Innings.wicketsFallen);
		Assert.Equal(1, Innings.ballsPlayed);
		Assert.Equal(PlayerStats.OutType.OUT_LBW, Gm.playersStats.userTeamStats[striker].outType);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FreeHitFollowsANoBallAndCannotBeCaughtOrBowled()
	{
		Assert.True(StartMatch(29, true));
		WaitForRelease();
		Assert.True(Gm.isNoBall);
		SwipeShot(270);
		Settle();
		int runs = Innings.runsScored, balls = Innings.ballsPlayed;

		// Lofted on the free hit to where a fielder gets under it: six, not caught.
		WaitForRelease();
		Assert.True(Gm.isFreeHit);
		Click("enablePowerShot");
		SwipeShot(60);
		FramesUntil(() => Gm.currentGameState == GameState.GAME_STATE_UPDDATE_FIELD_BALL);
		FieldBall flight = Gm._cricketBall.GetComponent<FieldBall>();
		Assert.True(flight.bouncingTimes[0] >= flight.ballFieldingTime, "a fielder reaches the ball before it lands");
		Settle();
		Assert.Equal(PlayerStats.OutType.OUT_NONE, Gm.lastBallOutStatus);
		Assert.Equal(0, Innings.wicketsFallen);
		Assert.Equal(runs + 6, Innings.runsScored);
		Assert.Equal(balls + 1, Innings.ballsPlayed);

		// The same free hit left alone, the striker stepped away to leg: it hits the stumps, not out.
		Restart();
		Assert.True(StartMatch(29, true));
		WaitForRelease();
		SwipeShot(270);
		Settle();
		StepBatsman(2);
		WaitForRelease();
		Assert.True(Gm.isFreeHit);
		Assert.True(Gm.canBallHitWicket);
		FramesUntil(() => Gm.wickets.GetComponent<Animator>().GetInteger("AnimId") == 1);
		Settle();
		Assert.Equal(0, Innings.wicketsFallen);
		Assert.Equal(balls + 1, Innings.ballsPlayed);
		Assert.Empty(Host.Errors);
	}

	/// <summary>Presses Run as soon as the running controls show, and again after each run, 'runs' times.</summary>
	static void Run(int runs)
	{
		BatsmanRunning running = Gm._pitchRunning;
		for (int i = 0; i < runs; i++)
		{
			FramesUntil(() => !BallInPlay || (running.gameObject.activeInHierarchy && !running.enabled));
			if (!BallInPlay) return;
			Click("onRunBtn");
		}
	}

	[Fact]
	public void RunOutWhenTheRunnersAreNotSafe()
	{
		Assert.True(StartMatch(2, true));

		// One run, back in the crease before the throw comes in.
		WaitForRelease();
		SwipeShot(210);
		Run(1);
		Settle();
		Assert.Equal(1, Innings.runsScored);
		Assert.Equal(0, Innings.wicketsFallen);

		// Running again and again: the throw beats the batsmen.
		WaitForRelease();
		SwipeShot(210);
		Run(5);
		Settle();
		Assert.Equal(PlayerStats.OutType.OUT_RUN_OUT, Gm.lastBallOutStatus);
		Assert.Equal(1, Innings.wicketsFallen);
		Assert.Equal(2, Innings.ballsPlayed);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ComputerBatsmenAreNotSafeMidPitchOnALaterRun()
	{
		Assert.False(StartMatch(8, false));
		Bowl(-0.1f, 0.5f);
		BatsmanRunning running = Gm._pitchRunning;
		FramesUntil(() => running.runsTaken == 1);
		Host.Frames(0.5f);
		Assert.True(running.enabled, "the second run is under way");
		Assert.False(running.isAtSafePosition);
	}

	[Fact]
	public void ATailEnderCannotReachABallWideOfOff()
	{
		// Skill 3 reaches 0.06 either way; the straight drive's bat is 0.15 to the off side, and the
		// ball passes 0.3 outside off.
		Assert.True(StartMatch(26, true, 10, 9));
		Assert.Equal(3, Gm.batsman.getCurrentBatsmanInfo().batting_avg);
		int release = 0;
		for (; !(Gm._cricketBall.enabled && Gm.ballReachTimeToBatsman < 100); release++) Host.Frame();
		Assert.InRange(Gm._cricketBall.ballPerfectPosition.x, -0.35f, -0.25f);
		SwipeShot(270);
		Assert.False(Gm.batsman._controls.canBatsmanHitShot);
		Settle();
		Assert.Equal(0, Innings.runsScored);

		// The same ball: a finger resting on the leg half as it is bowled, lifted, steps the striker
		// to leg; a block at once, out of reach, leaves that step going.
		Restart();
		Assert.True(StartMatch(26, true, 10, 9));
		for (int i = 0; i < release - 2; i++) Host.Frame();
		Host.Swipe(960, 360, 960, 420);
		Host.Tap(960, 360);
		Assert.Equal(15, Gm.batsman._controls.battingShotId);
		Host.Frames(0.3f);
		Assert.InRange(Gm.batsman.transform.position.x, 0.08f, 0.11f);
	}

	[Fact]
	public void SixIsCountedAndTheNextShotStillCarries()
	{
		Assert.True(StartMatch(1, true));
		WaitForRelease();
		Click("enablePowerShot");
		SwipeShot(90);
		Assert.Equal(9, Gm.batsman._controls.battingShotId);
		FramesUntil(() => Screen.Contains("flip_board_4/label: SIX"));
		Settle();
		Assert.Equal(6, Innings.runsScored);
		Assert.Equal(1, Innings.totalSixes);

		// The next drive rises off the bat as the first did, rather than starting on the ground.
		WaitForRelease();
		SwipeShot(270);
		FramesUntil(() => Gm.currentGameState == GameState.GAME_STATE_UPDDATE_FIELD_BALL);
		Assert.InRange(Gm._cricketBall.GetComponent<FieldBall>().bouncingTimes[0], 0.3f, 1f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MistimedShotsAreAimedAtTheBoundaryAlongTheirLine()
	{
		Assert.True(StartMatch(2, true));
		BattingControls controls = Gm.batsman._controls;
		float[] carry = new float[2];
		float[] angles = { 270, 180 };
		for (int i = 0; i < 2; i++)
		{
			WaitForRelease();
			SwipeShot(angles[i], 0.1f);
			Assert.InRange(controls.currentShotTiming, 0.09f, 0.13f);
			carry[i] = controls.velocity * Mathf.Cos(controls.heightAngle * Mathf.Deg2Rad);
			Settle();
		}
		// The boundary is an ellipse of 48 by 27.25: square of the wicket is nearly twice as far as
		// straight, and a mistimed shot is sent about as far along its own line.
		Assert.InRange(carry[1] / carry[0], 1.5f, 2.2f);
	}

	[Fact]
	public void ABallLeftAloneBouncesOnAlongThePitchAndIsCalledWide()
	{
		Assert.True(StartMatch(1, true));
		WaitForRelease();
		Transform sprite = Gm._cricketBall.tennisBall.transform;
		float lowest = 0;
		FramesUntil(() => { lowest = Mathf.Min(lowest, sprite.localPosition.y); return !Gm._cricketBall.enabled; });
		// No lower than a frame's fall below the pitch where it bounces.
		Assert.InRange(lowest, -0.25f, 0);
		Settle();
		Assert.Equal(1, Innings.runsScored);
		Assert.Equal(new[] { -2 }, Gm.getBallByBallStatus());
	}

	[Fact]
	public void KeeperMovesToABallWideOfOffAndStops()
	{
		Assert.False(StartMatch(2, false));
		Transform keeper = Gm._keeper.transform;
		float start = keeper.position.x;
		Bowl(-1.2f, 0.8f);
		WaitForRelease();
		FramesUntil(() => Gm._keeper.enabled);
		// Past the keeper, still short of the end of its run.
		FramesUntil(() => Gm._cricketBall.transform.position.y > 2.2f);
		Assert.False(Gm._keeper.enabled);
		Assert.InRange(keeper.position.x, start - 2, start - 0.2f);
		Settle();
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ComputerBatsmenPlayToTheirOwnSkill()
	{
		Assert.False(StartMatch(2, false));
		foreach (Batsman.BatsmanInfo info in Gm.batsman.batsmanInfo)
		{
			float skill = Gm.aiTeamPlayersData[info.playerId].battingSkill;
			Assert.Equal(skill, info.batting_avg);
			Assert.Equal((50 - Mathf.Clamp(skill, 0, 50)) / 50, info.guessFactor, 4);
		}
	}

	[Fact]
	public void ComputerBlocksSomeFullStraightBalls()
	{
		// A full ball just outside the stumps' line, at the first ball of the innings (no run rate
		// yet to push the computer into blocking).
		Assert.False(StartMatch(8, false));
		Bowl(-0.2f, 1.05f);
		WaitForRelease();
		Vector2 arriving = Gm._cricketBall.ballPerfectPosition;
		Assert.InRange(arriving.x, -0.25f, 0);
		Assert.InRange(arriving.y, 0, 0.25f);
		Assert.Equal(15, Gm.batsman._controls.battingShotId);
		Settle();
		Assert.Equal(0, Innings.runsScored);
		Assert.Equal(1, Innings.ballsPlayed);
	}

	[Fact]
	public void FieldersAreTheNineOtherPlayers()
	{
		Assert.True(StartMatch(2, true));
		int bowler = Gm.bowler.currentBowlerId, keeper = Gm._keeper.wicketKeeperId;
		string[] expected = Enumerable.Range(0, 11).Where(i => i != bowler && i != keeper)
			.Select(i => Gm.aiTeamPlayersData[i].playerName).ToArray();
		string[] named = Gm._fielderManager.totalFielders.Select(f => f.GetComponent<FielderActions>().fielderName.text).ToArray();
		Assert.Equal(expected, named);
		Assert.Equal(Enumerable.Range(0, 11).Where(i => i != bowler && i != keeper),
			Gm._fielderManager.totalFielders.Select(f => f.GetComponent<FielderActions>().fielderId));

		// The user bowling: the bowler picked is not among the fielders.
		Restart();
		Assert.False(StartMatch(2, false));
		Assert.DoesNotContain(Gm.bowler.currentBowlerId, Gm._fielderManager.totalFielders.Select(f => f.GetComponent<FielderActions>().fielderId));
	}
}
