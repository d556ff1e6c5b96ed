using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Real-time multiplayer against a peer played by the test over the loopback link: the stand-in's
/// framing (each side's name as a BinaryWriter string, then each message as an int length and its
/// ASCII bytes) carrying the game's own "ID:field,field" messages.
/// </summary>
public class MultiplayerTests : GameTest, IDisposable
{
	/// <summary>The other game: it listens first (so it is participant 0, the server side) or connects to the game.</summary>
	sealed class Peer : IDisposable
	{
		TcpListener listener;
		TcpClient client;
		BinaryWriter writer;
		public string gameName;
		public readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();

		/// <summary>Listens on a free loopback port, made the game's MULTIPLAYER_PORT, and answers the game's connection.</summary>
		public static Peer Listening(string name)
		{
			Peer p = new Peer { listener = new TcpListener(IPAddress.Loopback, 0) };
			p.listener.Start();
			Environment.SetEnvironmentVariable("MULTIPLAYER_PORT", "" + ((IPEndPoint)p.listener.LocalEndpoint).Port);
			new Thread(() => { try { p.Join(p.listener.AcceptTcpClient(), name); } catch (Exception) { } }) { IsBackground = true }.Start();
			return p;
		}

		/// <summary>Connects to the game listening on MULTIPLAYER_PORT.</summary>
		public static Peer Connecting(string name)
		{
			Peer p = new Peer();
			TcpClient c = new TcpClient();
			c.Connect(IPAddress.Loopback, int.Parse(Environment.GetEnvironmentVariable("MULTIPLAYER_PORT")));
			new Thread(() => p.Join(c, name)) { IsBackground = true }.Start();
			return p;
		}

		void Join(TcpClient c, string name)
		{
			client = c;
			c.NoDelay = true;
			BinaryWriter w = new BinaryWriter(c.GetStream());
			w.Write(name);
			w.Flush();
			writer = w;
			BinaryReader reader = new BinaryReader(c.GetStream());
			gameName = reader.ReadString();
			try { while (true) received.Enqueue(Encoding.ASCII.GetString(reader.ReadBytes(reader.ReadInt32()))); }
			catch (Exception) { }
		}

		public void Send(string message)
		{
			while (writer == null) Thread.Sleep(1);
			byte[] data = Encoding.ASCII.GetBytes(message);
			lock (writer) { writer.Write(data.Length); writer.Write(data); writer.Flush(); }
		}

		public void Dispose()
		{
			if (listener != null) listener.Stop();
			if (client != null) client.Close();
		}
	}

	Peer peer;
	readonly StringBuilder sent = new StringBuilder();

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>
	/// Runs frames (a millisecond apart in real time, so the link keeps up with the game's clock)
	/// until done() holds, handing each message the game sent to answer; false if the time ran out.
	/// </summary>
	bool RunUntil(Func<bool> done, float seconds, Action<string> answer = null)
	{
		for (int i = 0; i < seconds / Host.FrameTime; i++)
		{
			while (peer != null && peer.received.TryDequeue(out string m)) { sent.AppendLine(m); if (answer != null) answer(m); }
			if (done()) return true;
			Thread.Sleep(1);
			Host.Frame();
		}
		return done();
	}

	bool Sent(string message) { return sent.ToString().Contains(message + Environment.NewLine); }

	static string PeerPlayer(int i) { return "MULTIPLAYER_PLAYER_INFO:" + i + ",Peer " + (i + 1) + ",R," + (45 - i * 2) + ",R," + (i * 2.5f).ToString(CultureInfo.InvariantCulture) + "," + (i < 6 ? "NA" : "F") + "," + (i < 5 ? "BA" : i == 5 ? "WK" : "BO"); }

	/// <summary>The peer's side of the exchange before the toss, again whenever the game asks.</summary>
	void AnswerIntro(string m)
	{
		if (m.StartsWith("MULTIPLAYER_PLAYER_INFO_REQUEST:")) peer.Send(PeerPlayer(int.Parse(m.Split(':')[1])));
		// Without a Facebook login the game's id is empty, and so is its answer.
		if (m == "MULTPLAYER_USER_FACEBOOK_INFO_REQUEST:0") peer.Send("MULTPLAYER_USER_FACEBOOK_INFO:");
		if (m == "MULTIPLAYER_OPPONENT_INFO_REQUEST:0") peer.Send("MULTIPLAYER_OPPONENT_INFO:Bob");
	}

