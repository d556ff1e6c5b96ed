/*
 * Runs the screen where the batting side's batsmen are picked. createBatsmanSelection fills the 11
 * rows and restores or defaults the batting order from the current match record. onBatsmanSelect
 * moves the highlight, and onSelect confirms a pick and writes it into the order. The first
 * confirmation records an opener; a confirmation made once openers are in hides the screen and
 * starts play. selectAiBatsman and selectBatsmanFromAutoplay assign batsmen without the screen,
 * advancing the same currentBattingOrder counter.
 */
using UnityEngine;

public class BatsmanSelection : MonoBehaviour {
	public Transform batsmanRowsContainer;
	int selectedRow;
	int selectedBatsman;
	public bool isOpenersSelected;
	public int[] battingOrder;
	public int currentBattingOrder;
	public UnityEngine.UI.Text teamNameLabel;
	public UnityEngine.UI.Text vsLabel;
	public UnityEngine.UI.Image flageImage;
	bool isCreated;
	float updateTime;

	public void createBatsmanSelection(){
		if (GameManager.getInstance ().isUserBatting) {
			teamNameLabel.text = CricketTeamInfo.getTeamInfo (GameManager.getInstance ().userTeamId).displayName;
			vsLabel.text = CricketTeamInfo.getTeamInfo (GameManager.getInstance ().userTeamId).displayName + "   vs   " + CricketTeamInfo.getTeamInfo (GameManager.getInstance ().opponentTeamId).displayName;
			UiImageLoader.updateUiImageGraphic (CricketTeamInfo.getTeamInfo(GameManager.getInstance ().userTeamId).flagFile, flageImage);
		} else {
			teamNameLabel.text = CricketTeamInfo.getTeamInfo (GameManager.getInstance ().opponentTeamId).displayName;
			vsLabel.text = CricketTeamInfo.getTeamInfo (GameManager.getInstance ().userTeamId).displayName + "   vs   " + CricketTeamInfo.getTeamInfo (GameManager.getInstance ().opponentTeamId).displayName;
			UiImageLoader.updateUiImageGraphic (CricketTeamInfo.getTeamInfo(GameManager.getInstance ().opponentTeamId).flagFile, flageImage);
		}
		resetAllRows ();

		battingOrder = new int[11];
		currentBattingOrder = GameManager.getInstance ()._rmsManager.currentMatchRms.currentBattingOrder;
		// A record without a saved order takes the new array, which gets the default order below.
		bool isOrderSaved = GameManager.getInstance ()._rmsManager.currentMatchRms.battingOrder != null;
		if (!isOrderSaved) {
			GameManager.getInstance ()._rmsManager.currentMatchRms.battingOrder = battingOrder;
		}
		// battingOrder now references the record's array, so the writes below and in
		// refreshBattingOrder change the record directly.
		battingOrder = GameManager.getInstance ()._rmsManager.currentMatchRms.battingOrder;
		// When the user is not batting, the saved array is overwritten in place with 0..10;
		// otherwise the rows of the batsmen already sent in are marked as selected.
		if (!isOrderSaved || !GameManager.getInstance ().isUserBatting) {
			for (int j = 0; j < 11; j++) {
				battingOrder [j] = j;
			}
		} else {
			for (int j = 0; j < currentBattingOrder; j++) {
				batsmanRowsContainer.GetChild (battingOrder [j]).GetComponent<BatsmaSelectionRow> ().selected ();
			}
		}
		isOpenersSelected = GameManager.getInstance ()._rmsManager.currentMatchRms.isOpenersSelected;
		int playerIndex = 0;
		// Only the first 11 players fill rows, though the counter keeps advancing. Rows always
		// show the user team's players; in multiplayer the shown skill is doubled, so 40 shows as
		// 80.
		foreach (GameManager.TeamPlayersData player in GameManager.getInstance().userTeamPlayersData) {
			if (playerIndex < 11) {
				batsmanRowsContainer.GetChild (playerIndex).GetComponent<BatsmaSelectionRow> ().name.text = player.playerName;
				if (GameManager.getInstance ().getGameMode () != GameManager.GameModes.MULTIPLAYER) {
					batsmanRowsContainer.GetChild (playerIndex).GetComponent<BatsmaSelectionRow> ().skill.text = "" + player.battingSkill;
				} else {
					batsmanRowsContainer.GetChild (playerIndex).GetComponent<BatsmaSelectionRow> ().skill.text = "" + player.battingSkill * 2;
				}
				batsmanRowsContainer.GetChild (playerIndex).GetComponent<BatsmaSelectionRow> ().hand.text = "" + player.battingHand;
			}
			playerIndex++;
		}
		// selectedRow is set to 0 first so onBatsmanSelect unclicks and reclicks row 0 rather than
		// a row left from an earlier pick.
		selectedRow = 0;
		selectedBatsman = selectedRow;
		onBatsmanSelect (selectedBatsman);
		isCreated = true;
	}

