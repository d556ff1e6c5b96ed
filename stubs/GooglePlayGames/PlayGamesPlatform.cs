// Stand-in for Google Play Games: sign-in signs in one local player (unless PLAY_GAMES_DECLINE=N
// has the player turn down the first N sign-in dialogs); achievements and leaderboard
// scores are kept in memory for the run, and loading them returns what was reported. Real-time
// multiplayer is in RealTime.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
		public static PlayGamesPlatform Activate() { return Instance; }

		/// <summary>Forgets the signed-in player, achievements and scores, for a new start in the same process.</summary>
		public static void Reset() { instance = null; }

		class LocalUser : ILocalUser
		{
			public string userName { get; set; }
			public string id { get; set; }
			public Texture2D image { get { return null; } }
			public bool authenticated { get; set; }
			/// <summary>PLAY_GAMES_DECLINE=N: the player turns down the first N sign-in dialogs (the first is the splash's).</summary>
			int declines = int.TryParse(Environment.GetEnvironmentVariable("PLAY_GAMES_DECLINE"), out int n) ? n : 0;
			public void Authenticate(Action<bool> callback)
			{
				if (declines > 0)
				{
					declines--;
					Host.Say("Play Games sign-in declined");
					if (callback != null) callback(false);
					return;
				}
				authenticated = true;
				if (callback != null) callback(true);
			}
		}

		class Score : IScore
		{
			public string leaderboardID { get; set; }
			public long value { get; set; }
			public string userID { get; set; }
			public int rank { get; set; }
		}

		internal readonly ILocalUser localUser = new LocalUser { userName = Environment.GetEnvironmentVariable("PLAYER_NAME") ?? "Player", id = "local" };
		readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		readonly Dictionary<string, int> steps = new Dictionary<string, int>();
		readonly List<Score> scores = new List<Score>();

		public IRealTimeMultiplayerClient RealTime { get; } = new RealTimeClient();

		public bool IsAuthenticated() { return localUser.authenticated; }

		internal void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (IsAuthenticated()) achievements[id] = Math.Max(progress, achievements.TryGetValue(id, out double p) ? p : 0);
			if (callback != null) callback(IsAuthenticated());
		}

		/// <summary>Play Games' own call for incremental achievements: the steps add up.</summary>
		public void IncrementAchievement(string id, int steps, Action<bool> callback)
		{
			if (IsAuthenticated()) this.steps[id] = steps + (this.steps.TryGetValue(id, out int s) ? s : 0);
			if (callback != null) callback(IsAuthenticated());
		}

		internal void ReportScore(long score, string board, Action<bool> callback)
		{
			if (IsAuthenticated()) scores.Add(new Score { leaderboardID = board, value = score, userID = localUser.id });
			if (callback != null) callback(IsAuthenticated());
		}

		internal void ShowAchievementsUI()
		{
			Host.Say("achievements: " + (achievements.Count + steps.Count == 0 ? "none" : string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%").Concat(steps.Select(s => s.Key + " " + s.Value + " steps")))));
		}

		internal void LoadUsers(string[] ids, Action<IUserProfile[]> callback)
		{
			callback(ids.Contains(localUser.id) ? new IUserProfile[] { localUser } : new IUserProfile[0]);
		}

		/// <summary>The scores reported to the board in this run, best first, one row each. The
		/// start, collection and time span are the game's own BasicApi enums; all scores here are
		/// the local player's and from this run, so they select nothing.</summary>
		public void LoadScores(string leaderboardId, Enum start, int rowCount, Enum collection, Enum timeSpan, Action<LeaderboardScoreData> callback)
		{
			Score[] best = scores.Where(s => s.leaderboardID == leaderboardId).OrderByDescending(s => s.value).Take(rowCount).ToArray();
			callback(new LeaderboardScoreData { Scores = best.Select((s, i) => (IScore)new Score { leaderboardID = s.leaderboardID, value = s.value, userID = s.userID, rank = i + 1 }).ToArray() });
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class LeaderboardScoreData
	{
		public IScore[] Scores = new IScore[0];
	}

	public enum ResponseStatus { Success = 1, SuccessWithStale = 2, LicenseCheckFailed = -1, InternalError = -2, NotAuthorized = -3, VersionUpdateRequired = -4, Timeout = -5 }
	public enum CommonStatusCodes { Success = 0, Error = 13 }

	// Types that src's plugin fragments name in signatures only.
	public class PlayerStats { }
	public class PlayGamesClientConfiguration { }
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
	public class TokenClient { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class GoogleApiClient { }
	public interface PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }
	public class Stats_LoadPlayerStatsResultObject { }
}
