/*
 * Exercises the tournament mode end to end through the GameTest helpers. Each test saves a
 * UserData with SaveUser, starts the game, seeds UnityEngine.Random so draws repeat, and clicks
 * through the menus. Matches are not played: EndUserMatch fills the innings stats and calls
 * GameManager's private onMatchCompleted by reflection. Assertions read the Screen text,
 * TournamentManager state through Tm, and records loaded back from RmsManager. Host.Reset followed
 * by StartGame checks what survives a restart, and each test ends by requiring Host.Errors to be
 * empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Team = TournamentManager.TournamentTeamIds;

public class TournamentTests : GameTest
{
	/// <summary>
	/// Resolved through getInstance on every access, so after Host.Reset and StartGame it reaches
	/// whatever instance getInstance then returns.
	/// </summary>
	static TournamentManager Tm { get { return GameManager.getInstance().GetComponent<TournamentManager>(); } }
	/// <summary>
	/// The in-memory user record; SavedUser below reloads from storage, so the two together show
	/// whether a change was also persisted.
	/// </summary>
	static RmsManager.UserData User { get { return GameManager.getInstance()._rmsManager.userGameData; } }
	static Transform Canvas { get { return GameManager.getInstance().GetComponent<UIController>().canvasObj; } }

	/// <summary>
	/// Must run before StartGame so the game loads these values. All five unlock fields get the
	/// same value: the tests pass -1 for locked and 999 for unlocked, the value an unlock stores.
	/// </summary>
	static void SaveUser(int coins, int unlock)
	{
		RmsManager.SaveData("UserData", new RmsManager.UserData { coinsEarned = coins, asianUnlockstatus = unlock, championsUnlockstatus = unlock,
			iplUnlockstatus = unlock, t20Unlockstatus = unlock, worldcupUnlockstatus = unlock });
	}

	/// <summary>
	/// Reads the "UserData" record back from storage, so a coin change is seen only once it has
	/// been saved.
	/// </summary>
	static RmsManager.UserData SavedUser { get { return (RmsManager.UserData)RmsManager.loadUserGameData("UserData"); } }

	/// <summary>From the main menu: the tournament's button, then the team and 1 over.</summary>
	static void StartRun(string button, string team)
	{
		// Tab "1" shows the tournament buttons; the button click that follows needs this tab open.
		Click("setCurrentTab", "1");
		Click(button);
		PickTeam(team);
	}

	/// <summary>Team selection's arrows to the team, 1 over, then Play.</summary>
	static void PickTeam(string team)
	{
		// Walks left until the left arrow hides, reaching the list's start, then right until the
		// name matches, so the team must be a name the list shows or the right-arrow loop never
		// stops.
		TeamSelection ts = Canvas.Find("team_selection").GetComponent<TeamSelection>();
		while (ts.userFlagLeftBtn.gameObject.activeSelf) Click("onUserTeamLeftArrow");
		while (ts.userTeamName.text != team) Click("onUserTeamRightArrow");
		// Option "0" is the 1-over choice, as tests confirm through tournamentOvers and totalOvers
		// equal to 1.
		Click("updateOvers", "0");
		Click("onPlaybtn");
	}

	/// <summary>What GameManager does at a match's end in a tournament, with the user batting second.</summary>
	static void EndUserMatch(int userRuns, int opponentRuns)
	{
		// Innings 0 holds the opponent's score and innings 1 the user's, with isUserBatting set; 6
		// balls each is one full over.
		GameManager gm = GameManager.getInstance();
		gm.isUserBatting = true;
		gm.inningStats[0].runsScored = opponentRuns;
		gm.inningStats[0].ballsPlayed = 6;
		gm.inningStats[1].runsScored = userRuns;
		gm.inningStats[1].ballsPlayed = 6;
		// onMatchCompleted is non-public and takes no arguments, hence the reflection lookup with
		// Instance | NonPublic and a null argument list.
		typeof(GameManager).GetMethod("onMatchCompleted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gm, null);
	}

	/// <summary>
	/// Counts lines containing the text, not occurrences: a line holding it twice counts once.
	/// </summary>
	static int CountOf(string text, string part) { return text.Split('\n').Count(l => l.Contains(part)); }

	[Fact]
	public void UnlockingTakesThePriceAndRefusesWhenShort()
	{
		// 2500 coins with everything locked: the Asia cup's 2000 leaves 500, which is short of the
		// World Cup's 5000, so that unlock is refused and coins stay 500.
		SaveUser(2500, -1);
		StartGame();
		// Seeded after StartGame so the seed drives the tournament draws that follow rather than
		// startup.
		UnityEngine.Random.InitState(2);
		Click("setCurrentTab", "1");

		Click("onAsianCupBtn");
		Assert.Contains("tournament_unlock/unlock_text: Need 2000 To Unlock", Screen);
		Click("onUnlockTournamentYes");
		Assert.Contains("Congratulations... Tournament Unlocked", Screen);
		Assert.Equal(500, SavedUser.coinsEarned);
		Assert.Equal(999, SavedUser.asianUnlockstatus);
		Click("onTournamentUnlockOk");
		Assert.DoesNotContain("tournament_unlock", Screen);

		Click("onWorldCupTournamentBtn");
		Assert.Contains("Need 5000 To Unlock", Screen);
		Click("onUnlockTournamentYes");
		Assert.Contains("Sorry.... You Do Not Have Enough Coins To Unlock", Screen);
		Assert.Equal(500, SavedUser.coinsEarned);
		Assert.Equal(-1, SavedUser.worldcupUnlockstatus);
		Click("onUnlockTournamentCancel");
		Assert.DoesNotContain("tournament_unlock", Screen);

		// Once unlocked, the same button skips the unlock prompt and goes straight to team
		// selection.
		Click("onAsianCupBtn");
		Assert.Contains("panel team_selection", Screen);
		Assert.Contains("selected_overs: Selected Overs : 2", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StartingARunPlaysTheComputersMatchesUpToTheUsersFirst()
	{
		// 999 unlocks every tournament, so each button opens team selection directly.
		SaveUser(5000, 999);
		StartGame();
		UnityEngine.Random.InitState(3);
		StartRun("onAsianCupBtn", "Bangladesh");

		string menu = Screen;
		Assert.Contains("panel tournament_menu_panel", menu);
		Assert.Contains("next_match/teams: Bangladesh vs Sri Lanka", menu);
		// Index 2 means matches 0 and 1 belonged to computer teams and were already decided, which
		// the two "Won The Match" rows below confirm.
		Assert.Equal(2, Tm.currentMatchIndex);
		Assert.Equal(1, Tm.tournamentOvers);

		Click("onShowFixtures");
		string fixtures = Screen;
		Assert.Contains("fixture_row/teams: INDIA vs HONGKONG", fixtures);
		Assert.Equal(2, CountOf(fixtures, "Won The Match"));
		Assert.Contains("SRILANKA vs BANGLADESH", fixtures);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheMenuTakesTheFeeOrAVideoBeforeTheToss()
	{
		// 30 coins against a 25-coin fee: the first payment leaves 5, the second is refused, and
		// the video route starts the toss without charging.
		SaveUser(30, 999);
		StartGame();
		UnityEngine.Random.InitState(2);
		StartRun("onChampionsCupBtn", "England");

		Click("onPlayBtn");
		Assert.Contains("match_fee_info/info: Match Fee: 25 Coins", Screen);
		Click("onPayCoins");
		Assert.Equal(5, SavedUser.coinsEarned);
		Assert.Contains("panel toss_selection_obj", Screen);
		Assert.DoesNotContain("panel tournament_menu_panel", Screen);
		Assert.Equal(Team.ENGLAND, GameManager.getInstance().userTeamId);
		Assert.Equal(1, GameManager.getInstance().totalOvers);

		// Back to the menu as after the match (the saved match is cleared), now with 5 coins.
		GameManager.getInstance()._rmsManager.resetCurrentMatchRms();
		// Hiding the toss panel before showTournamentMenu leaves the tournament menu showing, so
		// the next onPlayBtn brings up the fee prompt again.
		Canvas.Find("toss_selection_obj").gameObject.SetActive(false);
		GameManager.getInstance().GetComponent<UIController>().showTournamentMenu();
		Click("onPlayBtn");
		Click("onPayCoins");
		Assert.Contains("no_coins_info/info: Not Enough Coins", Screen);
		Assert.Equal(5, SavedUser.coinsEarned);
		Click("onNoCoinsOk");
		Assert.DoesNotContain("match_fee", Screen);
		Click("onPlayBtn");
		Click("onWatchVideo");
		Assert.Contains("panel toss_selection_obj", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FixturesPageAndTheMenuExitsHome()
	{
		SaveUser(5000, 999);
		StartGame();
		UnityEngine.Random.InitState(2);
		StartRun("onT20Btn", "Scotland");

		Click("onShowFixtures");
		// Fixtures show 6 matches per page across 4 pages that wrap. Example: index 2 gives page 0
		// showing match 1; right shows page 1, match 7; two lefts land on page 3, match 19, since
		// (0 + 3) % 4 = 3.
		int page = Tm.currentMatchIndex / 6;
		Assert.Contains("fixture_row/match_no: " + (page * 6 + 1), Screen);
		Click("onRightBtn");
		Assert.Contains("fixture_row/match_no: " + ((page + 1) % 4 * 6 + 1), Screen);
		Click("onLeftBtn");
		Click("onLeftBtn");
		Assert.Contains("fixture_row/match_no: " + ((page + 3) % 4 * 6 + 1), Screen);
		Click("hideFixtures");
		Assert.Contains("next_match/teams: Scotland vs ", Screen);

		// No keeps the tournament menu; Yes returns to the main menu and hides the tournament
		// panel.
		Click("onExitBtn");
		Assert.Contains("exit_confirmation/question: Quit To Main Menu?", Screen);
		Click("onExitNoBtn");
		Assert.DoesNotContain("exit_confirmation", Screen);
		Click("onExitBtn");
		Click("onExitYesBtn");
		Assert.Contains("panel main_menu", Screen);
		Assert.DoesNotContain("tournament_menu_panel", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AMatchResultMovesTheStandingsAndSavesTheNextMatch()
	{
		SaveUser(5000, 999);
		StartGame();
		UnityEngine.Random.InitState(3);
		StartRun("onAsianCupBtn", "Bangladesh");

		// An 80 to 70 win records Bangladesh for match 2; the index jumps to 4 because match 3
		// belonged to computer teams and was decided on the way.
		EndUserMatch(80, 70);
		Assert.Equal(Team.BANGLADESH, Tm.getTournamentMatchWinners()[2]);
		Assert.Equal(4, Tm.currentMatchIndex);
		Assert.Equal(Team.HONGKONG, Tm.getOpponentTeam());
		TournamentManager.TournamentRMSData saved = (TournamentManager.TournamentRMSData)RmsManager.loadUserGameData("tournament_asian_cup");
		Assert.True(saved.isAvailable);
		Assert.Equal(4, saved.currentMatchIndex);
		Assert.Equal(Team.BANGLADESH, saved.tournamentMatchWinners[2]);
		// Standings slot 3 is Bangladesh: 2 points for the win, 80 runs scored and 70 given; slot
		// 2, the beaten Sri Lanka, gains one loss.
		TournamentManager.TournamentStandings bangladesh = saved.tournamentStatistics[3];
		Assert.Equal(2, bangladesh.points);
		Assert.Equal(80, bangladesh.runsScored);
		Assert.Equal(70, bangladesh.runsGiven);
		Assert.Equal(1, saved.tournamentStatistics[2].matchesLose);

		GameManager.getInstance().GetComponent<UIController>().showTournamentMenu();
		Assert.Contains("next_match/teams: Bangladesh vs HongKong", Screen);

		// A 60 to 90 loss records HongKong as winner of match 4.
		EndUserMatch(60, 90);
		Assert.Equal(Team.HONGKONG, Tm.getTournamentMatchWinners()[4]);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("onAsianCupBtn", "India", Team.INDIA, true)]
	[InlineData("onChampionsCupBtn", "South Africa", Team.SOUTHAFRICA, true)]
	[InlineData("onT20Btn", "Scotland", Team.SCOTLAND, true)]
	[InlineData("onIplBtn", "Rajasthan", Team.RAJASTHAN, true)]
	[InlineData("onWorldCupTournamentBtn", "India", Team.INDIA, true)]
	[InlineData("onWorldCupTournamentBtn", "Zimbabwe", Team.ZIMBABWE, true)]
	[InlineData("onWorldCupTournamentBtn", "India", Team.INDIA, false)]
	[InlineData("onIplBtn", "Rajasthan", Team.RAJASTHAN, false)]
	public void EachFormatPlaysThroughToAWinner(string button, string name, Team team, bool userWins)
	{
		// Every team pairs with every button; seed 5 fixes the computer results so each case is
		// repeatable.
		SaveUser(5000, 999);
		StartGame();
		UnityEngine.Random.InitState(5);
		StartRun(button, name);

		int userMatches = 0;
		// The 30-match cap turns a run that never finishes into a failed assertion at the check
		// below rather than an endless loop.
		while (!Tm.getIstournamentCompleted() && userMatches < 30)
		{
			List<TournamentManager.MatchSchedule> s = Tm.getTournamentSchedule();
			Assert.True(s[Tm.currentMatchIndex].team1 == team || s[Tm.currentMatchIndex].team2 == team);
			Assert.NotEqual(Team.TBD, Tm.getOpponentTeam());
			Assert.NotEqual(team, Tm.getOpponentTeam());
			if (userWins) EndUserMatch(100, 90); else EndUserMatch(90, 100);
			userMatches++;
		}
		Assert.True(Tm.getIstournamentCompleted());
		// One winner per scheduled match means computer matches, playoffs included, were all
		// decided.
		Assert.Equal(Tm.totalTournamentMatches, Tm.getTournamentMatchWinners().Count);
		// Playoff slots start as TBD; none may remain, and no team may be drawn against itself.
		Assert.DoesNotContain(Tm.getTournamentSchedule(), m => m.team1 == Team.TBD || m.team2 == Team.TBD || m.team1 == m.team2);
		TournamentManager.MatchSchedule final = Tm.getTournamentSchedule()[Tm.totalTournamentMatches - 1];
		Assert.Contains(Tm.getTournamentWinner(), new[] { final.team1, final.team2 });
		if (userWins) Assert.Equal(team, Tm.getTournamentWinner());
		else Assert.NotEqual(team, Tm.getTournamentWinner());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheWinnerIsPaidOnceAndCanPlayAgain()
	{
		// Starting at 1000, the 16000 checked below means the win adds 15000; the second
		// showTournamentMenu leaves it at 16000 because isCoinsCollected is saved as 999.
		SaveUser(1000, 999);
		StartGame();
		UnityEngine.Random.InitState(2);
		StartRun("onChampionsCupBtn", "India");
		while (!Tm.getIstournamentCompleted()) EndUserMatch(100, 90);
		UIController ui = GameManager.getInstance().GetComponent<UIController>();

		ui.showTournamentMenu();
		string menu = Screen;
		Assert.Contains("next_match/heading: Tournament Completed", menu);
		Assert.Contains("next_match/teams: Winner  :  India", menu);
		Assert.Contains("play_again_btn/label: Play Again", menu);
		Assert.Contains("tournament_won/info", menu);
		Assert.Equal(16000, User.coinsEarned);
		ui.showTournamentMenu();
		Assert.Equal(16000, User.coinsEarned);
		Assert.Equal(999, ((TournamentManager.TournamentRMSData)RmsManager.loadUserGameData("tournament_champions_trophy")).isCoinsCollected);

		Click("onShowFixtures");
		// The Champions Trophy has 13 matches, so the finished run's fixtures open on the page
		// showing match 13.
		Assert.Contains("fixture_row/match_no: 13", Screen);
		Click("hideFixtures");
		Click("hideTournamentWin");
		// Play Again resets the run: index 0, not completed, and the saved record marked
		// unavailable, so picking a team starts a new run.
		Click("onPlayAgainBtn");
		Assert.Contains("panel team_selection", Screen);
		Assert.DoesNotContain("tournament_menu_panel", Screen);
		Assert.Equal(0, Tm.currentMatchIndex);
		Assert.False(Tm.getIstournamentCompleted());
		Assert.False(((TournamentManager.TournamentRMSData)RmsManager.loadUserGameData("tournament_champions_trophy")).isAvailable);
		PickTeam("India");
		Assert.Contains("next_match/heading: Next Match", Screen);
		Assert.Contains("next_match/teams: India vs ", Screen);
		Assert.True(Canvas.Find("tournament_menu_panel").GetComponent<TournamentMenu>().userFlag.gameObject.activeInHierarchy);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ThePrizeIsInTheSavedCoinsAfterARestart()
	{
		SaveUser(1000, 999);
		StartGame();
		UnityEngine.Random.InitState(2);
		StartRun("onChampionsCupBtn", "India");
		while (!Tm.getIstournamentCompleted()) EndUserMatch(100, 90);
		GameManager.getInstance().GetComponent<UIController>().showTournamentMenu();
		Click("onExitBtn");
		Click("onExitYesBtn");
		Assert.Contains("main_menu/coins_label: 16000", Screen);

		// Host.Reset then StartGame reloads from storage, so the 16000 label proves the prize was
		// saved, not only held in memory.
		Host.Reset();
		StartGame();
		Assert.Contains("main_menu/coins_label: 16000", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AResumedRunContinuesAtTheSavedMatch()
	{
		SaveUser(5000, 999);
		StartGame();
		UnityEngine.Random.InitState(3);
		StartRun("onAsianCupBtn", "Bangladesh");
		EndUserMatch(80, 70);
		// ToList copies the winners before the restart, so the comparison uses the values from
		// before it.
		List<Team> winners = Tm.getTournamentMatchWinners().ToList();
		string next = "next_match/teams: Bangladesh vs HongKong";

		Host.Reset();
		StartGame();
		// A different seed from the first run's 3, so the resumed state has to come from the save
		// rather than a repeated draw.
		UnityEngine.Random.InitState(2);
		Click("setCurrentTab", "1");
		Click("onAsianCupBtn");
		Assert.Contains("panel resume_confirmation", Screen);
		// Clicks onResume on the resume_confirmation panel by name, then runs one frame before
		// Screen is read.
		Host.Click("resume_confirmation", "onResume");
		Host.Frame();
		Assert.Contains(next, Screen);
		Assert.Equal(4, Tm.currentMatchIndex);
		Assert.Equal(winners, Tm.getTournamentMatchWinners());
		Assert.Equal(1, Tm.tournamentOvers);
		Click("onPlayBtn");
		Click("onPayCoins");
		Assert.Equal(Team.HONGKONG, GameManager.getInstance().opponentTeamId);
		Assert.Equal(1, GameManager.getInstance().totalOvers);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AResumedRunKeepsItsFixturesIntoThePlayoffs()
	{
		SaveUser(5000, 999);
		StartGame();
		// Each round restarts and resumes the run, then checks that index, opponent and whole
		// schedule match the saved ones, through the league into the playoffs.
		UnityEngine.Random.InitState(15);
		StartRun("onIplBtn", "Bangalore");
		int played = 0;
		while (!Tm.getIstournamentCompleted())
		{
			Team opponent = Tm.getOpponentTeam();
			int index = Tm.currentMatchIndex;
			// Copied before Host.Reset so the check after resuming compares against the schedule
			// from before the restart.
			List<TournamentManager.MatchSchedule> fixtures = Tm.getTournamentSchedule().ToList();
			Host.Reset();
			StartGame();
			// The seed changes every round, so a redraw of fixtures after resuming would show up
			// as a mismatch.
			UnityEngine.Random.InitState(played);
			Click("setCurrentTab", "1");
			Click("onIplBtn");
			Host.Click("resume_confirmation", "onResume");
			Host.Frame();
			Assert.Equal(index, Tm.currentMatchIndex);
			Assert.Equal(opponent, Tm.getOpponentTeam());
			Assert.NotEqual(Team.BANGALORE, opponent);
			Assert.Equal(fixtures, Tm.getTournamentSchedule());
			// The first league match lost, the rest won.
			if (played++ == 0) EndUserMatch(90, 100); else EndUserMatch(100, 90);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ATournamentPickedAfterAnotherStartsAtItsFirstMatch()
	{
		SaveUser(5000, 999);
		StartGame();
		UnityEngine.Random.InitState(2);
		StartRun("onWorldCupTournamentBtn", "Zimbabwe");
		while (!Tm.getIstournamentCompleted()) EndUserMatch(100, 90);
		GameManager.getInstance().GetComponent<UIController>().showTournamentMenu();
		Click("onExitBtn");
		Click("onExitYesBtn");

		// After a completed World Cup, the Asia cup still starts at its own index 2 with its own
		// opponent, and its full run records 16 winners.
		StartRun("onAsianCupBtn", "Bangladesh");
		Assert.Equal(2, Tm.currentMatchIndex);
		Assert.Contains("next_match/teams: Bangladesh vs Sri Lanka", Screen);
		while (!Tm.getIstournamentCompleted()) EndUserMatch(100, 90);
		Assert.Equal(16, Tm.getTournamentMatchWinners().Count);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FixturesOpenAPageThatExists()
	{
		SaveUser(5000, 999);
		StartGame();
		UnityEngine.Random.InitState(1);
		StartRun("onChampionsCupBtn", "India");
		while (!Tm.getIstournamentCompleted()) EndUserMatch(100, 90);
		GameManager.getInstance().GetComponent<UIController>().showTournamentMenu();
		// 13 matches on pages of 13 rows: one page, which the finished run's index (13) points past.
		Canvas.Find("tournament_menu_panel").GetComponent<TournamentMenu>().tournamentFixtures.totalRowsPerTable = 13;
		Click("onShowFixtures");
		Assert.Contains("fixture_row(Clone)/match_no: 13", Screen);
		Click("onExitBtn");
		Click("onExitYesBtn");

		// A world T20 match left on page 3 of 4, then the Asia cup's 3 pages in the same menu.
		StartRun("onT20Btn", "Scotland");
		while (Tm.currentMatchIndex < 18) EndUserMatch(100, 90);
		GameManager.getInstance().GetComponent<UIController>().showTournamentMenu();
		Click("onShowFixtures");
		Assert.Contains("fixture_row/match_no: 19", Screen);
		Click("hideFixtures");
		// Starts the T20 match for real: pay, call heads, bat if the toss was won, then pick
		// players, so the menu is left on the T20's page before quitting from the pause menu.
		Click("onPlayBtn");
		Click("onPayCoins");
		Click("onHeadsBtn");
		Host.Frames(3);
		if (Canvas.Find("toss_selection_obj").Find("bat_bowl_btns").gameObject.activeSelf) Click("onBatBtn");
		Host.Frames(3);
		Host.Tap(640, 360);
		Host.Frames(1);
		// Batting needs two batsmen, indexes 0 and 1; bowling needs one bowler.
		if (Screen.Contains("panel batsman_selection")) { Click("onBatsmanSelect", "0"); Click("onSelect"); Click("onBatsmanSelect", "1"); Click("onSelect"); }
		else { Click("onBowlerSelect", "0"); Click("onSelect"); }
		Host.Frames(2);
		Click("showPauseMenu");
		Click("onExit");
		Host.Click("exit_confirmation", "onYes");
		Host.Frame();
		Assert.Contains("panel main_menu", Screen);

		// The Asia cup has only 3 pages, so its fixtures must open on its own first page, match 1,
		// not on page 3 from the T20 run.
		StartRun("onAsianCupBtn", "Bangladesh");
		Click("onShowFixtures");
		Assert.Contains("fixture_row/match_no: 1", Screen);
		Assert.Empty(Host.Errors);
	}
}