	void Update(){
		// Unity calls Update only while the component is enabled, and showBatsmanSelection enables
		// it only in multiplayer with the user batting. After ten seconds the first player by
		// index still to bat is confirmed; if none is still to bat, the check repeats each frame.
		if (updateTime > 10.0f) {
			PlayerStats.Stats[] userPlayerStats = GameManager.getInstance().playersStats.userTeamStats;
			bool needsSecondOpener = !isOpenersSelected;
			for(int i=0;i<userPlayerStats.Length;i++){
				if(userPlayerStats[i].battingStatus == PlayerStats.BattingStatus.STILL_TO_BAT){
					selectedBatsman = i;
					onSelect ();
					break;
				}
			}
			// needsSecondOpener is taken before the first pick, so this second pass runs only when
			// the openers were not yet selected at the start of the frame: it picks the second opener.
			if (needsSecondOpener) {
				for (int i = 0; i < userPlayerStats.Length; i++) {
					if (userPlayerStats [i].battingStatus == PlayerStats.BattingStatus.STILL_TO_BAT) {
						selectedBatsman = i;
						onSelect ();
						break;
					}
				}
			}
		}
		updateTime += Time.deltaTime;
	}

	public void showBatsmanSelection(){
		if (!isCreated) {
			createBatsmanSelection ();
		}
		gameObject.SetActive (true);
		if (GameManager.getInstance ().getGameMode () == GameManager.GameModes.MULTIPLAYER && GameManager.getInstance().isUserBatting) {
			enabled = true;
			updateTime = 0;
		} else {
			enabled = false;
		}
	}

	/// <summary>
	/// Only moves the highlight and has no range check, so batsmanId must be a valid row index.
	/// </summary>
	public void onBatsmanSelect(int batsmanId){
		batsmanRowsContainer.GetChild (selectedRow).GetComponent<BatsmaSelectionRow> ().setUncliked ();
		selectedRow = batsmanId;
		batsmanRowsContainer.GetChild (selectedRow).GetComponent<BatsmaSelectionRow> ().setClicked ();
		selectedBatsman = selectedRow;
	}
	public void onSelect(){
		
		// selectedBatsman is -1 after each confirmation, so a repeat call without a new highlight
		// does nothing.
		if (selectedBatsman > -1 && selectedBatsman < 11) {
			batsmanRowsContainer.GetChild (selectedBatsman).GetComponent<BatsmaSelectionRow> ().selected ();
		} else {
			return;
		}
		GameManager.getInstance ().batsman.setBatsman (selectedBatsman);
		refreshBattingOrder (selectedBatsman);
		
		GameManager.getInstance ()._rmsManager.currentMatchRms.shouldEnablePlayerSelection = false;
		// The record gets the flag before it flips at the end, so after the first opener it still
		// holds false.
		GameManager.getInstance ()._rmsManager.currentMatchRms.isOpenersSelected = isOpenersSelected;
		selectedBatsman = -1;
		GameManager.getInstance ().GetComponent<UIController> ().updateInfoState (UIController.InfoStates.INFO_STATE_BATSMAN_ENTRY);
		// A confirmation made once openers are in also resets and disables the Update timer, which
		// stops further automatic picks.
		if (isOpenersSelected) {
			
			gameObject.SetActive (false);
			GameManager.getInstance ().startCricketGame ();
			GameManager.getInstance ().setGameState (GameManager.GameState.GAME_STATE_BATSMAN_ENTRY);
			GameManager.getInstance ().GetComponent<UIController> ().showInfoState (UIController.InfoStates.INFO_STATE_BATSMAN_ENTRY);
			updateTime = 0;
			enabled = false;
		}
		isOpenersSelected = true;
	}

