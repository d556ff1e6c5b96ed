/*
 * Runs a single-player cricket tournament from an XML schedule. makeTournamentSchedule reads the
 * participants, groups, zeroed standings and an ordered fixture list, and the other methods move
 * currentMatchIndex through that list. startTournament simulates fixtures that do not involve the
 * user's team, picking winners at random, and stops at the user's next fixture; setUserMatchWinner
 * records that result and carries on. When the index reaches a stage boundary (league end,
 * eliminator, quarter-finals, semi-finals, final), a handler rewrites later fixtures from group
 * rankings or earlier winners. Progress is copied into currentTournamentRms and saved through
 * RmsManager, and resumeTournament rebuilds state from a loaded snapshot by replaying those
 * handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;

public class TournamentManager : MonoBehaviour {

	/// <summary>
	/// Team names in the schedule XML are parsed into these members ignoring case, so every name
	/// used there must match one of them.
	/// </summary>
	public  enum TournamentTeamIds
	{
		BANGALORE,
		CHENNAI,
		DELHI,
		GUJARATH,
		HYDERABAD,
		KOLKATA,
		MUMBAI,
		PUNE,
		PUNJAB,
		RAJASTHAN,
		QUALIFIER_1,
		QUALIFIER_2,
		TBD,
		
		CANADA,
		IRELAND,
		NETHERLANDS,
		AFGHANISTHAN,
		KENYA,
		ZIMBABWE,
		WESTINDIES,
		PAKISTAN,
		BANGLADESH,
		SRILANKA,
		ENGLAND,
		INDIA,
		NEWZEALAND,
		SOUTHAFRICA,
		AUSTRALIA,
		UAE,
		SCOTLAND,
		YOUR_TEAM,
		KOCHI,
		HONGKONG,
		OMAN,
		MULTIPLAYER_YOU,
		MULTIPLAYER_OPPONENT
		
	};

	public struct CricketTeam
	{
		public TournamentTeamIds teamId;
		public string teamName;
	}

	/// <summary>
	/// One fixture; knockout fixtures hold whatever the XML lists until a stage handler overwrites
	/// them.
	/// </summary>
	public struct MatchSchedule
	{
		public TournamentTeamIds team1;
		public TournamentTeamIds team2;
	}

	/// <summary>
	/// Per-team running totals; only league fixtures change them, with 2 points for a win and none
	/// for a loss.
	/// </summary>
	[Serializable]
	public struct TournamentStandings
	{
		public int points;
		public int matchesWon;
		public int matchesLose;
		public int runsScored;
		public int ballsPlayed;
		public int ballsBowled;
		public int runsGiven;
		public int matchesPlayed;
	}

	/// <summary>
	/// Read from the TournamentType attribute; it selects the knockout layout. With L = qualifier
	/// plus league matches, the handlers fill these slots: DIRECT_FINAL uses slot L; SEMI_FINAL
	/// uses semis L and L+1 and the final L+2; SEMI_FINAL_ELIMINATOR uses L (1st v 2nd), L+1 (3rd v
	/// 4th), L+2 (loser of L v winner of L+1) and the final L+3; QUARTER_FINAL uses quarters L to
	/// L+3, semis L+4 and L+5 and the final L+6.
	/// </summary>
	private enum TournamentType
	{
		DIRECT_FINAL,
		SEMI_FINAL,
		SEMI_FINAL_ELIMINATOR,
		QUARTER_FINAL,

	};

	/// <summary>
	/// One entry per participant, in the same order as tournamentParticipantIds, so team i of group
	/// g sits at g * groupSize + i.
	/// </summary>
	private List<TournamentStandings> tournamentStatistics;

	/// <summary>
	/// Built alongside tournamentStatistics as separate zeroed copies; this class only saves,
	/// restores and clears it.
	/// </summary>
	private List<TournamentStandings> qualifierStatistics;

	/// <summary>
	/// Set by onFinalCompleted and cleared when the schedule is rebuilt or reset.
	/// </summary>
	private bool isTournamentCompleted;

	/// <summary>
	/// Overs per innings; decideNonuserMatchWinner sizes simulated scores and ball counts from it
	/// (20 overs gives 120 balls).
	/// </summary>
	public int tournamentOvers;

	/// <summary>
	/// 4 for QUARTER_FINAL, otherwise 0; used as an offset in the stage-boundary checks.
	/// </summary>
	private int totalQuarterFinalMatches;

	/// <summary>
	/// Set from the schedule XML; each stage handler branches on it.
	/// </summary>
	private TournamentType currentTournamentType;

	/// <summary>
	/// Saved progress snapshot. isRmsAvailable reports isAvailable, and resumeTournament copies the
	/// index, team, overs, completion flag, winners and statistics back.
	/// </summary>
	[Serializable]
	public class TournamentRMSData
	{
		public bool isAvailable;
		public TournamentTeamIds userTeamId;
		public int currentMatchIndex;
		public List<TournamentTeamIds> tournamentMatchWinners;
		public List<TournamentStandings> tournamentStatistics;
		public int tournamentOvers;
		public bool isTournamentCompleted;
		public List<TournamentStandings> qualifierStatistics;
		public int isCoinsCollected;
	}

	/// <summary>
	/// Written by saveTournamentRms and read by resumeTournament; makeTournamentSchedule,
	/// loadTournamentRms and loadData each replace it.
	/// </summary>
	public TournamentRMSData currentTournamentRms;

	/// <summary>
	/// Every team from the XML in file order; group membership and statistics indexes follow this
	/// order.
	/// </summary>
	public List<TournamentTeamIds> tournamentParticipantIds;

	/// <summary>
	/// Fixtures in play order; currentMatchIndex points at the next one to be played.
	/// </summary>
	public List<MatchSchedule> tournamentSchedule;

	/// <summary>
	/// Tournament group teams
	/// </summary>
	public List<List<TournamentTeamIds>> tournamentGroupTeams;

	/// <summary>
	/// Qualifier group teams
	/// </summary>
	public List<List<TournamentTeamIds>> qualifierGroupTeams;

	/// <summary>
	/// Tournament rankings
	/// </summary>
	public List<List<int>> tournamentRankings;

	/// <summary>
	/// Qualifier rankings
	/// </summary>
	public List<List<int>> qualifierRankings;

	/// <summary>
	/// Tournament matches winners
	/// </summary>
	public List <TournamentTeamIds> tournamentMatchWinners;

	/// <summary>
	/// Tournament Qualifier group teams
	/// </summary>
	public List<TournamentTeamIds> qualifierParticipantIds;

	/// <summary>
	/// Current match id of the tournament
	/// </summary>
	public int currentMatchIndex;

	/// <summary>
	/// Total number of groups in the tournament
	/// </summary>
	public int totalTournamentGroups;

	/// <summary>
	/// Total number of groups in the qualifier rounds
	/// </summary>
	public int totalQualifierGroups;

	/// <summary>
	/// Total number of matches in the tournament
	/// </summary>
	public int totalTournamentMatches;

	/// <summary>
	/// Total number of leage matches in the tournament
	/// </summary>
	public int totalLeagueMatches;

	/// <summary>
	/// Total number of eliminator matches in the tournament
	/// </summary>
	private int eliminatorMatches;

	/// <summary>
	/// Total number of qualifier matches in the tournament
	/// </summary>
	private int totalQuailifierMatches = 0;

	/// <summary>
	/// Save key, "tournament_" plus the schedule file name, set by makeTournamentSchedule;
	/// loadTournamentRms needs it to be set first.
	/// </summary>
	private string tournamentRmsFile;

	/// <summary>
	/// Remembered so rescheduleLastTournament can rebuild from the same XML.
	/// </summary>
	private string lastTournamentFile;
	/// <summary>
	/// player selected team
	/// </summary>
	private TournamentTeamIds userSelectedTeam;
	/// <summary>
	/// oppoonent team
	/// </summary>
	private TournamentTeamIds opponentTeam;

	/// <summary>
	/// Rebuilds everything from the last loaded schedule and drops progress, because
	/// makeTournamentSchedule resets all state.
	/// </summary>
	public void rescheduleLastTournament()
	{
		makeTournamentSchedule (lastTournamentFile);
	}

	/// <summary>
	/// Resets all tournament state and rebuilds it from the named XML under data/tournaments. A
	/// missing asset or attribute, or an unknown enum name, throws.
	/// </summary>
	public void makeTournamentSchedule(string tournamentScheduleFile)
	{
		lastTournamentFile = tournamentScheduleFile;
		XmlDocument doc = new XmlDocument ();

		TextAsset resourceFile = Resources.Load<TextAsset>("data/tournaments/"+tournamentScheduleFile);
		doc.LoadXml (resourceFile.text);
		// Item(1) is the document's second top-level node. Its first child lists the teams and
		// carries Groups; its second lists the fixtures and carries TournamentType, LeagueMatches
		// and TotalMatches.
		XmlNodeList tournamentData = doc.ChildNodes.Item (1).ChildNodes;
		XmlNodeList qualifierDetails = tournamentData [0].ChildNodes;
		XmlNodeList tournamentDetails = tournamentData [1].ChildNodes;

		currentTournamentType = (TournamentType)Enum.Parse(typeof(TournamentType),tournamentData[1].Attributes["TournamentType"].Value,true);
		// Overs always start at 20 here; resumeTournament can restore a saved value later.
		tournamentOvers = 20;
		currentMatchIndex = 0;
		isTournamentCompleted = false;
		// A fresh snapshot with empty lists, so saveTournamentRms can clear and refill them.
		currentTournamentRms = new TournamentRMSData ();
		currentTournamentRms.qualifierStatistics = new List<TournamentStandings> ();

		currentTournamentRms.tournamentMatchWinners = new List<TournamentTeamIds> ();

		currentTournamentRms.tournamentStatistics = new List<TournamentStandings> ();

		tournamentRmsFile = "tournament_"+tournamentScheduleFile;

		tournamentParticipantIds = new List<TournamentTeamIds> ();

		tournamentGroupTeams = new List<List<TournamentTeamIds>> ();

		tournamentMatchWinners = new List<TournamentTeamIds> (); 

		qualifierGroupTeams = new List<List<TournamentTeamIds>> ();

		qualifierParticipantIds = new List<TournamentTeamIds> ();

		tournamentStatistics = new List<TournamentStandings> ();

		qualifierStatistics = new List<TournamentStandings> ();

		// The boundary checks compare currentMatchIndex with TotalMatches, so it must count every
		// fixture, the final included.
		totalLeagueMatches = int.Parse(tournamentData[1].Attributes["LeagueMatches"].Value);

		totalTournamentMatches = int.Parse(tournamentData[1].Attributes["TotalMatches"].Value);

		// The eliminator layout puts two fixtures before its boundary and the quarter-final layout
		// puts four. Other types leave both offsets at 0, so those boundaries coincide with the
		// end of the league.
		if(currentTournamentType == TournamentType.SEMI_FINAL_ELIMINATOR)
		{
			eliminatorMatches = 2;
		}
		else
		{
			eliminatorMatches = 0;
		}

		if(currentTournamentType == TournamentType.QUARTER_FINAL)
		{
			totalQuarterFinalMatches = 4;
		}
		else
		{
			totalQuarterFinalMatches = 0;
		}

		// Groups must be non-zero, since the team count is divided by it below.
		totalTournamentGroups = int.Parse(tournamentData[0].Attributes["Groups"].Value);

		///
		///Memory initilaization
		///

		int totalTeams = qualifierDetails.Count;

		int teamsInGroup = 0;

		int groupsAdded = 0;

		List<TournamentTeamIds> currentTeamList = new List<TournamentTeamIds> ();

		List<int>currentRanklist = new List<int> ();

		tournamentRankings = new List<List<int>> ();

		qualifierRankings = new List<List<int>> ();

		// Teams fill groups in file order, totalTeams / totalTournamentGroups per group: 8 teams
		// in 2 groups put teams 0-3 in group 0 and 4-7 in group 1. With 9 teams the ninth joins
		// the participant and statistics lists but no group. The rank lists built here are rebuilt
		// by updateGroupRankings.
		for (int iterator = 0; iterator < totalTeams; iterator++)
		{
			currentRanklist.Add (teamsInGroup);

			TournamentTeamIds participientTeam = (TournamentTeamIds)Enum.Parse (typeof(TournamentTeamIds), qualifierDetails.Item (iterator).InnerText, true);

			currentTeamList.Add (participientTeam);

			tournamentParticipantIds.Add (participientTeam);

			teamsInGroup ++;

			if(teamsInGroup == totalTeams / totalTournamentGroups)
			{
				tournamentRankings.Add (currentRanklist);
				
				tournamentGroupTeams.Add (currentTeamList);

				currentTeamList = new List<TournamentTeamIds> ();

				teamsInGroup = 0;
				
				groupsAdded ++;
			}

			
			TournamentStandings eachTeamData = new TournamentStandings ();

			eachTeamData.ballsBowled = 0;
			
			eachTeamData.ballsPlayed = 0;
			
			eachTeamData.matchesLose = 0;
			
			eachTeamData.matchesPlayed = 0;
			
			eachTeamData.matchesWon = 0;
			
			eachTeamData.points = 0;
			
			eachTeamData.runsGiven = 0;
			
			eachTeamData.runsScored = 0;

			tournamentStatistics.Add(eachTeamData);

			// Assigning a struct copies it, so the two lists hold independent zeroed entries.
			TournamentStandings qualifierTeamData = eachTeamData;

			qualifierStatistics.Add(qualifierTeamData);
		}


		// Make schedule of the tournament as per the order given in the xml file
		tournamentSchedule = new List<MatchSchedule> ();


		// Fixtures keep the XML order. The stage handlers overwrite knockout entries at fixed
		// offsets, so that order must match the offsets.
		foreach (XmlNode match in tournamentDetails)
		{
			MatchSchedule matchData;

			matchData.team1 = (TournamentTeamIds)Enum.Parse(typeof(TournamentTeamIds),match.SelectSingleNode("Team1").InnerText,true);

			matchData.team2 = (TournamentTeamIds)Enum.Parse(typeof(TournamentTeamIds),match.SelectSingleNode("Team2").InnerText,true);

			tournamentSchedule.Add(matchData);
		}
	}

	public List<MatchSchedule> getTournamentSchedule()
	{
		return tournamentSchedule;
	}

	/// <summary>
	/// Writes the snapshot under the fixed key "testdata", separate from the per-schedule key used
	/// by saveTournamentRms.
	/// </summary>
	public void saveData() {

		RmsManager.SaveData ("testdata", currentTournamentRms);
	}

	/// <summary>
	/// Plays forward from currentMatchIndex. A fixture involving the user's team stops the loop
	/// without advancing the index and records the opponent for makeATournamentMatch. Any other
	/// fixture gets a random winner, refreshed rankings and an index step. If the user's team has
	/// no fixture left, the loop runs through to the final. The method ends by saving with the
	/// snapshot marked available.
	/// </summary>
	public void startTournament() {

		bool keepSimulating = true;

		do
		{
			if(tournamentSchedule[currentMatchIndex].team1 == userSelectedTeam)
			{
				keepSimulating = false;
				
				opponentTeam =  tournamentSchedule[currentMatchIndex].team2;
			}

			else if(tournamentSchedule[currentMatchIndex].team2 == userSelectedTeam)
			{
				keepSimulating = false;

				opponentTeam = tournamentSchedule[currentMatchIndex].team1;
			}

			else
			{
				Debug.Log ("currentMatchIndex = "+currentMatchIndex);
				TournamentTeamIds matchWinner = decideNonuserMatchWinner(tournamentSchedule[currentMatchIndex].team1,tournamentSchedule[currentMatchIndex].team2);
				
				tournamentMatchWinners.Add(matchWinner);
				
				updateGroupRankings();
				
				currentMatchIndex ++;
				Debug.Log ("currentMatchIndex = "+currentMatchIndex+" totalTournamentMatches = "+totalTournamentMatches);

				// Each boundary is tested on its own, so one step can run several handlers when
				// offsets are 0. For DIRECT_FINAL with TotalMatches = L + 1, the league,
				// eliminator, quarter-final and semi-final checks all match at index L, and only
				// the league handler acts on that type.
				if(currentMatchIndex ==  totalQuailifierMatches)
				{
					onQualifierMatchesCompleted();
				}

				if(currentMatchIndex == (totalQuailifierMatches + totalLeagueMatches))
				{
					onLeagueMatchesComplepted();
				}

				if(currentMatchIndex == (totalQuailifierMatches + totalLeagueMatches + eliminatorMatches))
				{
					onEliminatorCompleted();
				}

				if(currentMatchIndex == (totalQuailifierMatches + totalLeagueMatches + totalQuarterFinalMatches))
				{
					onQuarterFinalCompleted();
				}

				// One step before the end, when the last winner before the final is known.
				if(currentMatchIndex == totalTournamentMatches - 1 )
				{
					onSemifinalCompleted();

				}

				// Past the final fixture, so the loop ends.
				if(currentMatchIndex == totalTournamentMatches)
				{
					onFinalCompleted();

					keepSimulating = false;

				}
			}
			
		}
		//start the user match here when keepSimulating = false
		while (keepSimulating);

		saveTournamentRms (true);
	}

	private void onQualifierMatchesCompleted()
	{
		
	}

	/// <summary>
	/// Refreshes rankings, then writes the first knockout fixtures from final group positions.
	/// Rankings hold positions within a group, so a group 1 position is offset by the size of group
	/// 0 to index tournamentParticipantIds: with groups of 4, a position of 2 in group 1 gives
	/// participant 6.
	/// </summary>
	private void onLeagueMatchesComplepted()
	{
		updateGroupRankings();

		switch (currentTournamentType)
		{
		// The top two of group 0 meet in the last slot.
		case TournamentType.DIRECT_FINAL:


			MatchSchedule ms;

			ms.team1 = tournamentParticipantIds[tournamentRankings[0][0]];

			ms.team2 = tournamentParticipantIds[tournamentRankings[0][1]];

			tournamentSchedule[totalTournamentMatches - 1]  =  ms;

			break;

		case TournamentType.SEMI_FINAL :

			// With two groups the semis cross over: group 0 first v group 1 second, and group 1
			// first v group 0 second. With one group the pairings are 1 v 4 and 2 v 3.
			if(tournamentRankings.Count == 2)
			{
				MatchSchedule ms1;

				ms1.team1 = tournamentParticipantIds[tournamentRankings[0][0]];

				ms1.team2 = tournamentParticipantIds[tournamentRankings[0].Count+tournamentRankings[1][1]];

				tournamentSchedule[totalQuailifierMatches + totalLeagueMatches]  =  ms1;

				MatchSchedule ms2;
				
				ms2.team1 = tournamentParticipantIds[tournamentRankings[0].Count+tournamentRankings[1][0]];
				
				ms2.team2 = tournamentParticipantIds[tournamentRankings[0][1]];
				
				tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + 1]  =  ms2;
			}
			else
			{
				MatchSchedule ms1;
				
				ms1.team1 = tournamentParticipantIds[tournamentRankings[0][0]];
				
				ms1.team2 = tournamentParticipantIds[tournamentRankings[0][3]];
				
				tournamentSchedule[totalQuailifierMatches + totalLeagueMatches]  =  ms1;
				
				MatchSchedule ms2;
				
				ms2.team1 = tournamentParticipantIds[tournamentRankings[0][1]];
				
				ms2.team2 = tournamentParticipantIds[tournamentRankings[0][2]];
				
				tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + 1]  =  ms2;
			}

			break;
		
		// Slot L pairs group 0's first and second; slot L+1 pairs third and fourth.
		case TournamentType.SEMI_FINAL_ELIMINATOR:

			MatchSchedule ms3;
			
			ms3.team1 = tournamentParticipantIds[tournamentRankings[0][0]];
			
			ms3.team2 = tournamentParticipantIds[tournamentRankings[0][1]];
			
			tournamentSchedule[totalQuailifierMatches + totalLeagueMatches]  =  ms3;

			MatchSchedule ms4;
			
			ms4.team1 = tournamentParticipantIds[tournamentRankings[0][2]];
			
			ms4.team2 = tournamentParticipantIds[tournamentRankings[0][3]];
			
			tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + 1]  =  ms4;

			break;
		// Group 0 positions 1 to 4 meet group 1 positions 4 to 1 in slots L to L+3. The last two
		// fixtures offset by tournamentRankings[1].Count, which equals group 0's size because
		// groups are built with equal counts.
		case TournamentType.QUARTER_FINAL :
			
			MatchSchedule ms5;
			
			ms5.team1 = tournamentParticipantIds[tournamentRankings[0][0]];
			
			ms5.team2 = tournamentParticipantIds[tournamentRankings[0].Count+tournamentRankings[1][3]];
			
			tournamentSchedule[totalQuailifierMatches + totalLeagueMatches]  =  ms5;
			
			MatchSchedule ms6;
			
			ms6.team1 = tournamentParticipantIds[tournamentRankings[0][1]];
			
			ms6.team2 = tournamentParticipantIds[tournamentRankings[0].Count+tournamentRankings[1][2]];
			
			tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + 1]  =  ms6;
			
			MatchSchedule ms7;
			
			ms7.team1 = tournamentParticipantIds[tournamentRankings[0][2]];
			
			ms7.team2 = tournamentParticipantIds[tournamentRankings[1].Count+tournamentRankings[1][1]];
			
			tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + 2]  =  ms7;

			MatchSchedule ms8;
			
			ms8.team1 = tournamentParticipantIds[tournamentRankings[0][3]];
			
			ms8.team2 = tournamentParticipantIds[tournamentRankings[1].Count+tournamentRankings[1][0]];
			
			tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + 3]  =  ms8;
			
			break;
		}
	}
	
	/// <summary>
	/// At index L+4, pairs the quarter-final winners for the semis: the winners of L and L+3 go
	/// into L+4, and the winners of L+1 and L+2 go into L+5. Winners line up with schedule slots
	/// because one winner is appended per fixture played.
	/// </summary>
	private void onQuarterFinalCompleted()
	{
		switch (currentTournamentType)
		{
			
		case TournamentType.QUARTER_FINAL :
			
			MatchSchedule ms1;
			
			ms1.team1 = tournamentMatchWinners[totalQuailifierMatches + totalLeagueMatches] ;
			
			ms1.team2 = tournamentMatchWinners[totalQuailifierMatches + totalLeagueMatches + totalQuarterFinalMatches - 1];
			
			tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + totalQuarterFinalMatches]  =  ms1;
			
			MatchSchedule ms2;
			
			ms2.team1 = tournamentMatchWinners[totalQuailifierMatches + totalLeagueMatches + 1];
			
			ms2.team2 = tournamentMatchWinners[totalQuailifierMatches + totalLeagueMatches + 2];
			
			tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + totalQuarterFinalMatches + 1]  =  ms2;
			
			break;
		}
	}
	
	/// <summary>
	/// At index L+2 in the eliminator layout, the winner of slot L goes straight into the final's
	/// first side. Slot L+2 then pairs the loser of slot L with the winner of slot L+1; the loser
	/// is found by comparing slot L's winner with its team1.
	/// </summary>
	private void onEliminatorCompleted()
	{
		
		switch (currentTournamentType)
		{
			
		case TournamentType.SEMI_FINAL_ELIMINATOR :
			
			// MatchSchedule is a struct, so the list entry is copied, changed and written back;
			// changing the copy alone would leave the schedule as it was.
			MatchSchedule ms1 =  tournamentSchedule[totalTournamentMatches-1];
			ms1.team1 = tournamentMatchWinners[totalQuailifierMatches + totalLeagueMatches];

			tournamentSchedule[totalTournamentMatches-1] = ms1;
			
			if(tournamentMatchWinners[totalQuailifierMatches + totalLeagueMatches] == tournamentSchedule[totalQuailifierMatches + totalLeagueMatches].team1)
			{
				MatchSchedule ms2 = tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + 2];
				ms2.team1 = tournamentSchedule[totalQuailifierMatches + totalLeagueMatches].team2;
				ms2.team2 = tournamentMatchWinners[totalQuailifierMatches + totalLeagueMatches+1];
				tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + 2] = ms2;
				
			}
			
			else
			{
				MatchSchedule ms2 = tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + 2];
				
				ms2.team1 = tournamentSchedule[totalQuailifierMatches + totalLeagueMatches].team1;
				ms2.team2 = tournamentMatchWinners[totalQuailifierMatches + totalLeagueMatches+1];	
				
				tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + 2] = ms2;
			}
			
			break;
			
		}
	}
	
	/// <summary>
	/// Runs at index T - 1, where T is totalTournamentMatches, and fills the final from the latest
	/// winners.
	/// </summary>
	private void onSemifinalCompleted()
	{
		
		switch (currentTournamentType)
		{
		// The winners of the semis at L and L+1 go into slot L+2, the final.
		case TournamentType.SEMI_FINAL:

			int retriveTeams = 2;

			MatchSchedule ms;

			ms.team1 = tournamentMatchWinners[totalQuailifierMatches + totalLeagueMatches];

			ms.team2 = tournamentMatchWinners[totalQuailifierMatches + totalLeagueMatches+1];

			tournamentSchedule[totalQuailifierMatches + totalLeagueMatches + retriveTeams] = ms;

			break;

		// Completes the final with the winner of slot T - 2, the fixture between slot L's loser
		// and the eliminator winner.
		case TournamentType.SEMI_FINAL_ELIMINATOR:

			MatchSchedule ms1 =  tournamentSchedule[totalTournamentMatches-1];

			ms1.team2 = tournamentMatchWinners[totalTournamentMatches-2];
			
			tournamentSchedule[totalTournamentMatches - 1] = ms1;
			
			break;
			
		// The winners of the two semis, at T - 3 and T - 2, meet in the final.
		case TournamentType.QUARTER_FINAL:
			
			MatchSchedule ms2;
			
			ms2.team1 = tournamentMatchWinners[totalTournamentMatches - 3];

			ms2.team2 = tournamentMatchWinners[totalTournamentMatches - 2];
			
			tournamentSchedule[totalTournamentMatches - 1]  =  ms2;
			
			break;
		}
	}

	/// <summary>
	/// Reads the winner recorded for the last schedule slot and marks the tournament finished; this
	/// winner is only logged.
	/// </summary>
	private void onFinalCompleted()
	{
		TournamentTeamIds tournamentWinner = tournamentMatchWinners[tournamentSchedule.Count - 1];
		isTournamentCompleted = true;

		
		Debug.Log ("tournamentWinner  = "+tournamentWinner);
	}

	public bool getIstournamentCompleted()
	{
		return isTournamentCompleted;
	}

	/// <summary>
	/// Returns the last appended winner; on an empty list the index is -1, so this throws.
	/// </summary>
	public TournamentTeamIds getTournamentWinner()
	{
		return tournamentMatchWinners [tournamentMatchWinners.Count - 1];
	}

	/// <summary>
	/// Rebuilds tournamentRankings. For each group, positions 0 to n-1 are reordered by a bubble
	/// sort on points, highest first. The strict comparison keeps tied teams in their original
	/// order, so points [2, 6, 4, 6] give rankings [1, 3, 2, 0]. Statistics are read at groupIndex
	/// * groupSize + teamIndex, matching how groups were filled in file order.
	/// </summary>
	private void updateGroupRankings()
	{
		tournamentRankings.Clear ();
		for (int groupIndex = 0; groupIndex < totalTournamentGroups; groupIndex ++)
		{
			int teamCount = tournamentGroupTeams[groupIndex].Count;

			List<TournamentStandings> currentGroupStads= new List<TournamentStandings>();

			int groupSize = tournamentGroupTeams[groupIndex].Count;

			List<int> rankings = new List<int>();

			for (int teamIndex = 0; teamIndex < groupSize; teamIndex ++)
			{
				currentGroupStads.Add(tournamentStatistics[groupIndex*groupSize+teamIndex]);

				rankings.Add(teamIndex);
			}

			tournamentRankings.Add(rankings);

			//Sorting points

			for (int i = 0; i < teamCount; i++)
			{
				for (int j = 0; j < teamCount-1; j++)
				{
					if(currentGroupStads[j].points < currentGroupStads[j+1].points)
					{
						// Swaps the standings and the matching positions together so the two lists
						// stay aligned.
						TournamentStandings ts = currentGroupStads[j+1];

						currentGroupStads[j+1] = currentGroupStads[j];

						currentGroupStads[j] = ts;

						int temp = tournamentRankings[groupIndex][j+1];

						tournamentRankings[groupIndex][j+1] = tournamentRankings[groupIndex][j];

						tournamentRankings[groupIndex][j] = temp;
					}
				}
			}
		}
	}

	/// <summary>
	/// Records the user's match. It appends the winner, updates standings during the league, moves
	/// to the next fixture and runs at most one stage handler, because the checks form an else-if
	/// chain. Unless the tournament is over, startTournament then simulates up to the user's next
	/// fixture and saves; state is saved once more at the end.
	/// </summary>
	public void setUserMatchWinner(bool isUserWon, int winnerRuns, int winnerBalls, int loserRuns, int loserBalls)
	{
		TournamentTeamIds winner, loser;

		if (isUserWon)
		{
			winner = userSelectedTeam;
			loser = opponentTeam;
		}
		else
		{
			winner = opponentTeam;
			loser = userSelectedTeam;
		}

		tournamentMatchWinners.Add (winner);
		
		// Standings change only for fixtures before index totalLeagueMatches.
		if (currentMatchIndex < totalLeagueMatches) {
			updateTournamentStandings (getTeamIndex(winner), getTeamIndex(loser), winnerRuns, winnerBalls, loserRuns, loserBalls);
		}
		
		updateGroupRankings ();
		
		currentMatchIndex++;
		
		if (currentMatchIndex == totalQuailifierMatches) {
			onQualifierMatchesCompleted ();
		}
		
		else if (currentMatchIndex == (totalQuailifierMatches + totalLeagueMatches)) {
			onLeagueMatchesComplepted ();
		}
		
		else if (currentMatchIndex == (totalQuailifierMatches + totalLeagueMatches + eliminatorMatches)) {
			onEliminatorCompleted ();
		}
		
		else if (currentMatchIndex == (totalQuailifierMatches + totalLeagueMatches + totalQuarterFinalMatches)) {
			onQuarterFinalCompleted ();
		}
		
		else if (currentMatchIndex == (totalTournamentMatches - 1)) {
			onSemifinalCompleted ();
		}
		
		if (currentMatchIndex >= totalTournamentMatches) {
			onFinalCompleted ();
		} else {
			startTournament ();
		}
		
		saveTournamentRms (true);
	}

	/// <summary>
	/// Picks a winner with even odds: Random.Range(0, 10) returns 0-9, and 0-4 favour team1. For
	/// league fixtures it makes up scores: the winner gets 120 + 0-29 runs at 20 overs and the
	/// loser 2 to 42 fewer, since the int upper bound is exclusive. A winner's 135 with a drop of
	/// 10 gives the loser 125. Both sides are credited with the full 120 balls.
	/// </summary>
	private TournamentTeamIds decideNonuserMatchWinner(TournamentTeamIds team1,TournamentTeamIds team2)
	{
		int randomVal = UnityEngine.Random.Range (0, 10);

		TournamentTeamIds winnerTeam;
		TournamentTeamIds loserTeam;

		if(randomVal < 5)
		{
			winnerTeam = team1;
			loserTeam = team2;
		}

		else
		{
			winnerTeam = team2;
			loserTeam = team1;
		}

		//Now the winner is decided...update his runs in tournament statistics

		if(currentMatchIndex < totalLeagueMatches)
		{
			int winnerRuns = tournamentOvers*6 + UnityEngine.Random.Range(0,30);

			int loserRuns = winnerRuns - UnityEngine.Random.Range(2,(3+tournamentOvers * 2));
			
			updateTournamentStandings(getTeamIndex(winnerTeam),getTeamIndex(loserTeam),winnerRuns,tournamentOvers*6,loserRuns,tournamentOvers*6);
		}

		return winnerTeam;

	}

	/// <summary>
	/// Adds one result to both teams. The winner gains a win and 2 points, the loser a loss, and
	/// each side's runs and balls played become the other's runs given and balls bowled. Ids index
	/// tournamentStatistics, so a -1 from getTeamIndex throws. Entries are structs, hence the copy
	/// and write-back.
	/// </summary>
	private void updateTournamentStandings(int winnerId, int loserId, int winnerRuns, int winnerBallsPlayed, int loserRuns, int loserBallsPlayed)
	{
		TournamentStandings eachTeamData = tournamentStatistics[winnerId];
		
		eachTeamData.ballsBowled = tournamentStatistics[winnerId].ballsBowled + loserBallsPlayed;
		eachTeamData.ballsPlayed += winnerBallsPlayed;
		eachTeamData.runsGiven += loserRuns;
		eachTeamData.runsScored += winnerRuns;
		
		eachTeamData.matchesWon ++;
		eachTeamData.points += 2;
		eachTeamData.matchesPlayed ++;
		
		tournamentStatistics[winnerId] = eachTeamData;

		TournamentStandings loserEachTeamData = tournamentStatistics[loserId];
		
		loserEachTeamData.ballsBowled += winnerBallsPlayed;
		loserEachTeamData.ballsPlayed += loserBallsPlayed;
		loserEachTeamData.matchesLose ++;
		loserEachTeamData.runsGiven += winnerRuns;
		loserEachTeamData.runsScored += loserRuns;
		
		loserEachTeamData.matchesPlayed ++;
		
		tournamentStatistics[loserId] = loserEachTeamData;
	}

	/// <summary>
	/// Restores progress from currentTournamentRms, so makeTournamentSchedule and then
	/// loadTournamentRms must run first. The schedule comes fresh from the XML, so every stage
	/// handler whose boundary has passed is replayed in stage order to refill knockout slots from
	/// the saved winners. The statistics lists are taken by reference and then shared with the
	/// snapshot, while winners are copied one by one. The method ends by marking completion or
	/// simulating to the user's next fixture.
	/// </summary>
	public void resumeTournament()
	{
		isTournamentCompleted = currentTournamentRms.isTournamentCompleted;

		userSelectedTeam = currentTournamentRms.userTeamId;

		currentMatchIndex = currentTournamentRms.currentMatchIndex;

		tournamentOvers = currentTournamentRms.tournamentOvers;

		tournamentMatchWinners.Clear ();

		tournamentStatistics = currentTournamentRms.tournamentStatistics;

		qualifierStatistics = currentTournamentRms.qualifierStatistics;
		
		tournamentMatchWinners.Clear ();
		
		foreach (TournamentTeamIds teamId in currentTournamentRms.tournamentMatchWinners)
		{
			tournamentMatchWinners.Add(teamId);
		}

		updateGroupRankings ();

		if (currentMatchIndex >= totalQuailifierMatches) {
			onQualifierMatchesCompleted ();
		} 
		
		if (currentMatchIndex >= (totalQuailifierMatches + totalLeagueMatches)) {
			onLeagueMatchesComplepted ();
		} 
		
		// Needs the league handler's slot L to be in place already, since onEliminatorCompleted
		// reads it.
		if (currentMatchIndex >= (totalQuailifierMatches + totalLeagueMatches + eliminatorMatches)) {	
			onEliminatorCompleted ();
		} 
		
		if (currentMatchIndex >= (totalQuailifierMatches + totalLeagueMatches + totalQuarterFinalMatches)) {
			onQuarterFinalCompleted ();
		} 
		
		if (currentMatchIndex >= totalTournamentMatches-1) {
			onSemifinalCompleted ();
		}
		
		if (currentMatchIndex >= totalTournamentMatches) {
			onFinalCompleted ();
		} 
		else
		{
			startTournament ();
		}
	}

	/// <summary>
	/// Linear search of tournamentParticipantIds; returns the position, or -1 with a log when the
	/// team is absent. The first element is read before the bounds check, so the list must not be
	/// empty.
	/// </summary>
	private int getTeamIndex(TournamentTeamIds teamId)
	{
		int index = 0;

		bool isSearching = true;

		do
		{
			if(tournamentParticipantIds[index] == teamId)
			{
				isSearching = false;
			}
			else
			{
				index ++;
			}

			if(index > tournamentParticipantIds.Count -1)
			{
				Debug.Log ("Team Not exist "+teamId);
				isSearching = false;
				index = -1;
			}
		}
		while (isSearching);

		return index;
	}

	/// <summary>
	/// Loads the snapshot stored under tournamentRmsFile, which makeTournamentSchedule sets. When
	/// nothing comes back, the current snapshot is kept.
	/// </summary>
	public void loadTournamentRms()
	{
		TournamentRMSData rmsData = (TournamentRMSData)RmsManager.loadUserGameData (tournamentRmsFile);

		if(rmsData != null)
		{
			currentTournamentRms = rmsData;

			Debug.Log("Tournament Rms Available = "+currentTournamentRms.isAvailable);
		}
		else
		{
			Debug.Log("No Tournament Rms");
		}
	}

	/// <summary>
	/// currentTournamentRms must be non-null; loadData and makeTournamentSchedule both set it.
	/// </summary>
	public bool isRmsAvailable()
	{
		return currentTournamentRms.isAvailable;
	}

	/// <summary>
	/// Zeroes counters and empties the live lists, leaving participants, groups, rankings and
	/// totalTournamentMatches as they were. After a save or resume the snapshot holds the same
	/// statistics lists, so clearing them here empties the snapshot's entries too.
	/// </summary>
	public void resetTournament()
	{
		isTournamentCompleted = false;

		tournamentOvers = 20;

		currentMatchIndex = 0;

		totalTournamentGroups = 0;

		totalLeagueMatches = 0;

		totalQuarterFinalMatches = 0;

		eliminatorMatches = 0;

		currentTournamentRms.isAvailable = false;

		tournamentMatchWinners.Clear ();

		tournamentStatistics.Clear ();

		qualifierStatistics.Clear ();
		
		tournamentSchedule.Clear ();

		totalQualifierGroups = 0;

		totalQuailifierMatches = 0;

	}
	
	/// <summary>
	/// Save tournament RMS Data
	/// </summary>
	/// <param name="isAvailble">Is there any previous tournament data.</param>
	public void saveTournamentRms(bool isAvailble)
	{
		// Scalars are copied into the snapshot and winners are copied one by one. The statistics
		// lists are stored by reference, so later match updates show in the snapshot as well.
		currentTournamentRms.isAvailable = isAvailble;

		currentTournamentRms.tournamentOvers = tournamentOvers;
		
		currentTournamentRms.userTeamId = userSelectedTeam;
		
		currentTournamentRms.currentMatchIndex = currentMatchIndex;

		currentTournamentRms.isTournamentCompleted = isTournamentCompleted;

		currentTournamentRms.tournamentMatchWinners.Clear ();

		foreach (TournamentTeamIds teamId in tournamentMatchWinners)
		{
			currentTournamentRms.tournamentMatchWinners.Add(teamId);
		}

		currentTournamentRms.tournamentStatistics = tournamentStatistics;

		currentTournamentRms.qualifierStatistics = qualifierStatistics;
		
		// Stored under the per-schedule key set by makeTournamentSchedule.
		RmsManager.SaveData (tournamentRmsFile, currentTournamentRms);
	}

	public List<TournamentTeamIds> getTournamentParticipants()
	{
		return tournamentParticipantIds;
	}
	public List<TournamentTeamIds> getTournamentMatchWinners()
	{
		return tournamentMatchWinners;
	}

	/// <summary>
	/// Reads the "testdata" snapshot. When none exists a new one is used, whose lists stay null.
	/// </summary>
	public void loadData() {

		currentTournamentRms = (TournamentRMSData)RmsManager.loadUserGameData ("testdata");
		if (currentTournamentRms == null)
		{
			currentTournamentRms = new TournamentRMSData ();
		}
	}

	/// <summary>
	/// startTournament stops at fixtures containing this team; resumeTournament overwrites it from
	/// the snapshot.
	/// </summary>
	public void setUserTeam(TournamentTeamIds team)
	{
		userSelectedTeam = team;
	}

	public TournamentTeamIds getUserSelectedTeam()
	{
		return userSelectedTeam;
	}

	public TournamentTeamIds getOpponentTeam()
	{
		return opponentTeam;
	}

	public int getCurrentMatchIndex()
	{
		return currentMatchIndex;
	}

	/// <summary>
	/// Hands both sides of the user's fixture to the GameManager singleton. opponentTeam is only
	/// set when startTournament stops at a user fixture.
	/// </summary>
	public void makeATournamentMatch()
	{
		GameManager.getInstance ().userTeamId = userSelectedTeam;
		
		GameManager.getInstance ().opponentTeamId = opponentTeam;
	}
}
