using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match world (ball, batsmen, bowler, keeper, umpire, stumps, pitch pointer, fielders, ground,
/// camera) and the in-match controls on the canvas (batting, bowling, running, field settings,
/// timing bar).
/// </summary>
public static partial class GameScene
{
	// The bowling view, in world units: the ball runs in +y from the release line past the bat
	// line, the stumps and the keeper to CricketBall.resetPositionY (2.5). BowlingCotrols' speeds
	// of 1.0-2.5 units/s cover the 1.5 units from release to bat in 0.6 s (fastest pace) to 1.5 s
	// (slowest spin). The field is the boundary ellipse of ±48 x ±27.25 around the origin.
	const float ReleaseY = -0.25f, BatY = 1.25f, StumpsY = 1.4f, KeeperY = 1.9f;

	static void BuildMatch()
	{
		Transform world = Obj("match", null).transform;
		gm.batPosition = At(Obj("striker_crease", world), 0, BatY);
		Transform bowlerCrease = At(Obj("bowler_crease", world), 0, ReleaseY).transform;

		BuildBall(world);
		BuildBatsman(world);
		BuildBowler(world);
		BuildOfficials(world);
		FielderThrow thrower = gm._cricketBall.GetComponent<FielderThrow>();
		thrower.keeperPositionRef = gm.wickets.transform;
		thrower.bowlerPositionRef = bowlerCrease;

		PitchPointer pointer = At(Obj("pitch_pointer", world, typeof(PitchPointer)), 0, 0.8f).GetComponent<PitchPointer>();
		// Where the AI pitches for a right-hander (mirrored for a left-hander), by the ball's height
		// at the bat: short (y 0.55, about 0.1), a length (0.8, about 0.42), full (1.1, about 0.18).
		pointer.pitchPointerLimits_x = new Vector2(-0.45f, 0.15f);
		pointer.pitchPointerLimits_y = new Vector2(0.55f, 1.1f);
		pointer.smoothness = 3; // eases to its mark in about 1.5 s rather than 4
		pointer.enabled = false;
		gm.pitchPointer = pointer.gameObject;

		BuildFielders(world);
		BuildRunning(world, bowlerCrease);
		BuildBowlingControls();
		BuildFieldSettings();

		BatsmanTiming timing = Ui<BatsmanTiming>("batsman_timing", canvas);
		timing.pointerObj = (RectTransform)Ui("timing_pointer", timing.transform).transform;
		timing.maxPosition = 150;
		ui.batsmanTimingObj = timing.gameObject;

		BuildGround(world);

		GameObject cam = Obj("main_camera", world, typeof(Camera), typeof(CamaraMovement));
		cam.transform.localPosition = new Vector3(0, 0.8f, -10);
		// The batting view shows the pitch from behind the bowler to behind the keeper.
		cam.GetComponent<Camera>().orthographicSize = 2;
		gm._cameraController = cam.GetComponent<CamaraMovement>();
		gm._cameraController.target = gm._cricketBall.transform;
		gm._cameraController.enabled = false;

		gm.soundIncreaseSpeed = 2;

		// The match record as the Inspector holds it: ten partnerships a side with no batsmen (-1),
		// as resetCurrentMatchRms leaves them. Net practice loads no match, yet every ball checks the
		// partnership add-on against it.
		RmsManager.CricketMatchRms match = managerObj.GetComponent<RmsManager>().currentMatchRms;
		match.userTeamPartnership = new RmsManager.Partnership[10];
		match.aiTeamPartnership = new RmsManager.Partnership[10];
		for (int i = 0; i < 10; i++)
		{
			match.userTeamPartnership[i].batsman_1 = match.userTeamPartnership[i].batsman_2 = -1;
			match.aiTeamPartnership[i].batsman_1 = match.aiTeamPartnership[i].batsman_2 = -1;
		}
	}

	static GameObject At(GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static void BuildBall(Transform world)
	{
		GameObject ball = At(Obj("ball", world, typeof(CricketBall), typeof(FieldBall), typeof(FielderThrow), typeof(AudioSource)), 0, ReleaseY);
		CricketBall cricketBall = ball.GetComponent<CricketBall>();
		// The sprite's local y is the height: released 2 up, the ball passes the bat at up to about
		// 0.42, the range of decideAiBattingShot's 0.15 / 0.25 / 0.4 tests.
		cricketBall.tennisBall = At(Obj("ball_sprite", ball.transform), 0, 2);
		cricketBall.ballHitClips = new[] { Clip<AudioClip>("sounds/bat_hit_1"), Clip<AudioClip>("sounds/bat_hit_2") };
		// gravity = 2(maxVelocity·maxHeightTime − maxHeight) / maxHeightTime² = 10 units/s².
		FieldBall fieldBall = ball.GetComponent<FieldBall>();
		fieldBall.maxVelocity = 15;
		fieldBall.maxHeightTime = 1;
		fieldBall.maxHeight = 10;
		ball.GetComponent<FielderThrow>().enabled = false;
		gm._cricketBall = cricketBall;
	}

	static void BuildBatsman(Transform world)
	{
		Batsman batsman = At(Obj("batsman", world, typeof(Batsman)), 0, BatY).GetComponent<Batsman>();
		// Lerp factor batsmanMoveTime·deltaTime: 10 brings the striker to the ball's line in about
		// 0.2 s, before the bat meets it.
		batsman.batsmanMoveTime = 10;
		batsman.enabled = false;
		// Where the bat meets the ball, in x from the striker (a right-hander's off side is −x), by
		// shot id: idle, 1-8 strokes, 9-14 power shots, 15 defence.
		float[] reach = { 0, 0.05f, -0.1f, -0.3f, -0.25f, -0.15f, -0.05f, 0.05f, 0.1f, -0.1f, -0.3f, -0.25f, -0.15f, -0.05f, 0.1f, -0.15f };
		batsman._animator = new Animator[reach.Length];
		for (int i = 0; i < reach.Length; i++)
		{
			GameObject shot = Obj(i == 0 ? "batsman_idle" : "batsman_shot_" + i, batsman.transform, typeof(AnimationStates), typeof(BattingShotValues));
			shot.GetComponent<BattingShotValues>().perfectShotPos = new Vector2(reach[i], 0);
			Jersey(shot);
			// The bat meets the ball 0.325 s in (Batsman.perfectFrameTime); the field view follows.
			batsman._animator[i] = Animated(shot, Anim("shot", 0.8f, "AnimId", 1, (0.5f, "onBatsmanAnimationCompleted")));
			if (i > 0) Inactive(shot);
		}
		batsman.batsmanInfoLabel = At(Obj("batsman_name", batsman.transform, typeof(TextMesh)), 0, 0.5f).GetComponent<TextMesh>();
		batsman.non_striker = Jersey(At(Obj("non_striker", world), 1, ReleaseY));
		batsman._controls = BuildBattingControls(world);
		gm.batsman = batsman;
	}

	static BattingControls BuildBattingControls(Transform world)
	{
		BattingControls controls = Ui<BattingControls>("batting_controls", canvas);
		controls.powerBtnImage = Ui("power_btn", controls.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
		controls.powerEnableSprite = Art("ui/power_on");
		controls.powerDisableSprite = Art("ui/power_off");
		controls.stepPointRef = Obj("ai_shot_target", world);
		// By shot id (0 none, 1 glance, 2 late glance, 3 cut, 4 cover drive, 5 straight drive,
		// 6 on drive, 7 pull, 8 sweep, 9-14 lofted over the same regions, 15 defence). With the
		// ball's gravity of 10 a shot carries v²·sin2θ/10: strokes at 5-8° pitch within 6 units and
		// roll (2.5 units/s² of retardation) up to about 45; power shots at 40° carry 34-50, past
		// the boundary, 27 straight and 48 square.
		controls.shotVelocities = new float[] { 1, 13, 12, 15, 15, 14, 14, 15, 15, 18.5f, 22.5f, 20.5f, 18.5f, 20.5f, 22.5f, 2 };
		controls.shotElevations = new float[] { 10, 8, 6, 6, 5, 5, 5, 8, 8, 40, 40, 40, 40, 40, 40, 5 };
		// Per shot, (at perfect timing, at the edge of the window): H is the flight time to the
		// boundary line (AI shots land on their target after H.x), V half the air time of a mistimed
		// shot (its launch speed is gravity·V), so strokes stay low and power shots carry.
		for (int i = 0; i < controls.shotVelocities.Length; i++)
		{
			bool lofted = i >= 9 && i <= 14;
			controls.shotTimings_H.Add(lofted ? new Vector2(2.4f, 3) : new Vector2(1.6f, 2.4f));
			controls.shotTimings_V.Add(lofted ? new Vector2(1.1f, 0.8f) : new Vector2(0.12f, 0.1f));
		}
		ui.battingControls = controls.gameObject;
		return controls;
	}

	static void BuildBowler(Transform world)
	{
		Bowler bowler = At(Obj("bowler", world, typeof(Bowler)), -1, ReleaseY - 0.3f).GetComponent<Bowler>();
		// Indexed by Bowler.currentBowlingAnimation: 0 leg-spin, 1 pace, 2 off-spin.
		string[] actions = { "bowler_leg_spin", "bowler_pace", "bowler_off_spin" };
		bowler._bowlingAnimations = new Animator[actions.Length];
		for (int i = 0; i < actions.Length; i++)
		{
			GameObject action = Obj(actions[i], bowler.transform, typeof(AnimationStates));
			Jersey(action);
			bowler._bowlingAnimations[i] = Animated(action, Anim("delivery", 1, "anim_id", 1, (0.6f, "releaseBallFromHand")));
			if (i > 0) Inactive(action);
		}
		GameObject lbw = Inactive(Obj("bowler_lbw_appeal", bowler.transform));
		Jersey(lbw);
		bowler._lbwAnimation = Animated(lbw, Anim("appeal", 1, null, 0));
		gm.bowler = bowler;
	}

	static void BuildOfficials(Transform world)
	{
		GameObject keeper = At(Obj("keeper", world, typeof(WicketKeeper)), -0.5f, KeeperY);
		Obj("keeper_idle", keeper.transform);
		Jersey(Inactive(Obj("keeper_ready", keeper.transform)));
		Jersey(Inactive(Obj("keeper_keeping", keeper.transform)));
		gm._keeper = keeper.GetComponent<WicketKeeper>();
		gm._keeper.enabled = false;

		Umpire umpire = At(Obj("umpire", world, typeof(Umpire)), 0.6f, ReleaseY - 0.4f).GetComponent<Umpire>();
		string[] signals = { "idle", "no_ball", "not_out", "out", "wide" };
		// Each signal's pose is blank art; its name, in text, lets the screen show the signal made.
		string[] shown = { "", "No Ball", "Not Out", "Out", "Wide" };
		umpire.umpireAnimations = new GameObject[signals.Length];
		for (int i = 0; i < signals.Length; i++)
		{
			umpire.umpireAnimations[i] = Obj("umpire_" + signals[i], umpire.transform, typeof(TextMesh));
			umpire.umpireAnimations[i].GetComponent<TextMesh>().text = shown[i];
			if (i > 0) Inactive(umpire.umpireAnimations[i]);
		}
		gm._umpire = umpire;

		// Just off a right-hander's stance (x 0): a straight ball can be bowled (x −0.25..−0.1),
		// hit the pad in line (−0.1..0.05, an LBW appeal) or hit the pad outside the line.
		gm.wickets = At(Obj("wickets", world, typeof(AudioSource)), -0.15f, StumpsY);
		gm.wickets.GetComponent<AudioSource>().clip = Clip<AudioClip>("sounds/wicket_hit");
		Animated(gm.wickets, Anim("wickets_broken", 0.5f, "AnimId", 1));
	}

	static void BuildFielders(Transform world)
	{
		FielderManager manager = Obj<FielderManager>("fielders", world);
		string[] groups = { "run", "throw", "catch" };
		string[] directions = { "right", "right_up", "up", "left_down", "back" };
		for (int f = 1; f <= 9; f++)
		{
			GameObject fielder = Obj("fielder_" + f, manager.transform, typeof(FielderActions));
			for (int g = 0; g < groups.Length; g++)
			{
				GameObject group = Obj(groups[g], fielder.transform);
				if (g > 0) Inactive(group);
				for (int d = 0; d < directions.Length; d++)
				{
					GameObject pose = Obj("fielder_" + groups[g] + "_" + directions[d], group.transform);
					Jersey(pose);
					if (g != 1) Animated(pose, Anim(groups[g], 0.6f, null, 0));
					else
					{
						pose.AddComponent<AnimationStates>();
						Animated(pose, Anim("throw", 0.6f, null, 0, (0.35f, "onFilederThrowBall")));
					}
					if (g > 0 || d != 2) Inactive(pose);
				}
			}
			fielder.GetComponent<FielderActions>().fielderName = Obj<TextMesh>("name", fielder.transform);
			manager.totalFielders.Add(fielder);
		}
		gm._fielderManager = manager;
	}

	static void BuildRunning(Transform world, Transform bowlerCrease)
	{
		BatsmanRunning running = Ui<BatsmanRunning>("batsman_running", canvas);
		Transform panel = running.transform;
		// The side view: the striker runs from crease_1 to crease_2 on its right.
		running.targetPosition = At(Ui("crease_1", panel), -200, 0);
		running.targetPosition_2 = At(Ui("crease_2", panel), 200, 0);
		running.batsmanAnimation = At(Ui("striker_runner", panel), -200, 0);
		running.runnerAnimation = At(Ui("non_striker_runner", panel), 200, 0);
		Animated(running.batsmanAnimation, Anim("run", 0.5f, "anim_id", 1));
		Animated(running.runnerAnimation, Anim("run", 0.5f, "anim_id", 1));
		running.runBtn = Ui("run_btn", panel, typeof(Button));
		running.cancelBtn = Ui("cancel_btn", panel, typeof(Button));
		// The field view: down the pitch, from the striker's crease to the bowler's.
		running.targetPosition_fv_1 = bowlerCrease.gameObject;
		running.targetPosition_fv_2 = gm.batPosition;
		running.batsmanAnimation_fv = Inactive(At(Obj("striker_field_view", world), 0.3f, BatY));
		running.runnerAnimation_fv = Inactive(At(Obj("non_striker_field_view", world), -0.3f, ReleaseY));
		foreach (GameObject runner in new[] { running.batsmanAnimation_fv, running.runnerAnimation_fv })
		{
			Jersey(runner);
			Animated(runner, Anim("run", 0.5f, null, 0));
		}
		gm._pitchRunning = running;
		ui.batsmanRunningObj = running.gameObject;
	}

	static void BuildBowlingControls()
	{
		BowlingCotrols controls = Ui<BowlingCotrols>("bowling_controls", canvas);
		Transform panel = controls.transform;
		controls.speedIndicator = Ui<Image>("speed_bar", panel);
		controls.spinIndicator = Ui("spin_needle", panel);
		controls.overTheWicketBtn = Ui("over_the_wicket_btn", panel, typeof(Button));
		controls.aroundTheWicketBtn = Ui("around_the_wicket_btn", panel, typeof(Button));
		controls.noBallBg = (RectTransform)Ui("no_ball_bg", panel).transform;
		controls.noBallBg.sizeDelta = new Vector2(40, 300);
		controls.noBallIndicator = (RectTransform)Ui("no_ball_mark", controls.noBallBg).transform;
		controls.speedLabel = Label("speed_label", panel);
		// 1.0 units/s (slowest spin) to 2.5 (fastest pace) reads as 80-150 km/h.
		controls.bowlingSpeeds = new Vector2(80, 150);
		// The needle swings up to 30° either way (setBowling's literal 330 is 360 − 30).
		controls.spinMaxValue = 30;
		controls.speedUpdateOffset = 0.1f;
		ui.bowlingControls = controls.gameObject;
	}

	static void BuildFieldSettings()
	{
		GameObject go = Ui("field_settings", canvas, typeof(FieldSettings), typeof(Button));
		Transform panel = go.transform;
		FieldSettings settings = go.GetComponent<FieldSettings>();
		Animated(go, Anim("field_settings_open", 0.5f, "anim_id", 1, (0.45f, "onDoneAnimation")));
		settings.fieldSettingsBg = Ui("field_settings_bg", panel, typeof(Image));
		// The layouts are in mini-ground pixels up to about 386 x 381, on a 400 x 400 ground.
		settings.pitchObj = Ui("mini_ground", panel, typeof(Image));
		((RectTransform)settings.pitchObj.transform).sizeDelta = new Vector2(400, 400);
		for (int i = 0; i < 11; i++)
			settings._fielderObjs.Add((RectTransform)Ui("fielder_dot_" + i, settings.pitchObj.transform).transform);
		settings.leftArrowBtn = MenuButton("left_arrow_btn", panel, "<");
		settings.rightArrowBtn = MenuButton("right_arrow_btn", panel, ">");
		settings.doneBtn = MenuButton("done_btn", panel, "Done");
		settings.cancelFieldSettingsBtn = MenuButton("cancel_btn", panel, "Cancel");
		settings.lockIconObj = Ui("lock_icon", panel, typeof(Image));
		settings.unlockFieldSettingsBtn = MenuButton("unlock_btn", panel, "Unlock");
		settings.updateFieldSettingsBtn = Inactive(MenuButton("update_btn", panel, "Buy Matches"));
		settings.unlockHeadingLable = Label("unlock_heading", panel);
		settings.availableMatchesLabel = Label("available_matches", panel);
		settings.updateFieldingObj = Ui("update_fielding", panel);
		Transform purchase = Ui("purchase_panel", settings.updateFieldingObj.transform).transform;
		settings.updateLeftArrowBtn = MenuButton("fewer_matches_btn", purchase, "-");
		MenuButton("more_matches_btn", purchase, "+");
		settings.updateMatchesLabel = Label("matches_label", purchase);
		settings.coinsToPayLabel = Label("coins_to_pay", purchase);
		MenuButton("buy_btn", purchase, "Buy");
		MenuButton("cancel_btn", purchase, "Cancel");
		settings.notificationObj = Label("not_enough_coins", settings.updateFieldingObj.transform, "Not enough coins").gameObject;
		ui.fieldSettings = go;
	}

	static void BuildGround(Transform world)
	{
		GroundCreator ground = Obj<GroundCreator>("ground", world);
		SpriteRenderer tile = Obj<SpriteRenderer>("ground_tile", ground.transform);
		tile.size = new Vector2(12, 12);
		ground.groundPath = tile.gameObject;
		// Per quadrant 3 rows x 5 columns of 12-unit tiles: ±36 x ±60, over the ±27.25 x ±48 field.
		ground.groundDimentions = new Vector2(3, 5);
		ground.bowlingPitch = At(Obj("pitch", ground.transform), 0, 0.8f);
		ground.fieldviewParentPref = Prefab(new GameObject("field_view"));
		ground.netsObjPref = Prefab(new GameObject("nets"));
		gm._groundCreator = ground;
	}
}