	void refreshBattingOrder(int index){
		// Puts index into slot currentBattingOrder and shifts the displaced entries down one slot,
		// skipping index's old slot: order 0..10, slot 0, index 3 gives 3,0,1,2,4,...,10.
		// nextPosition is capped at 10 so the look-ahead read stays in range.
		int firstValue = battingOrder [currentBattingOrder];
		if (firstValue != index) {
			battingOrder [currentBattingOrder] = index;
			int nextPosition = currentBattingOrder + 1;
			for (int i = nextPosition; i < 11; i++) {
				if (battingOrder [i] == index) {
					nextPosition++;
				}
				if (nextPosition > 10) {
					nextPosition = 10;
				}
				int nextValue = battingOrder [nextPosition];
				battingOrder [i] = firstValue;
				firstValue = nextValue;
				nextPosition++ ;
			}
		}
		for (int i = 0; i < 11; i++) {
			GameManager.getInstance ()._rmsManager.currentMatchRms.battingOrder [i] = battingOrder [i];
		}
		currentBattingOrder++;
		GameManager.getInstance ()._rmsManager.currentMatchRms.currentBattingOrder = currentBattingOrder;
	}

	public void selectAiBatsman(){
		// Uses currentBattingOrder as the player index directly, not through battingOrder; while
		// openers are not selected, two batsmen are set.
		GameManager.getInstance ().batsman.setBatsman (currentBattingOrder);
		
		currentBattingOrder++;
		if (!isOpenersSelected) {
			GameManager.getInstance ().batsman.setBatsman (currentBattingOrder);
			currentBattingOrder++;
		}
		if (GameManager.getInstance ().getGameMode () != GameManager.GameModes.MULTIPLAYER) {
			GameManager.getInstance ().GetComponent<UIController> ().updateInfoState (UIController.InfoStates.INFO_STATE_BATSMAN_ENTRY);
			// The flag is still false for the openers, so this branch runs only for a later
			// batsman, and play resumes only mid-over: with 6 balls per over, 14 played gives 2
			// and resumes, 12 gives 0 and does not.
			if (isOpenersSelected && GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].ballsPlayed%GameManager.getInstance().ballsPerOver != 0) {
				gameObject.SetActive (false);
				GameManager.getInstance ().startCricketGame ();
				GameManager.getInstance ().setGameState (GameManager.GameState.GAME_STATE_BATSMAN_ENTRY);
				GameManager.getInstance ().GetComponent<UIController> ().showInfoState (UIController.InfoStates.INFO_STATE_BATSMAN_ENTRY);
			}
		}
		isOpenersSelected = true;
	}

	public void selectBatsmanFromAutoplay(){
		// Unlike selectAiBatsman, this maps the counter through the saved battingOrder.
		GameManager.getInstance ().batsman.setBatsman (battingOrder[currentBattingOrder]);
		currentBattingOrder++;
	}

	public void resetAllRows(){
		foreach (Transform child in batsmanRowsContainer) {
			child.GetComponent<UnityEngine.UI.Button> ().interactable = true;
			child.GetComponent<BatsmaSelectionRow> ().setUncliked ();
		}
	}
}
