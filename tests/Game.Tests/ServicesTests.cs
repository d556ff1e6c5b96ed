/*
 * Tests start the game and drive main-menu services with Click. Results are read in three places:
 * the rendered Screen, the host output log (Said) for stubbed services such as purchases, ads and
 * sign-in, and the user data. That data is read both in memory (Live) and reloaded from storage
 * (Saved). Comparing Live with Saved shows whether a change was stored and not just applied. A
 * fixed seed is set in the tests whose squad numbers depend on it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The main menu's services: shop, free coins, achievements, high scores, sign-in, Facebook, squad editor, ads.</summary>
public class ServicesTests : GameTest
{
	/// <summary>
	/// Reloads from storage on every read, so each access sees what was last saved.
	/// </summary>
	static RmsManager.UserData Saved { get { return (RmsManager.UserData)RmsManager.loadUserGameData("UserData"); } }
	/// <summary>
	/// The in-memory user data the game works on; tests also write it directly to set up a player.
	/// </summary>
	static RmsManager.UserData Live { get { return GameManager.getInstance()._rmsManager.userGameData; } }
	/// <summary>
	/// The whole output log since start, so Contains matches anything printed earlier in the test.
	/// </summary>
	static string Said { get { return Host.output.ToString(); } }

	[Fact]
	public void PurchaseLetThroughAddsThePacksCoinsAndARefusedOneNone()
	{
		UnityEngine.Random.InitState(1);
		StartGame();
		Click("setCurrentTab", "4");
		Click("onBuyItem", "0");
		// A purchase that is not let through adds nothing, leaving the starting 5000.
		Assert.Contains("purchase refused: coins_pack_1 (not paid)", Said);
		Assert.Equal(5000, Live.coinsEarned);

		int[] packs = { 1000, 2500, 10000 };
		int coins = 5000;
		for (int i = 0; i < packs.Length; i++)
		{
			// Called before every purchase in the loop, since the first purchase above shows one
			// not let through is refused.
			UnityEngine.Purchasing.UnityPurchasing.AllowNextPurchase();
			Click("onBuyItem", "" + i);
			// Running totals: 5000 + 1000 = 6000, + 2500 = 8500, + 10000 = 18500.
			coins += packs[i];
			Assert.Equal(coins, Live.coinsEarned);
			Assert.Equal(coins, Saved.coinsEarned);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FreeCoinsAdd25ThatStayAfterARestart()
	{
		UnityEngine.Random.InitState(1);
		StartGame();
		Click("setCurrentTab", "4");
		Click("getFreeeCoins");
		Assert.Contains("ad shown: watch and engage", Said);
		Assert.Contains("coins_label: 5025", Screen);
		Assert.Equal(5025, Saved.coinsEarned);

		// The restart shows the 25 coins (5000 + 25 = 5025) were stored, not only shown.
		Host.Reset();
		StartGame();
		Assert.Contains("coins_label: 5025", Screen);
		Assert.Empty(Host.Errors);
	}

	/// <summary>Reports as MatchSummary does at a match's end (UIController.onAchievement, LeaderBoards.submitLeaderBoardScore with its ids).</summary>
	static void ReportAsAMatchEnd(int points, int runs)
	{
		GameManager.getInstance().GetComponent<UIController>().onAchievement(UIController.Achievemnts.ACHIEVEMENT_WIN_FIRST_MATCH);
		// Points and runs go to separate leaderboards: 120 shows on the default tab and 45 only on
		// the runs tab.
		LeaderBoards.submitLeaderBoardScore(GPGSId.leaderboard_totalpoins, points);
		LeaderBoards.submitLeaderBoardScore(GPGSId.leaderboard_totoal_runs, runs);
	}

	[Fact]
	public void AchievementsListWhatTheMatchReported()
	{
		StartGame();
		Click("onShowAllAchievements");
		// Before any report the list is empty; after it the achievement shows at 100%.
		Assert.Contains("achievements: none", Said);
		ReportAsAMatchEnd(120, 45);
		Click("onShowAllAchievements");
		Assert.Contains("achievements: " + GPGSId.achievement_win_first_match + " 100%", Said);
	}

	[Fact]
	public void HighScoresShowTheSubmittedScoresPerTypeAndClose()
	{
		StartGame();
		ReportAsAMatchEnd(120, 45);
		Click("showHeighScores");
		Assert.Contains("panel high_scores", Screen);
		Assert.Contains("rows/leaderboard_row(Clone)/rank: 1", Screen);
		Assert.Contains("rows/leaderboard_row(Clone)/name: Player", Screen);
		Assert.Contains("rows/leaderboard_row(Clone)/score: 120", Screen);
		Click("onRunsBtn");
		Assert.Contains("runs_btn/label: Runs (000000)", Screen);
		Assert.Contains("rows/leaderboard_row(Clone)/score: 45", Screen);
		Assert.DoesNotContain("score: 120", Screen);
		Click("onBackBtn");
		Assert.DoesNotContain("panel high_scores", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SignInHidesItsPrompt()
	{
		// The player turns down both sign-ins at the start: the splash's and the game scene's.
		Environment.SetEnvironmentVariable("PLAY_GAMES_DECLINE", "2");
		// The finally clears the variable even if StartGame throws, so it cannot carry into later
		// tests.
		try
		{
			StartGame();
		}
		finally
		{
			Environment.SetEnvironmentVariable("PLAY_GAMES_DECLINE", null);
		}
		Click("setCurrentTab", "3");
		Click("onMultiplayerFullMatch");
		Assert.Contains("sign_in_notification/label", Screen);
		Click("onSignInToGoogle");
		Assert.DoesNotContain("sign_in_notification", Screen);
		Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated());
	}

	[Fact]
	public void FacebookLoginIsRefusedAndItsButtonStays()
	{
		StartGame();
		Click("fbLogin");
		Assert.Contains("Facebook login refused", Said);
		Assert.Contains("fb_login_btn/label: Login With Facebook", Screen);
		Click("likeUsOnFacebook");
		// The like button only opens a page, which shows up in the output.
		Assert.Contains("URL opened: https://www.facebook.com/", Said);
	}

	[Fact]
	public void SquadEditChargesItsFeeAndShowsThePlayer()
	{
		UnityEngine.Random.InitState(1);
		StartGame();
		Click("setCurrentTab", "3");
		Click("onUpdatePlayers");
		Click("onSelectPlayer", "2");
		Click("onUpdatePlayer");
		// The new name is typed through Host.Run before setPalyerName takes it.
		Host.Run(new StringReader("type New Opener"));
		Click("setPalyerName");
		Click("onUpdateBattingHand");
		Click("onUpdateBattingSkill");
		// 100 base, 100 for the hand, 10 x the new batting skill (41 + 5).
		Assert.Contains("coins_to_pay: Coins To Pay: 660", Screen);
		Click("onSaveBtn");
		Assert.Contains("rows/row_2/name: New Opener", Screen);
		Assert.Contains("rows/row_2/batting: 92", Screen);
		// 5000 - 660 = 4340. The row shows batting 92 for a stored skill of 46, twice the stored
		// value.
		Assert.Equal(4340, Saved.coinsEarned);
		Assert.Equal("New Opener", Saved.multiplayerPlayers[2].playerName);
		Click("onClosePlayersUpdate");
		Assert.Contains("coins_label: 4340", Screen);
	}

	[Fact]
	public void SquadSaveIsRefusedWhenCoinsAreShort()
	{
		UnityEngine.Random.InitState(1);
		RmsManager.SaveData("UserData", new RmsManager.UserData { coinsEarned = 150 });
		StartGame();
		Click("setCurrentTab", "3");
		Click("onUpdatePlayers");
		char hand = Live.multiplayerPlayers[0].battingHand;
		Click("onUpdatePlayer");
		Click("onUpdateBattingHand");
		// 100 base and 100 for the hand: more than the 150 coins.
		Click("onSaveBtn");
		Assert.Contains("players/coins_notification/label: Not Enough Coins", Screen);
		Assert.Equal(150, Live.coinsEarned);
		// The refused save leaves both the coins and the batting hand unchanged in live data.
		Assert.Equal(hand, Live.multiplayerPlayers[0].battingHand);
		Click("onGetCoinsBtn");
		// Get coins leaves the squad panel for the shop tab.
		Assert.DoesNotContain("main_menu/players/", Screen);
		Assert.Contains("shop_tab/label: Shop (000000)", Screen);
	}

	[Fact]
	public void MultiplayersGetCoinsOpensTheShop()
	{
		RmsManager.SaveData("UserData", new RmsManager.UserData { coinsEarned = 150 });
		StartGame();
		Click("setCurrentTab", "3");
		Click("onMultiplayerFullMatch");
		Click("onGetCoins");
		Assert.Contains("shop_tab/label: Shop (000000)", Screen);
		Assert.Contains("shop_menu/1000_coins_btn/label: 1000 Coins", Screen);
	}

	[Fact]
	public void SquadSkillsStopAtTheTopAndEachRiseIsCharged()
	{
		UnityEngine.Random.InitState(1);
		StartGame();
		// Skills of 48 and 45 let one rise take each to the top of 50, shown as 100.
		Live.multiplayerPlayers[2].battingSkill = 48;
		Live.multiplayerPlayers[2].bowlingSkill = 45;
		Click("setCurrentTab", "3");
		Click("onUpdatePlayers");
		Click("onSelectPlayer", "2");
		Click("onUpdatePlayer");
		Click("onUpdateBattingSkill");
		Click("onUpdateBowlingSkill");
		// 100 base and 10 x 50 for each skill raised to the top.
		Assert.Contains("coins_to_pay: Coins To Pay: 1100", Screen);
		Assert.Contains("player_update/batting_skill: 100", Screen);
		Click("onSaveBtn");
		Assert.Contains("rows/row_2/batting: 100", Screen);
		Assert.Contains("rows/row_2/bowling: 100", Screen);
		// 5000 - 1100 = 3900.
		Assert.Equal(3900, Saved.coinsEarned);
	}

	/// <summary>The main menu reloads the save each time it is shown; the editor must list that data, not the first.</summary>
	[Fact]
	public void SquadEditShowsAfterTheMainMenuReloaded()
	{
		UnityEngine.Random.InitState(1);
		StartGame();
		Click("setCurrentTab", "3");
		Click("onUpdatePlayers");
		Click("onClosePlayersUpdate");
		// Going to play and back makes the main menu reload the save. The later edit must act on
		// that reloaded data, storing 46 (41 + 5), shown as 92.
		Click("onPlayBtn");
		Click("onBackBtn");
		Click("setCurrentTab", "3");
		Click("onUpdatePlayers");
		Click("onSelectPlayer", "2");
		Click("onUpdatePlayer");
		Click("onUpdateBattingSkill");
		Click("onSaveBtn");
		Assert.Contains("rows/row_2/batting: 92", Screen);
		Assert.Equal(46, Saved.multiplayerPlayers[2].battingSkill);
	}

	[Fact]
	public void InterstitialShowsAtTheMainMenusBackGate()
	{
		StartGame();
		// The first request only loads the ad; the next opening of the exit dialog shows it.
		Host.Key(KeyCode.Escape);
		Host.Key(KeyCode.Escape);
		Assert.DoesNotContain("ad shown", Said);
		Host.Key(KeyCode.Escape);
		Assert.Contains("ad shown: interstitial", Said);
		Assert.Contains("panel exit_confirmation", Screen);
	}
}
