/*
 * Saves and loads two kinds of data with BinaryFormatter under Application.persistentDataPath. The
 * first is the player's profile, UserData, kept in UserData.dat. The second is a match in
 * progress, CricketMatchRms, whose file name the caller supplies. Reads go through SaveDataBinder,
 * and any read failure falls back to freshly built defaults. loadCurrentMatchRms must run before
 * resetCurrentMatchRms or saveCurrentMatchRms, because it sets the file name and creates the
 * arrays they write into.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RmsManager : MonoBehaviour {

	[System.Serializable]
	public class UserData
	{
		public bool isGameLaunched;
		public int coinsEarned;
		/// <summary>
		/// On fresh data each unlock status starts at -1.
		/// </summary>
		public int asianUnlockstatus;
		public int t20Unlockstatus;
		public int championsUnlockstatus;
		public int worldcupUnlockstatus;
		public int iplUnlockstatus;
		public int[] userPlayedShots;
		public GameManager.TeamPlayersData[] multiplayerPlayers;
		/// <summary>
		/// The first two entries are forced to int.MaxValue on every load. The rest hold one value
		/// per fielder position from index 2 on.
		/// </summary>
		public List<int> fieldSettings;
		public int totalPoints;
		public int totalRuns;
		public int totalFours;
		public int totalSixes;
		public int totalWickets;
	}
	public UserData userGameData;

	/// <summary>
	/// Set by loadCurrentMatchRms and used as the file name by resetCurrentMatchRms and
	/// saveCurrentMatchRms.
	/// </summary>
	string currentMatchRmsName;
	[System.Serializable]
	public class CricketMatchRms
	{
		public bool isAvailable;
		public TournamentManager.TournamentTeamIds userSelectedTeam;
		public TournamentManager.TournamentTeamIds opponentTeam;
		public int[] userSelectedPlayers;
		public bool isUserBatting;
		public int currentInningIndex;
		public GameManager.TeamStatus[] inningStats;
		public bool shouldEnablePlayerSelection;
		public int[] currentBatsmenIds;
		public int currentStrikeId;
		public int currentBowlerId;
		/// <summary>
		/// On a fresh or reset match this holds identity order, so entry i is i.
		/// </summary>
		public int[] battingOrder;
		public bool isOpenersSelected;
		public int currentBattingOrder;
		public bool shouldEnableAiPlayerSelection;
		public int userSelectedOvers;
		public int totalFours;
		public int totalSixes;
		public int[] autoplayRuns;
		public int[] autoplayWickets;
		public PlayerStats playerStatistics;
		/// <summary>
		/// Each team has ten entries. A batsman id of -1 marks a partnership that has no batsmen
		/// yet.
		/// </summary>
		public Partnership[] userTeamPartnership;
		public Partnership[] aiTeamPartnership;
		public int currentPartershipOrder;
	}

	[System.Serializable]
	public struct Partnership 
	{
		public int batsman_1;
		public int batsman_2;
 		public int batsman_1_runs;
		public int batsman_2_runs;
		public int totalRuns;
	}

	public CricketMatchRms currentMatchRms;

	/// <summary>
	/// BinaryFormatter calls BindToType for each type named in the stream. An unresolvable or
	/// rejected type throws SerializationException, and the loaders catch it and treat the file as
	/// unreadable.
	/// </summary>
	sealed class SaveDataBinder : SerializationBinder
	{
		public override System.Type BindToType (string assemblyName, string typeName)
		{
			System.Type type = System.Type.GetType (typeName + ", " + assemblyName);
			if (type == null || !isAllowedType (type)) {
				throw new SerializationException ("Type not allowed in save data: " + typeName);
			}
			return type;
		}

		/// <summary>
		/// Checks arrays and List&lt;&gt; by their element type, recursively. For example,
		/// List&lt;int&gt;[] reduces to List&lt;int&gt;, then to int, which is accepted. A
		/// Dictionary&lt;int,int&gt; is rejected because its generic definition is not
		/// List&lt;&gt;.
		/// </summary>
		static bool isAllowedType (System.Type type)
		{
			if (type.IsArray) {
				return isAllowedType (type.GetElementType ());
			}
			if (type.IsGenericType) {
				if (type.GetGenericTypeDefinition () != typeof(List<>)) {
					return false;
				}
				return isAllowedType (type.GetGenericArguments () [0]);
			}
			// Accepts primitives, string, and any type declared in the same assembly as
			// RmsManager.
			return type.IsPrimitive || type == typeof(string) || type.Assembly == typeof(RmsManager).Assembly;
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Loads the profile or builds defaults, then fills in fields the loaded data may lack. This
	/// must run before anything reads userGameData.
	/// </summary>
	public void loadUserGameData ()
	{
		string name = "UserData";
		string path = Application.persistentDataPath + "/" + name + ".dat";
		bool isDataLoaded = false;
		if (File.Exists (path)) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open (path, FileMode.Open);
			try
			{
				var serialized = bf.Deserialize (file);
				file.Close ();
				// The cast sits inside the try, so a file that holds some other type also falls
				// back to defaults.
				userGameData = (UserData)serialized;
				isDataLoaded = true;
			} catch(System.Exception)
			{
				file.Close ();
				isDataLoaded = false;
			}
		}
		if (!isDataLoaded)
		{
			userGameData = new UserData ();
			userGameData.isGameLaunched = false;
			// A new profile starts with 5000 coins and 20 shot counters set to zero.
			userGameData.coinsEarned = 5000;
			userGameData.asianUnlockstatus = -1;
			userGameData.championsUnlockstatus = -1;
			userGameData.iplUnlockstatus = -1;
			userGameData.t20Unlockstatus = -1;
			userGameData.worldcupUnlockstatus = -1;
			userGameData.userPlayedShots = new int[20];
			userGameData.fieldSettings = new List<int> ();
		}
		if (userGameData.userPlayedShots == null)
		{
			userGameData.userPlayedShots = new int[20];
		}
		if (userGameData.fieldSettings == null)
		{
			userGameData.fieldSettings = new List<int> ();
		}
		// initiateFielderSettings runs before fielderPositions.Length is read. For example, with a
		// Length of 11 the list becomes two int.MaxValue entries followed by nine zeros, for 11 in
		// total.
		if (userGameData.fieldSettings.Count < 1)
		{
			userGameData.fieldSettings.Add (int.MaxValue);
			userGameData.fieldSettings.Add (int.MaxValue);
			GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().initiateFielderSettings();
			for (int i = 2; i < GetComponent<UIController>().fieldSettings.GetComponent<FieldSettings>().fielderPositions.Length; i++) {
				userGameData.fieldSettings.Add (0);
			}
		} else {
			userGameData.fieldSettings[0] = int.MaxValue;
			userGameData.fieldSettings[1] = int.MaxValue; 
		}
		// Builds 11 placeholder players. Player a gets batting skill 45 - 2a and bowling skill
		// 2.5a, so player 0 has 45 and 0 and player 10 has 25 and 25. Random.Range(0, 10) returns
		// 0 to 9, so each hand is right or left with even odds. Players 0 to 4 get BA, player 5
		// gets WK and the rest get BO.
		if (userGameData.multiplayerPlayers == null)
		{
			userGameData.multiplayerPlayers = new GameManager.TeamPlayersData[11];
			string[] bowlingTypes = {"NA","LB","OB","F"};
			for (int a = 0; a < 11; a++)
			{
				GameManager.TeamPlayersData player;
				player.battingHand = (Random.Range (0, 10) < 5) ? 'R' : 'L';
				player.battingSkill = 45 - a * 2;
				player.bowlingHand = (Random.Range (0, 10) < 5) ? 'R' : 'L';
				player.bowlingSkill = a * 2.5f;
				player.bowlingType = bowlingTypes[Random.Range (0, bowlingTypes.Length)];
				player.playerName = "Player "+(a+1);
				if (a < 5)
				{
					player.priority = "BA";
				} else if (a == 5){
					player.priority = "WK";
				} else {
					player.priority = "BO";
				}
				userGameData.multiplayerPlayers [a] = player;
			}
		}
		return;
	}

	/// <summary>
	/// File.Create overwrites any existing profile.
	/// </summary>
	public void SaveData ()
	{
		string name = "UserData";
		string path = Application.persistentDataPath + "/" + name + ".dat";
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (path);
		bf.Serialize (file, userGameData);
		file.Close ();
		return;
	}

	/// <summary>
	/// Returns null when the file is missing or cannot be deserialized, and leaves the cast to the
	/// caller.
	/// </summary>
	public static object loadUserGameData (string userDataFile)
	{
		string path = Application.persistentDataPath + "/" + userDataFile + ".dat";
		object availableData = null;
		if (File.Exists (path)) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveDataBinder ();
			FileStream file = File.Open (path, FileMode.Open);
			try
			{
				availableData = bf.Deserialize (file);
				file.Close ();
				return availableData;
			} catch(System.Exception)
			{
				file.Close();
				return null;
			}
		}
		return null;
	}
	public static void SaveData (string userDataFile, object obj)
	{
		string path = Application.persistentDataPath + "/" + userDataFile + ".dat";
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (path);
		bf.Serialize (file, obj);
		file.Close ();
		return;
	}

	/// <summary>
	/// A missing or unreadable file gives a fresh match: two innings slots, two current batsmen,
	/// identity batting order and ten partnerships per team.
	/// </summary>
	public void loadCurrentMatchRms (string rmsFileName)
	{
		currentMatchRmsName = rmsFileName;
		currentMatchRms = (CricketMatchRms)loadUserGameData (rmsFileName);
		if (currentMatchRms == null) {
			currentMatchRms = new CricketMatchRms (); 
			currentMatchRms.autoplayRuns = new int[2];
			currentMatchRms.autoplayWickets = new int[2];
			currentMatchRms.battingOrder = new int[11];
			currentMatchRms.currentBatsmenIds = new int[2];
			currentMatchRms.playerStatistics = new PlayerStats ();
			currentMatchRms.inningStats = new GameManager.TeamStatus[2];
			currentMatchRms.userTeamPartnership = new Partnership[10];
			currentMatchRms.aiTeamPartnership = new Partnership[10];
			for (int a = 0; a < 11; a++) {
				currentMatchRms.battingOrder [a] = a;
			}
			// No batsmen yet (-1), as resetCurrentMatchRms leaves them.
			for (int a = 0; a < 10; a++) {
				currentMatchRms.userTeamPartnership [a].batsman_1 = currentMatchRms.userTeamPartnership [a].batsman_2 = -1;
				currentMatchRms.aiTeamPartnership [a].batsman_1 = currentMatchRms.aiTeamPartnership [a].batsman_2 = -1;
			}
		}
		// Loaded data can carry null wagon wheel lists, and pushWagonWheelPoint adds to them
		// without a check, so empty lists are supplied here.
		for (int a = 0; a < 11; a++) {
			if (currentMatchRms.playerStatistics.aiTeamStats [a].wagonWheelPoint == null) {
				currentMatchRms.playerStatistics.aiTeamStats [a].wagonWheelPoint = new List<PlayerStats.WagonWheelPoint> ();
			}
			if (currentMatchRms.playerStatistics.userTeamStats [a].wagonWheelPoint == null) {
				currentMatchRms.playerStatistics.userTeamStats [a].wagonWheelPoint = new List<PlayerStats.WagonWheelPoint> ();
			}
		}
	}
		
	/// <summary>
	/// Returns the match to the no-match state and writes it out immediately. It writes into
	/// currentBatsmenIds, autoplayRuns and autoplayWickets in place, so it relies on
	/// loadCurrentMatchRms having created them.
	/// </summary>
	public void resetCurrentMatchRms() {
		currentMatchRms.isAvailable = false;
		currentMatchRms.currentInningIndex = 0;
		currentMatchRms.isUserBatting = false;
		currentMatchRms.opponentTeam = TournamentManager.TournamentTeamIds.TBD;
		currentMatchRms.userSelectedTeam = TournamentManager.TournamentTeamIds.TBD;
		currentMatchRms.inningStats = new GameManager.TeamStatus[2];
		currentMatchRms.shouldEnablePlayerSelection = true;
		currentMatchRms.currentBatsmenIds[0] = -1;
		currentMatchRms.currentBatsmenIds[1] = -1;
		currentMatchRms.currentStrikeId = -1;
		currentMatchRms.currentBowlerId = -1;
		currentMatchRms.isOpenersSelected = false;
		currentMatchRms.autoplayRuns[0] = 0;
		currentMatchRms.autoplayRuns[1] = 0;
		currentMatchRms.autoplayWickets[0] = 0;
		currentMatchRms.autoplayWickets[1] = 0;
		// The user's selection is reset to players 0 to 10 in order.
		currentMatchRms.userSelectedPlayers = new int[11];
		for (int i = 0; i < 11; i++) {
			currentMatchRms.userSelectedPlayers [i] = i;
			currentMatchRms.battingOrder [i] = i;
		}
			
		currentMatchRms.shouldEnableAiPlayerSelection = true;
		currentMatchRms.currentBattingOrder = 0;
		currentMatchRms.playerStatistics.resetPlayerStatistics ();

		currentMatchRms.totalFours = 0;
		currentMatchRms.totalSixes = 0;
		for (int a = 0; a < 10; a++) {
			if (currentMatchRms.userTeamPartnership == null) {
				currentMatchRms.userTeamPartnership = new Partnership[10];
			}
			currentMatchRms.userTeamPartnership [a].batsman_1 = -1;
			currentMatchRms.userTeamPartnership [a].batsman_2 = -1;
			currentMatchRms.userTeamPartnership [a].batsman_1_runs = 0;
			currentMatchRms.userTeamPartnership [a].batsman_2_runs = 0;
			currentMatchRms.userTeamPartnership [a].totalRuns = 0;
			if (currentMatchRms.aiTeamPartnership == null) {
				currentMatchRms.aiTeamPartnership = new Partnership[10];
			}
			currentMatchRms.aiTeamPartnership [a].batsman_1 = -1;
			currentMatchRms.aiTeamPartnership [a].batsman_2 = -1;
			currentMatchRms.aiTeamPartnership [a].batsman_1_runs = 0;
			currentMatchRms.aiTeamPartnership [a].batsman_2_runs = 0;
			currentMatchRms.aiTeamPartnership [a].totalRuns = 0;
		}
		SaveData (currentMatchRmsName, currentMatchRms);
	}

	/// <summary>
	/// Copies live match state from GameManager and the batsman-selection UI, then writes the file.
	/// inningStats and playerStatistics are assigned by reference, so they hold GameManager's
	/// current objects until the next load. The autoplay counters are zeroed on every save, and
	/// isAvailable is left unchanged.
	/// </summary>
	public void saveCurrentMatchRms ()
	{

		currentMatchRms.userSelectedTeam = GameManager.getInstance ().userTeamId;
		currentMatchRms.opponentTeam = GameManager.getInstance ().opponentTeamId;
		currentMatchRms.currentBowlerId = GameManager.getInstance ().bowler.currentBowlerId;
		currentMatchRms.autoplayRuns[0] = 0;
		currentMatchRms.autoplayRuns[1] = 0;
		currentMatchRms.autoplayWickets[0] = 0;
		currentMatchRms.autoplayWickets[1] = 0;
		currentMatchRms.currentBatsmenIds [0] = GameManager.getInstance ().batsman.batsmanInfo[0].playerId;
		currentMatchRms.currentBatsmenIds [1] = GameManager.getInstance ().batsman.batsmanInfo[1].playerId;
		currentMatchRms.currentBattingOrder = GameManager.getInstance ().GetComponent<UIController> ().batsmanSelectionObj.GetComponent<BatsmanSelection> ().currentBattingOrder;
		currentMatchRms.currentInningIndex  = GameManager.getInstance ().currentInningIndex;
		currentMatchRms.currentStrikeId = GameManager.getInstance ().batsman.currentStrikeId;
		currentMatchRms.inningStats = GameManager.getInstance ().inningStats;
		currentMatchRms.playerStatistics = GameManager.getInstance ().playersStats;
		currentMatchRms.userSelectedOvers = GameManager.getInstance ().totalOvers;
		currentMatchRms.isUserBatting = GameManager.getInstance ().isUserBatting;
		currentMatchRms.isOpenersSelected = GameManager.getInstance ().GetComponent<UIController> ().batsmanSelectionObj.GetComponent<BatsmanSelection> ().isOpenersSelected;
			
		currentMatchRms.currentPartershipOrder = GameManager.getInstance ().batsman.currentPartnershipIndex;

		SaveData (currentMatchRmsName, currentMatchRms);
	}
}
