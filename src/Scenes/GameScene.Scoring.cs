using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
	/// <summary>
	/// Score displays and summaries: the score bar and its pitch text, the flip boards, commentary,
	/// the between-ball add-ons, the scorecard, the end-of-over, match summary and coins panels,
	/// the batsman cards and the achievement popups.
	/// </summary>
	static void BuildScoring()
	{
		gm._scoreBar = BuildScoreBar();
		gm._flipBoards = BuildFlipBoards();
		gm._commentary = BuildCommentary();
		BuildAddOns();
		managerObj.GetComponent<AchievementManager>()._popUpObj = BuildAchievementPopups();

		ui.scoreCard = BuildScoreCard();
		ui.endOfTheOverObj = BuildEndOfTheOver();
		ui.matchCompletedObj = BuildMatchSummary();
		ui.batsmanOutPref = BuildBatsmanOut();
		ui.batsmanEntryPref = BuildBatsmanEntry();
		ui.batsmanCelebrationPref = BuildBatsmanCelebration();
		// A hidden copy of each card waits under the canvas, where createAndShowMenuItem finds it by
		// name: updateInfoState fills it, showInfoState and hideInfoState show and hide it.
		foreach (GameObject card in new[] { ui.batsmanOutPref, ui.batsmanEntryPref, ui.batsmanCelebrationPref })
			Inactive(UnityEngine.Object.Instantiate(card, canvas)).name = card.name;
	}

	static Scorebar BuildScoreBar()
	{
		Scorebar bar = Inactive(Ui("score_bar", canvas, typeof(Image), typeof(Scorebar))).GetComponent<Scorebar>();
		bar.battingTeamScoreLable = Label("batting_team_score_label", bar.transform);
		bar.oversLable = Label("overs_label", bar.transform);
		bar.infoLable_1 = Label("info_label_1", bar.transform);
		bar.infoLable_2 = Label("info_label_2", bar.transform);
		// "Need N In M Balls" written on the pitch, in the world, hidden apart from the scorebar.
		bar.pitchText = Inactive(Obj("pitch_text", null, typeof(TextMesh))).GetComponent<TextMesh>();
		return bar;
	}

	/// <summary>Boards by Flipboards' index: 1, 2, 3, 4, 6 runs, wicket (7), wide (8), no-ball (9).</summary>
	static Flipboards BuildFlipBoards()
	{
		Flipboards fb = Inactive(Ui("flip_boards", canvas, typeof(Flipboards))).GetComponent<Flipboards>();
		string[] boards = { "1 RUN", "2 RUNS", "3 RUNS", "FOUR", "SIX", "OUT", "WIDE", "NO BALL" };
		fb.flipBoards = new GameObject[boards.Length];
		for (int i = 0; i < boards.Length; i++)
		{
			GameObject board = Inactive(Ui("flip_board_" + i, fb.transform, typeof(Image), typeof(FlipBoardAnims)));
			Label("label", board.transform, boards[i]);
			Animated(board, Anim("flip", 0.8f, null, 0, (0.75f, "onAnimationCompleted")));
			fb.flipBoards[i] = board;
		}
		return fb;
	}

	static CommentaryManager BuildCommentary()
	{
		CommentaryManager c = Obj("commentary", null, typeof(AudioSource), typeof(CommentaryManager)).GetComponent<CommentaryManager>();
		c._clips = Clips("sounds/commentary/runs_", 3);
		c._fourClips = Clips("sounds/commentary/four_", 2);
		c._sixClips = Clips("sounds/commentary/six_", 2);
		c._bowledClips = Clips("sounds/commentary/bowled_", 2);
		c._catchClips = Clips("sounds/commentary/catch_", 2);
		c._fieldClips = Clips("sounds/commentary/field_", 2);
		c._howzatClips = Clip<AudioClip>("sounds/commentary/howzat");
		return c;
	}

	static AudioClip[] Clips(string path, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = Clip<AudioClip>(path + (i + 1));
		return clips;
	}

	/// <summary>The between-ball overlays, in the order AddOnsManager shows them.</summary>
	static void BuildAddOns()
	{
		GameObject freeHit = Inactive(Ui("free_hit_addon", canvas, typeof(Image), typeof(FreeHitAddon)));

		SixDistanceAddon six = Inactive(Ui("six_distance_addon", canvas, typeof(Image), typeof(SixDistanceAddon))).GetComponent<SixDistanceAddon>();
		six.sixDistance = Label("six_distance", six.transform);
		six.updateOffset = 0.5f;

		PartnershipsAddon p = Inactive(Ui("partnership_addon", canvas, typeof(Image), typeof(PartnershipsAddon))).GetComponent<PartnershipsAddon>();
		p.batsman_1_name = Label("batsman_1_name", p.transform);
		p.batsman_1_runs = Label("batsman_1_runs", p.transform);
		p.batsman_2_name = Label("batsman_2_name", p.transform);
		p.batsman_2_runs = Label("batsman_2_runs", p.transform);
		p.totalParnershipRuns = Label("total_partnership_runs", p.transform);
		gm._partnershipAddon = p;

		managerObj.GetComponent<AddOnsManager>()._addOnItems = new GameObject[] { freeHit, six.gameObject, p.gameObject, BuildBatsmanInfoAddOn() };
	}

	/// <summary>The striker's card and wagon wheel; infoObj's animator shows (anim_id 1) and hides (0) it.</summary>
	static GameObject BuildBatsmanInfoAddOn()
	{
		NewBallBatsmanInfo info = Inactive(Ui("batsman_info_addon", canvas, typeof(NewBallBatsmanInfo))).GetComponent<NewBallBatsmanInfo>();
		info.infoObj = Ui("info", info.transform, typeof(Image));
		Animated(info.infoObj, Anim("info_hide", 0.5f, "anim_id", 0), Anim("info_show", 0.5f, "anim_id", 1));
		Transform t = info.infoObj.transform;
		info.batsmanNameLabel = Label("batsman_name_label", t);
		info.batsmanRunsLabel = Label("batsman_runs_label", t);
		info.batsmanBallsLabel = Label("batsman_balls_label", t);
		info.batsmanStrikeRateLabel = Label("batsman_strike_rate_label", t);
		info.runs_1_label = Label("runs_1_label", t);
		info.runs_2_label = Label("runs_2_label", t);
		info.runs_3_label = Label("runs_3_label", t);
		info.runs_4_label = Label("runs_4_label", t);
		info.runs_6_label = Label("runs_6_label", t);

		// The ground's shape follows the boundary's 48 x 27.25; child 0 is its picture, kept between rebuilds.
		RectTransform ground = Ui("ground", t).GetComponent<RectTransform>();
		ground.sizeDelta = new Vector2(300, 170);
		Ui<Image>("ground_image", ground).sprite = Art("ui/wagon_wheel/ground");
		info.groundObj = ground;

		// A line from the batsman at the ground's centre; it draws in as Update raises its fill.
		Image line = Ui<Image>("wagon_wheel_line", null);
		line.fillAmount = 0;
		info.wagonWheelLineRef = Prefab(line.gameObject);

		info.run_0_color = new Color(0.6f, 0.6f, 0.6f);
		info.run_1_color = Color.white;
		info.run_2_color = new Color(1, 0.9f, 0.2f);
		info.run_3_color = new Color(1, 0.5f, 0.1f);
		info.run_4_color = new Color(0.2f, 0.5f, 1);
		info.run_6_color = new Color(0.9f, 0.1f, 0.1f);
		return info.gameObject;
	}

	static AchievementPopups BuildAchievementPopups()
	{
		AchievementPopups a = Inactive(Ui("achievement_popups", canvas, typeof(AchievementPopups))).GetComponent<AchievementPopups>();
		a.shortPopupObj = Inactive(Ui("short_popup", a.transform, typeof(Image)));
		a.shortPopupLabel = Label("label", a.shortPopupObj.transform);
		a.mediumPopupObj = Inactive(Ui("medium_popup", a.transform, typeof(Image)));
		a.mediumPopupLabel = Label("label", a.mediumPopupObj.transform);
		a.mediumPopupDesc = Label("description", a.mediumPopupObj.transform);
		return a;
	}

	/// <summary>
	/// The paged scorecard: 11 batting rows (name, fielder, status or bowler, runs, balls), 11
	/// bowling rows (name, overs, runs, wickets, economy) and one row per partnership slot.
	/// </summary>
	static GameObject BuildScoreCard()
	{
		ScoreBoard sb = Inactive(Ui("score_card", canvas, typeof(Image), typeof(ScoreBoard))).GetComponent<ScoreBoard>();
		Transform t = sb.transform;
		sb.vsLabel = Label("vs_label", t);
		sb.battingTeamFlag = Ui<Image>("batting_team_flag", t);
		sb.battingTeamName = Label("batting_team_name", t);
		sb.battingTeamScore = Label("batting_team_score", t);
		sb.battingTeamOvers = Label("batting_team_overs", t);
		sb.blueSprite = Art("ui/scorecard/row_blue");
		sb.blackSprite = Art("ui/scorecard/row_black");

		sb.battingScoreBoard = Ui("batting_score_board", t);
		sb.battingScoreCardRows = new GameObject[11];
		sb.bowlingScoreBoard = Ui("bowling_score_board", t);
		sb.scoreCardBowlingRows = new GameObject[11];
		for (int i = 0; i < 11; i++)
		{
			sb.battingScoreCardRows[i] = Row("batting_row_" + i, sb.battingScoreBoard.transform, "name", "fielder", "status", "runs", "balls");
			sb.scoreCardBowlingRows[i] = Row("bowling_row_" + i, sb.bowlingScoreBoard.transform, "name", "overs", "runs", "wickets", "economy");
		}
		sb.bowlingHeadings = new GameObject[] { Label("bowling_heading", t, "BOWLER   O   R   W   ECON").gameObject };
		sb.partnershipHeadings = new GameObject[] { Label("partnership_heading", t, "PARTNERSHIPS").gameObject };

		// Ten rows, as many as the partnership slots (RmsManager's Partnership[10]).
		sb.partnershipsScoreboard = Ui("partnerships_score_board", t).transform;
		for (int i = 0; i < 10; i++)
		{
			Transform row = Ui("partnership_row_" + i, sb.partnershipsScoreboard).transform;
			Label("batsman_1_name", row);
			Label("batsman_2_name", row);
			Ui<Image>("batsman_1_bar", row).rectTransform.sizeDelta = new Vector2(0, 20);
			Ui<Image>("batsman_2_bar", row).rectTransform.sizeDelta = new Vector2(0, 20);
			Label("batsman_1_runs", row);
			Label("batsman_2_runs", row);
			Label("total", row);
		}

		sb.backBtn = MenuButton("back_btn", t, "Back");
		sb.nextBtn = MenuButton("next_btn", t, "Next");
		return sb.gameObject;
	}

	/// <summary>A table row: an Image and one Text child per cell, in order.</summary>
	static GameObject Row(string name, Transform parent, params string[] cells)
	{
		GameObject row = Ui(name, parent, typeof(Image));
		foreach (string cell in cells) Label(cell, row.transform);
		return row;
	}

	static GameObject BuildEndOfTheOver()
	{
		EndOfTheOver eo = Inactive(Ui("end_of_the_over", canvas, typeof(Image), typeof(EndOfTheOver))).GetComponent<EndOfTheOver>();
		Transform t = eo.transform;
		eo.vsLabel = Label("vs_label", t);
		eo.scoreLabel = Label("score_label", t);
		eo.overLabel = Label("over_label", t);
		eo.ballByBallStatusLabel = Label("ball_by_ball_status_label", t);
		eo.ballIcon_normal = Art("ui/end_of_over/ball");
		eo.ballIcon_out = Art("ui/end_of_over/ball_out");
		eo.ballsStatusContainer = Ui("balls_status", t).transform;
		for (int i = 0; i < 6; i++)
			Label("label", Ui("ball_" + i, eo.ballsStatusContainer, typeof(Image)).transform);

		// The over's replay, in world units: one line per ball, more copied from the first.
		eo._ballPaths = Obj("ball_paths", t).transform;
		Obj("ball_path", eo._ballPaths, typeof(LineRenderer));
		MenuButton("continue_btn", t, "Tap To Continue");
		return eo.gameObject;
	}

	/// <summary>
	/// The innings-break and match-end card with the multiplayer result popup inside it, and the
	/// coins panel beside it on the canvas: onNextBtn hides the card and then shows the coins.
	/// </summary>
	static GameObject BuildMatchSummary()
	{
		MatchSummary ms = Inactive(Ui("match_completed", canvas, typeof(MatchSummary))).GetComponent<MatchSummary>();
		ms.matchSummaryObj = Ui("match_summary", ms.transform, typeof(Image));
		Transform t = ms.matchSummaryObj.transform;
		ms.vsLabel = Label("vs_label", t);
		ms.firstInnFlag = Ui<Image>("first_inn_flag", t);
		ms.firstInnTeamLabel = Label("first_inn_team_label", t);
		ms.firstInnTotal = Label("first_inn_total", t);
		ms.firstInnOvers = Label("first_inn_overs", t);
		ms.firstInnTable = SummaryTable("first_inn_table", t);
		ms.secondInn_vsLabel = Label("second_inn_vs_label", t);
		ms.secondInnFlag = Ui<Image>("second_inn_flag", t);
		ms.secondInnTeamLabel = Label("second_inn_team_label", t);
		ms.secondInnTotal = Label("second_inn_total", t);
		ms.secondInnOvers = Label("second_inn_overs", t);
		ms.secondInnTable = SummaryTable("second_inn_table", t);
		ms.winStatusLabel = Label("win_status_label", t);
		MenuButton("next_btn", t, "Next");

		ms.multiplayerMatchCompletedObj = Inactive(Ui("multiplayer_match_completed", ms.transform, typeof(Image)));
		Transform mp = ms.multiplayerMatchCompletedObj.transform;
		ms.multiplayerWinStatusLabel = Label("win_status_label", mp);
		MenuButton("rematch_btn", mp, "Rematch");
		MenuButton("new_search_btn", mp, "New Match");
		MenuButton("match_summary_btn", mp, "Match Summary");
		MenuButton("main_menu_btn", mp, "Main Menu");
		ms.notificationObj = Inactive(Ui("rematch_notification", mp, typeof(Image)));
		Label("label", ms.notificationObj.transform, "Rematch Request Sent");

		ms.coinsSummaryObj = Inactive(Ui("coins_summary", canvas, typeof(Image), typeof(MatchSummary)));
		Transform c = ms.coinsSummaryObj.transform;
		ms.totalFours = Label("total_fours", c);
		ms.coinsFromFours = Label("coins_from_fours", c);
		ms.totalSixes = Label("total_sixes", c);
		ms.coinsFromSixes = Label("coins_from_sixes", c);
		ms.totalRuns = Label("total_runs", c);
		ms.coinsFromRuns = Label("coins_from_runs", c);
		ms.totalWickets = Label("total_wickets", c);
		ms.coinsFromWickets = Label("coins_from_wickets", c);
		ms.coinsTotal = Label("coins_total", c);
		MenuButton("next_btn", c, "Next");
		// Its Next button calls onCoinsNext, which only hides this panel and moves on; the card's
		// own MatchSummary is inactive by then, so the panel carries a disabled one for the press.
		MatchSummary coins = ms.coinsSummaryObj.GetComponent<MatchSummary>();
		coins.coinsSummaryObj = ms.coinsSummaryObj;
		coins.enabled = false;
		return ms.gameObject;
	}

	/// <summary>Four rows: top batsman, his runs, top bowler, "wickets/runs".</summary>
	static GameObject SummaryTable(string name, Transform parent)
	{
		GameObject table = Ui(name, parent);
		for (int i = 0; i < 4; i++) Row("row_" + i, table.transform, "batsman", "runs", "bowler", "figures");
		return table;
	}

	/// <summary>
	/// The batsman card prefabs; BuildScoring leaves a hidden copy of each under the canvas. They
	/// stay active so that UIController.changeColors finds their jersey images.
	/// </summary>
	static GameObject BuildBatsmanOut()
	{
		BatsmanOutInfo card = Ui<BatsmanOutInfo>("batsman_out_info", null);
		Jersey(Ui("batsman_out_image", card.transform, typeof(Image)));
		card.batsmanNameLabel = Label("batsman_name_label", card.transform);
		card.batsmanRunsLabel = Label("batsman_runs_label", card.transform);
		card.batsmanBallsLabel = Label("batsman_balls_label", card.transform);
		return Prefab(card.gameObject);
	}

	static GameObject BuildBatsmanEntry()
	{
		BatsmanEntry card = Ui<BatsmanEntry>("batsman_entry", null);
		Jersey(Ui("batsman_entry_image", card.transform, typeof(Image)));
		card.batsmanNameLabel = Label("batsman_name_label", card.transform);
		card.batsmanRunsLabel = Label("batsman_hand_label", card.transform);
		card.batsmanBallsLabel = Label("batsman_skill_label", card.transform);
		// The partner at the other end, shown in the first partnership when the user bats.
		card.batsman_img_2 = Ui("batsman_entry_image_2", card.transform, typeof(Image));
		Jersey(card.batsman_img_2);
		card.batsman_info_2 = Ui("batsman_info_2", card.transform);
		card.batsmanNameLabel_2 = Label("batsman_name_label", card.batsman_info_2.transform);
		card.batsmanRunsLabel_2 = Label("batsman_hand_label", card.batsman_info_2.transform);
		card.batsmanBallsLabel_2 = Label("batsman_skill_label", card.batsman_info_2.transform);
		return Prefab(card.gameObject);
	}

	static GameObject BuildBatsmanCelebration()
	{
		BatsmanCelebration card = Ui<BatsmanCelebration>("batsman_celebration", null);
		Jersey(Ui("batsman_celebration_image", card.transform, typeof(Image)));
		card.celebrationImage = Ui<Image>("celebration_image", card.transform);
		card.image_50 = Art("ui/celebration/fifty");
		card.image_100 = Art("ui/celebration/hundred");
		card.batsmanNameLabel = Label("batsman_name_label", card.transform);
		card.batsmanRunsLabel = Label("batsman_runs_label", card.transform);
		card.batsmanBallsLabel = Label("batsman_balls_label", card.transform);
		return Prefab(card.gameObject);
	}
}
