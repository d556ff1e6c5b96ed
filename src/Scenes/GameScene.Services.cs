using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
	/// <summary>
	/// Tournaments, high scores, multiplayer, Facebook and ads: the tournament menu and high scores
	/// prefabs, the multiplayer waiting room, players intro and popups, the Facebook login button
	/// and the ad SDK's host.
	/// </summary>
	static void BuildServices()
	{
		ui.tournamentMenuObj = BuildTournamentMenu();
		ui.highScoresObjPref = BuildHighScores();
		BuildMultiplayer();

		FBHandler fb = Obj<FBHandler>("fb_handler", null);
		fb.loginBtn = MenuButton("fb_login_btn", ui.mainMenuObj.transform, "Login With Facebook");
		Obj<ZedoIntegration>("zedo_ads", null);
	}

	/// <summary>
	/// The between-matches screen, copied under the canvas by UIController.showTournamentMenu,
	/// which looks its copy up by this name.
	/// </summary>
	static GameObject BuildTournamentMenu()
	{
		TournamentMenu tm = Ui<TournamentMenu>("tournament_menu_panel", null);
		Transform t = tm.transform;
		tm.userFlag_2 = Ui<Image>("user_team_flag", t);

		tm.tournamentMenuObj = Ui("next_match", t);
		Transform menu = tm.tournamentMenuObj.transform;
		tm.nextMatchHeading = Label("heading", menu, "Next Match");
		tm.userFlag = Ui<Image>("user_flag", menu);
		tm.vsTeamLabel = Label("teams", menu);
		tm.aiFlag = Ui<Image>("opponent_flag", menu);
		tm.btnsContainer = Ui("buttons", menu);
		Transform btns = tm.btnsContainer.transform;
		tm.playBtn = MenuButton("play_btn", btns, "Play");
		tm.playAgainBtn = Inactive(MenuButton("play_again_btn", btns, "Play Again"));
		MenuButton("fixtures_btn", btns, "Fixtures");
		MenuButton("exit_btn", btns, "Exit");
		tm.resumeOptions = Inactive(Ui("resume_options", menu));
		MenuButton("resume_btn", tm.resumeOptions.transform, "Resume");
		tm.exitConfirmation = Inactive(Ui("exit_confirmation", menu));
		Label("question", tm.exitConfirmation.transform, "Quit To Main Menu?");
		MenuButton("yes_btn", tm.exitConfirmation.transform, "Yes");
		MenuButton("no_btn", tm.exitConfirmation.transform, "No");

		tm.tournamentFixtures = BuildFixtures(t);

		tm.matchFeeConfirmationObj = Inactive(Ui("match_fee", t));
		Transform fee = tm.matchFeeConfirmationObj.transform;
		tm.matchFeeInfoObj = Ui("match_fee_info", fee);
		Label("info", tm.matchFeeInfoObj.transform, "Match Fee: 25 Coins");
		MenuButton("pay_btn", tm.matchFeeInfoObj.transform, "Pay 25 Coins");
		MenuButton("watch_video_btn", tm.matchFeeInfoObj.transform, "Watch A Video");
		MenuButton("cancel_btn", tm.matchFeeInfoObj.transform, "Cancel");
		tm.noCoinsInfoObj = Inactive(Ui("no_coins_info", fee));
		Label("info", tm.noCoinsInfoObj.transform, "Not Enough Coins");
		MenuButton("ok_btn", tm.noCoinsInfoObj.transform, "OK");

		tm.tournamentWinObj = Inactive(Ui("tournament_won", t));
		Label("info", tm.tournamentWinObj.transform, "Congratulations! You Won The Tournament. Prize Coins Added");
		MenuButton("ok_btn", tm.tournamentWinObj.transform, "OK");
		return Prefab(tm.gameObject);
	}

	/// <summary>
	/// Fixture pages: child 0 of the pages container is the first page, whose child 0 is the row
	/// kept between rebuilds; more rows and pages are copied from the two prefabs.
	/// </summary>
	static TournamentFixtures BuildFixtures(Transform parent)
	{
		TournamentFixtures f = Ui<TournamentFixtures>("fixtures", parent);
		Transform t = f.transform;
		Label("title", t, "Fixtures");
		f.userTeamFlag = Ui<Image>("user_team_flag", t);
		f.tablesContainer = Ui("pages", t);
		FixtureRow(Ui("fixtures_page", f.tablesContainer.transform).transform);
		GameObject page = Ui("fixtures_page", null);
		for (int i = 0; i < f.totalRowsPerTable; i++) FixtureRow(page.transform);
		f.fixtureTable = Prefab(page);
		f.fixtureRow = Prefab(FixtureRow(null));
		MenuButton("left_btn", t, "<");
		MenuButton("right_btn", t, ">");
		MenuButton("back_btn", t, "Back");
		Inactive(f.gameObject);
		return f;
	}

	static GameObject FixtureRow(Transform page)
	{
		GameObject row = Ui("fixture_row", page);
		Label("match_no", row.transform);
		Label("teams", row.transform);
		Label("result", row.transform);
		return row;
	}

	/// <summary>
	/// The high scores screen (UIController.onShowHeighScores): filter buttons, each with its
	/// caption as child 0, and the rows LeaderBoards fills per loaded score.
	/// </summary>
	static GameObject BuildHighScores()
	{
		GameObject panel = Ui("high_scores", null, typeof(LeaderboardsMenu), typeof(LeaderBoards));
		LeaderboardsMenu menu = panel.GetComponent<LeaderboardsMenu>();
		LeaderBoards boards = panel.GetComponent<LeaderBoards>();
		Transform t = panel.transform;
		Label("title", t, "High Scores");

		menu.scoreTypeSprite_Active = Art("ui/leaderboards/score_type_active");
		menu.scoreTypeSprite_Normal = Art("ui/leaderboards/score_type_normal");
		menu.timeSpanSprite_Active = Art("ui/leaderboards/time_span_active");
		menu.timeSpanSprite_Normal = Art("ui/leaderboards/time_span_normal");
		menu.globalSpriteActive = Art("ui/leaderboards/global_active");
		menu.globalSpriteNormal = Art("ui/leaderboards/global_normal");
		menu.friendsSpriteActive = Art("ui/leaderboards/friends_active");
		menu.friendsSpriteNormal = Art("ui/leaderboards/friends_normal");

		// Index order as updateUIItems highlights them.
		string[] scoreTypes = { "Points", "Runs", "Fours", "Sixes", "Wickets" };
		menu.scoreTypeBtns = new Image[scoreTypes.Length];
		for (int i = 0; i < scoreTypes.Length; i++)
			menu.scoreTypeBtns[i] = MenuButton(scoreTypes[i].ToLower() + "_btn", t, scoreTypes[i]).GetComponent<Image>();
		string[] timeSpans = { "All Time", "Weekly", "Daily" };
		menu.timeSpanBtns = new Image[timeSpans.Length];
		for (int i = 0; i < timeSpans.Length; i++)
			menu.timeSpanBtns[i] = MenuButton(timeSpans[i].ToLower().Replace(' ', '_') + "_btn", t, timeSpans[i]).GetComponent<Image>();
		menu.collectionGlobalBtn = MenuButton("global_btn", t, "Global").GetComponent<Image>();
		menu.collectionFriendsBtn = MenuButton("friends_btn", t, "Friends").GetComponent<Image>();

		boards.leaderBoardContainer = Ui("rows", t).transform;
		boards.leaderBoardRow_1 = Art("ui/leaderboards/row_1");
		boards.leaderBoardRow_2 = Art("ui/leaderboards/row_2");
		GameObject row = Ui("leaderboard_row", null, typeof(Image));
		Label("rank", row.transform);
		Label("name", row.transform);
		Label("score", row.transform);
		Ui<Image>("picture", row.transform);
		boards.leadeBoardRow = Prefab(row);

		MenuButton("back_btn", t, "Back");
		return Prefab(panel);
	}

	/// <summary>
	/// MultiplayerController's screens: the waiting room and the in-game opponent badge on the
	/// canvas, the players intro on its own canvas (show3dCanvas swaps the two), and the popups it
	/// creates under the canvas by prefab name.
	/// </summary>
	static void BuildMultiplayer()
	{
		MultiplayerController mc = managerObj.GetComponent<MultiplayerController>();
		mc.canvas_2d = canvas.gameObject;

		mc.waitingObj = Inactive(Ui("multiplayer_waiting", canvas));
		Transform w = mc.waitingObj.transform;
		Label("title", w, "Searching For An Opponent");
		mc.waitingIconObj = Ui("waiting_icon", w, typeof(Image));
		mc.waitingTimeLabel = Label("waiting_time", w);
		mc.waitingCancelBtn = MenuButton("cancel_btn", w, "Cancel");
		mc.waitingMainmenuBtn = Inactive(MenuButton("main_menu_btn", w, "Main Menu"));
		mc.waitingSearchAgainBtn = Inactive(MenuButton("search_again_btn", w, "Search Again"));

		ui.multiplayerGameviewOpponentInfo = Inactive(Ui("opponent_info", canvas));
		mc.gameViewProfilePic = Ui<Image>("opponent_picture", ui.multiplayerGameviewOpponentInfo.transform);
		mc.gameViewOpponentName = Label("opponent_name", ui.multiplayerGameviewOpponentInfo.transform);

		mc.canvas_3d = Inactive(Ui("canvas_3d", null, typeof(Canvas)));
		mc.playersIntroObj = Inactive(Ui("players_intro", mc.canvas_3d.transform));
		Transform intro = mc.playersIntroObj.transform;
		Label("title", intro, "Playing XI");
		// Child 1 lists the user's players, child 2 the opponent's; each row's child 0 is the name.
		foreach (string side in new[] { "your_players", "opponent_players" })
		{
			Transform list = Ui(side, intro).transform;
			for (int i = 1; i <= 11; i++) Label("name", Ui("player_" + i, list).transform);
		}

		GameObject collecting = Ui("multiplayer_players_data", null);
		Label("info", collecting.transform, "Exchanging Team Players");
		mc.playersdataCollectionPref = Prefab(collecting);

		GameObject notification = Ui("multiplayer_notification", null);
		Label("message", notification.transform);
		mc.notification_1_pref = Prefab(notification);

		GameObject challenge = Ui("multiplayer_challenge", null, typeof(MultiplayerChallenge));
		Label("info", challenge.transform, "Your Opponent Wants A Rematch");
		MenuButton("accept_btn", challenge.transform, "Accept");
		MenuButton("reject_btn", challenge.transform, "Reject");
		mc.multiplayerChallengePref = Prefab(challenge);

		GameObject opponentLeft = Ui("multiplayer_opponent_left", null, typeof(MultiplayerOpponentLeft));
		Label("info", opponentLeft.transform, "Your Opponent Left The Match");
		MenuButton("new_match_btn", opponentLeft.transform, "New Match");
		MenuButton("main_menu_btn", opponentLeft.transform, "Main Menu");
		mc.multiplayerOpponentLeftPref = Prefab(opponentLeft);

		// null means no score message yet (GameManager.onRunsScored reads the fields of any non-null array).
		mc.lastBallScoreMsg = null;
	}
}
