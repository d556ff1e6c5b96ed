/*
 * Runs the main menu: tab switching, the coin counter, and entry points into quick play,
 * tournaments, net practice, multiplayer, sign-in, achievements, the shop and high scores. Most
 * actions first set the game mode on the GameManager singleton, then hand off to UIController,
 * TournamentManager or the saved data reached through _rmsManager. Each tournament is gated by an
 * unlock status that reads 999 once bought. A locked tournament opens a confirmation panel whose
 * Yes handler spends coins, marks the tournament chosen by the current game mode and saves.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class MainMenu : MonoBehaviour
{

	/// <summary>
	/// Index of the shown tab; setCurrentTab switches it off before switching, so its starting
	/// value must be a valid index into both arrays.
	/// </summary>
	public int currentMenuTab;
	public Image[] totalMenuTabs;
	public GameObject[] totalMenuObjects;
	public Sprite activeSprite;
	public Sprite normalSprite;

	/*This will replace everytime new value will be updated on every screen change*/
	public Text coinsLabel;

	// For Tournament Coins
	//Objects
	public GameObject tournamentUnlockConfirmation;
	public Text tournamentUnlockText;

	/// <summary>
	/// Price of the tournament last picked, set by its button and read by the confirmation text and
	/// onUnlockTournamentYes.
	/// </summary>
	private int tournamentUnlockCoins;
	// show Ok btn
	public GameObject unlockSuccessObj;
	public GameObject unlockBtsObj;

	public GameObject signInNotificationObj;
	public GameObject playersObj;

	public GameObject coinsNotificationObj;


	/// <summary>
	/// Opens a fixed web page through Application.OpenURL.
	/// </summary>
	public void likeUsOnFacebook ()
	{
		Application.OpenURL ("https://www.facebook.com/Example-Games-000000000000000");
	}

	public void showMainMenu ()
	{
		signInNotificationObj.SetActive (false);
		gameObject.SetActive (true);
		setCurrentTab ((int)MainMenuTab.TAB_HOME_MENU);

		// Saved data is reloaded before the label reads coinsEarned, so the shown count matches
		// storage.
		GameManager.getInstance ()._rmsManager.loadUserGameData ();
		coinsLabel.text = "" + GameManager.getInstance ()._rmsManager.userGameData.coinsEarned;

		tournamentUnlockConfirmation.SetActive (false);

		if (PlayGamesPlatform.Instance.IsAuthenticated ()) {
			GameManager.getInstance ().userSocialName = Social.localUser.userName;
		}
	}

	public void onPlayBtn ()
	{
		GameManager.getInstance ().setGameMode (GameManager.GameModes.QUICK_PLAY);
		// The mode name in lower case is the save key, so QUICK_PLAY loads the match saved under
		// "quick_play"; an available save offers a resume instead of team selection.
		GameManager.getInstance ()._rmsManager.loadCurrentMatchRms (GameManager.getInstance ().getGameMode ().ToString ().ToLower ());
		if (GameManager.getInstance ()._rmsManager.currentMatchRms.isAvailable) {
			GameManager.getInstance ().GetComponent<UIController> ().showResumeConfirmation ();
		} else {
			GameManager.getInstance ().GetComponent<UIController> ().showTeamSelection ();
		}
	}

	public void setCurrentTab (int tab)
	{

		// If tab equals the current tab, that tab is switched off and straight back on, ending
		// active.
		totalMenuTabs [currentMenuTab].sprite = normalSprite;
		totalMenuTabs [currentMenuTab].transform.GetChild (0).GetComponent<Text> ().color = Color.white;
		totalMenuObjects [currentMenuTab].SetActive (false);

		currentMenuTab = tab;

		totalMenuTabs [currentMenuTab].sprite = activeSprite;
		totalMenuTabs [currentMenuTab].transform.GetChild (0).GetComponent<Text> ().color = Color.black;
		totalMenuObjects [currentMenuTab].SetActive (true);

		// Hides the not-enough-coins notice so it does not carry over to the next tab.
		coinsNotificationObj.SetActive (false);

		coinsLabel.text = "" + GameManager.getInstance ()._rmsManager.userGameData.coinsEarned;
	}

	public void onWorldCupTournamentBtn ()
	{
		// The mode is set before the lock check because onUnlockTournamentYes chooses which status
		// to mark from the current game mode.
		GameManager.getInstance ().setGameMode (GameManager.GameModes.TOURNAMENT_WORLD_CUP);
		tournamentUnlockCoins = 5000;
		// 999 marks the tournament as unlocked; any other value opens the unlock confirmation at
		// the price set above.
		if (GameManager.getInstance ()._rmsManager.userGameData.worldcupUnlockstatus != 999) {
			showTournamentUnlockConfirmation ();
			return;
		}
		GameManager.getInstance ().GetComponent<TournamentManager> ().makeTournamentSchedule ("world_cup");
		startTournament ();
	}

	public void onT20Btn ()
	{
		GameManager.getInstance ().setGameMode (GameManager.GameModes.TOURNAMENT_T20);
		tournamentUnlockCoins = 5000;
		if (GameManager.getInstance ()._rmsManager.userGameData.t20Unlockstatus != 999) {
			showTournamentUnlockConfirmation ();
			return;
		}
		GameManager.getInstance ().GetComponent<TournamentManager> ().makeTournamentSchedule ("world_20_20_cup");
		startTournament ();
	}

	public void onAsianCupBtn ()
	{
		GameManager.getInstance ().setGameMode (GameManager.GameModes.TOURNAMENT_ASIA_CUP);
		tournamentUnlockCoins = 2000;
		if (GameManager.getInstance ()._rmsManager.userGameData.asianUnlockstatus != 999) {
			showTournamentUnlockConfirmation ();
			return;
		}
		GameManager.getInstance ().GetComponent<TournamentManager> ().makeTournamentSchedule ("asian_cup");
		startTournament ();
	}

	public void onChampionsCupBtn ()
	{
		GameManager.getInstance ().setGameMode (GameManager.GameModes.TOURNAMENT_CHAMPIONS_CUP);
		tournamentUnlockCoins = 3000;
		if (GameManager.getInstance ()._rmsManager.userGameData.championsUnlockstatus != 999) {
			showTournamentUnlockConfirmation ();
			return;
		}
		GameManager.getInstance ().GetComponent<TournamentManager> ().makeTournamentSchedule ("champions_trophy");
		startTournament ();
	}

	public void onIplBtn ()
	{
		GameManager.getInstance ().setGameMode (GameManager.GameModes.TOURNAMENT_IPL);
		tournamentUnlockCoins = 2500;
		if (GameManager.getInstance ()._rmsManager.userGameData.iplUnlockstatus != 999) {
			showTournamentUnlockConfirmation ();
			return;
		}
		GameManager.getInstance ().GetComponent<TournamentManager> ().makeTournamentSchedule ("premier_league");
		startTournament ();
	}

	private void startTournament ()
	{
		// Loads this tournament's saved progress; if any exists, the player is offered a resume,
		// otherwise team selection.
		GameManager.getInstance ().GetComponent<TournamentManager> ().loadTournamentRms ();
		if (GameManager.getInstance ().GetComponent<TournamentManager> ().isRmsAvailable ()) {
			GameManager.getInstance ().GetComponent<UIController> ().showResumeConfirmation ();
		} else {
			GameManager.getInstance ().GetComponent<UIController> ().showTeamSelection ();
		}
	}

	public void onNetPractice ()
	{
		GameManager.getInstance ().setGameMode (GameManager.GameModes.NET_PRACTICE);
		GameManager.getInstance ().GetComponent<UIController> ().startLoading ();
	}

	private void showTournamentUnlockConfirmation ()
	{
		unlockSuccessObj.SetActive (false);
		unlockBtsObj.SetActive (true);
		// The result panel and the success button are hidden so the panel opens with the Yes and
		// Cancel choices.
		tournamentUnlockText.text = "Need " + tournamentUnlockCoins + " To Unlock";

		tournamentUnlockConfirmation.SetActive (true);
	}

	public void onUnlockTournamentYes ()
	{
		// A balance equal to the price passes: with 5000 coins the world cup unlocks and leaves 0.
		if (GameManager.getInstance ()._rmsManager.userGameData.coinsEarned < tournamentUnlockCoins) {
			tournamentUnlockText.text = "Sorry.... You Do Not Have Enough Coins To Unlock";
			return;
		}
		switch (GameManager.getInstance ().getGameMode ()) {
		case GameManager.GameModes.TOURNAMENT_CHAMPIONS_CUP:
			GameManager.getInstance ()._rmsManager.userGameData.championsUnlockstatus = 999;
			break;
		case GameManager.GameModes.TOURNAMENT_ASIA_CUP:
			GameManager.getInstance ()._rmsManager.userGameData.asianUnlockstatus = 999;
			break;
		case GameManager.GameModes.TOURNAMENT_IPL:
			GameManager.getInstance ()._rmsManager.userGameData.iplUnlockstatus = 999;
			break;
		case GameManager.GameModes.TOURNAMENT_T20:
			GameManager.getInstance ()._rmsManager.userGameData.t20Unlockstatus = 999;
			break;
		case GameManager.GameModes.TOURNAMENT_WORLD_CUP:
			GameManager.getInstance ()._rmsManager.userGameData.worldcupUnlockstatus = 999;
			break;
		}
	
		// The deduction follows the status change, so both are written by the same SaveData call.
		GameManager.getInstance ()._rmsManager.userGameData.coinsEarned -= tournamentUnlockCoins;
		GameManager.getInstance ()._rmsManager.SaveData ();

		tournamentUnlockText.text = "Congratulations... Tournament Unlocked";
		unlockSuccessObj.SetActive (true);
		unlockBtsObj.SetActive (false);

		// Integer Random.Range excludes 100, so the values 0 to 49 out of 100 show a video ad
		// about half the time.
		if (Random.Range (0, 100) < 50) {
			GameManager.getInstance ().GetComponent<AdmobIntegration> ().showVideoAdOnly ();
		}
	}

	public void onUnlockTournamentCancel ()
	{
		tournamentUnlockConfirmation.SetActive (false);
	}

	public void onTournamentUnlockOk ()
	{
		tournamentUnlockConfirmation.SetActive (false);
	}

	public void onShowAllAchievements ()
	{
		Social.ShowAchievementsUI ();
	}

	public void showHeighScores ()
	{
		GameManager.getInstance ().GetComponent<UIController> ().onShowHeighScores ();
	}

	public void onBuyItem (int itemId)
	{
		GameManager.getInstance ().GetComponent<UIController> ()._iapManager.buyCoins (itemId);
	}

	public void onTutorial ()
	{
		GameManager.getInstance ().GetComponent<UIController> ().showExitConfirmation ();
	}

	public void onMultiplayerFullMatch ()
	{
		// Needs a signed-in player and at least 200 coins; this method only checks the balance and
		// takes no coins itself.
		int coinsRequired = 200;
		if (!PlayGamesPlatform.Instance.IsAuthenticated ()) {
			signInNotificationObj.SetActive (true);
			return;
		} else {
			if (GameManager.getInstance ()._rmsManager.userGameData.coinsEarned < coinsRequired) {
				coinsNotificationObj.SetActive (true);
				return;
			}
		}
		GameManager.getInstance ().setGameMode (GameManager.GameModes.MULTIPLAYER);
		// The multiplayer save is loaded and then reset, so no earlier match is resumed; the menu
		// is hidden and player data loaded before the match request and the waiting screen.
		GameManager.getInstance ()._rmsManager.loadCurrentMatchRms (GameManager.getInstance ().getGameMode ().ToString ().ToLower ());
		GameManager.getInstance ().resetCricketGame ();
		GameManager.getInstance ()._rmsManager.resetCurrentMatchRms ();

		gameObject.SetActive (false);
		GameManager.getInstance ().loadPlayersData ();

		GameManager.getInstance ().GetComponent<UIController> ()._muliplayerManager.makeAMultiplayerMatch ();
		GameManager.getInstance ().GetComponent<UIController> ()._multiplayerController.showMultiplayerWaiting ();
	}

	public void onSignInToGoogle ()
	{
		// On a failed sign-in nothing changes and the sign-in notice stays open.
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				GameManager.getInstance ().userSocialName = Social.localUser.userName;
				signInNotificationObj.SetActive (false);
			}
		});
	}

	public void onCancelSignIn ()
	{
		signInNotificationObj.SetActive (false);
	}

	public void onUpdatePlayers ()
	{
		playersObj.GetComponent<UpdatePlayers> ().showUpdatePlayers ();
	}

	public void onGetCoins ()
	{
		// This goes through UIController's main menu instance instead of this one and jumps to the
		// shop tab, where coins are bought.
		GameManager.getInstance ().GetComponent<UIController> ().mainMenuObj.GetComponent<MainMenu> ().setCurrentTab ((int)MainMenuTab.TAB_SHOP_MENU);
	}

	public void onCancelCoins ()
	{
		coinsNotificationObj.SetActive (false);
	}

	public void getFreeeCoins ()
	{
		// The controller is given this menu's coin label before ZedoIntegration.Display is called.
		GameManager.getInstance ().GetComponent<UIController> ().setCoinsObj (coinsLabel);
		ZedoIntegration.Display ();
	}

	/// <summary>
	/// The values index totalMenuTabs and totalMenuObjects and are passed to setCurrentTab.
	/// </summary>
	public enum MainMenuTab
	{
		TAB_HOME_MENU = 0,
		TAB_TOURNAMENTS_MENU = 1,
		TAB_SERIES_MENU = 2,
		TAB_MULTIPLAYER_MENU = 3,
		TAB_SHOP_MENU = 4,
	}
}
