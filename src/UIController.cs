/*
 * Runs the game's menu flow as a small state machine. currentMenuState decides what Update does
 * each frame: a one-frame splash step, then the main menu, an optional team-flags intro, and play.
 * Each panel is kept as a single instance under canvasObj, which createAndShowMenuItem finds by
 * name or creates from its prefab, so repeated show and hide calls act on one object. Other game
 * code calls the public methods to switch panels, tint jersey images, download pictures and report
 * Google Play Games achievements. When the app pauses, it posts a status notification through the
 * Android bridge. startGamePlay enables the GameManager singleton and showHomeMenu disables it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Purchasing;


public class UIController : MonoBehaviour {
	/// <summary>
	/// Update has a per-frame step for the splash, main menu and flags-intro states and for both
	/// in-game states; the loading state has no step here.
	/// </summary>
	public enum MenuStates{
		MENU_STATE_SPLASH, MENU_STATE_MAINMENU, MENU_STATE_INGAME_INFO, MENU_STATE_INGAME, MENU_STATE_FLAGS_INTRO, MENU_STATE_LOADING,
	}
	/// <summary>
	/// Selects which batsman info panel updateInfoState, showInfoState and hideInfoState act on.
	/// </summary>
	public enum InfoStates{
		INFO_STATE_BATSMAN_OUT, INFO_STATE_BATSMAN_ENTRY, INFO_STATE_BATSMAN_CELEBRATION,
	}
	/// <summary>
	/// Each value maps to a Google Play Games id in exactly one place: onIncrementAchievement
	/// handles the seven stepwise ones and onAchievement the nine that unlock at full progress.
	/// </summary>
	public enum Achievemnts{
		ACHIEVEMENT_FIRST_100,ACHIEVEMENT_FIRST_50,ACHIEVEMENT_WIN_10_MATCHES, ACHIEVEMENT_WIN_FIRST_MATCH, ACHIEVEMENT_TAKE_10_WICKETS,
		ACHIEVEMENT_HATTRICK_WICKET, ACHIEVEMENT_HATTRICK_SIX, ACHIEVEMENT_HATTRICK_FOUR,ACHIEVEMENT_1000_RUNS,ACHIEVEMENT_5000_RUNS,ACHIEVEMENT_10000_RUNS,
		ACHIEVEMENT_100_WICKETS, ACHIEVEMENT_500_WICKETS, ACHIEVEMENT_1000_WICKETS,ACHIEVEMENT_WIN_WITH_10_WICKETS,ACHIEVEMENT_WIN_WITH_150_RUNS
	}
	public MenuStates currentMenuState;
	/// <summary>
	/// Seconds counted by Update during the splash and flags-intro states; set to zero before the
	/// intro starts.
	/// </summary>
	public float updateTime;
	public GameObject batsmanSelectionObj;
	public GameObject bowlerselectionObj;
	public GameObject endOfTheOverObj;
	public GameObject matchCompletedObj;
	public Text gameInfo;
	public GameObject exitConfirmationObj;
	public GameObject mainMenuObj;
	public GameObject loadingObj;
	public GameObject bowlingControls;
	public GameObject teamSelectionObj;
	public GameObject batsmanRunningObj;
	public GameObject fieldSettings;
	public GameObject battingControls;
	public GameObject resumeConfirmationObj;
	public GameObject scoreCard;
	public GameObject pauseMenuObj;
	public GameObject tournamentMenuObj;
	public GameObject tossSelectionObj;
	public GameObject batsmanTimingObj;
	public GameObject autoplayObj;
	public GameObject bowlerSelectionPref;
	public GameObject batsmanSelectionPref;
	public GameObject batsmanOutPref;
	public GameObject batsmanEntryPref;
	public GameObject batsmanCelebrationPref;
	public GameObject teamFlagsEntryPref;
	public GameObject highScoresObjPref;
	public AudioClip ingameMusic;
	public AudioClip uiMusic;
	private AudioSource _audioSource;
	public Purchaser _iapManager;
	public MultiplayerManager _muliplayerManager;
	public MultiplayerController _multiplayerController;
	public GameObject main_bg;
	public Transform canvasObj;
	public GameObject multiplayerGameviewOpponentInfo;
	/// <summary>
	/// totalJersys and currentJersey report the progress of the jersey tinting coroutine, so a
	/// caller can show currentJersey out of totalJersys.
	/// </summary>
	public  int totalJersys;
	public int currentJersey;
	/// <summary>
	/// Text registered by setCoinsObj; updateCoinsObj writes into it.
	/// </summary>
	Text currentCoinsObj;
	void Awake () {
		// The audio, purchase and multiplayer components are fetched from this same GameObject, so
		// they must sit beside this component.
		_audioSource = GetComponent<AudioSource> ();
		_iapManager = GetComponent<Purchaser> ();
		_muliplayerManager = GetComponent <MultiplayerManager> ();
		_multiplayerController = GetComponent<MultiplayerController> ();
		setMenuState (MenuStates.MENU_STATE_SPLASH);
		updateTime = 0;
		showHomeMenu ();
		// showHomeMenu leaves the main menu state; the first Update still runs the splash step.
		setMenuState (MenuStates.MENU_STATE_SPLASH);
	}
	/// <summary>
	/// Swaps the loading panel for the main menu without going through showHomeMenu's full reset.
	/// </summary>
	void showEntryScreen(){
		loadingObj.SetActive (false);
		mainMenuObj.SetActive (true);
	}
	/// <summary>
	/// Hides the menus and hands over to the loading screen; Update does nothing while in the
	/// loading state.
	/// </summary>
	public void startLoading(){
		setMenuState(MenuStates.MENU_STATE_LOADING);
		resumeConfirmationObj.SetActive (false);
		teamSelectionObj.SetActive (false);
		mainMenuObj.SetActive (false);
		tossSelectionObj.SetActive (false);
		loadingObj.GetComponent<LoadingMenu> ().showLoadingScreen ();
	}
	/// <summary>
	/// Net practice starts the match at once. Other modes show the team-flags intro first, and
	/// Update later starts the match from that state.
	/// </summary>
	public void startGamePlay(){
		GameManager.getInstance ().enabled = true;
		_audioSource.clip = ingameMusic;
		_audioSource.Play ();
		if (GameManager.getInstance ().getGameMode () == GameManager.GameModes.NET_PRACTICE) {
			setMenuState (MenuStates.MENU_STATE_INGAME);
			GameManager.getInstance ().startNewGame ();
		} else {
			GameObject flagIntroObj = createAndShowMenuItem(teamFlagsEntryPref);
			flagIntroObj.SetActive (true);
			flagIntroObj.GetComponent<TeamFlagsEntry> ().updateInfo ();
			// The timer is set to zero here so the intro's one-second and five-second waits count
			// from when it appears.
			resetUpdateTime ();
			setMenuState (MenuStates.MENU_STATE_FLAGS_INTRO);
		}
	}
	void Start () {
		
	}
	private void Update () {
		switch (currentMenuState) {
		// Runs on the first frame only, because it moves straight to the main menu state; the
		// authentication result is not used.
		case MenuStates.MENU_STATE_SPLASH:
			updateTime += Time.deltaTime;
			GameManager.getInstance ().setGameMode (GameManager.GameModes.IPL_2017);
			GameManager.getInstance ()._rmsManager.loadUserGameData ();
			setMenuState (MenuStates.MENU_STATE_MAINMENU);
			Social.localUser.Authenticate ((bool success) => {
			});
			break;
		case MenuStates.MENU_STATE_MAINMENU:
			// Escape toggles the exit confirmation; an interstitial is requested only when the
			// confirmation is about to open.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				GameObject exitObj = createAndShowMenuItem(exitConfirmationObj);
				if (exitObj.activeInHierarchy) {
				} else {
					GameManager.getInstance ().showInterstitialAd ();
				}
				exitObj.SetActive (!exitObj.activeInHierarchy);
			}
			break;
		case MenuStates.MENU_STATE_FLAGS_INTRO:
			// After one second, a tap or Escape starts the match; in multiplayer the match also
			// starts by itself after five seconds. Either way, the intro panel is found through
			// createAndShowMenuItem and destroyed.
			if (updateTime > 1) {
				if (Input.GetKeyDown (KeyCode.Escape) || Input.GetMouseButtonUp(0)) {
					setMenuState (MenuStates.MENU_STATE_INGAME);
					GameManager.getInstance ().startNewGame ();
					GameObject flagIntroObj = createAndShowMenuItem(teamFlagsEntryPref);
					Destroy (flagIntroObj);
				}
			}
			if (GameManager.getInstance ().getGameMode () == GameManager.GameModes.MULTIPLAYER) {
				if (updateTime > 5) {
					setMenuState (MenuStates.MENU_STATE_INGAME);
					GameManager.getInstance ().startNewGame ();
					GameObject flagIntroObj = createAndShowMenuItem(teamFlagsEntryPref);
					Destroy (flagIntroObj);
				}
			}
			// Time is added after the checks, so the thresholds compare against the time up to the
			// previous frame.
			updateTime += Time.deltaTime;
			break;

		case MenuStates.MENU_STATE_INGAME_INFO:
		case MenuStates.MENU_STATE_INGAME:
			// Escape steps back one level, depending on the pause component's state. From the
			// pause button it opens the pause menu with an interstitial, and from the pause menu
			// it resumes play. From the exit, autoplay or score card overlays it returns to the
			// pause menu and hides that overlay.
			if (Input.GetKeyDown (KeyCode.Escape))  {
				switch (pauseMenuObj.GetComponent<IngamePause> ().currentPauseState) {
				case IngamePause.IngamePauseState.PAUSE_BTN:
					pauseMenuObj.GetComponent<IngamePause> ().showPauseMenu ();
					GameManager.getInstance ().showInterstitialAd ();
					break;
				case IngamePause.IngamePauseState.PAUSE_MENU:
					pauseMenuObj.GetComponent<IngamePause> ().showPauseBtn ();
					GameManager.getInstance ().onResume ();
					break;
				case IngamePause.IngamePauseState.PAUSE_EXIT_CONFIRMATION:
					pauseMenuObj.GetComponent<IngamePause> ().showPauseMenu ();
					exitConfirmationObj.SetActive (false);
					break;
				case IngamePause.IngamePauseState.PAUSE_AUTOPLAY_MENU:
					showIngamePauseMenu ();
					autoplayObj.SetActive (false);
					break;
				case IngamePause.IngamePauseState.PAUSE_AUTOPLAY_CONFIRMATION:
					showIngamePauseMenu ();
					autoplayObj.SetActive (false);
					autoplayObj.GetComponent<Autoplay> ().showAutoplayBtns ();
					break;
				case IngamePause.IngamePauseState.PAUSE_SCORE_CARD:
					showIngamePauseMenu ();
					scoreCard.SetActive (false);
					break;
				}
			}
			break;
		}
	}
	public  void showExitConfirmation(){
		// With int bounds, Random.Range excludes the upper bound, so values 0 to 49 out of 0 to 99
		// give a 50% chance of an interstitial outside multiplayer.
		if (GameManager.getInstance ().getGameMode () != GameManager.GameModes.MULTIPLAYER && UnityEngine.Random.Range (0, 100) < 50) {
			GameManager.getInstance ().GetComponent<AdmobIntegration> ().showIntersitialOnly ();
		}
		pauseMenuObj.SetActive (false);
		GameObject exitObj = createAndShowMenuItem(exitConfirmationObj);
		exitObj.GetComponent<ExitConfirmation> ().showExitConfirmation ();
	}

	public void startTournamentSchedule(){
		GameManager.getInstance ().GetComponent<TournamentManager> ().rescheduleLastTournament ();
	}
	/// <summary>
	/// Hides the in-play controls and the score bar before the summary appears.
	/// </summary>
	public void showMatchCompleted(){
		GameManager.getInstance ()._scoreBar.gameObject.SetActive (false);
		bowlingControls.SetActive (false);
		fieldSettings.SetActive (false);
		batsmanRunningObj.SetActive (false);
		pauseMenuObj.SetActive (false);
		battingControls.SetActive (false);
		batsmanTimingObj.SetActive (false);
		matchCompletedObj.GetComponent<MatchSummary> ().showMatchSummary ();
	}


	/// <summary>
	/// Also hides the keeper, the non-striker and the running animations, so the end-of-over panel
	/// stands alone.
	/// </summary>
	public void showEndOfTheOver(){
		endOfTheOverObj.GetComponent<EndOfTheOver>().showEndOfTheOver();
		showFieldSettings (false);
		battingControls.SetActive (false);
		bowlingControls.SetActive (false);
		pauseMenuObj.SetActive (false);
		batsmanRunningObj.SetActive (false);
		batsmanRunningObj.GetComponent<BatsmanRunning> ().batsmanAnimation_fv.SetActive (false);
		batsmanRunningObj.GetComponent<BatsmanRunning> ().runnerAnimation_fv.SetActive (false);
		GameManager.getInstance ()._keeper.gameObject.SetActive (false);
		GameManager.getInstance ().batsman.non_striker.gameObject.SetActive (false);
	}
	public void showBatsmanSelection(){
		battingControls.SetActive (false);
		fieldSettings.SetActive (false);
		batsmanRunningObj.SetActive (false);
	
		// check the activeness of the batsman selection object
		Transform obj = canvasObj.Find (batsmanSelectionObj.name);
		// After createBatsmanSelection, the field holds the canvas instance, so this name lookup
		// finds it; otherwise a new instance is made from whatever object the field holds.
		if (obj == null) {
			GameObject newBatSelection = createAndShowMenuItem(batsmanSelectionObj);
			newBatSelection.GetComponent<BatsmanSelection> ().showBatsmanSelection ();
		} else {
			obj.GetComponent<BatsmanSelection>().showBatsmanSelection ();
		}
		pauseMenuObj.SetActive (false);
	}
	public void showBowlerSelection(){
		// Reuses any panel found by name, so a panel built by createBowlerSelection is shown
		// rather than duplicated.
		GameObject bowlerSelection = createAndShowMenuItem(bowlerselectionObj);
		bowlerSelection.GetComponent<BowlerSelection>().showBowlerSelection();
	}
	/// <summary>
	/// Finds or creates the bowler selection panel, stores that instance back in bowlerselectionObj
	/// and builds its contents; later show calls then use the same instance.
	/// </summary>
	public void createBowlerSelection(){
		// check the activeness of the bowler selection object
		Transform obj = canvasObj.Find (bowlerSelectionPref.name);
		if (obj == null) {
			bowlerselectionObj = createAndShowMenuItem (bowlerSelectionPref);
		} else {
			bowlerselectionObj = obj.gameObject;
		}
		bowlerselectionObj.GetComponent<BowlerSelection> ().createBowlerSelection ();
	}
	/// <summary>
	/// Finds or creates the batsman selection panel, stores the instance back in
	/// batsmanSelectionObj and builds its contents, which showBatsmanSelection later reuses.
	/// </summary>
	public void createBatsmanSelection(){
		// check the activeness of the batsman selection object
		Transform obj = canvasObj.Find (batsmanSelectionPref.name);
		if (obj == null) {
			batsmanSelectionObj = createAndShowMenuItem (batsmanSelectionPref);
		} else {
			batsmanSelectionObj = obj.gameObject;
		}
		batsmanSelectionObj.GetComponent<BatsmanSelection> ().createBatsmanSelection ();
	}
	/// <summary>
	/// Hides the tournament menu and the main menu around opening team selection.
	/// </summary>
	public void showTeamSelection(){
		tournamentMenuObj.SetActive (false);
		GameObject teamSelection = createAndShowMenuItem(teamSelectionObj);
		teamSelection.GetComponent<TeamSelection> ().showteamSelection ();
		mainMenuObj.SetActive (false);
	}
	public void showTossSelection(){
		GameObject tossObj = createAndShowMenuItem(tossSelectionObj);
		tossObj.GetComponent<TossSelection> ().showTossSelection ();
	}
	public void switchToFieldView(){
		multiplayerGameviewOpponentInfo.SetActive (false);
	}
	public  void showFieldSettings(bool canShow){
		fieldSettings.GetComponent<FieldSettings> ().showFieldSettings (canShow);
	}
	public void showResumeConfirmation(){
		mainMenuObj.SetActive (false);
		GameObject resumeObj = createAndShowMenuItem(resumeConfirmationObj);
		resumeObj.SetActive (true);
	}
	/// <summary>
	/// Enabling goes through the controls component, while disabling only deactivates the object.
	/// </summary>
	public void enableBowlingControls (bool canEnable){
		if (canEnable) {
			bowlingControls.GetComponent<BowlingCotrols> ().enableBowlingControls ();
		} else {
			bowlingControls.SetActive (false);
		}
	}
	/// <summary>
	/// The bowling controls and pause menu stay hidden while the score card is up; the in-game
	/// Escape handler closes the card and returns to the pause menu.
	/// </summary>
	public void showScoreCard(ScoreBoard.ScoreBoardFrom scoreboardType){
		enableBowlingControls (false);
		pauseMenuObj.SetActive (false);
		scoreCard.GetComponent<ScoreBoard> ().showScoreBoard (scoreboardType);
	}
	/// <summary>
	/// Used when backing out of an overlay: it reopens the pause menu and hides the score card.
	/// </summary>
	public void showIngamePauseMenu(){
		pauseMenuObj.GetComponent<IngamePause> ().showPauseMenu ();
		scoreCard.SetActive (false);
	}
	/// <summary>
	/// Returns to the main menu. It hides every in-game panel through the referenced objects,
	/// switches to the menu music at full volume, disables GameManager, reinitialises the
	/// multiplayer controller and hides the banner ad. Awake also calls this, so every referenced
	/// object must be assigned in the scene.
	/// </summary>
	public void showHomeMenu(){
		main_bg.SetActive (true);
		GameManager.getInstance ()._scoreBar.gameObject.SetActive (false);
		batsmanTimingObj.SetActive (false);
		tossSelectionObj.SetActive (false);
		tournamentMenuObj.SetActive (false);
		matchCompletedObj.gameObject.SetActive (false);
		exitConfirmationObj.SetActive (false);
		batsmanSelectionObj.SetActive (false);
		endOfTheOverObj.SetActive (false);
		teamSelectionObj.SetActive (false);
		resumeConfirmationObj.SetActive (false);
		loadingObj.SetActive (false);
		bowlingControls.SetActive (false);
		pauseMenuObj.SetActive (false);
		scoreCard.SetActive (false);
		fieldSettings.SetActive (false);
		battingControls.SetActive (false);
		batsmanRunningObj.SetActive (false);
		autoplayObj.SetActive (false);
		mainMenuObj.GetComponent<MainMenu> ().showMainMenu ();
		setMenuState (MenuStates.MENU_STATE_MAINMENU);
		_audioSource.clip = uiMusic;
		_audioSource.Play ();
		_audioSource.volume = 1.0f;
		GameManager.getInstance ().enabled = false;
		_multiplayerController.initializeController ();
		GameManager.getInstance ().hideBannerAd ();
	}


	/// <summary>
	/// Fills the chosen panel's content. showInfoState and hideInfoState then toggle that same
	/// instance, because all three locate it by prefab name.
	/// </summary>
	public void updateInfoState(InfoStates state){
		switch (state) {
		case InfoStates.INFO_STATE_BATSMAN_OUT:
			GameObject batObjOut = createAndShowMenuItem(batsmanOutPref);
			batObjOut.GetComponent<BatsmanOutInfo> ().updateBatsmanOutInfo ();
			break;
		case InfoStates.INFO_STATE_BATSMAN_ENTRY:
			 
			GameObject batObjEntry= createAndShowMenuItem(batsmanEntryPref);
			batObjEntry.GetComponent<BatsmanEntry> ().updateBatsmanOutInfo ();
			break;

		case InfoStates.INFO_STATE_BATSMAN_CELEBRATION:
			GameObject batObjCelebration = createAndShowMenuItem(batsmanCelebrationPref);
			batObjCelebration.GetComponent<BatsmanCelebration> ().updateBatsmanOutInfo ();
			break;
		}
	}
	public void showInfoState(InfoStates state){
		switch (state) {
		case InfoStates.INFO_STATE_BATSMAN_OUT:
			GameObject batObjOut = createAndShowMenuItem(batsmanOutPref);
			batObjOut.SetActive (true);
			break;
		case InfoStates.INFO_STATE_BATSMAN_ENTRY:
			GameObject batObjEntry= createAndShowMenuItem(batsmanEntryPref);
			batObjEntry.SetActive (true);
			break;
		case InfoStates.INFO_STATE_BATSMAN_CELEBRATION:
			GameObject batObjCelebration = createAndShowMenuItem(batsmanCelebrationPref);
			batObjCelebration.SetActive (true);
			break;
		}
	}

	public void hideInfoState(InfoStates state){
		switch (state) {
		case InfoStates.INFO_STATE_BATSMAN_OUT:
			GameObject batObjOut = createAndShowMenuItem(batsmanOutPref);
			batObjOut.SetActive (false);
			break;
		case InfoStates.INFO_STATE_BATSMAN_ENTRY:
			GameObject batObjEntry= createAndShowMenuItem(batsmanEntryPref);
			batObjEntry.SetActive (false);
			break;
		case InfoStates.INFO_STATE_BATSMAN_CELEBRATION:
			GameObject batObj = createAndShowMenuItem(batsmanCelebrationPref);
			batObj.SetActive (false);
			break;
		}
	}
	/// <summary>
	/// Tints the batsman images in the three info prefabs with the hue and stripe of the batting
	/// side's team, one component per frame. For example, with 4, 3 and 5 components, totalJersys
	/// is 12 and currentJersey climbs from 0 to 12 over 12 frames, followed by one final yield.
	/// </summary>
	IEnumerator changeColors(){
		currentJersey = 0;
		int jersey,stripe;
		if (GameManager.getInstance ().isUserBatting) {
			jersey = CricketTeamInfo.getTeamInfo (GameManager.getInstance ().userTeamId).HueValue;
			stripe = CricketTeamInfo.getTeamInfo (GameManager.getInstance ().userTeamId).stripeValue;

		} else {
			jersey = CricketTeamInfo.getTeamInfo (GameManager.getInstance ().opponentTeamId).HueValue;
			stripe = CricketTeamInfo.getTeamInfo (GameManager.getInstance ().opponentTeamId).stripeValue;

		}
		// The components are collected from the prefab fields themselves, not from instances found
		// under the canvas.
		TextureColorManager[] batsmanImages_1 = batsmanEntryPref.GetComponentsInChildren<TextureColorManager>( );
		TextureColorManager[] batsmanImages_2 = batsmanOutPref.GetComponentsInChildren<TextureColorManager>( );
		TextureColorManager[] batsmanImages_3 = batsmanCelebrationPref.GetComponentsInChildren<TextureColorManager>( );
		totalJersys = batsmanImages_1.Length + batsmanImages_2.Length +batsmanImages_3.Length;
		foreach (TextureColorManager tex in batsmanImages_1) {
			tex.changeColor (tex.gameObject.name, jersey, stripe);
			currentJersey++;
			yield return null;
		}
		foreach (TextureColorManager tex in batsmanImages_2) {
			tex.changeColor (tex.gameObject.name, jersey, stripe);
			currentJersey++;
			yield return null;
		}
		foreach (TextureColorManager tex in batsmanImages_3) {
			tex.changeColor (tex.gameObject.name, jersey, stripe);
			currentJersey++;
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Waits for the download to finish. On success, the sprite covers the whole texture and its
	/// pivot is the zero Vector2, the bottom-left corner; on error, the image is left unchanged.
	/// The request is disposed in both cases.
	/// </summary>
	public  IEnumerator loadImage(string imageUrl,Image image){
		WWW pic = new WWW ( imageUrl);

		yield return pic;
		if (pic.error == null) {
			image.sprite = Sprite.Create(pic.texture ,new Rect (0, 0, pic.texture.width ,pic.texture.height),new Vector2());
		}
		pic.Dispose ();
	}
	/// <summary>
	/// The coroutine runs on this component, so it stops if this object is disabled or destroyed.
	/// </summary>
	public void loadImageFromUrl(string imageUrl, Image image){
		StartCoroutine (loadImage (imageUrl, image));
	}
	public void updateJersey(){
		StartCoroutine (changeColors ());
	}

	public void showAutoplayMenu(){
		autoplayObj.GetComponent<Autoplay> ().showAutoplayBtns ();
	}
	/// <summary>
	/// Hides team selection and the resume confirmation before showing the tournament menu.
	/// </summary>
	public void showTournamentMenu(){
		teamSelectionObj.SetActive (false);
		resumeConfirmationObj.SetActive (false);
		GameObject tournamentMenu = createAndShowMenuItem(tournamentMenuObj);
		tournamentMenu.gameObject.GetComponent<TournamentMenu> ().showTournamentMenu ();
		tournamentMenu.name = "tournament_menu_panel";
	}

	/// <summary>
	/// Keeps one instance per prefab among the direct children of canvasObj. A child with the
	/// prefab's name is returned as it is. Otherwise the prefab is instantiated there and renamed
	/// to drop the clone suffix Unity adds, so the next lookup finds it. The active state is never
	/// changed here, so callers activate or fill the panel themselves.
	/// </summary>
	public GameObject createAndShowMenuItem(GameObject prefObj){
		Transform obj = canvasObj.Find (prefObj.name);
		if (obj == null) {
			GameObject newObj = Instantiate (prefObj, canvasObj);
			newObj.name = prefObj.name;
			return newObj;
		} else {
			return obj.gameObject;
		}
	}

	public void setCoinsObj(Text obj){
		currentCoinsObj = obj;
	}

	/// <summary>
	/// Does nothing until setCoinsObj has registered a Text.
	/// </summary>
	public void updateCoinsObj(){
		if (currentCoinsObj != null) {
			currentCoinsObj.text = "" + GameManager.getInstance ()._rmsManager.userGameData.coinsEarned;
		}
	}
    void OnApplicationPause(bool pauseStatus)
    {
		// Only the move into the paused state posts the notification; resuming does nothing here.
		if (pauseStatus) {
			onGameMinimized ();
		}
    }

	/// <summary>
	/// Builds a title and text from the saved current match when one is available, and otherwise
	/// keeps the default text. For example, with the user batting at 120 for 3, the text reads the
	/// user's short team name followed by 120/3. The two strings and the current Android activity
	/// go to a static startJob method through Unity's Android bridge, which only works on Android.
	/// </summary>
	public void onGameMinimized() {
		string tickerTitle = "Champions Cricket";
		string contentText = "All Teams Are Waiting For You";
		if (GameManager.getInstance ()._rmsManager.currentMatchRms != null) {
			if (GameManager.getInstance ()._rmsManager.currentMatchRms.isAvailable) {
				string userTeamShortName = CricketTeamInfo.getTeamInfo (GameManager.getInstance ()._rmsManager.currentMatchRms.userSelectedTeam).shortName;
				string oppoTeamShortName = CricketTeamInfo.getTeamInfo (GameManager.getInstance ()._rmsManager.currentMatchRms.opponentTeam).shortName;
				tickerTitle = userTeamShortName + " Vs " + oppoTeamShortName;

				// Score of the innings in progress, selected by currentInningIndex.
				GameManager.TeamStatus status = GameManager.getInstance ()._rmsManager.currentMatchRms.
					inningStats [GameManager.getInstance ()._rmsManager.currentMatchRms.currentInningIndex];
				if (GameManager.getInstance ()._rmsManager.currentMatchRms.isUserBatting) {
					contentText = userTeamShortName + " " + status.runsScored + "/" + status.wicketsFallen;

				} else {
					contentText = oppoTeamShortName + " " + status.runsScored + "/" + status.wicketsFallen;
				}
			}

		}
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass notificationClass = new AndroidJavaClass("com.dalrelia.notificationlib.DalreliaNotification");
		notificationClass.CallStatic ("startJob", tickerTitle, contentText, context);
    }
	void resetUpdateTime(){
		updateTime = 0;
	}
	public void onShowHeighScores(){
		GameObject highScoresObj = createAndShowMenuItem(highScoresObjPref);
		highScoresObj.SetActive (true);
	}

	/// <summary>
	/// Maps the seven stepwise achievements to their ids and adds steps to their progress; the
	/// result callback is ignored.
	/// </summary>
	public void onIncrementAchievement(Achievemnts ach, int steps) {
		String id = string.Empty;
		switch (ach) {
		case Achievemnts.ACHIEVEMENT_10000_RUNS:
			id = GPGSId.achievement_10000_runs;
			break; 
		case Achievemnts.ACHIEVEMENT_1000_RUNS:
			id = GPGSId.achievement_1000_runs_milestone;
			break; 
		case Achievemnts.ACHIEVEMENT_1000_WICKETS:
			id = GPGSId.achievement_1000_wickets;
			break; 
		case Achievemnts.ACHIEVEMENT_100_WICKETS:
			id = GPGSId.achievement_100_wickets;
			break;
		case Achievemnts.ACHIEVEMENT_5000_RUNS:
			id = GPGSId.achievement_5000_runs;
			break; 
		case Achievemnts.ACHIEVEMENT_500_WICKETS:
			id = GPGSId.achievement_500_wickets;
			break;
		case Achievemnts.ACHIEVEMENT_WIN_10_MATCHES:
			id = GPGSId.achievement_win_10_matches;
			break;
		}
		PlayGamesPlatform.Instance.IncrementAchievement(id, steps, (bool success) => {
		});
	}

	/// <summary>
	/// Reports the nine one-time achievements at 100 percent progress, which unlocks them; the
	/// result callback is ignored.
	/// </summary>
	public void onAchievement(Achievemnts ach){
		String id = string.Empty;
		switch (ach) {
		case Achievemnts.ACHIEVEMENT_FIRST_100:
			id = GPGSId.achievement_maiden_century;
			break;
		case Achievemnts.ACHIEVEMENT_FIRST_50:
			id = GPGSId.achievement_maiden_half_century;
			break;
		case Achievemnts.ACHIEVEMENT_HATTRICK_FOUR:
			id = GPGSId.achievement_hattrick_four;
			break;
		case Achievemnts.ACHIEVEMENT_HATTRICK_SIX:
			id = GPGSId.achievement_hattrick_six;
			break;
		case Achievemnts.ACHIEVEMENT_HATTRICK_WICKET:
			id = GPGSId.achievement_hattrick_wicket;
			break;
		case Achievemnts.ACHIEVEMENT_TAKE_10_WICKETS:
			id = GPGSId.achievement_make_all_out;
			break;
		case Achievemnts.ACHIEVEMENT_WIN_FIRST_MATCH:
			id = GPGSId.achievement_win_first_match;
			break;
		case Achievemnts.ACHIEVEMENT_WIN_WITH_10_WICKETS:
			id = GPGSId.achievement_win_with_10_wickets;
			break;
		case Achievemnts.ACHIEVEMENT_WIN_WITH_150_RUNS:
			id = GPGSId.achievement_win_with_150_runs;
			break;
		}
		Social.ReportProgress(id, 100, (bool success) => {
		});
	}
	/// <summary>
	/// Every menu state change goes through here.
	/// </summary>
	void setMenuState (MenuStates state){
		currentMenuState = state;
	}
}
