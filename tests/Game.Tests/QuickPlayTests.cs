/*
 * Drives the start of a quick match through the menus with a fixed random seed, then checks what
 * the batting, bowling and resume screens show. StartQuickMatch is the shared setup for every
 * test. Each test reads the rendered Screen text, and those that check for errors do so last.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class QuickPlayTests : GameTest
{
	/// <summary>Team selection, a won toss (seed 1, tails), bat or bowl, loading and the teams' intro.</summary>
	static void StartQuickMatch(bool bat)
	{
		// Seeding before StartGame fixes the toss, so tails wins and the toss assertion below
		// holds.
		UnityEngine.Random.InitState(1);
		StartGame();
		Click("onPlayBtn");
		Click("onPlaybtn");
		Click("onTailsBtn");
		Host.Frames(3);
		Assert.Contains("instruction_label: You Won The Toss", Screen);
		Click(bat ? "onBatBtn" : "onBowlBtn");
		Host.Frames(3);
		Assert.Contains("panel team_flags_entry", Screen);
		// The tap dismisses the teams' intro, so the selection panel for the chosen side is on
		// screen when the method returns.
		Host.Tap(640, 360);
		Host.Frames(1);
	}

	[Fact]
	public void UserBatsAfterPickingTheOpeners()
	{
		StartQuickMatch(true);
		string team = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).shortName;
		Assert.Contains("batsman_selection/rows/row_10/name: " + team + " Player 11", Screen);
		// Openers are picked by row index, here rows 2 then 5, and each pick needs its own
		// onSelect.
		Click("onBatsmanSelect", "2");
		Click("onSelect");
		Click("onBatsmanSelect", "5");
		Click("onSelect");
		Host.Frames(1);
		Assert.Contains("score_bar/batting_team_score_label: " + team.ToUpper() + " 0/0", Screen);
		Assert.Contains("score_bar/overs_label: Ovrs 0.0/2", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void UserBowlingListsOnlyTheBowlers()
	{
		StartQuickMatch(false);
		// Only name lines under bowler_selection/rows are counted. Six rows running from Player 6
		// to Player 11 show the list starts at the sixth player.
		string[] rows = Screen.Split('\n').Where(l => l.Contains("bowler_selection/rows/") && l.Contains("/name: ")).ToArray();
		Assert.Equal(6, rows.Length);
		Assert.EndsWith("Player 6", rows[0]);
		Assert.EndsWith("Player 11", rows[5]);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SavedQuickMatchOffersToResume()
	{
		StartQuickMatch(true);
		TournamentManager.TournamentTeamIds user = GameManager.getInstance().userTeamId;
		// Host.Reset and StartGame restart the game, so the offer to resume and the restored user
		// team show the started match was saved.
		Host.Reset();
		StartGame();
		Click("onPlayBtn");
		Assert.Contains("panel resume_confirmation", Screen);
		Host.Click("resume_confirmation", "onResume");
		Host.Frames(3);
		Assert.Contains("panel team_flags_entry", Screen);
		Assert.Equal(user, GameManager.getInstance().userTeamId);
		Assert.Empty(Host.Errors);
	}
}
