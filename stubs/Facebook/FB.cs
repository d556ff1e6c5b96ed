// Stand-in for the Facebook SDK: init completes; login is refused (no account here), so
// IsLoggedIn stays false; Graph calls answer with an error.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }

	public static class FB
	{
		class Refused : ILoginResult, IGraphResult
		{
			public string Error { get; set; }
			public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object>(); } }
			public string RawResult { get { return ""; } }
		}

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return false; } }

		/// <summary>
		/// onHideUnity is never called here, since no Facebook view ever opens; the real SDK calls
		/// it when its dialogs cover or uncover the game.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			UnityEngine.Host.Say("Facebook login refused: no account here");
			if (callback != null) callback(new Refused { Error = "login refused" });
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			if (callback != null) callback(new Refused { Error = "no network" });
		}
	}
}
