/*
 * Builds the menus and selection screens in two kinds: panels made as children of the canvas, and
 * templates made with no parent and passed through Prefab, each stored in a ui field for the UI
 * code to show or copy. BuildMenus calls one builder per screen; each builder makes its root with
 * Ui, fills its component's fields with labels, images and buttons from the shared helpers, and
 * hides with Inactive the parts that only appear on demand. AutoplayPanel hangs its graph under
 * gm._cameraController, so BuildMatch, which creates that camera, has to run before BuildMenus.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Team = TournamentManager.TournamentTeamIds;

public static partial class GameScene
{
	/// <summary>
	/// The menus and selection screens: the main menu, loading, exit, pause and autoplay panels
	/// under the canvas, and the prefabs UIController.createAndShowMenuItem copies under it.
	/// </summary>
	static void BuildMenus()
	{
		// The main menu is the only canvas panel here not passed through Inactive; loading, exit,
		// pause and autoplay start hidden.
		ui.mainMenuObj = MainMenuPanel();
		ui.loadingObj = LoadingPanel();
		ui.exitConfirmationObj = ExitConfirmationPanel();
		ui.pauseMenuObj = PausePanel();
		ui.autoplayObj = AutoplayPanel();
		// From here on the builders make parentless templates through Prefab rather than canvas
		// children, so these ui fields hold assets to copy, not visible objects.
		ui.teamSelectionObj = TeamSelectionPrefab();
		ui.tossSelectionObj = TossSelectionPrefab();
		ui.resumeConfirmationObj = ResumeConfirmationPrefab();
		ui.teamFlagsEntryPref = TeamFlagsEntryPrefab();
		// The same assets: resetCricketGame and RmsManager use batsmanSelectionObj before the
		// first createBatsmanSelection, and Instantiate carries those public fields to the copy.
		ui.batsmanSelectionObj = ui.batsmanSelectionPref = BatsmanSelectionPrefab();
		ui.bowlerselectionObj = ui.bowlerSelectionPref = BowlerSelectionPrefab();
	}

	/// <summary>
	/// A Ui&lt;Image&gt; with its sprite set; used for tabs, rows, bars and fills, which need no
	/// Button.
	/// </summary>
	static Image MenuImage(string name, Transform parent, Sprite sprite)
	{
		Image image = Ui<Image>(name, parent);
		image.sprite = sprite;
		return image;
	}

	/// <summary>Tabs and panels in MainMenuTab order; setCurrentTab shows one panel at a time.</summary>
	static GameObject MainMenuPanel()
	{
		GameObject go = Ui("main_menu", canvas, typeof(MainMenu));
		MainMenu menu = go.GetComponent<MainMenu>();
		menu.activeSprite = Art("ui/main_menu/tab_active");
		menu.normalSprite = Art("ui/main_menu/tab_normal");
		// Tab i and panel i share index i in totalMenuTabs and totalMenuObjects, so this order
		// must match MainMenuTab; "Tournaments" gives the children tournaments_tab and
		// tournaments_menu.
		string[] tabs = { "Home", "Tournaments", "Series", "Multiplayer", "Shop" };
		menu.totalMenuTabs = new Image[tabs.Length];
		menu.totalMenuObjects = new GameObject[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			// Every tab starts with normalSprite and every panel inactive, so nothing is
			// highlighted or shown until a tab is chosen.
			menu.totalMenuTabs[i] = MenuImage(tabs[i].ToLower() + "_tab", go.transform, menu.normalSprite);
			Label("label", menu.totalMenuTabs[i].transform, tabs[i]);
			menu.totalMenuObjects[i] = Inactive(Ui(tabs[i].ToLower() + "_menu", go.transform));
		}
		// One button list per tab, indexed by the same i, so it must keep five entries; Series has
		// an empty list and its panel gets no buttons.
		string[][] buttons = {
			new[] { "Quick Play", "Net Practice", "High Scores", "Achievements", "Like Us" },
			new[] { "World Cup", "World T20", "Asia Cup", "Champions Trophy", "Premier League" },
			new string[0],
			new[] { "Play Multiplayer", "Update Players" },
			new[] { "1000 Coins", "2500 Coins", "10000 Coins", "Free Coins" } };
		for (int i = 0; i < tabs.Length; i++)
			foreach (string b in buttons[i])
				MenuButton(b.ToLower().Replace(' ', '_') + "_btn", menu.totalMenuObjects[i].transform, b);
		menu.coinsLabel = Label("coins_label", go.transform);

		// The unlock prompt has two states under one hidden parent: the Yes / Cancel buttons, left
		// active, and the OK confirmation, hidden until needed.
		menu.tournamentUnlockConfirmation = Inactive(Ui("tournament_unlock", go.transform));
		Transform unlock = menu.tournamentUnlockConfirmation.transform;
		menu.tournamentUnlockText = Label("unlock_text", unlock);
		menu.unlockBtsObj = Ui("unlock_btns", unlock);
		MenuButton("yes_btn", menu.unlockBtsObj.transform, "Yes");
		MenuButton("cancel_btn", menu.unlockBtsObj.transform, "Cancel");
		menu.unlockSuccessObj = Inactive(Ui("unlock_ok", unlock));
		MenuButton("ok_btn", menu.unlockSuccessObj.transform, "OK");

		menu.signInNotificationObj = Inactive(Ui("sign_in_notification", go.transform));
		Label("label", menu.signInNotificationObj.transform, "Sign In To Google Play Games To Play Multiplayer");
		// onSignInToGoogle and onCancelSignIn; onGetCoins and onCancelCoins.
		Label("label", Ui("sign_in_btn", menu.signInNotificationObj.transform, typeof(Button)).transform, "Sign In");
		Label("label", Ui("cancel_btn", menu.signInNotificationObj.transform, typeof(Button)).transform, "Cancel");
		menu.coinsNotificationObj = Inactive(Ui("coins_notification", go.transform));
		// The 200 coins appear only in this text; no cost is set on the component here.
		Label("label", menu.coinsNotificationObj.transform, "You Need 200 Coins To Play Multiplayer");
		Label("label", Ui("get_coins_btn", menu.coinsNotificationObj.transform, typeof(Button)).transform, "Get Coins");
		Label("label", Ui("cancel_btn", menu.coinsNotificationObj.transform, typeof(Button)).transform, "Cancel");
		// The players editor sits under the main menu, not under the Multiplayer panel, so it
		// shows independently of the tab.
		menu.playersObj = PlayersEditor(go.transform);
		return go;
	}

	/// <summary>The multiplayer squad: 11 rows (name, batting, bowling) and the edit panel of one player.</summary>
	static GameObject PlayersEditor(Transform parent)
	{
		// Starts hidden; the 11 rows each hold three labels in order name, batting, bowling, so
		// their child indices are 0, 1 and 2.
		GameObject go = Inactive(Ui("players", parent, typeof(UpdatePlayers)));
		UpdatePlayers players = go.GetComponent<UpdatePlayers>();
		players.selectedRowSprite = Art("ui/players/row_selected");
		players.normalRowSprite = Art("ui/players/row_normal");
		players.allPlayersObj = Ui("all_players", go.transform);
		players.playersContainer = Ui("rows", players.allPlayersObj.transform).transform;
		for (int i = 0; i < 11; i++)
		{
			// Every row starts with normalRowSprite, so no player is marked selected at first.
			Transform row = MenuImage("row_" + i, players.playersContainer, players.normalRowSprite).transform;
			Label("name", row);
			Label("batting", row);
			Label("bowling", row);
		}

		// The edit panel for one player is hidden until a row is picked; its fields are filled per
		// player, so none is given a value here.
		players.playerUpdateObj = Inactive(Ui("player_update", go.transform));
		Transform edit = players.playerUpdateObj.transform;
		// An InputField rather than a Text, so the player's name can be typed.
		players.playerNameLabel = Ui<InputField>("player_name", edit);
		players.battingSkillLabel = Label("batting_skill", edit);
		players.battingSkillFill = MenuImage("batting_skill_fill", edit, Art("ui/players/skill_fill"));
		players.battingUpdateBtn = Ui<Button>("batting_update_btn", edit);
		players.bowlingSkillLabel = Label("bowling_skill", edit);
		players.bowlingSkillFill = MenuImage("bowling_skill_fill", edit, Art("ui/players/skill_fill"));
		players.bowlingUpdateBtn = Ui<Button>("bowling_update_btn", edit);
		players.rightHandBatOption = Ui("right_hand_bat", edit);
		players.leftHandBatOption = Ui("left_hand_bat", edit);
		players.rightHandBowlOption = Ui("right_hand_bowl", edit);
		players.leftHandBowlOption = Ui("left_hand_bowl", edit);
		players.coinsToPayLabel = Label("coins_to_pay", edit);

		players.coinsNotificationObj = Inactive(Ui("coins_notification", go.transform));
		Label("label", players.coinsNotificationObj.transform, "Not Enough Coins");
		return go;
	}

	static GameObject LoadingPanel()
	{
		GameObject go = Inactive(Ui("loading", canvas, typeof(LoadingMenu)));
		LoadingMenu loading = go.GetComponent<LoadingMenu>();
		loading.progressBar = MenuImage("progress_bar", go.transform, Art("ui/loading/progress_bar"));
		// The status starts as "0 %" so the panel reads sensibly before the first progress update.
		loading.loadingStatusLabel = Label("loading_status", go.transform, "0 %");
		return go;
	}

	/// <summary>
	/// A direct canvas child, so createAndShowMenuItem finds this object itself. The component
	/// starts disabled: only showExitConfirmation in multiplayer enables the 5 s auto-close.
	/// </summary>
	static GameObject ExitConfirmationPanel()
	{
		GameObject go = Inactive(Ui("exit_confirmation", canvas, typeof(ExitConfirmation)));
		go.GetComponent<ExitConfirmation>().enabled = false;
		Label("label", go.transform, "Do You Want To Exit?");
		MenuButton("yes_btn", go.transform, "Yes");
		MenuButton("no_btn", go.transform, "No");
		return go;
	}

	static GameObject PausePanel()
	{
		// The pause button stays visible while the container with the menus starts hidden; inside
		// it both sub-menus are left active, the nets one with just Resume and Exit, the match one
		// adding both scorecards and Autoplay.
		GameObject go = Inactive(Ui("pause_menu", canvas, typeof(IngamePause)));
		IngamePause pause = go.GetComponent<IngamePause>();
		pause.pauseBtn = Ui("pause_btn", go.transform);
		Label("label", pause.pauseBtn.transform, "Pause");
		pause.pauseMenuContainer = Inactive(Ui("pause_menu_container", go.transform));
		Label("label", pause.pauseMenuContainer.transform, "Paused");
		pause.netsPauseMenu = Ui("nets_pause_menu", pause.pauseMenuContainer.transform);
		MenuButton("resume_btn", pause.netsPauseMenu.transform, "Resume");
		MenuButton("exit_btn", pause.netsPauseMenu.transform, "Exit");
		pause.gamePauseMenu = Ui("game_pause_menu", pause.pauseMenuContainer.transform);
		MenuButton("resume_btn", pause.gamePauseMenu.transform, "Resume");
		MenuButton("batting_details_btn", pause.gamePauseMenu.transform, "Batting Scorecard");
		MenuButton("bowling_details_btn", pause.gamePauseMenu.transform, "Bowling Scorecard");
		MenuButton("autoplay_btn", pause.gamePauseMenu.transform, "Autoplay");
		MenuButton("exit_btn", pause.gamePauseMenu.transform, "Exit");
		return go;
	}

	static GameObject AutoplayPanel()
	{
		// Three stages under one root: the choice of 5 overs or the innings (active), a Yes / No
		// confirmation and the live score view, both hidden at first.
		GameObject go = Inactive(Ui("autoplay", canvas, typeof(Autoplay)));
		Autoplay autoplay = go.GetComponent<Autoplay>();
		autoplay.mainBg = MenuImage("autoplay_bg", go.transform, Art("ui/autoplay/bg")).gameObject;
		autoplay.autoplayBtnsObj = Ui("autoplay_btns", go.transform);
		Label("label", autoplay.autoplayBtnsObj.transform, "Autoplay 5 Overs Or The Innings");
		MenuButton("overs_btn", autoplay.autoplayBtnsObj.transform, "5 Overs");
		MenuButton("innings_btn", autoplay.autoplayBtnsObj.transform, "Innings");
		MenuButton("cancel_btn", autoplay.autoplayBtnsObj.transform, "Cancel");
		autoplay.autoplayConfirmationObj = Inactive(Ui("autoplay_confirmation", go.transform));
		Label("label", autoplay.autoplayConfirmationObj.transform, "Start Autoplay?");
		MenuButton("yes_btn", autoplay.autoplayConfirmationObj.transform, "Yes");
		MenuButton("no_btn", autoplay.autoplayConfirmationObj.transform, "No");

		autoplay.autoplayUpdateObj = Inactive(Ui("autoplay_update", go.transform));
		Transform update = autoplay.autoplayUpdateObj.transform;
		autoplay.battingTeamName = Label("batting_team", update);
		autoplay.bowlingTeamName = Label("bowling_team", update);
		autoplay.vsLabel = Label("vs_label", update);
		autoplay.userTeamFlag = Ui<Image>("user_flag", update);
		autoplay.teamScoreLabel = Label("team_score", update);
		autoplay.overLabel = Label("overs", update);
		// Each axis gets five labels, value_0 to value_4, placed and written later.
		autoplay.x_values = AxisLabels("x_values", update);
		autoplay.y_values = AxisLabels("y_values", update);
		autoplay.tapToContinueObj = Inactive(Ui("tap_to_continue", update));
		Label("label", autoplay.tapToContinueObj.transform, "Tap To Continue");

		// The run graph is drawn in the world, so it rides on the camera, which autoplayYes
		// resets: an x axis 8 units wide and a y axis 4 high meeting 4 left and 2 below the
		// centre of the view (the default orthographic size, 5, shows 10 units high).
		GameObject graph = Inactive(Obj("autoplay_graph", gm._cameraController.transform));
		// The camera sits at local z −10 in the match world, so z 10 under it puts the graph back
		// on the world's z 0 plane, 10 units in front of the lens.
		graph.transform.localPosition = new Vector3(0, 0, 10);
		autoplay.graph_x_obj = GraphAxis("graph_x", graph.transform, new Vector3(0, -2), new Vector2(8, 0.05f));
		autoplay.graph_y_obj = GraphAxis("graph_y", graph.transform, new Vector3(-4, 0), new Vector2(0.05f, 4));
		// The line gets no points here; it is empty until the run graph is drawn.
		autoplay._graphLine = Obj<LineRenderer>("graph_line", graph.transform);
		autoplay.autoplayGraphObj = graph;
		return go;
	}

	/// <summary>Five axis labels; onAutoplayStart places them and writes overs or runs.</summary>
	static Transform AxisLabels(string name, Transform parent)
	{
		Transform axis = Ui(name, parent).transform;
		for (int i = 0; i < 5; i++) Label("value_" + i, axis);
		return axis;
	}

	static SpriteRenderer GraphAxis(string name, Transform parent, Vector3 localPosition, Vector2 size)
	{
		// A sprite-based bar: its position sets where the axis meets the other, its size its
		// length and thickness.
		SpriteRenderer axis = Obj<SpriteRenderer>(name, parent);
		axis.transform.localPosition = localPosition;
		axis.sprite = Art("ui/autoplay/graph_axis");
		axis.size = size;
		return axis;
	}

	/// <summary>
	/// Flags with arrows for both sides (the opponent's side is hidden in tournaments) and the
	/// overs buttons; showteamSelection selects index 1, 2 overs, GameManager's default.
	/// </summary>
	static GameObject TeamSelectionPrefab()
	{
		// Built with no parent, unlike the panels, and handed back through Prefab.
		GameObject go = Ui("team_selection", null, typeof(TeamSelection));
		TeamSelection selection = go.GetComponent<TeamSelection>();
		// The 19 teams offered in quick play; TournamentTeamIds values outside this list are not
		// offered here.
		selection.quickplayTeams = new List<Team>
		{
			Team.CANADA, Team.IRELAND, Team.NETHERLANDS, Team.AFGHANISTHAN, Team.KENYA, Team.ZIMBABWE,
			Team.WESTINDIES, Team.PAKISTAN, Team.BANGLADESH, Team.SRILANKA, Team.ENGLAND, Team.INDIA,
			Team.NEWZEALAND, Team.SOUTHAFRICA, Team.AUSTRALIA, Team.UAE, Team.SCOTLAND, Team.HONGKONG, Team.OMAN,
		};

		// Both sides use the same child names (flag, name, left_arrow, right_arrow), so each is
		// told apart only by its parent, user at x −300 and opponent at +300.
		RectTransform user = (RectTransform)Ui("user_team", go.transform).transform;
		user.anchoredPosition = new Vector2(-300, 0);
		selection.userTeamSprite = Ui<Image>("flag", user);
		selection.userTeamName = Label("name", user);
		selection.userFlagLeftBtn = Ui<Button>("left_arrow", user);
		selection.userFlagRightBtn = Ui<Button>("right_arrow", user);

		RectTransform opponent = (RectTransform)Ui("opponent_team", go.transform).transform;
		opponent.anchoredPosition = new Vector2(300, 0);
		selection.opponentTeamSprite = Ui<Image>("flag", opponent);
		selection.opponentTeamName = Label("name", opponent);
		selection.opponentFlagLeftBtn = Ui<Button>("left_arrow", opponent);
		selection.opponentFlagRightBtn = Ui<Button>("right_arrow", opponent);

		selection.vsImage = Ui("vs_image", go.transform, typeof(Image));
		selection.vsLabel = Label("vs_label", go.transform);

		selection.oversSpriteNormal = Art("ui/team_selection/overs_normal");
		selection.oversSpriteSelected = Art("ui/team_selection/overs_selected");
		// oversBtns is parallel to availableOvers: button i is named and labelled by over count,
		// e.g. index 3 is overs_10 with text "10".
		selection.availableOvers = new[] { 1, 2, 5, 10, 20 };
		selection.oversBtns = new Image[selection.availableOvers.Length];
		Transform overs = Ui("overs", go.transform).transform;
		for (int i = 0; i < selection.availableOvers.Length; i++)
		{
			selection.oversBtns[i] = MenuImage("overs_" + selection.availableOvers[i], overs, selection.oversSpriteNormal);
			Label("label", selection.oversBtns[i].transform, "" + selection.availableOvers[i]);
		}
		selection.selectedOversLabel = Label("selected_overs", go.transform);
		return Prefab(go);
	}

	/// <summary>
	/// Named as AnimationStates.onTossShown finds it. The AudioSource plays the coin sound when the
	/// toss is thrown.
	/// </summary>
	static GameObject TossSelectionPrefab()
	{
		// The AudioSource is on the root, so the toss sound plays from the selection screen
		// itself.
		GameObject go = Ui("toss_selection_obj", null, typeof(TossSelection), typeof(AudioSource));
		go.GetComponent<AudioSource>().clip = Clip<AudioClip>("sounds/coin_toss");
		TossSelection toss = go.GetComponent<TossSelection>();
		toss.userTeamLabel = Label("user_team", go.transform);
		toss.opponentTeamLabel = Label("opponent_team", go.transform);
		toss.userTeamFlag = Ui<Image>("user_flag", go.transform);
		// The coins rest 150 either side of centre, heads left and tails right.
		toss.headsIdlePos = new Vector2(-150, 0);
		toss.tailsIdlePos = new Vector2(150, 0);
		toss.headsBtn = TossCoin("heads_btn", go.transform, "Heads");
		toss.tailsBtn = TossCoin("tails_btn", go.transform, "Tails");
		toss.bat_bowl_btns = Inactive(Ui("bat_bowl_btns", go.transform));
		// The instruction text is hidden through its parent, while the multiplayer instruction
		// label stays active.
		toss.instructionLabel = Label("instruction_label", Inactive(Ui("instruction", go.transform)).transform);
		toss.multiplayerInstructionLabel = Label("multiplayer_instruction", go.transform);
		return Prefab(go);
	}

	/// <summary>
	/// A coin face: anim_id 1 plays the flip, whose last frame sends onTossShown to the
	/// AnimationStates on the same object, which shows the toss result.
	/// </summary>
	static GameObject TossCoin(string name, Transform parent, string face)
	{
		// Each coin carries its own AnimationStates because the animation event is sent to the
		// object that plays it.
		GameObject go = Ui(name, parent, typeof(Image), typeof(Button), typeof(AnimationStates));
		go.GetComponent<Image>().sprite = Art("ui/toss/" + face.ToLower());
		// onTossShown fires at 1.45 s of the 1.5 s clip, 0.05 s before the flip ends.
		Animated(go, Anim("coin_toss", 1.5f, "anim_id", 1, (1.45f, "onTossShown")));
		Label("label", go.transform, face);
		return go;
	}

	/// <summary>The prompt MainMenu shows when a saved match can be resumed.</summary>
	static GameObject ResumeConfirmationPrefab()
	{
		// Three choices: resume the saved match, start a new one, or return to the main menu.
		GameObject go = Ui("resume_confirmation", null, typeof(ResumeConfirmation));
		Label("label", go.transform, "Resume The Saved Match?");
		MenuButton("resume_btn", go.transform, "Resume");
		MenuButton("new_game_btn", go.transform, "New Game");
		MenuButton("main_menu_btn", go.transform, "Main Menu");
		return Prefab(go);
	}

	static GameObject TeamFlagsEntryPrefab()
	{
		// Two flags and two colour images, user then opponent, around a vs label and the game mode
		// text.
		GameObject go = Ui("team_flags_entry", null, typeof(TeamFlagsEntry));
		TeamFlagsEntry entry = go.GetComponent<TeamFlagsEntry>();
		entry.vsLabel = Label("vs_label", go.transform);
		entry.gameModeLabel = Label("game_mode", go.transform);
		entry.userTeamFlag = Ui<Image>("user_flag", go.transform);
		entry.opponentTeamFlag = Ui<Image>("opponent_flag", go.transform);
		entry.userTeamColor = Ui<Image>("user_color", go.transform);
		entry.opponentTeamColor = Ui<Image>("opponent_color", go.transform);
		return Prefab(go);
	}

	/// <summary>
	/// Saved inactive: the copy stays hidden until showBatsmanSelection. The component starts
	/// disabled; showBatsmanSelection enables its 10 s auto-pick in multiplayer only.
	/// </summary>
	static GameObject BatsmanSelectionPrefab()
	{
		GameObject go = Inactive(Ui("batsman_selection", null, typeof(BatsmanSelection)));
		BatsmanSelection selection = go.GetComponent<BatsmanSelection>();
		selection.enabled = false;
		selection.teamNameLabel = Label("team_name", go.transform);
		selection.vsLabel = Label("vs_label", go.transform);
		selection.flageImage = Ui<Image>("flag", go.transform);
		// false: batsman rows get no type label, so each row has three children.
		selection.batsmanRowsContainer = SelectionRows(go.transform, false);
		return Prefab(go);
	}

	/// <summary>
	/// Saved inactive, as nothing hides it before showBowlerSelection. The component starts
	/// disabled: its 10 s auto-pick is meant for a user fielding in multiplayer, where
	/// showBowlerSelection enables it.
	/// </summary>
	static GameObject BowlerSelectionPrefab()
	{
		GameObject go = Inactive(Ui("bowler_selection", null, typeof(BowlerSelection)));
		BowlerSelection selection = go.GetComponent<BowlerSelection>();
		selection.enabled = false;
		selection.teamNameLabel = Label("team_name", go.transform);
		selection.vsLabel = Label("vs_label", go.transform);
		selection.flageImage = Ui<Image>("flag", go.transform);
		// true: bowler rows get a fourth label for the bowling type.
		selection.bowlerRowsContainer = SelectionRows(go.transform, true);
		return Prefab(go);
	}

	/// <summary>One row per player index: name, skill, hand, and for bowlers the bowling type (child 3).</summary>
	static Transform SelectionRows(Transform parent, bool bowlers)
	{
		Transform rows = Ui("rows", parent).transform;
		// The three row sprites are loaded once and shared by all 11 rows.
		Sprite normal = Art("ui/selection/row_normal"), selected = Art("ui/selection/row_selected"), disabled = Art("ui/selection/row_disabled");
		for (int i = 0; i < 11; i++)
		{
			// Row i stands for player index i; each row is a Button, so a pick is made by tapping
			// the row.
			GameObject go = Ui("row_" + i, rows, typeof(Image), typeof(Button), typeof(BatsmaSelectionRow));
			// Rows start with the normal sprite; selected and disabled are stored on the row for
			// it to swap in later.
			go.GetComponent<Image>().sprite = normal;
			BatsmaSelectionRow row = go.GetComponent<BatsmaSelectionRow>();
			row.normalSprite = normal;
			row.selectedSprite = selected;
			row.disabledSprite = disabled;
			row.name = Label("name", go.transform);
			row.skill = Label("skill", go.transform);
			row.hand = Label("hand", go.transform);
			if (bowlers) Label("type", go.transform);
		}
		return rows;
	}
}
