/*
 * Runs the coin toss and the bat-or-bowl choice before a match, offline or against a networked
 * opponent. showTossSelection resets to HEADS_OR_TAILS and decides who may throw: offline players
 * and the multiplayer server see the coin, while the client waits with Update disabled. A throw in
 * onTossThrown settles the result and, in multiplayer, sends it. showTossResult then either offers
 * bat/bowl to the winner or, offline, lets the AI choose. onBatBtn, onBowlBtn and peer codes in
 * onMultiplayerMsg all lead to goToGame, which starts loading and destroys the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TossSelection : MonoBehaviour  {


	public Text userTeamLabel;
	public Text opponentTeamLabel;

	public Image userTeamFlag;

	/// <summary>
	/// True when heads was picked; onTossThrown compares it with the face the coin lands on.
	/// </summary>
	bool isHeadsChoosen;
	public GameObject headsBtn;
	public GameObject tailsBtn;
	/// <summary>
	/// Set by the throw, by the server timeout or by a peer code; showTossResult reads it to decide
	/// whether to offer bat/bowl.
	/// </summary>
	public bool isUserWonToss;

	public GameObject bat_bowl_btns;
	public Text instructionLabel;

	public Text multiplayerInstructionLabel;

	public Vector2 headsIdlePos;
	public Vector2 tailsIdlePos;

	/// <summary>
	/// HEADS_OR_TAILS lasts until a face is picked, TOSS_BAT_OR_BOWL while the winner chooses, and
	/// COMPLETED once the batting order is fixed.
	/// </summary>
	public enum TossSelectionStates
	{
		IDLE,
		HEADS_OR_TAILS,
		TOSS_BAT_OR_BOWL,
		COMPLETED
	}

	public TossSelectionStates _currentState;

	/// <summary>
	/// Accumulates only while this component is enabled; Update's timeout reads it.
	/// </summary>
	float updateTime;

	void Start()
	{
	}

	/// <summary>
	/// Online only: a 5-second timeout. A server that has not picked yet is treated as having lost;
	/// the winner's pending bat/bowl choice defaults to bowling.
	/// </summary>
	void Update()
	{

		// updateTime restarts when the toss is thrown, so the winner's bat/bowl choice gets its
		// own 5 seconds.
		if( updateTime > 5.0f  && GameManager.getInstance().getGameMode() ==  GameManager.GameModes.MULTIPLAYER)
		{
			// The "1" sent here reaches the client as code 1 in onMultiplayerMsg, which hands it
			// the bat/bowl buttons.
			if (_currentState == TossSelectionStates.HEADS_OR_TAILS && GameManager.getInstance ()._mpManager.isActingAsServer) {
				_currentState = TossSelectionStates.TOSS_BAT_OR_BOWL;
				headsBtn.GetComponent<Animator> ().enabled = true;
				tailsBtn.GetComponent<Animator> ().enabled = true;

				headsBtn.GetComponent<Button> ().enabled = false;
				tailsBtn.GetComponent<Button> ().enabled = false;

				headsBtn.SetActive (false);
				tailsBtn.SetActive (false);
				string message = MultiplayerController.MessageIds.MULTIPLAYER_TOSS_SELECTION + ":";

				isUserWonToss = false;

				message += "1";

				instructionLabel.text = "You Lost The Toss";

				instructionLabel.transform.parent.gameObject.SetActive (true);

				multiplayerInstructionLabel.gameObject.SetActive (true);

				multiplayerInstructionLabel.text = "Waiting For Oppponent Response.";
				if ( GameManager.getInstance().getGameMode() ==  GameManager.GameModes.MULTIPLAYER)
				{
					GameManager.getInstance()._mpManager.sendMultiplayerData (message);
				}
				// Stops Update so this timeout cannot fire a second time on this side.
				this.enabled = false;
			}
			else if ( _currentState == TossSelectionStates.TOSS_BAT_OR_BOWL && isUserWonToss)
			{
				onBowlBtn ();
			}

		}

		updateTime+=Time.deltaTime;
	}

	void resetUpdatetime()
	{
		updateTime = 0.0f;
	}

	public void showTossSelection()
	{
		_currentState = TossSelectionStates.HEADS_OR_TAILS;
		isHeadsChoosen = false;
		isUserWonToss = false;
		this.gameObject.SetActive (true);

		bat_bowl_btns.SetActive (false);

		// Coin animators stay off until a throw, and both coins return to their idle positions,
		// clearing any earlier toss pose.
		headsBtn.GetComponent<Animator> ().enabled = false;
		tailsBtn.GetComponent<Animator> ().enabled = false;

		headsBtn.GetComponent<RectTransform> ().anchoredPosition = headsIdlePos;
		tailsBtn.GetComponent<RectTransform> ().anchoredPosition = tailsIdlePos;

		headsBtn.GetComponent<Button> ().enabled = true;
		tailsBtn.GetComponent<Button> ().enabled = true;

		userTeamLabel.text = CricketTeamInfo.getTeamInfo (GameManager.getInstance ().userTeamId).displayName;
		opponentTeamLabel.text = CricketTeamInfo.getTeamInfo (GameManager.getInstance ().opponentTeamId).displayName;

		// Offline, the user throws, and the user flag is loaded from the team's flagFile.
		if (GameManager.getInstance ().getGameMode () != GameManager.GameModes.MULTIPLAYER) {
			UiImageLoader.updateUiImageGraphic (CricketTeamInfo.getTeamInfo (GameManager.getInstance ().userTeamId).flagFile, userTeamFlag);

			headsBtn.SetActive (true);
			tailsBtn.SetActive (true);

			multiplayerInstructionLabel.gameObject.SetActive (false);

		}
		else if (GameManager.getInstance ().GetComponent<UIController>()._muliplayerManager.isActingAsServer) {
			// The server throws and keeps Update running, so the 5-second timeout applies to it.
			headsBtn.SetActive (true);
			tailsBtn.SetActive (true);

			multiplayerInstructionLabel.gameObject.SetActive (false);

			this.enabled = true;
		}
		else
		{
			// The client only waits: Update is off and the coin hidden until onMultiplayerMsg
			// reports the result.
			this.enabled = false;

			multiplayerInstructionLabel.gameObject.SetActive (true);

			multiplayerInstructionLabel.text = "Your Opponent Is Selecting The Toss.";
			headsBtn.SetActive (false);
			tailsBtn.SetActive (false);
		}
	}

	IEnumerator sendMessage()
	{
		yield return new WaitForSeconds (3.0f);

		string message = MultiplayerController.MessageIds.MULTIPLAYER_TOSS_SELECTION + ":";

		isUserWonToss = true;
		if (isUserWonToss) {
			message += "0";
		} else {
			message += "1";
		}

		GameManager.getInstance ()._mpManager.sendMultiplayerData (message);

		if (isUserWonToss) {
			yield return new WaitForSeconds (3.0f);

			message = MultiplayerController.MessageIds.MULTIPLAYER_TOSS_SELECTION + ":3";

			GameManager.getInstance ()._mpManager.sendMultiplayerData (message);
		}
	}

	public void onHeadsBtn()
	{
		isHeadsChoosen = true;

		onTossThrown ();
	}

	public void onTailsBtn()
	{
		isHeadsChoosen = false;

		onTossThrown ();
	}

	/// <summary>
	/// Disabling both buttons stops a second throw. Both coins are hidden, and only the landed face
	/// reappears with anim_id 1.
	/// </summary>
	void onTossThrown()
	{
		_currentState = TossSelectionStates.TOSS_BAT_OR_BOWL;
		resetUpdatetime ();

		headsBtn.GetComponent<Animator> ().enabled = true;
		tailsBtn.GetComponent<Animator> ().enabled = true;

		if (GameManager.getInstance ().getGameMode () != GameManager.GameModes.MULTIPLAYER) {
			// Offline, every throw requests an interstitial.
			GameManager.getInstance ().GetComponent<AdmobIntegration> ().showIntersitialOnly ();
		}

		headsBtn.GetComponent<Button> ().enabled = false;
		tailsBtn.GetComponent<Button> ().enabled = false;
		
		GetComponent<AudioSource> ().Play ();

		headsBtn.SetActive (false);
		tailsBtn.SetActive (false);

		// Integer Random.Range(0, 10) gives 0..9, and 0..4 means heads, so each face has 5 chances
		// in 10.
		bool tossresult = Random.Range (0, 10) < 5;

		if (tossresult) {
			headsBtn.SetActive (true);

			headsBtn.GetComponent<Animator> ().SetInteger ("anim_id", 1);
		} else {
			tailsBtn.SetActive (true);

			tailsBtn.GetComponent<Animator> ().SetInteger ("anim_id", 1);
		}

		string message = MultiplayerController.MessageIds.MULTIPLAYER_TOSS_SELECTION + ":";

		// The user wins when the pick matches the face. For example, picking tails (false) and
		// landing tails (false) is a win, sent as "0".
		if( isHeadsChoosen == tossresult)
		{
			isUserWonToss = true;

			message += "0";
		}
		else
		{
			isUserWonToss = false;
			message += "1";
		}

		if ( GameManager.getInstance().getGameMode() ==  GameManager.GameModes.MULTIPLAYER)
		{
			GameManager.getInstance ()._mpManager.sendMultiplayerData (message);
		}
	}

	/// <summary>
	/// A winner gets the bat/bowl buttons. An offline loser has the AI decide at random, and
	/// tossCompleted announces it. A multiplayer loser does nothing here and waits for code 2 or 3.
	/// </summary>
	public void showTossResult()
	{
		if (isUserWonToss) {
			
			bat_bowl_btns.SetActive (true);

			instructionLabel.transform.parent.gameObject.SetActive (true);
			
			instructionLabel.text = "You Won The Toss";
		} 
		else if ( GameManager.getInstance().getGameMode() !=  GameManager.GameModes.MULTIPLAYER)
		{
			// Uses the same 5-in-10 split as the toss; true makes the user bat, so the AI bowls.
			bool userBats = Random.Range (0, 10) < 5;
			GameManager.getInstance ().isUserBatting = userBats;

			instructionLabel.text = "You Lost The Toss";

			instructionLabel.transform.parent.gameObject.SetActive (true);

			StartCoroutine (tossCompleted ());
		}
	}

	/// <summary>
	/// Each label stays up for two seconds, four in all, before goToGame.
	/// </summary>
	IEnumerator tossCompleted()
	{
		yield return new WaitForSeconds (2.0f);
		instructionLabel.transform.parent.gameObject.SetActive (true);

		// The label names the AI's choice, which is the opposite of isUserBatting: a batting user
		// sees "Bowl".
		instructionLabel.text = "Ai Won The Toss and Selected To " + (GameManager.getInstance ().isUserBatting ? "Bowl " : "Bat ") + " First";

		yield return new WaitForSeconds (2.0f);

		goToGame ();
	}

	/// <summary>
	/// Animators go back to anim_id 0. Offline, the match record is marked available, saved and
	/// loaded into GameManager before loading starts; multiplayer skips the record.
	/// </summary>
	void goToGame()
	{
		_currentState = TossSelectionStates.COMPLETED;

		headsBtn.GetComponent<Animator> ().SetInteger ("anim_id", 0);
		tailsBtn.GetComponent<Animator> ().SetInteger ("anim_id", 0);

		if ( GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER) { 
			GameManager.getInstance ()._rmsManager.currentMatchRms.isAvailable = true;
			GameManager.getInstance ()._rmsManager.saveCurrentMatchRms ();


			GameManager.getInstance ().loadCurrentMatchRMS ();
		}

		GameManager.getInstance().GetComponent<UIController>().startLoading();

		// Destruction waits until the end of the frame, so callers such as onBatBtn still send
		// their message afterwards.
		DestroyObject (this.gameObject);

	}

	/// <summary>
	/// Code 2 tells the peer that this side bats, and the peer handles it as bowling.
	/// </summary>
	public void onBatBtn()
	{
		GameManager.getInstance().isUserBatting = true;
		goToGame ();

		string message = MultiplayerController.MessageIds.MULTIPLAYER_TOSS_SELECTION + ":2";

		GameManager.getInstance ()._mpManager.sendMultiplayerData (message);
	}

	/// <summary>
	/// Code 3 means this side bowls, which is also the choice the Update timeout makes.
	/// </summary>
	public void onBowlBtn()
	{
		GameManager.getInstance().isUserBatting = false;
		goToGame ();

		string message = MultiplayerController.MessageIds.MULTIPLAYER_TOSS_SELECTION + ":3";

		GameManager.getInstance ()._mpManager.sendMultiplayerData (message);
	}


	/// <summary>
	/// Handles a peer code read from the sender's side: 0 means the peer won, 1 the peer lost, 2
	/// the peer bats and 3 the peer bowls. Each case sets this side to the opposite.
	/// </summary>
	public void onMultiplayerMsg(int msg)
	{
		switch(msg)
		{
		case 0:
			_currentState = TossSelectionStates.TOSS_BAT_OR_BOWL;

			isUserWonToss = false;
			multiplayerInstructionLabel.text = "Your Opponent Won The Toss";
			break;
		case 1:
			_currentState = TossSelectionStates.TOSS_BAT_OR_BOWL;

			isUserWonToss = true;
			multiplayerInstructionLabel.text = "Your Opponent Lost The Toss";

			bat_bowl_btns.SetActive (true);

			// Turns Update back on so the winner's bat/bowl timeout can fire here; updateTime is
			// not reset.
			this.enabled = true;
			break;
		case 2:
			_currentState = TossSelectionStates.COMPLETED;

			GameManager.getInstance().isUserBatting = false;

			multiplayerInstructionLabel.text = "Your Opponent Won The Toss and Selected To Bat First";

			StartCoroutine (multiplayerTossCompleted ());
			break;
		case 3:
			_currentState = TossSelectionStates.COMPLETED;

			GameManager.getInstance().isUserBatting = true;
			multiplayerInstructionLabel.text = "Your Opponent Won The Toss and Selected To Bowl First";

			StartCoroutine (multiplayerTossCompleted ());

			break;
		}
	}

	/// <summary>
	/// Leaves the opponent's choice on screen for 3 seconds, then calls goToGame.
	/// </summary>
	IEnumerator multiplayerTossCompleted()
	{
		yield return new WaitForSeconds (3.0f);

		goToGame ();
	}
}
