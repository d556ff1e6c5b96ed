/*
 * Keeps batting and bowling figures for both teams, with 11 entries each indexed by player id.
 * Each update method reads GameManager.isUserBatting to pick the array. Batting figures go to the
 * side now batting, and bowling figures go to the other side, so the same id names different
 * players depending on who bats. Stats is a struct, so every method writes through the array index
 * and not through a copy. The class is serializable so RmsManager can store it inside the match
 * save.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerStats
{
	public enum BattingStatus
	{
		BATTING, STILL_TO_BAT, OUT
	}
	public enum OutType
	{
		OUT_RUN_OUT, OUT_BOWLED, OUT_CATCH, OUT_LBW, OUT_STUMPED, OUT_NONE
	}
	[System.Serializable]
	public struct Stats
	{
		public int playerID;
		public int runsScored;
		public int ballsPlayed;
		public int battingOrder;
		/// <summary>
		/// Holds the player id of the bowler who took the wicket, or -1 if there is none. caughtBy
		/// follows the same rule for the fielder.
		/// </summary>
		public int bowledBy;
		public int caughtBy;
		public OutType outType;
		public BattingStatus battingStatus;

		public int ballsBowled;
		public int runsGiven;
		public int wicketsTaken;
		public int maidenOvers;

		public int foursScored;
		public int sixesScored;
		public int foursGiven;
		public int sixesGiven;

		/// <summary>
		/// Stats is a struct, so its default value leaves this list null. The constructor and the
		/// reset each create one per entry, and copies of a Stats share the same list.
		/// </summary>
		public List<WagonWheelPoint> wagonWheelPoint;
	}
	[System.Serializable]
	public struct WagonWheelPoint
	{
		public float pointX;
		public float pointY;
		public int runs;
	}
	/// <summary>
	/// Fixes both arrays at 11 entries. Any id outside 0 to 10 passed to an update method throws
	/// IndexOutOfRangeException.
	/// </summary>
	const int totalPlayers = 11;

	public Stats[] userTeamStats;
	public Stats[] aiTeamStats;

	/// <summary>
	/// Each entry starts with its playerID and battingOrder both equal to its index. For example,
	/// entry 3 has id 3 and battingOrder 3.
	/// </summary>
	public PlayerStats ()
	{
		userTeamStats = new Stats[totalPlayers];
		aiTeamStats = new Stats[totalPlayers];
		for (int i = 0; i < totalPlayers; i++) {
			userTeamStats [i].playerID = i;
			userTeamStats [i].runsScored = 0;
			userTeamStats [i].ballsPlayed = 0;
			userTeamStats [i].battingOrder = i;
			userTeamStats [i].bowledBy = -1;
			userTeamStats [i].caughtBy = -1;
			userTeamStats [i].battingStatus = BattingStatus.STILL_TO_BAT;

			userTeamStats [i].ballsBowled = 0;
			userTeamStats [i].wicketsTaken = 0;
			userTeamStats [i].runsGiven = 0;

			userTeamStats [i].foursGiven = 0;
			userTeamStats [i].foursScored = 0;
			userTeamStats [i].sixesGiven = 0;
			userTeamStats [i].sixesScored = 0;
			userTeamStats [i].wagonWheelPoint = new List<WagonWheelPoint> ();

			aiTeamStats [i].playerID = i;
			aiTeamStats [i].runsScored = 0;
			aiTeamStats [i].ballsPlayed = 0;
			aiTeamStats [i].battingOrder = i;
			aiTeamStats [i].bowledBy = -1;
			aiTeamStats [i].caughtBy = -1;
			aiTeamStats [i].battingStatus = BattingStatus.STILL_TO_BAT;

			aiTeamStats [i].ballsBowled = 0;
			aiTeamStats [i].runsGiven = 0;
			aiTeamStats [i].wicketsTaken = 0;

			aiTeamStats [i].foursGiven = 0;
			aiTeamStats [i].foursScored = 0;
			aiTeamStats [i].sixesGiven = 0;
			aiTeamStats [i].sixesScored = 0;
			aiTeamStats [i].wagonWheelPoint = new List<WagonWheelPoint> ();
		}
	}

	/// <summary>
	/// A run value of exactly 4 or 6 also counts a boundary, and other values only add runs. For
	/// example, (2, 6) while the user bats adds 6 to userTeamStats[2].runsScored and 1 to its
	/// sixesScored.
	/// </summary>
	public void updateBatsmanRuns (int batsmanId, int runs)
	{
		if (GameManager.getInstance().isUserBatting) {
			userTeamStats [batsmanId].runsScored += runs;
			if (runs == 4) {
				userTeamStats [batsmanId].foursScored += 1;
			} else if (runs == 6) {
				userTeamStats [batsmanId].sixesScored += 1;
			}
		} else {
			aiTeamStats [batsmanId].runsScored += runs;
			if (runs == 4)
			{
				aiTeamStats [batsmanId].foursScored += 1;
			}
			else if (runs == 6)
			{
				aiTeamStats [batsmanId].sixesScored += 1;
			}
		}
	}

	/// <summary>
	/// Balls are added as given, so a call with 0 leaves the count unchanged.
	/// </summary>
	public void updateBatsmanBallsPlayed (int batsmanId, int balls)
	{
		if (GameManager.getInstance().isUserBatting) {
			userTeamStats [batsmanId].ballsPlayed += balls;
		} else {
			aiTeamStats [batsmanId].ballsPlayed += balls;
		}
	}

	public void updateBatsmanStatus (int batsmanId, BattingStatus status)
	{
		if (GameManager.getInstance().isUserBatting) {
			userTeamStats [batsmanId].battingStatus = status;
		} else {
			aiTeamStats [batsmanId].battingStatus = status;
		}
	}

	public void updateBatsmanOutType (int batsmanId, OutType outType)
	{
		if (GameManager.getInstance().isUserBatting) {
			userTeamStats [batsmanId].outType = outType;
		} else {
			aiTeamStats [batsmanId].outType = outType;
		}
	}

	public void updateBatsmanBowledBy (int batsmanId, int bowlerId)
	{
		if (GameManager.getInstance().isUserBatting) {
			userTeamStats [batsmanId].bowledBy = bowlerId;
		} else {
			aiTeamStats [batsmanId].bowledBy = bowlerId;
		}
	}

	public void updateBatsmanCaughtBy (int batsmanId, int fielderId)
	{
		if (GameManager.getInstance().isUserBatting) {
			userTeamStats [batsmanId].caughtBy = fielderId;
		} else {
			aiTeamStats [batsmanId].caughtBy = fielderId;
		}
	}

	/// <summary>
	/// The bowler belongs to the side not batting, so while the user bats the count goes to
	/// aiTeamStats.
	/// </summary>
	public void updateBowlerBalls (int bowlerId, int balls)
	{
		if (GameManager.getInstance().isUserBatting) {
			aiTeamStats [bowlerId].ballsBowled += balls;
		} else {
			userTeamStats [bowlerId].ballsBowled += balls;
		}
	}

	/// <summary>
	/// Counts boundaries the same way as updateBatsmanRuns, but into the foursGiven and sixesGiven
	/// fields of the bowling side.
	/// </summary>
	public void updateBowlerRunsGiven (int bowlerId, int runs)
	{
		if (GameManager.getInstance().isUserBatting) {
			aiTeamStats [bowlerId].runsGiven += runs;
			if (runs == 4) {
				aiTeamStats [bowlerId].foursGiven += 1;
			} else if (runs == 6) {
				aiTeamStats [bowlerId].sixesGiven += 1;
			}
		} else {
			userTeamStats [bowlerId].runsGiven += runs;
			if (runs == 4) {
				userTeamStats [bowlerId].foursGiven += 1;
			} else if (runs == 6) {
				userTeamStats [bowlerId].sixesGiven += 1;
			}
		}
	}

	/// <summary>
	/// Adds exactly one wicket per call.
	/// </summary>
	public void updateBowlerWicketsTaken (int bowlerId)
	{
		if (GameManager.getInstance().isUserBatting) {
			aiTeamStats [bowlerId].wicketsTaken += 1;
		} else {
			userTeamStats [bowlerId].wicketsTaken += 1;
		}
	}
	/// <summary>
	/// Appends one shot point with its runs to the batting side's list for that batsman.
	/// </summary>
	public void pushWagonWheelPoint (int batsmanId,int runs, float pointX, float pointY)
	{
		WagonWheelPoint point;
		point.pointX = pointX;
		point.pointY = pointY;
		point.runs = runs;
		if (GameManager.getInstance().isUserBatting) {
			userTeamStats [batsmanId].wagonWheelPoint.Add(point);
		} else {
			aiTeamStats [batsmanId].wagonWheelPoint.Add(point);
		}
	}

	/// <summary>
	/// Resets the fields the constructor sets and replaces every wagon wheel list. caughtBy,
	/// outType and maidenOvers keep their previous values.
	/// </summary>
	public void resetPlayerStatistics ()
	{
		for (int i = 0; i < totalPlayers; i++) {
			userTeamStats [i].playerID = i;
			userTeamStats [i].runsScored = 0;
			userTeamStats [i].ballsPlayed = 0;
			userTeamStats [i].battingOrder = i;
			userTeamStats [i].bowledBy = -1;
			userTeamStats [i].battingStatus = BattingStatus.STILL_TO_BAT;

			userTeamStats [i].ballsBowled = 0;
			userTeamStats [i].wicketsTaken = 0;
			userTeamStats [i].runsGiven = 0;

			userTeamStats [i].foursGiven = 0;
			userTeamStats [i].foursScored = 0;
			userTeamStats [i].sixesGiven = 0;
			userTeamStats [i].sixesScored = 0;
			userTeamStats [i].wagonWheelPoint = new List<WagonWheelPoint> ();

			aiTeamStats [i].playerID = i;
			aiTeamStats [i].runsScored = 0;
			aiTeamStats [i].ballsPlayed = 0;
			aiTeamStats [i].battingOrder = i;
			aiTeamStats [i].bowledBy = -1;
			aiTeamStats [i].battingStatus = BattingStatus.STILL_TO_BAT;

			aiTeamStats [i].ballsBowled = 0;
			aiTeamStats [i].runsGiven = 0;
			aiTeamStats [i].wicketsTaken = 0;

			aiTeamStats [i].foursGiven = 0;
			aiTeamStats [i].foursScored = 0;
			aiTeamStats [i].sixesGiven = 0;
			aiTeamStats [i].sixesScored = 0;
			aiTeamStats [i].wagonWheelPoint = new List<WagonWheelPoint> ();
		}
	}
}