	/// <summary>Signed in by the splash, opens the multiplayer tab and starts a full match.</summary>
	void StartSearch()
	{
		StartGame();
		UnityEngine.Random.InitState(7);
		Click("setCurrentTab", "3");
		Click("onMultiplayerFullMatch");
	}

	/// <summary>Pairs with a listening peer (or, gameListens, a peer that joins the game as the client), which sends what its game sends on connecting, up to the players intro.</summary>
	void Pair(bool gameListens = false)
	{
		if (gameListens) Environment.SetEnvironmentVariable("MULTIPLAYER_PORT", "" + FreePort());
		else peer = Peer.Listening("Bob");
		StartSearch();
		if (gameListens) peer = Peer.Connecting("Bob");
		Assert.True(RunUntil(() => Screen.Contains("canvas/game_info: OnRoomConnected True"), 2), Screen);
		peer.Send("MULTPLAYER_USER_FACEBOOK_INFO:");
		for (int i = 0; i < 11; i++) peer.Send(PeerPlayer(i));
		Assert.True(RunUntil(() => Screen.Contains("opponent_players/player_11/name: Peer 11"), 10, AnswerIntro), sent.ToString());
	}

	/// <summary>
	/// The peer is the server side; it threw the toss and lost (code 1) before the game's toss
	/// screen was up, so it tells the game when the game asks for the toss.
	/// </summary>
	void LoseTossToGame()
	{
		Assert.True(RunUntil(() => Screen.Contains("Your Opponent Lost The Toss"), 10, m =>
		{
			AnswerIntro(m);
			if (m == "MULTIPLAYER_TOSS_SELECTION_REQUEST:0") peer.Send("MULTIPLAYER_TOSS_SELECTION:1");
		}), sent.ToString() + Screen);
	}

	/// <summary>Loses the toss to the game, which chooses; then the teams' intro, and the game's openers or first bowler.</summary>
	void ToFirstBall(bool bat)
	{
		LoseTossToGame();
		Click(bat ? "onBatBtn" : "onBowlBtn");
		Assert.True(RunUntil(() => Screen.Contains("panel team_flags_entry"), 5), Screen);
		Host.Frames(1.2f);
		Host.Tap(640, 360);
		if (bat)
		{
			Click("onBatsmanSelect", "0");
			Click("onSelect");
			Click("onBatsmanSelect", "1");
			Click("onSelect");
		}
		else
		{
			Click("onBowlerSelect", "0");
			Host.Click("bowler_selection", "onSelect");
		}
		Host.Frame();
	}

	/// <summary>The match as it ends: the second innings (index 1) has passed the first's 10 runs.</summary>
	static void ChaseWon()
	{
		GameManager gm = GameManager.getInstance();
		gm.currentInningIndex = 1;
		gm.inningStats[0].runsScored = 10;
		gm.inningStats[1].runsScored = 11;
		gm.GetComponent<UIController>().showMatchCompleted();
		Host.Frame();
	}

	public new void Dispose()
	{
		if (peer != null) peer.Dispose();
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		Host.Frame();
		Environment.SetEnvironmentVariable("MULTIPLAYER_PORT", null);
		base.Dispose();
	}

