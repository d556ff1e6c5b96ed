// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: every call goes to the active
// platform, Google Play Games' stand-in (PlayGamesPlatform).
using System;
using GooglePlayGames;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; }
		long value { get; }
		string userID { get; }
		int rank { get; }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	/// <summary>
	/// There is no Social.Active to replace here, unlike Unity; calls always go to
	/// PlayGamesPlatform.Instance, even if Activate was never called.
	/// </summary>
	public static class Social
	{
		public static ILocalUser localUser { get { return PlayGamesPlatform.Instance.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { PlayGamesPlatform.Instance.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { PlayGamesPlatform.Instance.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { PlayGamesPlatform.Instance.ShowAchievementsUI(); }
		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { PlayGamesPlatform.Instance.LoadUsers(userIDs, callback); }
	}
}
