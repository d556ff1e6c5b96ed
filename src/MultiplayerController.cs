/*
 * Runs the message protocol and turn-by-turn state machine for a two-player cricket match over a
 * text channel. Each message is a "NAME:field,field,..." string built from a MessageIds name.
 * Outgoing messages go through MultiplayerManager.sendMultiplayerData, and incoming ones arrive in
 * onMultiplayerDataRecieved, which either applies the data to the GameManager singleton or builds
 * a reply. Update polls currentState every frame; in each waiting state it resends a request about
 * once a second until the matching reply moves the state on, usually back to MULTIPLAYER_IDLE.
 * When isConnectedWithFakeUser is set, replies are built locally and fed straight back into
 * onMultiplayerDataRecieved, so one device plays both sides.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;
using Facebook.Unity;

public class MultiplayerController : MonoBehaviour {

	/// <summary>
	/// Members travel as their names: ToString on send and case-insensitive Enum.Parse on receipt.
	/// Renaming a member therefore changes the text on the wire and has to match on both devices,
	/// while the numeric values are never sent. A name that does not parse makes Enum.Parse throw
	/// inside onMultiplayerDataRecieved.
	/// </summary>
	public enum MessageIds
	{
		MULTIPLAYER_TOSS_SELECTION = 0,
		MULTIPLAYER_PLAYER_INFO,
		MULTIPLAYER_BATSMAN_INFO,
		MULTIPLAYER_BOWLER_INFO,
		MULTIPLAYER_BOWLING_PARAMS,
		MULTIPLAYER_BATTING_PARAMS,
		MULTIPLAYER_SCORE,
		MULTIPLAYER_CHALLENGE_NEW_MATCH,
		MULTIPLAYER_OPPONENT_INFO,

		//REQUESTS
		MULTIPLAYER_TOSS_SELECTION_REQUEST,
		MULTIPLAYER_BATSMAN_REQUEST,
		MULTIPLAYER_BOWLER_REQUEST,
		MULTIPLAYER_BOWLING_PARAMS_REQUEST,
		MULTIPLAYER_BATTING_SHOT_PARAMS_REQUEST,
		MULTIPLAYER_SCORE_REQUEST,
		MULTIPLAYER_CHALLENGE_NEW_MATCH_REQUEST,
		MULTIPLAYER_OPPONENT_INFO_REQUEST,
		MULTPLAYER_USER_FACEBOOK_INFO,
		MULTPLAYER_USER_FACEBOOK_INFO_REQUEST,
		MULTIPLAYER_PLAYER_INFO_REQUEST
	};

	/// <summary>
	/// Update acts on every state except MULTIPLAYER_IDLE, which is the resting state between
	/// exchanges.
	/// </summary>
	public enum MultiplayerStates
	{
		MULTIPLAYER_IDLE = 0,
		MULTIPLAYER_WAITING_FOR_OPPONENT,
		MULTIPLAYER_PLAYERS_INTRO,
		MULTIPLAYER_PLAYERS_INTRO_DONE,
		MULTIPLAYER_WAITING_FOR_TOSS_SELECTION,
		MULTIPLAYER_WAITING_FOR_BATSMAN,
		MULTIPLAYER_WAITING_FOR_BOWLER,
		MULTIPLAYER_WAITING_FOR_BOWLING_PARAMS,
		MULTIPLAYER_WAITING_FOR_BATTING_SHOT_PARAMS,
		MULTIPLAYER_WAITING_FOR_SCORE,
		MULTIPLAYER_WAITING_FOR_REMATCH,
		MULTIPLAYER_FACEBOOK_INFO,
		MULTIPLAYER_WAITING_FOR_PLAYERS_INTRO
	};

	/// <summary>
	/// Only NOTIFICATION_1 exists, and showNotification switches on it.
	/// </summary>
	public enum NotificationType
	{
		NOTIFICATION_1 = 0
	};

	public GameObject canvas_2d;
	public GameObject canvas_3d;
	public GameObject waitingObj;
	public GameObject playersIntroObj;
	public GameObject playersdataCollectionPref;
	public GameObject notification_1_pref;
	public GameObject multiplayerChallengePref;
	public GameObject multiplayerOpponentLeftPref;
	public GameObject waitingIconObj;
	/// <summary>
	/// Index of the next own-team player to announce in MULTIPLAYER_PLAYERS_INTRO, kept within
	/// 0..10 for the 11-player team.
	/// </summary>
	int currentPlayerId = 0;
	/// <summary>
	/// Seconds since the last resetUpdateTime. Update adds Time.deltaTime after its switch, so
	/// every threshold below is measured from the last reset.
	/// </summary>
	float updateTime;
	MultiplayerStates currentState;
	public Text waitingTimeLabel;
	MultiplayerManager _mpManager;
	/// <summary>
	/// When true, messages meant for the opponent are passed back into onMultiplayerDataRecieved,
	/// and AI helpers supply the opponent's choices. onFakeOpponentConnected sets it and
	/// showMultiplayerWaiting clears it.
	/// </summary>
	bool isConnectedWithFakeUser = false;
	/// <summary>
	/// Fields of the most recent MULTIPLAYER_SCORE message, stored even when it arrives outside the
	/// waiting state. It is set to null when batting parameters for the next ball arrive.
	/// </summary>
	public string[] lastBallScoreMsg;
	/// <summary>
	/// Search timeout in seconds for MULTIPLAYER_WAITING_FOR_OPPONENT, set to 50 by
	/// showMultiplayerWaiting.
	/// </summary>
	float multiplyerWaitingTime;
	public Image gameViewProfilePic;
	public Text gameViewOpponentName;

	public GameObject waitingCancelBtn;
	public GameObject waitingMainmenuBtn;
	public GameObject waitingSearchAgainBtn;

	// Use this for initialization
	void Start () {
		// MultiplayerManager must be on the same GameObject. It is looked up once here, before the
		// first Update.
		_mpManager = GetComponent<MultiplayerManager> ();
	}

	public void Update()
	{
		// Each timed case compares updateTime with its own threshold and usually resets it, so the
		// case acts once per interval rather than once per frame.
		switch(currentState)
		{
		case MultiplayerStates.MULTIPLAYER_FACEBOOK_INFO:
			if(updateTime > 0.1f)
			{
				resetUpdateTime ();
				// With no Facebook id, only the opponent-info request goes out. In fake mode the
				// player's own id is looped back, so opponentFbId becomes the player's own id.
				if(FBHandler.userId != string.Empty)
				{
					string message = MessageIds.MULTPLAYER_USER_FACEBOOK_INFO.ToString () + ":" + FBHandler.userId;
					if(isConnectedWithFakeUser)
					{
						onMultiplayerDataRecieved(message);
					}
					else
					{
						_mpManager.sendMultiplayerData (message);
					}
				}
				// The opponent's name comes back as MULTIPLAYER_OPPONENT_INFO.
				_mpManager.sendMultiplayerData (MessageIds.MULTIPLAYER_OPPONENT_INFO_REQUEST.ToString () + ":0");
				setCurrentState(MultiplayerStates.MULTIPLAYER_PLAYERS_INTRO);
			}
			break;
		case MultiplayerStates.MULTIPLAYER_PLAYERS_INTRO:
			// Sends one own player every 0.3 s, in index order. The receiver stores each one in
			// the aiTeamPlayersData slot with the same index.
			if(updateTime > 0.3f)
			{
				resetUpdateTime ();
				string message = MessageIds.MULTIPLAYER_PLAYER_INFO.ToString () + ":" + 
					currentPlayerId + "," + 
						GameManager.getInstance().userTeamPlayersData[currentPlayerId].playerName + "," +
						GameManager.getInstance().userTeamPlayersData[currentPlayerId].battingHand + "," +
						GameManager.getInstance().userTeamPlayersData[currentPlayerId].battingSkill.ToString(CultureInfo.InvariantCulture) + "," +
						GameManager.getInstance().userTeamPlayersData[currentPlayerId].bowlingHand + "," +
						GameManager.getInstance().userTeamPlayersData[currentPlayerId].bowlingSkill.ToString(CultureInfo.InvariantCulture) + "," +
						GameManager.getInstance().userTeamPlayersData[currentPlayerId].bowlingType + "," +
						GameManager.getInstance().userTeamPlayersData[currentPlayerId].priority;
				_mpManager.sendMultiplayerData (message);
				currentPlayerId ++;
				// Example: after player 10 is sent, currentPlayerId becomes 11 and the state moves
				// on. The clamp then sets it back to 10, so it never indexes past the 11-player
				// array.
				if(currentPlayerId > 10)
				{
					resetUpdateTime ();
					setCurrentState(MultiplayerStates.MULTIPLAYER_WAITING_FOR_PLAYERS_INTRO);
				}
				currentPlayerId = Mathf.Clamp(currentPlayerId, 0, 10);
			}
			break;
		case MultiplayerStates.MULTIPLAYER_WAITING_FOR_PLAYERS_INTRO:
			// Recovers anything missed by the timed broadcast by asking the other side for each
			// opponent slot whose name is still empty.
			if(updateTime > 0.2f)
			{
				// An id of 11 means every slot 0..10 has a name. Otherwise id is the first empty
				// slot, which is requested by its index.
				int id = 11;
				for(int i = 0; i < 11; i ++)
				{
					if(GameManager.getInstance().aiTeamPlayersData[i].playerName == string.Empty)
					{
						id = i;
						break;
					}
				}
				// updateTime is not reset on this branch, so after the first 0.2 s a request goes
				// out every frame until all slots are filled.
				if(id < 11)
				{
					
					string message = MultiplayerController.MessageIds.MULTIPLAYER_PLAYER_INFO_REQUEST.ToString () + ":" + id;
					if(isConnectedWithFakeUser)
					{
						onMultiplayerDataRecieved(message);
					}
					else
					{
						_mpManager.sendMultiplayerData (message);
					}
				}
				else
				{
					// With all 11 opponents known, this shows the 3D intro view and removes the
					// data-collection screen. It then resets and saves the match before the toss.
					resetUpdateTime ();
					setCurrentState(MultiplayerStates.MULTIPLAYER_PLAYERS_INTRO_DONE);
					show3dCanvas();
					playersIntroObj.SetActive(true);
					ObjectCreator.findAndDestroyObj(playersdataCollectionPref, canvas_2d.transform);
					GameManager.getInstance().resetCricketGame();
					GameManager.getInstance()._rmsManager.saveCurrentMatchRms();
				}
			}
			break;

		case MultiplayerStates.MULTIPLAYER_PLAYERS_INTRO_DONE:
			// The intro stays up for 3 s of updateTime. The match is then reset and saved again,
			// and play moves to the toss screen.
			if(updateTime > 3f)
			{
				setCurrentState(MultiplayerStates.MULTIPLAYER_WAITING_FOR_TOSS_SELECTION);
				playersIntroObj.SetActive(false);
				show2dCanvas();
				GameManager.getInstance().GetComponent<UIController> ().showTossSelection();
				GameManager.getInstance().GetComponent<UIController> ().main_bg.SetActive(false);
				ObjectCreator.findAndDestroyObj(multiplayerChallengePref, canvas_2d.transform);
				GameManager.getInstance().GetComponent<UIController> ().matchCompletedObj.SetActive(false);
				GameManager.getInstance().resetCricketGame();
				GameManager.getInstance()._rmsManager.saveCurrentMatchRms();
			}
			break;
		case MultiplayerStates.MULTIPLAYER_WAITING_FOR_TOSS_SELECTION:
			// Once a second, each side reads its live toss screen and asks the other side for
			// whichever step it is waiting on.
			if(updateTime > 1f)
			{
				// The live toss screen is the copy under the canvas; once goToGame has destroyed it the toss is COMPLETED.
				Transform liveToss = ObjectCreator.getExistingObj (GameManager.getInstance().GetComponent<UIController>().tossSelectionObj, canvas_2d.transform);
				TossSelection.TossSelectionStates tossState = liveToss == null ? TossSelection.TossSelectionStates.COMPLETED : liveToss.GetComponent<TossSelection>()._currentState;

				// The server side asks with ":1" only when its screen has reached the bat-or-bowl
				// step and the user lost the toss.
				if(_mpManager.isActingAsServer == true)
				{
					if(tossState == TossSelection.TossSelectionStates.TOSS_BAT_OR_BOWL &&
						liveToss.GetComponent<TossSelection>().isUserWonToss == false && 
						liveToss.GetComponent<TossSelection>().isUserWonToss == false)
					{
						string sendMsg = MessageIds.MULTIPLAYER_TOSS_SELECTION_REQUEST.ToString() + ":1";
						_mpManager.sendMultiplayerData(sendMsg);
					}
				}
				else // Have to send toss Message
				{
					// The client side asks with ":0" while it is still at heads-or-tails, and with
					// ":1" when it has reached bat-or-bowl having lost. The answers are built in
					// the MULTIPLAYER_TOSS_SELECTION_REQUEST case.
					if(tossState == TossSelection.TossSelectionStates.HEADS_OR_TAILS)
					{
						string sendMsg = MessageIds.MULTIPLAYER_TOSS_SELECTION_REQUEST.ToString() + ":0";
						_mpManager.sendMultiplayerData(sendMsg);
					}
					// When user made to toss and opponent decides
					else if(tossState == TossSelection.TossSelectionStates.TOSS_BAT_OR_BOWL &&
						liveToss.GetComponent<TossSelection>().isUserWonToss == false)
					{
						string sendMsg = MessageIds.MULTIPLAYER_TOSS_SELECTION_REQUEST.ToString() + ":1";
						_mpManager.sendMultiplayerData(sendMsg);
					}
				}
				resetUpdateTime();
			}
			break;
		case MultiplayerStates.MULTIPLAYER_WAITING_FOR_OPPONENT:
			// Remaining seconds, rounded. Example: with the 50 s limit and 49.6 s elapsed, 0.4
			// rounds to 0 and the search ends. This case never resets updateTime, so it counts
			// from showMultiplayerWaiting.
			int time = Mathf.RoundToInt(multiplyerWaitingTime - updateTime);
			waitingTimeLabel.text = string.Empty + time;
			if(time < 1)
			{
				// On timeout, leaves the session, swaps Cancel for Main Menu and Search Again, and
				// goes idle so this case stops running.
				_mpManager.quitMultiplayer();
				waitingTimeLabel.text = "Unable To Find Opponent. Please Try Again";
				waitingIconObj.SetActive(false);
				waitingCancelBtn.SetActive(false);
				waitingMainmenuBtn.SetActive(true);
				waitingSearchAgainBtn.SetActive(true);
				setCurrentState(MultiplayerStates.MULTIPLAYER_IDLE);
			}
			break;
		case MultiplayerStates.MULTIPLAYER_WAITING_FOR_BATSMAN:
			// Asks once a second for the other side's batsmen; the MULTIPLAYER_BATSMAN_INFO reply
			// leads to checkForNewBall. A notification is created only if none is already under
			// the 2D canvas.
			if(updateTime > 1f)
			{
				string sendMsg = MultiplayerController.MessageIds.MULTIPLAYER_BATSMAN_REQUEST.ToString() + ":0";
				if(isConnectedWithFakeUser)
				{
					onMultiplayerDataRecieved(sendMsg);
				}
				else
				{
					GameManager.getInstance()._mpManager.sendMultiplayerData(sendMsg);
				}
				resetUpdateTime();
				if(ObjectCreator.getExistingObj(notification_1_pref, canvas_2d.transform) == null)
				{
					showNotification(MultiplayerController.NotificationType.NOTIFICATION_1, new string[]{"Waiting For New Batsman"});
				}
			}
			break;
		case MultiplayerStates.MULTIPLAYER_WAITING_FOR_BOWLER:
			// Asks every second for the bowler. The MULTIPLAYER_BOWLER_INFO reply advances the
			// state to WAITING_FOR_BOWLING_PARAMS.
			if(updateTime > 1f)
			{
				resetUpdateTime();
				string sendMsg = MultiplayerController.MessageIds.MULTIPLAYER_BOWLER_REQUEST.ToString() + ":0";
				GameManager.getInstance()._mpManager.sendMultiplayerData(sendMsg);
				if(isConnectedWithFakeUser)
				{
					onMultiplayerDataRecieved(sendMsg);
				}
			}
			break;
		case MultiplayerStates.MULTIPLAYER_WAITING_FOR_BOWLING_PARAMS:
			// Repeats until MULTIPLAYER_BOWLING_PARAMS arrives. That handler ignores any copies
			// that arrive after the state has left this one.
			if(updateTime > 1f)
			{
				resetUpdateTime();
				string sendMsg = MultiplayerController.MessageIds.MULTIPLAYER_BOWLING_PARAMS_REQUEST.ToString() + ":0";
				if(isConnectedWithFakeUser)
				{
					onMultiplayerDataRecieved(sendMsg);
				}
				else
				{
					GameManager.getInstance()._mpManager.sendMultiplayerData(sendMsg);
				}
			}
			break;
		case MultiplayerStates.MULTIPLAYER_WAITING_FOR_BATTING_SHOT_PARAMS:
			// Repeats until MULTIPLAYER_BATTING_PARAMS arrives, which sets the state to IDLE.
			if(updateTime > 1f)
			{
				resetUpdateTime();
				string sendMsg = MessageIds.MULTIPLAYER_BATTING_SHOT_PARAMS_REQUEST.ToString() + ":0";
				if(isConnectedWithFakeUser)
				{
					onMultiplayerDataRecieved(sendMsg);
				}
				else
				{
					_mpManager.sendMultiplayerData(sendMsg);
				}
			}
			break;
		case MultiplayerStates.MULTIPLAYER_WAITING_FOR_SCORE:
			// Repeats until a MULTIPLAYER_SCORE reply is applied. In fake mode, the local runs are
			// first brought up to date with upateRunsScored. They are then looped back as the
			// opponent's score, in the same field order as the MULTIPLAYER_SCORE_REQUEST reply.
			if(updateTime > 1f)
			{
				resetUpdateTime();
				string sendMsg = MessageIds.MULTIPLAYER_SCORE_REQUEST.ToString() + ":0" ;
				GameManager.getInstance()._mpManager.sendMultiplayerData(sendMsg);
				if(isConnectedWithFakeUser)
				{
					GameManager.getInstance().upateRunsScored();
					sendMsg = MessageIds.MULTIPLAYER_SCORE.ToString() + ":" + GameManager.getInstance()._pitchRunning.runsTaken.ToString() + "," +
						GameManager.getInstance().lastBallOutStatus + "," +
							GameManager.getInstance().currentBallStatus + "," + 
							GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].runsScored +"," +
							GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].ballsPlayed + "," +
							GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].wicketsFallen;
					onMultiplayerDataRecieved(sendMsg);
				}
			}
			break;
		case MultiplayerStates.MULTIPLAYER_WAITING_FOR_REMATCH:
			// Resends CHALLENGE_NEW_MATCH_REQUEST while this side waits for an answer to its own
			// rematch challenge.
			if(updateTime > 1f)
			{
				resetUpdateTime();
				string sendMsg = MessageIds.MULTIPLAYER_CHALLENGE_NEW_MATCH_REQUEST.ToString() + ":0" ;
				_mpManager.sendMultiplayerData(sendMsg);
			}
			break;
		}
		// Added after the switch, so a case that has just reset the timer starts its next interval
		// at this frame's delta rather than at zero.
		updateTime += Time.deltaTime;
	}

	/// <summary>
	/// Opens the search screen with a 50 s timeout and only Cancel shown. It resets the timer,
	/// enables the component so Update runs, and switches to real-opponent mode. It also sets a
	/// default opponent name, which MULTIPLAYER_OPPONENT_INFO may replace.
	/// </summary>
	public void showMultiplayerWaiting() 
	{
		multiplyerWaitingTime = 50f;
        resetController();
		waitingIconObj.SetActive(true);
		waitingCancelBtn.SetActive(true);
		waitingMainmenuBtn.SetActive(false);
		waitingSearchAgainBtn.SetActive(false);
		waitingTimeLabel.gameObject.SetActive(true);
		GameManager.getInstance().GetComponent<UIController>().main_bg.SetActive(true);
		waitingObj.SetActive (true);
		resetUpdateTime ();
		enabled = true;
		isConnectedWithFakeUser = false;
		setCurrentState(MultiplayerStates.MULTIPLAYER_WAITING_FOR_OPPONENT);
		GameManager.getInstance().opponentSocialName = "Opponent";
	}

	/// <summary>
	/// Every message enters here, whether it comes from MultiplayerManager or is looped back
	/// locally in fake mode. The text before the first ':' names the message, and the text after it
	/// is split on ',' into dat, which stays empty if there is no ':'. Most handlers index dat
	/// directly, so a message with too few fields throws; PLAYER_INFO is the exception and checks
	/// for eight fields first.
	/// </summary>
	public void onMultiplayerDataRecieved(string data)
	{
		Debug.Log ("message = " + data + " currentstate = " + currentState);
		string[] msg = data.Split (':');
		MessageIds messageId = (MessageIds) System.Enum.Parse (typeof(MessageIds), msg [0], true);
		string[] dat = new string[0];
		if(msg.Length > 1)
			dat = (msg [1]).Split (',');
		switch(messageId)
		{
		// The payload number goes to the live toss screen. The values 0 to 3 are produced by the
		// TOSS_SELECTION_REQUEST case below.
		case MultiplayerController.MessageIds.MULTIPLAYER_TOSS_SELECTION:
			GameObject tossObj = ObjectCreator.getExistingObj (GameManager.getInstance().GetComponent<UIController> ().tossSelectionObj, canvas_2d.transform).gameObject;
			tossObj.GetComponent<TossSelection>().onMultiplayerMsg(int.Parse(dat[0]));
			break;
		// Stores the opponent's Facebook id and starts loading that user's name.
		case MessageIds.MULTPLAYER_USER_FACEBOOK_INFO:
			GameManager.getInstance().opponentFbId = dat[0];
			FBHandler.loadFbUserName(GameManager.getInstance().opponentFbId);
			break;
		case MessageIds.MULTIPLAYER_PLAYER_INFO:
			// Fields are index, name, batting hand, batting skill, bowling hand, bowling skill,
			// bowling type and priority, as built in PLAYERS_INTRO. Messages with fewer fields, or
			// with an index outside 0..10, are dropped.
			if(dat.Length < 8)
			{
				break;
			}
			int pid = int.Parse(dat[0]);
			if(pid < 0 || pid > 10)
			{
				break;
			}
			string playerName = dat[1];
			// char.Parse needs exactly one character, which is what concatenating a char hand
			// field on the sending side produces.
			char battingHand = char.Parse(dat[2]);
			// The skills were written with the invariant culture, so they parse the same way on
			// devices whose culture uses a decimal comma.
			float battingSkill = float.Parse(dat[3], CultureInfo.InvariantCulture);
			char bowlingHand = char.Parse(dat[4]);
			float bowlingSkill = float.Parse(dat[5], CultureInfo.InvariantCulture);
			string bowlingType = dat[6];
			string priority = dat[7];
			GameManager.TeamPlayersData playerData;

			playerData.playerName = playerName;
			playerData.battingHand = battingHand;
			playerData.battingSkill = battingSkill;
			playerData.bowlingHand = bowlingHand;
			playerData.bowlingSkill = bowlingSkill;
			playerData.bowlingType = bowlingType;
			playerData.priority = priority;
			
			// Filling this slot is what the empty-name scan in WAITING_FOR_PLAYERS_INTRO waits
			// for.
			GameManager.getInstance().aiTeamPlayersData[pid] = playerData;
			// In the intro panel, child 2 holds the opponent's rows and child 1 the player's own
			// rows, each indexed by player id.
			playersIntroObj.transform.GetChild(2).GetChild(pid).GetChild(0).GetComponent<Text>().text = playerName;
			playersIntroObj.transform.GetChild(1).GetChild(pid).GetChild(0).GetComponent<Text>().text = GameManager.getInstance().userTeamPlayersData[pid].playerName;
			break;
		case MessageIds.MULTIPLAYER_PLAYER_INFO_REQUEST:
			// Answers a single-slot request from the other side's empty-name scan, in the same
			// format as the timed broadcast.
			int reqestedPlayerId = int.Parse(dat[0]);
			if(reqestedPlayerId < 0 || reqestedPlayerId > 10)
			{
				break;
			}
			string sendMsg = MessageIds.MULTIPLAYER_PLAYER_INFO.ToString() + ":" + reqestedPlayerId + "," + 
				GameManager.getInstance().userTeamPlayersData[reqestedPlayerId].playerName + "," + 
				GameManager.getInstance().userTeamPlayersData[reqestedPlayerId].battingHand + "," +
				GameManager.getInstance().userTeamPlayersData[reqestedPlayerId].battingSkill.ToString(CultureInfo.InvariantCulture) + "," +
				GameManager.getInstance().userTeamPlayersData[reqestedPlayerId].bowlingHand + "," +
				GameManager.getInstance().userTeamPlayersData[reqestedPlayerId].bowlingSkill.ToString(CultureInfo.InvariantCulture) + "," +
				GameManager.getInstance().userTeamPlayersData[reqestedPlayerId].bowlingType + "," +
				GameManager.getInstance().userTeamPlayersData[reqestedPlayerId].priority;
			if(isConnectedWithFakeUser)
			{
				onMultiplayerDataRecieved(sendMsg);
			}
			else
			{
				_mpManager.sendMultiplayerData(sendMsg);
			}
			break;

		case MessageIds.MULTIPLAYER_BATSMAN_INFO:
			// Fields are first batsman id, second batsman id and striker id; an id of -1 leaves
			// that slot untouched. checkForNewBall runs only when both ids are set.
			int batsma1Id = int.Parse(dat[0]);
			int batsma2Id = int.Parse(dat[1]);
			int onStrike = int.Parse(dat[2]);
			if(batsma1Id > -1)
			{
				GameManager.getInstance().batsman.setMultiplayerBatsman(batsma1Id,0, onStrike);
			}
			if(batsma2Id > -1)
			{
				GameManager.getInstance().batsman.setMultiplayerBatsman(batsma2Id, 1, onStrike);
			}

			if(batsma1Id > -1 && batsma2Id > -1)
			{
				checkForNewBall();
			}
			break;
		case MessageIds.MULTIPLAYER_BOWLER_INFO:
			// Selecting the bowler here is what starts the requests for bowling parameters.
			GameManager.getInstance().bowler.bowlerSelected(int.Parse(dat[0]));
			setCurrentState(MultiplayerStates.MULTIPLAYER_WAITING_FOR_BOWLING_PARAMS);
			ObjectCreator.findAndDestroyObj(notification_1_pref, canvas_2d.transform);
			break;
		case MessageIds.MULTIPLAYER_BOWLING_PARAMS:
			// Resent requests can produce duplicate replies. Only the first one is applied,
			// because applying it sets the state to IDLE.
			if(currentState != MultiplayerStates.MULTIPLAYER_WAITING_FOR_BOWLING_PARAMS)
			{
				break;
			}
			// Clears the score flag, so score requests get no reply until the flag equals 999
			// again.
			GameManager.getInstance().isMultiplayerScoreAvailable = 0;
			// Fields are pitch x, pitch y, speed, spin, right-handed "1"/"0", over the wicket
			// "1"/"0", field setting and no-ball "1"/"0". This matches the BOWLING_PARAMS_REQUEST
			// reply.
			Vector2 bowlPos = new Vector2(
				float.Parse(dat[0], CultureInfo.InvariantCulture),
				float.Parse(dat[1], CultureInfo.InvariantCulture)
			);
			float speedValue = float.Parse(dat[2], CultureInfo.InvariantCulture);
			float spinValue = float.Parse(dat[3], CultureInfo.InvariantCulture);
			string hand = dat[4];
			string overOrAroundTheWicket = dat[5];
			// The reset at the end of the last ball has already made a free hit of it.
			bool isFreeHit = GameManager.getInstance().isFreeHit;
			// The reset runs before the received values are applied, so the values set below are
			// the ones that remain.
			GameManager.getInstance().resetGameManager();
			GameManager.getInstance().isFreeHit = isFreeHit;
			GameManager.getInstance().isNoBall = dat[7] == "1";
			GameManager.getInstance().setGameState(GameManager.GameState.GAME_STATE_IDLE);
            setCurrentState(MultiplayerStates.MULTIPLAYER_IDLE);
			// The pitch pointer is disabled and moved to the spot the opponent sent.
			GameManager.getInstance().pitchPointer.GetComponent<PitchPointer>().enabled = false;
			GameManager.getInstance().pitchPointer.transform.position = bowlPos;
			GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().speedValue = speedValue;
			GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().spinValue = spinValue;
			GameManager.getInstance().bowler.isRightHandBowler = hand == "1";
			GameManager.getInstance().bowler.setOverTheWicket(overOrAroundTheWicket == "1");

			GameManager.getInstance().bowler.resetBowler();

			int fieldSetting = int.Parse(dat[6]);
			// Fielders are repositioned only when the setting differs, in both the field-settings
			// UI and the fielder manager.
			if(GameManager.getInstance().GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().currentFieldSetting != fieldSetting)
			{
				GameManager.getInstance().GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().currentFieldSetting = fieldSetting;
				GameManager.getInstance().GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().updateFielderPositions();
				GameManager.getInstance()._fielderManager.updateFielderPositions ();
			}
			// GAME_STATE_BOWLING is set only after the pointer, the controls and the bowler have
			// been configured.
			GameManager.getInstance().setGameState(GameManager.GameState.GAME_STATE_BOWLING);
			GameManager.getInstance().batsman._controls.multiplayerShotStatus = 0;
			ObjectCreator.findAndDestroyObj(notification_1_pref, canvas_2d.transform);
			break;
		case MessageIds.MULTIPLAYER_BATTING_PARAMS:
			// New batting parameters start a new ball, so the previous score is discarded.
			lastBallScoreMsg = null;
			// Fields are shot direction, velocity, height angle, can hit, can play animation and
			// shot id. The two bools were written by concatenating bool values, which gives
			// "True"/"False", text that bool.Parse accepts.
			GameManager.getInstance().batsman._controls.shotDirection = float.Parse(dat[0], CultureInfo.InvariantCulture);
			GameManager.getInstance().batsman._controls.velocity = float.Parse(dat[1], CultureInfo.InvariantCulture);
			GameManager.getInstance().batsman._controls.heightAngle = float.Parse(dat[2], CultureInfo.InvariantCulture);
			GameManager.getInstance().batsman._controls.canBatsmanHitShot = bool.Parse(dat[3]);
			GameManager.getInstance().batsman._controls.canPlayAnimation = bool.Parse(dat[4]);
			GameManager.getInstance().batsman._controls.battingShotId = int.Parse(dat[5]);
			GameManager.getInstance().batsman._controls.isMultiplayerShotValuesReceived = true;
			GameManager.getInstance().isWaitingForMultiplayerResponse = false;
			// The ball is enabled only when the game is already in the ball-update state.
			if(GameManager.getInstance().currentGameState == GameManager.GameState.GAME_STATE_UPDDATE_BOWLING_BALL)
			{
				GameManager.getInstance()._cricketBall.enabled = true;
			}
			// Setting ballParamsstatus back to 0 means the next bowling-parameter request goes
			// unanswered until it equals 999 again.
			GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().ballParamsstatus = 0;
			setCurrentState(MultiplayerStates.MULTIPLAYER_IDLE);
			break;
		case MessageIds.MULTIPLAYER_SCORE:
			GameManager.getInstance()._mpManager.setDebugMessage(data);
			// Stored whatever the state, but applied only while waiting for the score.
			lastBallScoreMsg = dat;
			// The ball is played out: a later request is for the next ball.
			GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().ballParamsstatus = 0;
			if(currentState == MultiplayerStates.MULTIPLAYER_WAITING_FOR_SCORE)
			{
				int runsTaken = int.Parse(dat[0]);
				// The out status and ball status travel as enum names and are parsed
				// case-insensitively.
				PlayerStats.OutType outStatus = (PlayerStats.OutType)System.Enum.Parse(typeof(PlayerStats.OutType), dat[1], true);
				GameManager.BallStatus ballStatus = (GameManager.BallStatus)System.Enum.Parse(typeof(GameManager.BallStatus), dat[2], true);
				GameManager.getInstance().onRunsRecieved(runsTaken, outStatus, ballStatus);
				// These totals are written after onRunsRecieved, so the current innings ends up
				// holding the sender's totals.
				GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].runsScored = int.Parse(dat[3]);
				GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].ballsPlayed = int.Parse(dat[4]);
				GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].wicketsFallen = int.Parse(dat[5]);
				setCurrentState(MultiplayerStates.MULTIPLAYER_IDLE);
			}
			break;
		case MessageIds.MULTIPLAYER_CHALLENGE_NEW_MATCH:
			// The payload is not read; onRecievedRematchRequest decides from this side's own
			// state.
			onRecievedRematchRequest();
			break;
		case MessageIds.MULTIPLAYER_OPPONENT_INFO:
			// Replaces the "Opponent" default. No reply arrives if the opponent has neither a
			// Facebook login nor a social name other than "You".
			GameManager.getInstance().opponentSocialName = dat[0] ;
			break;
		case MessageIds.MULTIPLAYER_TOSS_SELECTION_REQUEST:
			// ":0" asks for the toss result. It is answered only when this side's toss screen is
			// at bat-or-bowl: 0 if this user won and 1 if not.
			if(dat[0] == "0")
			{
				Transform liveToss = ObjectCreator.getExistingObj (GameManager.getInstance().GetComponent<UIController>().tossSelectionObj, canvas_2d.transform);
				if(liveToss != null && liveToss.GetComponent<TossSelection>()._currentState == TossSelection.TossSelectionStates.TOSS_BAT_OR_BOWL)
				{
					string tossString;
					if(liveToss.GetComponent<TossSelection>().isUserWonToss ==true)
					{
						tossString = MessageIds.MULTIPLAYER_TOSS_SELECTION.ToString() + ":0";
					}
					else
					{
						tossString = MessageIds.MULTIPLAYER_TOSS_SELECTION.ToString() + ":1";
					}
					_mpManager.sendMultiplayerData(tossString);
				}				
			}
			// make a toss fake summary
			else if(dat[0] == "1" && ObjectCreator.getExistingObj (GameManager.getInstance().GetComponent<UIController>().tossSelectionObj, canvas_2d.transform) == null)
			{

				// ":1" is answered only once this side's toss screen is gone: 2 if this user is
				// batting and 3 if not.
				string tossString;
				if(GameManager.getInstance().isUserBatting == true)
				{
					tossString = MessageIds.MULTIPLAYER_TOSS_SELECTION.ToString() + ":2";
				}
				else
				{
					tossString = MessageIds.MULTIPLAYER_TOSS_SELECTION.ToString() + ":3";
				}
				_mpManager.sendMultiplayerData(tossString);

			}
			break;

		case MessageIds.MULTIPLAYER_BATSMAN_REQUEST:
			// A reply is sent only when both batsmen are chosen. In fake mode, an unchosen batsman
			// is picked by the AI, and the reply comes from the next resent request.
			if(GameManager.getInstance().batsman.batsmanInfo[0].playerId > -1 && 
				GameManager.getInstance().batsman.batsmanInfo[1].playerId > -1)
			{
				string msgs = MessageIds.MULTIPLAYER_BATSMAN_INFO.ToString() + ":" + 
					GameManager.getInstance().batsman.batsmanInfo[0].playerId + "," + 
						GameManager.getInstance().batsman.batsmanInfo[1].playerId + "," + 
						GameManager.getInstance().batsman.currentStrikeId;

				if(isConnectedWithFakeUser)
				{
					onMultiplayerDataRecieved(msgs);
				}
				else
				{
					GameManager.getInstance()._mpManager.sendMultiplayerData(msgs);
				}
			}
			else if(isConnectedWithFakeUser)
			{
				GameManager.getInstance().GetComponent<UIController>().batsmanSelectionObj.GetComponent<BatsmanSelection>().selectAiBatsman();
			}
			break;
		case MessageIds.MULTIPLAYER_BOWLER_REQUEST:
			// If a bowler is already chosen, its id is sent back. In fake mode with no bowler
			// chosen, the AI picks one first.
			if(GameManager.getInstance().bowler.currentBowlerId != -1)
			{
				string sendMsgs = MessageIds.MULTIPLAYER_BOWLER_INFO.ToString() + ":" + GameManager.getInstance().bowler.currentBowlerId;
				if(isConnectedWithFakeUser)
				{
					onMultiplayerDataRecieved(sendMsgs);
				}
				else
				{
					GameManager.getInstance()._mpManager.sendMultiplayerData(sendMsgs);
				}
			}
			else if(isConnectedWithFakeUser)
			{
				GameManager.getInstance().GetComponent<UIController>().bowlerselectionObj.GetComponent<BowlerSelection>().selectAiBowler();
				string msgs = MessageIds.MULTIPLAYER_BOWLER_INFO.ToString() + ":" + GameManager.getInstance().bowler.currentBowlerId;
				GameManager.getInstance()._mpManager.sendMultiplayerData(msgs);
			}
			break;

		case MessageIds.MULTIPLAYER_BOWLING_PARAMS_REQUEST:
			// This side sends its parameters only while ballParamsstatus equals 999; this class
			// only ever sets it back to 0. The fields follow the order the
			// MULTIPLAYER_BOWLING_PARAMS case reads them.
			if(GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().ballParamsstatus == 999)
			{
				bool isRightHandBowler = GameManager.getInstance().bowler.isRightHandBowler;
				bool isOverTheWicket = GameManager.getInstance().bowler.isOverTheWicket;
				string message = MessageIds.MULTIPLAYER_BOWLING_PARAMS.ToString () + ":" +
						GameManager.getInstance().pitchPointer.transform.position.x.ToString(CultureInfo.InvariantCulture) + "," +
							GameManager.getInstance().pitchPointer.transform.position.y.ToString(CultureInfo.InvariantCulture) + "," +
							GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().speedValue.ToString(CultureInfo.InvariantCulture) + "," +
							GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().spinValue.ToString(CultureInfo.InvariantCulture) + "," + (isRightHandBowler?"1":"0") + "," + (isOverTheWicket?"1":"0") + "," +
							GameManager.getInstance().GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().currentFieldSetting + "," + (GameManager.getInstance().isNoBall?"1":"0");

				GameManager.getInstance()._mpManager.sendMultiplayerData(message);
			}
			else if(isConnectedWithFakeUser)
			{
				// In fake mode, calls setForcePosition on the pitch pointer before reading its
				// position. The same message is then built and looped back.
				GameManager.getInstance().pitchPointer.GetComponent<PitchPointer>().setForcePosition();
				bool isRightHandBowler = GameManager.getInstance().bowler.isRightHandBowler;
				bool isOverTheWicket = GameManager.getInstance().bowler.isOverTheWicket;
				string message = MessageIds.MULTIPLAYER_BOWLING_PARAMS.ToString () + ":" +
						GameManager.getInstance().pitchPointer.transform.position.x.ToString(CultureInfo.InvariantCulture) + "," +
							GameManager.getInstance().pitchPointer.transform.position.y.ToString(CultureInfo.InvariantCulture) + "," +
							GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().speedValue.ToString(CultureInfo.InvariantCulture) + "," +
							GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>().spinValue.ToString(CultureInfo.InvariantCulture) + "," + (isRightHandBowler?"1":"0") + "," + (isOverTheWicket?"1":"0") + "," +
							GameManager.getInstance().GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().currentFieldSetting + "," + (GameManager.getInstance().isNoBall?"1":"0");
				
				onMultiplayerDataRecieved(message);
			}
			break;

		case MultiplayerController.MessageIds.MULTIPLAYER_BATTING_SHOT_PARAMS_REQUEST:
			// Fake mode sets the status to 999 itself and asks the AI for a shot, so the check
			// below always passes.
			if(isConnectedWithFakeUser)
			{
				GameManager.getInstance().batsman._controls.multiplayerShotStatus = 999;
				GameManager.getInstance().batsman._controls.decideAiBattingShot();
			}
			// Outside fake mode, the shot is sent only once the local controls have set the status
			// to 999.
			if(GameManager.getInstance().batsman._controls.multiplayerShotStatus == 999)
			{
				string shotMsg = MessageIds.MULTIPLAYER_BATTING_PARAMS.ToString() + ":" + 
									GameManager.getInstance().batsman._controls.shotDirection.ToString(CultureInfo.InvariantCulture) + "," +
										GameManager.getInstance().batsman._controls.velocity.ToString(CultureInfo.InvariantCulture) + "," +
										GameManager.getInstance().batsman._controls.heightAngle.ToString(CultureInfo.InvariantCulture) + "," +
										GameManager.getInstance().batsman._controls.canBatsmanHitShot + "," +
										GameManager.getInstance().batsman._controls.canPlayAnimation + "," +
										GameManager.getInstance().batsman._controls.battingShotId; 
				if(isConnectedWithFakeUser)
				{
					onMultiplayerDataRecieved(shotMsg);
				}
				else
				{
					_mpManager.sendMultiplayerData(shotMsg);
				}
			}
			break;
		case MessageIds.MULTIPLAYER_SCORE_REQUEST:
			// Replies only when the score flag equals 999. The BOWLING_PARAMS case sets the flag
			// to 0 at the start of each ball.
			if(GameManager.getInstance().isMultiplayerScoreAvailable == 999)
			{

				string scoreMsg = MessageIds.MULTIPLAYER_SCORE.ToString() + ":" + GameManager.getInstance()._pitchRunning.runsTaken.ToString() + "," +
					GameManager.getInstance().lastBallOutStatus + "," +
						GameManager.getInstance().currentBallStatus + "," + 
						GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].runsScored +"," +
						GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].ballsPlayed + "," +
						GameManager.getInstance().inningStats[GameManager.getInstance().currentInningIndex].wicketsFallen;
				_mpManager.sendMultiplayerData(scoreMsg);
			}
			break;
		case MessageIds.MULTIPLAYER_OPPONENT_INFO_REQUEST:
			string resp = MessageIds.MULTIPLAYER_OPPONENT_INFO.ToString() + ":";
			// Prefers the Facebook name and falls back to userSocialName unless that is still
			// "You". Otherwise nothing is sent.
			if(FBHandler.isLoggedIn())
			{
				resp += FBHandler.userName;
				_mpManager.sendMultiplayerData(resp);
			}
			else if(GameManager.getInstance().userSocialName != "You")
			{
				resp += GameManager.getInstance().userSocialName;
				_mpManager.sendMultiplayerData(resp);
			}
			break;
		case MessageIds.MULTPLAYER_USER_FACEBOOK_INFO_REQUEST:
			// Same message as the one sent from the FACEBOOK_INFO state, and sent only when an id
			// is known.
			if(FBHandler.userId != string.Empty)
			{
				string message = MessageIds.MULTPLAYER_USER_FACEBOOK_INFO.ToString () + ":" + FBHandler.userId;
				_mpManager.sendMultiplayerData (message);
			}
			break;
		}
	}

	public void hideMultiplayerWaiting()
	{
		waitingObj.SetActive (false);
	}

	public void onCancelMultiplayerWaiting()
	{
		// Leaves the session and offers Main Menu and Search Again, with the countdown hidden.
		_mpManager.quitMultiplayer ();
		waitingIconObj.SetActive(false);
		waitingMainmenuBtn.SetActive(true);
		waitingSearchAgainBtn.SetActive(true);
		waitingTimeLabel.gameObject.SetActive(false);
		setCurrentState(MultiplayerStates.MULTIPLAYER_IDLE);
	}

	public void onSearchMultiplayerWaiting()
	{
		// Starts matchmaking before the waiting screen resets its timer and state.
		_mpManager.makeAMultiplayerMatch ();
		showMultiplayerWaiting ();
	}

	public void onMainMenuFromWaitingRoom()
	{
		// Leaves the session, returns to the home menu, then shows an interstitial ad.
		_mpManager.quitMultiplayer ();
		GameManager.getInstance ().GetComponent<UIController>().showHomeMenu ();
		GameManager.getInstance().showInterstitialAd();
	}

	public void onOpponentConnected()
	{
		// A real match costs 200 coins on connection. The FACEBOOK_INFO state then starts the
		// exchange, with three overs and the multiplayer team ids.
		GameManager.getInstance()._rmsManager.userGameData.coinsEarned -= 200;
		setCurrentState(MultiplayerStates.MULTIPLAYER_FACEBOOK_INFO);
		hideMultiplayerWaiting ();
		ObjectCreator.createGameObject (playersdataCollectionPref,canvas_2d.transform);
		GameManager.getInstance().userTeamId = TournamentManager.TournamentTeamIds.MULTIPLAYER_YOU;
		GameManager.getInstance().opponentTeamId = TournamentManager.TournamentTeamIds.MULTIPLAYER_OPPONENT;
		GameManager.getInstance().totalOvers = 3;
	}

	public void onFakeOpponentConnected()
	{
		// Same setup as onOpponentConnected, except it turns on fake mode and leaves coinsEarned
		// unchanged.
		isConnectedWithFakeUser = true;
		setCurrentState(MultiplayerStates.MULTIPLAYER_FACEBOOK_INFO);
		hideMultiplayerWaiting ();
		ObjectCreator.createGameObject (playersdataCollectionPref,canvas_2d.transform);
		GameManager.getInstance().userTeamId = TournamentManager.TournamentTeamIds.MULTIPLAYER_YOU;
		GameManager.getInstance().opponentTeamId = TournamentManager.TournamentTeamIds.MULTIPLAYER_OPPONENT;
		GameManager.getInstance().totalOvers = 3;
	}

	/// <summary>
	/// Private setter without logging; setMultiplayerState is the public one that logs.
	/// </summary>
	void setCurrentState(MultiplayerStates state)
	{
		currentState = state;
	}

	void resetUpdateTime()
	{
		updateTime = 0f;
	}

	/// <summary>
	/// Disabling the component stops Update until showMultiplayerWaiting enables it again.
	/// </summary>
	public void initializeController()
	{
		hideMultiplayerWaiting ();
		enabled = false;
	}

	/// <summary>
	/// A ball starts only when both batsmen and the bowler have ids above -1. The game then moves
	/// to batsman entry, with the scorecard hidden and this controller idle.
	/// </summary>
	void checkForNewBall()
	{
		int batsma1Id = GameManager.getInstance().batsman.batsmanInfo[0].playerId;
		int batsma2Id = GameManager.getInstance().batsman.batsmanInfo[1].playerId;
		int bowlerId = GameManager.getInstance().bowler.currentBowlerId;

		if(batsma1Id > -1 && batsma2Id > -1 && bowlerId > -1)
		{
			GameManager.getInstance().resetGameManager();
			ObjectCreator.findAndDestroyObj(notification_1_pref, canvas_2d.transform);
			setCurrentState(MultiplayerStates.MULTIPLAYER_IDLE);
			GameManager.getInstance().setGameState(GameManager.GameState.GAME_STATE_BATSMAN_ENTRY);
			GameManager.getInstance().GetComponent<UIController>().showInfoState(UIController.InfoStates.INFO_STATE_BATSMAN_ENTRY);
			GameManager.getInstance().GetComponent<UIController>().scoreCard.SetActive(false);
		}
	}

	/// <summary>
	/// If this side has already sent a challenge, the incoming one counts as the answer and the
	/// match restarts at the toss. Otherwise the challenge popup is shown.
	/// </summary>
	void onRecievedRematchRequest()
	{
		if(currentState == MultiplayerStates.MULTIPLAYER_WAITING_FOR_REMATCH)
		{
			GameManager.getInstance().GetComponent<UIController> ().matchCompletedObj.SetActive(false);
			setCurrentState(MultiplayerStates.MULTIPLAYER_PLAYERS_INTRO_DONE);
		}
		else
		{
			ObjectCreator.createGameObject (multiplayerChallengePref, canvas_2d.transform).SetActive(true);
		}
	}

	/// <summary>
	/// Declining only closes the popup and sends nothing. Accepting moves to PLAYERS_INTRO_DONE and
	/// sends CHALLENGE_NEW_MATCH, which moves the waiting challenger there too.
	/// </summary>
	public void onAcceptMultiplayerChallenge(bool accepted)
	{
		if(!accepted)
		{
			ObjectCreator.findAndDestroyObj(multiplayerChallengePref, canvas_2d.transform);
			return;
		}
		setCurrentState (MultiplayerStates.MULTIPLAYER_PLAYERS_INTRO_DONE);
		if(isConnectedWithFakeUser)
		{
			onMultiplayerDataRecieved(MultiplayerController.MessageIds.MULTIPLAYER_CHALLENGE_NEW_MATCH + ":1");
		}
		else
		{
			_mpManager.sendMultiplayerData (MultiplayerController.MessageIds.MULTIPLAYER_CHALLENGE_NEW_MATCH + ":1");
		}
	}

	public void sendRematchRequest()
	{
		// The state is set before sending, so the opponent's answer finds this side in
		// WAITING_FOR_REMATCH. While in that state, Update keeps resending its request.
		setCurrentState (MultiplayerStates.MULTIPLAYER_WAITING_FOR_REMATCH);
		if(isConnectedWithFakeUser)
		{
			onMultiplayerDataRecieved(MultiplayerController.MessageIds.MULTIPLAYER_CHALLENGE_NEW_MATCH + ":0");
		}
		else
		{
			_mpManager.sendMultiplayerData (MultiplayerController.MessageIds.MULTIPLAYER_CHALLENGE_NEW_MATCH + ":0");
		}
	}

	public void resetController()
	{
	}

	/// <summary>
	/// Shows the opponent-left popup and hides the match-completed screen and any waiting
	/// notification. currentState is left unchanged.
	/// </summary>
	public void opponentDisconnected()
	{
		ObjectCreator.createGameObject (multiplayerOpponentLeftPref, canvas_2d.transform);
		GameManager.getInstance().GetComponent<UIController> ().matchCompletedObj.SetActive(false);
		ObjectCreator.findAndDestroyObj(notification_1_pref, canvas_2d.transform);
	}

	/// <summary>
	/// Each call creates a new notification under the 2D canvas and puts msg[0] into its first
	/// child's text.
	/// </summary>
	public void showNotification(NotificationType type, string[] msg)
	{
		switch(type)
		{
		case NotificationType.NOTIFICATION_1:
			GameObject notification = ObjectCreator.createGameObject(notification_1_pref, canvas_2d.transform);
			notification.transform.GetChild(0).GetComponent<Text>().text = msg[0]; 
			break;
		}
	}

	/// <summary>
	/// Only one of the two canvases is active at a time; show3dCanvas does the reverse.
	/// </summary>
	public void show2dCanvas()
	{
		canvas_2d.SetActive (true);
		canvas_3d.SetActive (false);
	}

	public void show3dCanvas()
	{
		canvas_2d.SetActive (false);
		canvas_3d.SetActive (true);
	}

	/// <summary>
	/// Public setter for other classes; it logs each change.
	/// </summary>
	public void setMultiplayerState(MultiplayerStates state)
	{
		Debug.Log ("multiplayer state = " + state);
		currentState = state;
	}
}