	[Fact]
	public void FullMatchNeedsSignInAndTwoHundredCoins()
	{
		Environment.SetEnvironmentVariable("MULTIPLAYER_PORT", "" + FreePort());
		RmsManager.SaveData("UserData", new RmsManager.UserData { coinsEarned = 150 });
		StartGame();
		GooglePlayGames.PlayGamesPlatform.Reset();
		Click("setCurrentTab", "3");
		Click("onMultiplayerFullMatch");
		Assert.Contains("canvas/main_menu/sign_in_notification/label: Sign In To Google Play Games To Play Multiplayer", Screen);
		Assert.Contains("canvas/main_menu/sign_in_notification/sign_in_btn/label: Sign In", Screen);
		Click("onSignInToGoogle");
		Assert.DoesNotContain("sign_in_notification", Screen);
		Click("onMultiplayerFullMatch");
		Assert.Contains("canvas/main_menu/coins_notification/label: You Need 200 Coins To Play Multiplayer", Screen);
		Click("onCancelCoins");
		Assert.DoesNotContain("coins_notification", Screen);

		RmsManager.SaveData("UserData", new RmsManager.UserData { coinsEarned = 200 });
		GameManager.getInstance()._rmsManager.loadUserGameData();
		Click("onMultiplayerFullMatch");
		Assert.Contains("panel multiplayer_waiting", Screen);
		Assert.Contains("canvas/multiplayer_waiting/waiting_time: 50", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WaitingRoomCancelsSearchesAgainTimesOutAndGoesHome()
	{
		Environment.SetEnvironmentVariable("MULTIPLAYER_PORT", "" + FreePort());
		StartSearch();
		Click("onCancelMultiplayerWaiting");
		Assert.Contains("canvas/multiplayer_waiting/search_again_btn/label: Search Again", Screen);
		Assert.DoesNotContain("waiting_time", Screen);

		// A search again listens anew; with nobody connecting the game's own 50 s run out.
		Click("onSearchMultiplayerWaiting");
		Assert.Contains("canvas/multiplayer_waiting/waiting_time: 50", Screen);
		Host.Frames(50);
		Assert.Contains("canvas/multiplayer_waiting/waiting_time: Unable To Find Opponent. Please Try Again", Screen);
		Assert.Contains("canvas/multiplayer_waiting/main_menu_btn/label: Main Menu", Screen);

		Click("onMainMenuFromWaitingRoom");
		Assert.Contains("panel main_menu", Screen);
		Assert.DoesNotContain("multiplayer_waiting", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PeerPairsTossesAndBowlsTheFirstBall()
	{
		Pair();
		Assert.Equal("Player", peer.gameName);
		Assert.Contains("your_players/player_1/name: Player 1", Screen);
		Assert.True(Sent("MULTIPLAYER_OPPONENT_INFO_REQUEST:0"), sent.ToString());

		LoseTossToGame();
		Assert.Contains("canvas/toss_selection_obj/user_team: Player", Screen);
		Assert.Contains("canvas/toss_selection_obj/opponent_team: Opponent", Screen);
		Click("onBatBtn");
		Assert.True(RunUntil(() => Sent("MULTIPLAYER_TOSS_SELECTION:2"), 1), sent.ToString());
		Assert.True(RunUntil(() => Screen.Contains("panel team_flags_entry"), 5), Screen);
		Host.Frames(1.2f);
		Host.Tap(640, 360);
		Assert.Contains("panel batsman_selection", Screen);
		Click("onBatsmanSelect", "0");
		Click("onSelect");
		Click("onBatsmanSelect", "1");
		Click("onSelect");

		// The batting side asks for the bowler and the bowling params; the peer's ball is a
		// good-length delivery, and the game sends the ball's score back.
		string score = null;
		Assert.True(RunUntil(() => score != null, 30, m =>
		{
			if (m == "MULTIPLAYER_BOWLER_REQUEST:0") peer.Send("MULTIPLAYER_BOWLER_INFO:10");
			if (m == "MULTIPLAYER_BOWLING_PARAMS_REQUEST:0") peer.Send("MULTIPLAYER_BOWLING_PARAMS:-0.2,0.8,1.8,0,1,1,0,0");
			if (m == "MULTIPLAYER_OPPONENT_INFO_REQUEST:0") peer.Send("MULTIPLAYER_OPPONENT_INFO:Bob");
			if (m.StartsWith("MULTIPLAYER_SCORE:")) score = m;
		}), sent.ToString() + Screen);
		Assert.True(Sent("MULTIPLAYER_BATSMAN_INFO:0,1,0"), sent.ToString());
		string[] f = score.Split(':')[1].Split(',');
		Assert.True(RunUntil(() => Screen.Contains("canvas/score_bar/batting_team_score_label: You " + f[3] + "/" + f[5]), 5), score + "\n" + Screen);
		Assert.Contains("canvas/score_bar/overs_label: Ovrs 0." + f[4] + "/3", Screen);
		Assert.Contains("canvas/opponent_info/opponent_name: Bob", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RepeatedBowlingParamsPlayTheBallOnce()
	{
		Pair();
		ToFirstBall(true);
		// The peer sends its ball's params again as the ball ends, as a bowler does for a request
		// that crossed them, and answers no later request.
		const string ball = "MULTIPLAYER_BOWLING_PARAMS:-0.2,0.8,1.8,0,1,1,0,0";
		int scores = 0;
		string score = null;
		Action<string> bowl = m =>
		{
			if (m == "MULTIPLAYER_BOWLER_REQUEST:0") peer.Send("MULTIPLAYER_BOWLER_INFO:10");
			if (m == "MULTIPLAYER_BOWLING_PARAMS_REQUEST:0" && score == null) peer.Send(ball);
			if (m.StartsWith("MULTIPLAYER_SCORE:")) { scores++; score = m; peer.Send(ball); }
		};
		Assert.True(RunUntil(() => scores == 1, 30, bowl), sent.ToString());
		Assert.False(RunUntil(() => scores > 1, 10, bowl), sent.ToString());
		string[] f = score.Split(':')[1].Split(',');
		Assert.Contains("canvas/score_bar/batting_team_score_label: You " + f[3] + "/" + f[5], Screen);
		Assert.Contains("canvas/score_bar/overs_label: Ovrs 0." + f[4] + "/3", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PeersNoBallIsScoredAsANoBall()
	{
		Pair();
		ToFirstBall(true);
		string score = null;
		Assert.True(RunUntil(() => score != null, 30, m =>
		{
			if (m == "MULTIPLAYER_BOWLER_REQUEST:0") peer.Send("MULTIPLAYER_BOWLER_INFO:10");
			if (m == "MULTIPLAYER_BOWLING_PARAMS_REQUEST:0") peer.Send("MULTIPLAYER_BOWLING_PARAMS:-0.2,0.8,2.4,0,1,1,0,1");
			if (m.StartsWith("MULTIPLAYER_SCORE:")) score = m;
		}), sent.ToString());
		string[] f = score.Split(':')[1].Split(',');
		Assert.Equal("BALL_STATUS_NOBALL", f[2]);
		Assert.Equal("0", f[4]);
		Assert.Equal(int.Parse(f[0]) + 1, int.Parse(f[3]));
		Assert.Empty(Host.Errors);
	}

	/// <summary>The game is the server: it throws the toss after 4 s (heads wins on seed 1, loses on seed 2).</summary>
	void ServerThrowsTheToss(int seed)
	{
		Pair(true);
		Assert.True(RunUntil(() => Screen.Contains("toss_selection_obj/heads_btn"), 5, AnswerIntro), Screen);
		RunUntil(() => false, 4, AnswerIntro);
		UnityEngine.Random.InitState(seed);
		Click("onHeadsBtn");
	}

	[Fact]
	public void ServerThatWinsTheTossLateStillChooses()
	{
		ServerThrowsTheToss(1);
		Assert.False(RunUntil(() => Sent("MULTIPLAYER_TOSS_SELECTION:3"), 3), sent.ToString());
		Assert.Contains("You Won The Toss", Screen);
		Click("onBatBtn");
		Assert.True(RunUntil(() => Sent("MULTIPLAYER_TOSS_SELECTION:2"), 1), sent.ToString());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ServerThatLosesTheTossWaitsForThePeersChoice()
	{
		ServerThrowsTheToss(2);
		Assert.True(RunUntil(() => Sent("MULTIPLAYER_TOSS_SELECTION:1"), 1), sent.ToString());
		Assert.False(RunUntil(() => Sent("MULTIPLAYER_TOSS_SELECTION:3") || !Screen.Contains("panel toss_selection_obj"), 8), sent.ToString());
		peer.Send("MULTIPLAYER_TOSS_SELECTION:2");
		Assert.True(RunUntil(() => Screen.Contains("panel team_flags_entry"), 10), Screen);
		Assert.False(GameManager.getInstance().isUserBatting);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WicketOnTheOversLastBallLeavesTheBowlerToThePeer()
	{
		Pair();
		ToFirstBall(true);
		GameManager gm = GameManager.getInstance();
		gm.inningStats[0].ballsPlayed = 5;
		gm.inningStats[0].remainingBalls = 13;
		string outBall = null;
		Assert.True(RunUntil(() => outBall != null, 30, m =>
		{
			if (m == "MULTIPLAYER_BOWLER_REQUEST:0") peer.Send("MULTIPLAYER_BOWLER_INFO:10");
			if (m == "MULTIPLAYER_BOWLING_PARAMS_REQUEST:0") peer.Send("MULTIPLAYER_BOWLING_PARAMS:-0.35,0.7,1.8,0,1,1,0,0");
			if (m.StartsWith("MULTIPLAYER_SCORE:")) outBall = m;
		}), sent.ToString());
		Assert.Contains("BALL_STATUS_OUT", outBall);
		Assert.True(RunUntil(() => Screen.Contains("panel batsman_selection"), 15), Screen);
		Assert.DoesNotContain("MULTIPLAYER_BOWLER_INFO", sent.ToString());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ShotParamsAreSentWithDecimalPointsInACommaLocale()
	{
		Pair();
		ToFirstBall(true);
		GameManager gm = GameManager.getInstance();
		Assert.True(RunUntil(() => gm._cricketBall.enabled && gm.ballReachTimeToBatsman < 100, 30, m =>
		{
			if (m == "MULTIPLAYER_BOWLER_REQUEST:0") peer.Send("MULTIPLAYER_BOWLER_INFO:10");
			if (m == "MULTIPLAYER_BOWLING_PARAMS_REQUEST:0") peer.Send("MULTIPLAYER_BOWLING_PARAMS:-0.2,0.8,1.8,0,1,1,0,0");
		}), sent.ToString());
		Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { Host.Swipe(640, 360, 540, 250); }
		finally { Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture; }
		string shot = null;
		Assert.True(RunUntil(() => shot != null, 1, m => { if (m.StartsWith("MULTIPLAYER_BATTING_PARAMS:")) shot = m; }), sent.ToString());
		string[] f = shot.Split(':')[1].Split(',');
		Assert.Equal(6, f.Length);
		Assert.Equal(gm.batsman._controls.velocity, float.Parse(f[1], System.Globalization.CultureInfo.InvariantCulture));
	}

	[Fact]
	public void GameAnswersTheTossAndNamesItself()
	{
		Pair();
		// The game's own name goes to a peer that asks (signed in, it is the Play Games name).
		peer.Send("MULTIPLAYER_OPPONENT_INFO_REQUEST:0");
		Assert.True(RunUntil(() => Sent("MULTIPLAYER_OPPONENT_INFO:Player"), 1), sent.ToString());

		// After the game has chosen, the peer that missed it asks again and hears the choice.
		LoseTossToGame();
		Click("onBowlBtn");
		peer.Send("MULTIPLAYER_TOSS_SELECTION_REQUEST:1");
		Assert.True(RunUntil(() => sent.ToString().Split("MULTIPLAYER_TOSS_SELECTION:3").Length == 3, 1), sent.ToString());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AutoPickSendsBothOpenersThenOneBatsman()
	{
		Pair();
		LoseTossToGame();
		Click("onBatBtn");
		Assert.True(RunUntil(() => Screen.Contains("panel team_flags_entry"), 5), Screen);
		Host.Frames(1.2f);
		Host.Tap(640, 360);
		Assert.Contains("panel batsman_selection", Screen);

		// Nobody picks: after 10 s the first two still to bat open, and play starts once.
		Assert.True(RunUntil(() => Sent("MULTIPLAYER_BATSMAN_INFO:0,1,0"), 11), sent.ToString());
		Assert.DoesNotContain("batsman_selection", Screen);
		Assert.Contains("canvas/batsman_entry/batsman_info_2/batsman_name_label: Player 2", Screen);
		Assert.Equal(2, GameManager.getInstance()._rmsManager.currentMatchRms.currentBattingOrder);

		// The peer bowls at the stumps until a wicket falls; after 10 s the next batsman alone comes in.
		string outBall = null;
		Assert.True(RunUntil(() => outBall != null, 120, m =>
		{
			if (m == "MULTIPLAYER_BOWLER_REQUEST:0") peer.Send("MULTIPLAYER_BOWLER_INFO:10");
			if (m == "MULTIPLAYER_BOWLING_PARAMS_REQUEST:0") peer.Send("MULTIPLAYER_BOWLING_PARAMS:-0.35,0.7,1.8,0,1,1,0,0");
			if (m.StartsWith("MULTIPLAYER_SCORE:") && m.Contains("BALL_STATUS_OUT")) outBall = m;
		}), sent.ToString());
		Assert.True(RunUntil(() => Screen.Contains("panel batsman_selection"), 15), Screen);
		int wicket = sent.Length;
		Assert.False(RunUntil(() => !Screen.Contains("panel batsman_selection") && !Screen.Contains("panel batsman_entry"), 12), Screen);
		Assert.Contains("canvas/batsman_entry/batsman_name_label: Player 3", Screen);
		string[] lineUps = Array.FindAll(sent.ToString().Substring(wicket).Split(Environment.NewLine), m => m.StartsWith("MULTIPLAYER_BATSMAN_INFO:"));
		Assert.Equal(new[] { "MULTIPLAYER_BATSMAN_INFO:2,1,0" }, lineUps);
		Assert.Equal(3, GameManager.getInstance()._rmsManager.currentMatchRms.currentBattingOrder);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MatchEndsWonAndARematchIsRejectedThenAccepted()
	{
		Pair();
		ToFirstBall(true);
		// The game bats second and has passed the peer's runs.
		ChaseWon();
		Assert.Contains("canvas/match_completed/multiplayer_match_completed/win_status_label: You Won The Match", Screen);

		// The peer asks for a rematch; rejected, the popup goes and nothing is sent or started.
		peer.Send("MULTIPLAYER_CHALLENGE_NEW_MATCH:0");
		Assert.True(RunUntil(() => Screen.Contains("panel multiplayer_challenge"), 1), Screen);
		Click("onRejectChallenge");
		Assert.False(RunUntil(() => Sent("MULTIPLAYER_CHALLENGE_NEW_MATCH:1") || Screen.Contains("panel toss_selection_obj"), 5), sent.ToString());
		Assert.DoesNotContain("multiplayer_challenge", Screen);
		Assert.Contains("You Won The Match", Screen);

		// Asked again and accepted, both sides go to a new toss.
		peer.Send("MULTIPLAYER_CHALLENGE_NEW_MATCH:0");
		Assert.True(RunUntil(() => Screen.Contains("panel multiplayer_challenge"), 1), Screen);
		Click("onAcceptChallenge");
		Assert.True(RunUntil(() => Screen.Contains("panel toss_selection_obj"), 5, AnswerIntro), sent.ToString() + Screen);
		Assert.True(Sent("MULTIPLAYER_CHALLENGE_NEW_MATCH:1"), sent.ToString());
		Assert.DoesNotContain("match_completed", Screen);
		Assert.DoesNotContain("multiplayer_challenge", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RematchButtonAsksThePeerAndStartsWhenItAccepts()
	{
		Pair();
		ToFirstBall(false);
		// The peer bats second and has passed the game's runs.
		ChaseWon();
		Assert.Contains("win_status_label: You Lost The Match", Screen);

		Click("onRematchBtn");
		Assert.Contains("canvas/match_completed/multiplayer_match_completed/rematch_notification/label: Rematch Request Sent", Screen);
		Assert.True(RunUntil(() => Sent("MULTIPLAYER_CHALLENGE_NEW_MATCH:0"), 1), sent.ToString());
		peer.Send("MULTIPLAYER_CHALLENGE_NEW_MATCH:1");
		Assert.True(RunUntil(() => Screen.Contains("panel toss_selection_obj"), 5, AnswerIntro), sent.ToString() + Screen);
		Assert.DoesNotContain("match_completed", Screen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OpponentLeavingShowsThePopupForANewMatchOrTheMainMenu()
	{
		Pair();
		Assert.True(RunUntil(() => Screen.Contains("panel toss_selection_obj"), 5, AnswerIntro), Screen);
		peer.Dispose();
		Assert.True(RunUntil(() => Screen.Contains("panel multiplayer_opponent_left"), 1), Screen);
		Assert.Contains("canvas/multiplayer_opponent_left/info: Your Opponent Left The Match", Screen);

		// A new match searches again: nobody listens now, so the game listens and a new peer joins it.
		Click("onNewMatch");
		Assert.DoesNotContain("multiplayer_opponent_left", Screen);
		peer = Peer.Connecting("Carol");
		Assert.True(RunUntil(() => Screen.Contains("panel multiplayer_players_data"), 2), Screen);
		Assert.Equal("Player", peer.gameName);

		peer.Dispose();
		Assert.True(RunUntil(() => Screen.Contains("panel multiplayer_opponent_left"), 1), Screen);
		Host.Click("multiplayer_opponent_left", "onMainMenu");
		Host.Frame();
		Assert.Contains("panel main_menu", Screen);
		Assert.DoesNotContain("multiplayer_opponent_left", Screen);
		Assert.Empty(Host.Errors);
	}

	/// <summary>On a device whose locale writes 1,5 the messages still carry 1.5, so each splits into its fields.</summary>
	void InCommaLocale(Action play)
	{
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		try { play(); }
		finally { Thread.CurrentThread.CurrentCulture = culture; }
		Assert.Empty(Host.Errors);
	}

	static BowlingCotrols Controls { get { return GameManager.getInstance().GetComponent<UIController>().bowlingControls.GetComponent<BowlingCotrols>(); } }

	[Fact]
	public void CommaLocaleBowlerSendsPointFloats() => InCommaLocale(() =>
	{
		Pair();
		Assert.Contains(",22.5,", sent.ToString());
		ToFirstBall(false);
		string ball = null;
		Assert.True(RunUntil(() => ball != null, 20, m =>
		{
			if (m == "MULTIPLAYER_BATSMAN_REQUEST:0") peer.Send("MULTIPLAYER_BATSMAN_INFO:0,1,0");
			if (m.StartsWith("MULTIPLAYER_BOWLING_PARAMS:")) ball = m;
			if (GameManager.getInstance().pitchPointer.GetComponent<PitchPointer>().enabled)
			{
				Host.Swipe(640, 300, 640, 360);
				Host.Tap(640, 360);
				Host.Frames(0.2f);
				Host.Tap(640, 360);
				Host.Frames(0.1f);
				Host.Tap(640, 360);
			}
		}), sent.ToString());
		// The answer to a request for the ball's params is the same message.
		peer.Send("MULTIPLAYER_BOWLING_PARAMS_REQUEST:0");
		Assert.True(RunUntil(() => sent.ToString().Split(ball).Length == 3, 1), sent.ToString());
		string[] f = ball.Split(':')[1].Split(',');
		Assert.Equal(8, f.Length);
		Assert.Equal(Controls.speedValue, float.Parse(f[2], CultureInfo.InvariantCulture));
		Assert.Equal(Controls.spinValue, float.Parse(f[3], CultureInfo.InvariantCulture));
	});

	[Fact]
	public void CommaLocaleBatterReadsThePeersBall() => InCommaLocale(() =>
	{
		Pair();
		ToFirstBall(true);
		Assert.True(RunUntil(() => Sent("MULTIPLAYER_BOWLING_PARAMS_REQUEST:0"), 10, m =>
		{
			if (m == "MULTIPLAYER_BOWLER_REQUEST:0") peer.Send("MULTIPLAYER_BOWLER_INFO:10");
		}), sent.ToString());
		peer.Send("MULTIPLAYER_BOWLING_PARAMS:-0.2,0.8,1.8,0.5,1,1,0,0");
		Assert.True(RunUntil(() => Controls.speedValue == 1.8f, 1), "" + Controls.speedValue);
		Assert.Equal(0.5f, Controls.spinValue);
	});

}
