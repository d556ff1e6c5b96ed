/*
 * Shows the scorecard after each innings, reading totals and per-player stats from GameManager.
 * showMatchSummary uses currentInningIndex and the game mode to decide which panels to show, then
 * fills them through updateInningsCompleted or updateMatchCompleted. Both of those hand the player
 * lists and stats arrays to loadInningsData, which ranks the players with sortBatsman and
 * sortBowlers and writes the top four rows. updateMatchCompleted also reports achievements through
 * UIController. After the first innings, onNextBtn changes innings and starts loading; after the
 * second, it builds the coins summary, adds to the saved user totals and submits leaderboard
 * scores.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class MatchSummary : MonoBehaviour {


	public GameObject firstInnTable;

	public GameObject secondInnTable;

	public Text firstInnTeamLabel;

	public Text vsLabel;

	public Text firstInnTotal;

	public Text firstInnOvers;

	public Text secondInnTeamLabel;

	public Text secondInnTotal;

	public Text secondInnOvers;

	public Text secondInn_vsLabel;

	public Text winStatusLabel;

	public Image firstInnFlag;

	public Image secondInnFlag;

	public GameObject matchSummaryObj;

	public GameObject multiplayerMatchCompletedObj;

	public GameObject coinsSummaryObj;

	public GameObject notificationObj;

	public Text multiplayerWinStatusLabel;


	/// <summary>
	/// Seconds counted by Update since showMatchSummary reset it. It is reset only on the
	/// multiplayer first-innings path, which is also the only line in this class that enables the
	/// component.
	/// </summary>
	private float updateTime;


	// Use this for initialization

	void Start()
	{

	}

	/// <summary>
	/// Auto-advance timer that runs only while the component is enabled. Once more than 10 seconds
	/// have built up, onNextBtn disables the component and hides the object, so the advance happens
	/// once per showing.
	/// </summary>
	void Update()
	{

		// The check comes before the add, so the first frame always sees 0 and the advance happens
		// on the first frame after the total passes 10.
		if(updateTime > 10.0f)
		{

			onNextBtn();

		}


		updateTime += Time.deltaTime;

	}

	/// <summary>
	/// Entry point for the summary screen. The panels are set before the object is activated, and
	/// the coins and notification panels are hidden so nothing from an earlier showing stays
	/// visible.
	/// </summary>
	public  void showMatchSummary()
	{

		notificationObj.SetActive (false);
		coinsSummaryObj.SetActive (false);

		// Index 0 means only the first innings has been played, so the second-innings table is
		// shown empty with the target.
		if(GameManager.getInstance().currentInningIndex == 0)
		{
			multiplayerMatchCompletedObj.SetActive (false);
			matchSummaryObj.SetActive (true);
			updateInningsCompleted();

			if(GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)
			{
				// Starts the ten-second countdown in Update, so the multiplayer game moves on
				// without waiting for a button.
				this.enabled = true;
				updateTime = 0.0f;
			}
			else
			{
				// Outside multiplayer the player must press Next; disabling the component stops
				// Update from advancing on its own.
				this.enabled = false;
			}


		}
		else
		{


			// In multiplayer the short result popup is shown first; onShowMatchSummary swaps it
			// for the full scorecard.
			if(GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)
			{
				multiplayerMatchCompletedObj.SetActive (true);
				matchSummaryObj.SetActive (false);
			}
			else
			{
				multiplayerMatchCompletedObj.SetActive (false);
				matchSummaryObj.SetActive (true);
			}

			updateMatchCompleted();
		}


		this.gameObject.SetActive(true);


		// Interstitial ads are requested only outside multiplayer, after the summary is visible.
		if(GameManager.getInstance().getGameMode() != GameManager.GameModes.MULTIPLAYER)
		{
			GameManager.getInstance().showInterstitialAd();
		}



	}

	/// <summary>
	/// Fills the card after the first innings. The side that isUserBatting names goes into
	/// firstInnTable with the first flag. The other side gets the second label and flag, while its
	/// totals, overs and rows are blanked.
	/// </summary>
	private void updateInningsCompleted()
	{

		List<GameManager.TeamPlayersData> userTeamPlayers = GameManager.getInstance().userTeamPlayersData;
		List<GameManager.TeamPlayersData> aiTeamPlayers  = GameManager.getInstance().aiTeamPlayersData;

		PlayerStats.Stats[] _batTeamStats;
		PlayerStats.Stats[] _bowlTeamStats;

		if(GameManager.getInstance().isUserBatting)
		{
			_batTeamStats = GameManager.getInstance().playersStats.userTeamStats;
			_bowlTeamStats = GameManager.getInstance().playersStats.aiTeamStats;

			loadInningsData(userTeamPlayers,aiTeamPlayers,_batTeamStats,_bowlTeamStats,firstInnTable);

		}
		else
		{

			_batTeamStats = GameManager.getInstance().playersStats.aiTeamStats;
			_bowlTeamStats = GameManager.getInstance().playersStats.userTeamStats;

			loadInningsData(aiTeamPlayers,userTeamPlayers,_batTeamStats,_bowlTeamStats,firstInnTable);

		}


		string _statusStr = string.Empty;

		string userTeamName = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;
		string opponentTeamName = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;

		int _totRuns = GameManager.getInstance().inningStats [0].runsScored;
		int _totWickets = GameManager.getInstance().inningStats[0].wicketsFallen;

		string teamName1 = string.Empty, teamName2 = string.Empty;

		if(GameManager.getInstance().isUserBatting)
		{
			teamName1 = userTeamName;
			teamName2 = opponentTeamName;

			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, firstInnFlag, 0);
			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, secondInnFlag, 0);

		}
		else
		{
			teamName1 = opponentTeamName;
			teamName2 = userTeamName;

			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, firstInnFlag, 0);
			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, secondInnFlag, 0);

		}




		// The target is the first-innings total plus one, since equal totals are a tie in
		// updateMatchCompleted; 145/6 gives "NEED 146 RUNS TO WIN".
		_statusStr = "NEED "+(_totRuns + 1) +" RUNS TO WIN";


		firstInnTeamLabel.text = teamName1;
		// Prefixing string.Empty makes the expression string concatenation, giving text such as
		// "145/6" rather than a numeric sum.
		firstInnTotal.text = string.Empty+ _totRuns+ "/"+_totWickets;
		winStatusLabel.text = _statusStr;
		vsLabel.text = userTeamName+ " VS "+opponentTeamName;


		secondInnOvers.text = string.Empty;
		secondInnTotal.text = string.Empty;
		secondInnTeamLabel.text = teamName2;
		// The second-innings card repeats the same "X VS Y" line, which always puts the user's
		// team first whoever batted.
		secondInn_vsLabel.text = vsLabel.text;

		// Cricket over notation: whole overs, a dot, then the leftover balls. With integer counts
		// and 6 balls per over, 117 balls gives "19.3 Overs".
		firstInnOvers.text = (GameManager.getInstance().inningStats[0].ballsPlayed / GameManager.getInstance().ballsPerOver) + "." 
							+ (GameManager.getInstance().inningStats[0].ballsPlayed % GameManager.getInstance().ballsPerOver) + " Overs";


		// Clears the same four rows and four Text cells that loadInningsData fills, so
		// secondInnTable needs at least four row children, each with four Text children.
		for(int j=0;j<4;j++)
		{
			GameObject _tRow = secondInnTable.transform.GetChild(j).gameObject;

			_tRow.transform.GetChild (0).GetComponent<Text> ().text = string.Empty;
			_tRow.transform.GetChild (1).GetComponent<Text> ().text = string.Empty;
			_tRow.transform.GetChild (2).GetComponent<Text> ().text = string.Empty;
			_tRow.transform.GetChild (3).GetComponent<Text> ().text = string.Empty;

		}

	}

	/// <summary>
	/// Fills both innings after the match ends, reports achievements and sets the result text. The
	/// code treats isUserBatting as naming the side that batted second. So the user's batting stats
	/// are the second-innings ones when it is true and the first-innings ones when it is false.
	/// </summary>
	private void updateMatchCompleted()
	{

		List<GameManager.TeamPlayersData> userTeamPlayers = GameManager.getInstance().userTeamPlayersData;
		List<GameManager.TeamPlayersData> aiTeamPlayers  = GameManager.getInstance().aiTeamPlayersData;


		PlayerStats.Stats[] firstInn_BatTeamStats;
		PlayerStats.Stats[] firstInn_BowlTeamStats;

		PlayerStats.Stats[] secondInn_BatTeamStats;
		PlayerStats.Stats[] secondInn_BowlTeamStats;


		// Innings 0 is the side that batted first and innings 1 is the chase; these four totals
		// feed the achievements, the result and the total labels.
		int _totRunsInn0 = GameManager.getInstance().inningStats[0].runsScored;
		int _totWicketsInn0 = GameManager.getInstance().inningStats[0].wicketsFallen;

		int _totRunsInn1 = GameManager.getInstance().inningStats[1].runsScored;
		int _totWicketsInn1 = GameManager.getInstance().inningStats[1].wicketsFallen;



		string userTeamName = CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).displayName;
		string opponentTeamName = CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).displayName;


		// User chased: the AI batted first, and the user's bowlers took the innings-0 wickets.
		if(GameManager.getInstance().isUserBatting)
		{
			firstInn_BatTeamStats = GameManager.getInstance().playersStats.aiTeamStats;
			firstInn_BowlTeamStats = GameManager.getInstance().playersStats.userTeamStats;
			secondInn_BatTeamStats = GameManager.getInstance().playersStats.userTeamStats;
			secondInn_BowlTeamStats = GameManager.getInstance().playersStats.aiTeamStats;

			//Achievemnts update
			int _hundred = 0;
			int _fifty = 0;

			// Reads exactly 11 entries, so each stats array must hold at least 11 players.
			for(int indx =0;indx <11;indx++)
			{
				// 100 or more counts as a hundred, 50 to 99 as a fifty. Each player counts toward
				// at most one of the two.
				if(secondInn_BatTeamStats[indx].runsScored >= 100)
				{
					_hundred ++;
				}
				else if(secondInn_BatTeamStats[indx].runsScored >= 50)
				{
					_fifty ++;
				}
			}

			// Only whether any user batter reached the mark matters; two centuries unlock the same
			// single achievement as one.
			if(_hundred > 0)
			{
				GameManager.getInstance().gameObject.GetComponent<UIController>().onAchievement(UIController.Achievemnts.ACHIEVEMENT_FIRST_100);
			}

			if(_fifty>0)
			{
				GameManager.getInstance().gameObject.GetComponent<UIController>().onAchievement(UIController.Achievemnts.ACHIEVEMENT_FIRST_50);
			}

			// All innings-0 wickets were taken by the user's bowlers here, so more than 9 means
			// the whole side was bowled out.
			if(_totWicketsInn0 > 9)
			{
				GameManager.getInstance().gameObject.GetComponent<UIController>().onAchievement(UIController.Achievemnts.ACHIEVEMENT_TAKE_10_WICKETS);
			}



			// Each incremental achievement receives the same match count (wickets the user took,
			// runs the user's team scored), so all of them progress toward their own thresholds at
			// once.
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_1000_WICKETS,_totWicketsInn0);
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_100_WICKETS,_totWicketsInn0);
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_500_WICKETS,_totWicketsInn0);

			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_1000_RUNS,_totRunsInn1);
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_5000_RUNS,_totRunsInn1);
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_10000_RUNS,_totRunsInn1);


			//setting the orders
			loadInningsData(aiTeamPlayers,userTeamPlayers,firstInn_BatTeamStats,firstInn_BowlTeamStats,firstInnTable);

			// Each innings' batting list and stats are paired with the other side's bowling list
			// and stats; swapping the pairing would put names against the wrong numbers.
			loadInningsData(userTeamPlayers,aiTeamPlayers,secondInn_BatTeamStats,secondInn_BowlTeamStats,secondInnTable);



			//updating team names
			firstInnTeamLabel.text = opponentTeamName;
			secondInnTeamLabel.text = userTeamName;


			// updating the flags
			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, firstInnFlag, 0);
			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, secondInnFlag, 0);


		}
		else
		{
			// User batted first: the user's innings is 0, and the user bowled during innings 1.
			firstInn_BatTeamStats = GameManager.getInstance().playersStats.userTeamStats;
			firstInn_BowlTeamStats = GameManager.getInstance().playersStats.aiTeamStats;

			secondInn_BatTeamStats = GameManager.getInstance().playersStats.aiTeamStats;
			secondInn_BowlTeamStats = GameManager.getInstance().playersStats.userTeamStats;


			//Achievemnts update
			int _hundred = 0;
			int _fifty = 0;

			for(int indx =0;indx <11;indx++)
			{
				if(firstInn_BatTeamStats[indx].runsScored >= 100)
				{
					_hundred ++;
				}
				else if(firstInn_BatTeamStats[indx].runsScored >= 50)
				{
					_fifty ++;
				}
			}

			if(_hundred > 0)
			{
				GameManager.getInstance().gameObject.GetComponent<UIController>().onAchievement(UIController.Achievemnts.ACHIEVEMENT_FIRST_100);
			}

			if(_fifty>0)
			{
				GameManager.getInstance().gameObject.GetComponent<UIController>().onAchievement(UIController.Achievemnts.ACHIEVEMENT_FIRST_50);
			}

			// In this branch the user's bowlers took the innings-1 wickets.
			if(_totWicketsInn1 > 9)
			{
				GameManager.getInstance().gameObject.GetComponent<UIController>().onAchievement(UIController.Achievemnts.ACHIEVEMENT_TAKE_10_WICKETS);
			}


			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_1000_WICKETS,_totWicketsInn1);
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_100_WICKETS,_totWicketsInn1);
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_500_WICKETS,_totWicketsInn1);
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_1000_RUNS,_totRunsInn0);
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_5000_RUNS,_totRunsInn0);
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_10000_RUNS,_totRunsInn0);

			//setting the orders
			loadInningsData(userTeamPlayers,aiTeamPlayers,firstInn_BatTeamStats,firstInn_BowlTeamStats,firstInnTable);


			loadInningsData(aiTeamPlayers,userTeamPlayers,secondInn_BatTeamStats,secondInn_BowlTeamStats,secondInnTable);

			//updating team names
			firstInnTeamLabel.text = userTeamName;
			secondInnTeamLabel.text = opponentTeamName;


			// updating the flags
			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().userTeamId).flagFile, firstInnFlag, 0);
			UiImageLoader.updateUiImageGraphic(CricketTeamInfo.getTeamInfo(GameManager.getInstance().opponentTeamId).flagFile, secondInnFlag, 0);


		}




		string _statusStr = string.Empty;

		// Set only when the user's side wins; it stays false on a loss or a tie, which the
		// multiplayer text relies on.
		bool _userWon = false;


		//win status
		bool isUserBatting = GameManager.getInstance().isUserBatting;

		// A chase wins only by passing the target. Equal totals are a tie, a win for neither side.
		if(_totRunsInn0 == _totRunsInn1)
		{
			_statusStr = "MATCH TIED";
		}
		else if(_totRunsInn0 < _totRunsInn1)
		{

			if(isUserBatting)
			{
				// The chasing side wins by wickets in hand, 10 minus wickets fallen: 4 down gives
				// "WON BY 6 WICKETS".
				_statusStr = userTeamName + " WON BY "+ (10 - _totWicketsInn1) +" WICKETS";
				_userWon = true;

				// Reaching the target without losing a wicket unlocks the ten-wicket win
				// achievement.
				if(_totWicketsInn1 < 1)
				{
					GameManager.getInstance().gameObject.GetComponent<UIController>().onAchievement(UIController.Achievemnts.ACHIEVEMENT_WIN_WITH_10_WICKETS);

				}

			}
			else
			{
				// The AI chased successfully, so the user gets no win credit.
				_statusStr = opponentTeamName + " WON BY "+ (10 - _totWicketsInn1) +" WICKETS";

			}
		}
		else
		{

			if(isUserBatting)
			{

				// The side batting first wins by the run margin: 180 against 150 gives "WON BY 30
				// RUNS".
				_statusStr = opponentTeamName + " WON BY "+ (_totRunsInn0 - _totRunsInn1) + " RUNS";

			}
			else
			{
				_statusStr = userTeamName + " WON BY "+ (_totRunsInn0 - _totRunsInn1) + " RUNS";
				_userWon = true;


				// A margin of 150 or more unlocks this achievement, for example 250 against 100.
				if((_totRunsInn0 - _totRunsInn1) >= 150)
				{

					GameManager.getInstance().gameObject.GetComponent<UIController>().onAchievement(UIController.Achievemnts.ACHIEVEMENT_WIN_WITH_150_RUNS);
				}
			}



		}
			

		// Each user win adds one toward the ten-wins achievement and calls the first-win unlock
		// again. Only wins set _userWon, so ties and losses add nothing.
		if(_userWon)
		{
			GameManager.getInstance().gameObject.GetComponent<UIController>().onIncrementAchievement(UIController.Achievemnts.ACHIEVEMENT_WIN_10_MATCHES,1);
			GameManager.getInstance().gameObject.GetComponent<UIController>().onAchievement(UIController.Achievemnts.ACHIEVEMENT_WIN_FIRST_MATCH);

		}


		firstInnTotal.text = string.Empty+ _totRunsInn0+ "/"+_totWicketsInn0;
		secondInnTotal.text = string.Empty+ _totRunsInn1+ "/"+_totWicketsInn1;
		winStatusLabel.text = _statusStr;
		vsLabel.text = userTeamName + " VS "+opponentTeamName;



		firstInnOvers.text = (GameManager.getInstance().inningStats[0].ballsPlayed / GameManager.getInstance().ballsPerOver) + "." 
							+ (GameManager.getInstance().inningStats[0].ballsPlayed % GameManager.getInstance().ballsPerOver) + " Overs";

		// Same over notation as the first innings, using innings-1 balls.
		secondInnOvers.text = (GameManager.getInstance().inningStats[1].ballsPlayed / GameManager.getInstance().ballsPerOver) + "." 
							+ (GameManager.getInstance().inningStats[1].ballsPlayed % GameManager.getInstance().ballsPerOver) + " Overs";


		//multiplayer match completed popup text
		if(GameManager.getInstance().getGameMode() == GameManager.GameModes.MULTIPLAYER)
		{
			// Win is tested first and tie second, because _userWon is false for both a tie and a
			// loss.
			if(_userWon)
			{

				multiplayerWinStatusLabel.text = "You Won The Match";

			}
			else if(_totRunsInn0 == _totRunsInn1)
			{
				multiplayerWinStatusLabel.text = "Match Tied";
			}
			else
			{

				multiplayerWinStatusLabel.text = "You Lost The Match";
			}
		}
	}


	#region ButtonFunctions

	

	/// <summary>
	/// Sends a rematch request and shows the notification panel; showMatchSummary hides that panel
	/// again on its next showing.
	/// </summary>
	public void onRematchBtn()
	{


		GameManager.getInstance().gameObject.GetComponent<MultiplayerController>().sendRematchRequest();

		notificationObj.SetActive (true);


	}

	/// <summary>
	/// Leaves the current multiplayer session and clears both the in-memory game and the saved
	/// match. It then reloads player data, starts a new search and shows the waiting screen.
	/// </summary>
	public void onNewSearchBtn()
	{
		GameManager.getInstance()._mpManager.quitMultiplayer ();

		GameManager.getInstance().resetCricketGame();
		GameManager.getInstance()._rmsManager.resetCurrentMatchRms();

		this.gameObject.SetActive(false);

		GameManager.getInstance().loadPlayersData();

		//find a new multiplayer match
		GameManager.getInstance().gameObject.GetComponent<UIController>()._muliplayerManager.makeAMultiplayerMatch();

		GameManager.getInstance().gameObject.GetComponent<UIController>()._multiplayerController.showMultiplayerWaiting();

	}

	/// <summary>
	/// Swaps the multiplayer result popup for the full scorecard, which updateMatchCompleted has
	/// already filled.
	/// </summary>
	public void onShowMatchSummary()
	{
		multiplayerMatchCompletedObj.SetActive (false);
		matchSummaryObj.SetActive (true);
	}

	public void onMainmenuBtn()
	{

		GameManager.getInstance().gameObject.GetComponent<UIController>().showHomeMenu();
		// Opens the home menu, then selects main-menu tab 2.
		GameManager.getInstance().gameObject.GetComponent<UIController>().mainMenuObj.GetComponent<MainMenu>().setCurrentTab(2);


	}


	#endregion


	// sort bat and bowl teams

	void loadInningsData(List<GameManager.TeamPlayersData> battingDetails,List<GameManager.TeamPlayersData> bowlingDetails,PlayerStats.Stats[] battingStats,PlayerStats.Stats[] bowlingStats, GameObject containerRef)
	{
		// The returned arrays hold indexes into the stats arrays, and the same indexes pick names
		// from the player lists. So each list must line up with its stats array entry for entry
		// and hold at least 11 players.
		int[] primaryOrder = sortBatsman (battingStats);
		int[] secondaryOrder = sortBowlers (bowlingStats);


		// Only the top four batters and bowlers appear, one of each per row. Column 0 is the
		// batter name, 1 the runs, 2 the bowler name and 3 wickets/runs given, such as "3/28".
		for(int indx =0;indx<4;indx++)
		{

			GameObject _tRow = containerRef.transform.GetChild(indx).gameObject;


			_tRow.transform.GetChild (0).GetComponent<Text> ().text = battingDetails [primaryOrder [indx]].playerName;
			_tRow.transform.GetChild (1).GetComponent<Text> ().text = string.Empty + battingStats [primaryOrder [indx]].runsScored;


			_tRow.transform.GetChild (2).GetComponent<Text> ().text = bowlingDetails[secondaryOrder[indx]].playerName;
			_tRow.transform.GetChild (3).GetComponent<Text> ().text = string.Empty+bowlingStats[secondaryOrder[indx]].wicketsTaken + "/" + bowlingStats[secondaryOrder[indx]].runsGiven;

		}

	}


	/// <summary>
	/// Bubble sort of player indexes by runs, highest first, using 11 passes of 10 neighbour
	/// comparisons over a copy of the values. It swaps only on strictly less, so equal scores keep
	/// batting order; runs 10, 45, 45, 3 give an order starting 1, 2, 0, 3.
	/// </summary>
	int[] sortBatsman(PlayerStats.Stats[] stats)
	{
		int[] order = new int[11];

		int[] value = new int[11];

		for(int indx =0;indx<11;indx++)
		{
			order [indx] = indx;

			value [indx] = stats [indx].runsScored;
		}

		for(int indx =0;indx<11;indx++)
		{

			for(int jndx =0;jndx<10;jndx++)
			{

				if(value [jndx] < value [jndx + 1])
				{
					int _temp = value [jndx];
					value [jndx] =value [jndx + 1] ;
					value [jndx + 1] = _temp;

					_temp = order [jndx];
					order [jndx] = order [jndx + 1];
					order [jndx + 1] = _temp;
				}
			}
		}

		return order;
	}

	/// <summary>
	/// Same bubble sort for bowlers: more wickets first, and on equal wickets fewer runs given
	/// first. Bowlers with equal wickets and equal runs are never swapped, so they keep their
	/// original order. Bowlers with 2 for 30, 3 for 40 and 2 for 20 at indexes 0, 1 and 2 rank 1,
	/// 2, 0 among themselves.
	/// </summary>
	int[] sortBowlers(PlayerStats.Stats[] stats)
	{

		int[] order = new int[11];

		int[] value = new int[11];
		int[] wickets = new int[11];

		for(int indx =0;indx<11;indx++)
		{
			order [indx] = indx;

			value [indx] = stats [indx].runsGiven;
			wickets[indx] = stats[indx].wicketsTaken;
		}

		for(int indx =0;indx<11;indx++)
		{

			for(int jndx =0;jndx<10;jndx++)
			{

				if(wickets[jndx] < wickets[jndx+1])
				{
					int _temp = wickets [jndx];
					wickets [jndx] = wickets [jndx + 1];
					wickets [jndx + 1] = _temp;

					_temp = value [jndx];
					value [jndx] = value [jndx + 1];
					value [jndx + 1] = _temp;

					_temp = order [jndx];
					order [jndx] = order [jndx + 1];
					order [jndx + 1] = _temp;

				}
				else if(wickets[jndx] == wickets[jndx+1])
				{
					if(value[jndx] > value[jndx+1] )
					{
						int _temp = wickets [jndx];
						wickets [jndx] = wickets [jndx + 1];
						wickets [jndx + 1] = _temp;

						_temp = value [jndx];
						value [jndx] = value [jndx + 1];
						value [jndx + 1] = _temp;

						_temp = order [jndx];
						order [jndx] = order [jndx + 1];
						order [jndx + 1] = _temp;
					}
				}

			}
		}

		return order;
	}





	/// <summary>
	/// Hides the card and disables the component first, so the Update timer cannot call this again.
	/// </summary>
	public void onNextBtn()
	{

		this.enabled = false;

		this.gameObject.SetActive (false);

		// After the first innings the game switches sides and loads the next innings. After the
		// match, the coins are computed and saved and the panel is shown; only then is the saved
		// current match cleared.
		if (GameManager.getInstance ().currentInningIndex == 0) {

			GameManager.getInstance ().changeInnings ();

			GameManager.getInstance().gameObject.GetComponent<UIController>().startLoading();


		} else {


			updateCoinsSummary();

			coinsSummaryObj.SetActive(true);


			GameManager.getInstance ()._rmsManager.resetCurrentMatchRms ();


		}



	}



	#region coins summary


	public Text totalFours;
	public Text totalSixes;
	public Text totalRuns;
	public Text totalWickets;


	public Text coinsFromFours;
	public Text coinsFromSixes;
	public Text coinsFromRuns;
	public Text coinsFromWickets;

	public Text coinsTotal;

	/// <summary>
	/// Quick play returns to the home menu; every other mode goes to the tournament menu.
	/// </summary>
	public void onCoinsNext()
	{

		coinsSummaryObj.SetActive(false);

		if(GameManager.getInstance().getGameMode() == GameManager.GameModes.QUICK_PLAY)
		{
			GameManager.getInstance ().gameObject.GetComponent<UIController> ().showHomeMenu ();
		}

		else
		{
			GameManager.getInstance().gameObject.GetComponent<UIController>().showTournamentMenu();
		}

	}


	/// <summary>
	/// Pays coins for the user's own play: _playerStats is the innings the user batted and
	/// _bowlingStats the one the user bowled. Runs and wickets exclude their autoplay share, while
	/// fours and sixes count in full. Coins are fours times 2, sixes times 3, runs, and wickets
	/// times 10, so 5 fours, 2 sixes, 60 manual runs and 3 manual wickets give 10+6+60+30 = 106.
	/// </summary>
	void updateCoinsSummary()
	{

		GameManager.TeamStatus _playerStats;
		GameManager.TeamStatus _bowlingStats;

		if(GameManager.getInstance().isUserBatting)
		{
			_playerStats = GameManager.getInstance ().inningStats [1];
			_bowlingStats= GameManager.getInstance ().inningStats [0];
		}
		else
		{
			_playerStats = GameManager.getInstance().inningStats [0];
			_bowlingStats= GameManager.getInstance().inningStats [1];
		}

		// Autoplay runs are subtracted so that only the user's own batting earns coins; 72 scored
		// with 12 on autoplay gives 60.
		int _manualRuns = _playerStats.runsScored - _playerStats.autoplayRuns;

		int _manualWickets = _bowlingStats.wicketsFallen - _bowlingStats.autoplayWickets;




		totalFours.text = string.Empty + _playerStats.totalFours;
		totalSixes.text = string.Empty + _playerStats.totalSixes;
		totalRuns.text = string.Empty + _manualRuns;
		totalWickets.text = string.Empty + _manualWickets;


		int _fours =_playerStats.totalFours* 2;
		int _sixes = _playerStats.totalSixes * 3;
		int _runs  = _manualRuns;
		int _wickets = _manualWickets * 10;
		int _total = _fours + _sixes+  _runs + _wickets;



		coinsFromFours.text = string.Empty +_fours  ;
		coinsFromSixes.text = string.Empty+ _sixes;
		coinsFromRuns.text = string.Empty+ _runs;
		coinsFromWickets.text = string.Empty+ _wickets;

		coinsTotal.text = string.Empty + (_total);

		//updating the user totals
		GameManager.getInstance()._rmsManager.userGameData.totalFours += _playerStats.totalFours;
		// Lifetime totals use the same manual-only runs and wickets as the coins.
		GameManager.getInstance()._rmsManager.userGameData.totalSixes += _playerStats.totalSixes;
		GameManager.getInstance()._rmsManager.userGameData.totalRuns += (_playerStats.runsScored - _playerStats.autoplayRuns);
		GameManager.getInstance()._rmsManager.userGameData.totalWickets += (_bowlingStats.wicketsFallen - _bowlingStats.autoplayWickets);


		//=================== total points one match ==========================
		int _totalTodayRunPoints = (_playerStats.totalFours * 2) 
						+ (_playerStats.totalSixes * 3)
			+ (_playerStats.runsScored - _playerStats.autoplayRuns) 
			+ ((_bowlingStats.wicketsFallen - _bowlingStats.autoplayWickets) * 10) + (((_playerStats.runsScored) > _bowlingStats.runsScored) ? 50 : 0);


		// Points repeat the coin formula and add 50 when the user's innings outscored the other. A
		// tie gets no bonus, so the 106-coin match above scores 156 points with a win.
		GameManager.getInstance()._rmsManager.userGameData.totalPoints += _totalTodayRunPoints;




		//===============================Leader Board==================

		//leaderboard

		LeaderBoards.submitLeaderBoardScore(GPGSId.leaderboard_total_fours,GameManager.getInstance()._rmsManager.userGameData.totalFours);
		// Submits the lifetime totals to the leaderboards, not this match's figures.
		LeaderBoards.submitLeaderBoardScore(GPGSId.leaderboard_total_sixes,GameManager.getInstance()._rmsManager.userGameData.totalSixes);
		LeaderBoards.submitLeaderBoardScore(GPGSId.leaderboard_total_wickets,GameManager.getInstance()._rmsManager.userGameData.totalWickets);
		LeaderBoards.submitLeaderBoardScore(GPGSId.leaderboard_totalpoins,GameManager.getInstance()._rmsManager.userGameData.totalPoints);
		LeaderBoards.submitLeaderBoardScore(GPGSId.leaderboard_totoal_runs,GameManager.getInstance()._rmsManager.userGameData.totalRuns);




		// Coins are added last; SaveData then persists every userGameData change made above.
		GameManager.getInstance()._rmsManager.userGameData.coinsEarned += _total;
		GameManager.getInstance()._rmsManager.SaveData();		//save data

	}

	#endregion

}
