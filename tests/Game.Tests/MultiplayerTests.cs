using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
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
	/// <summary>The other game: listens first (so it is participant 0, the server side) or connects to the game.</summary>
	sealed class Peer : IDisposable
	{
		public readonly int port;
		readonly TcpListener listener;
		TcpClient client;
		BinaryWriter writer;
		public string gameName;
		public readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();
		public volatile bool closed;

		/// <summary>Listens on a free loopback port and answers the game's connection with its name.</summary>
		public Peer(string name)
		{
			listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Environment.SetEnvironmentVariable("MULTIPLAYER_PORT", "" + port);
			new Thread(() => { try { Join(listener.AcceptTcpClient(), name); } catch (Exception) { } }) { IsBackground = true }.Start();
		}

		void Join(TcpClient c, string name)
		{
			client = c;
			writer = new BinaryWriter(c.GetStream());
			lock (writer) { writer.Write(name); writer.Flush(); }
			BinaryReader reader = new BinaryReader(c.GetStream());
			gameName = reader.ReadString();
			try { while (true) received.Enqueue(Encoding.ASCII.GetString(reader.ReadBytes(reader.ReadInt32()))); }
			catch (Exception) { closed = true; }
		}

		public void Send(string message)
		{
			byte[] data = Encoding.ASCII.GetBytes(message);
			lock (writer) { writer.Write(data.Length); writer.Write(data); writer.Flush(); }
		}

		public void Dispose()
		{
			listener.Stop();
			if (client != null) client.Close();
		}
	}

	Peer peer;

	/// <summary>
	/// Runs frames (a millisecond apart in real time, so the link keeps up with the game's clock)
	/// until done() holds, handing each message the game sent to answer; false if the time ran out.
	/// </summary>
	bool RunUntil(Func<bool> done, float seconds, Action<string> answer = null)
	{
		for (int i = 0; i < seconds / Host.FrameTime; i++)
		{
			while (peer.received.TryDequeue(out string m)) { log.AppendLine("game: " + m); if (answer != null) answer(m); }
			if (done()) return true;
			Thread.Sleep(1);
			Host.Frame();
		}
		return done();
	}

	readonly StringBuilder log = new StringBuilder();

	static string Opponents(int i) { return "MULTIPLAYER_PLAYER_INFO:" + i + ",Peer " + (i + 1) + ",R," + (45 - i * 2) + ",R," + (i * 2.5f) + "," + (i < 6 ? "NA" : "F") + "," + (i < 5 ? "BA" : i == 5 ? "WK" : "BO"); }

	/// <summary>The peer's side of the exchange before the toss: its eleven players and Facebook id, again whenever the game asks.</summary>
	void AnswerPlayers(string m)
	{
		if (m.StartsWith("MULTIPLAYER_PLAYER_INFO_REQUEST:")) peer.Send(Opponents(int.Parse(m.Split(':')[1])));
		// Without a Facebook login the game's id is empty, and so is its answer.
		if (m == "MULTPLAYER_USER_FACEBOOK_INFO_REQUEST:0") peer.Send("MULTPLAYER_USER_FACEBOOK_INFO:");
	}

	/// <summary>Signs in, opens the multiplayer tab and starts a full match against the listening peer.</summary>
	void StartSearch()
	{
		StartGame();
		UnityEngine.Random.InitState(7);
		Click("onSignInToGoogle");
		Click("setCurrentTab", "3");
		Click("onMultiplayerFullMatch");
	}

	public new void Dispose()
	{
		if (peer != null) peer.Dispose();
		GooglePlayGames.PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		Environment.SetEnvironmentVariable("MULTIPLAYER_PORT", null);
		base.Dispose();
	}

	[Fact]
	public void PeerPairsTossesAndBowlsTheFirstBall()
	{
		peer = new Peer("Bob");
		StartSearch();
		Assert.True(RunUntil(() => Screen.Contains("canvas/game_info: OnRoomConnected True"), 2), log.ToString());
		Assert.Equal("Player", peer.gameName);
		Assert.Contains("panel multiplayer_players_data", Screen);
		peer.Send("MULTPLAYER_USER_FACEBOOK_INFO:");
		for (int i = 0; i < 11; i++) peer.Send(Opponents(i));

		// The players intro lists both sides, then the toss screen waits on the server side, the
		// peer, which answers the game's toss request: it lost the toss (code 1).
		Assert.True(RunUntil(() => Screen.Contains("opponent_players/player_11/name: Peer 11"), 10, AnswerPlayers), log.ToString());
		Assert.Contains("your_players/player_1/name: Player 1", Screen);
		Assert.True(RunUntil(() => Screen.Contains("Your Opponent Lost The Toss"), 10, m =>
		{
			AnswerPlayers(m);
			if (m == "MULTIPLAYER_TOSS_SELECTION_REQUEST:0") peer.Send("MULTIPLAYER_TOSS_SELECTION:1");
		}), log.ToString() + Screen);
		Assert.Contains("canvas/toss_selection_obj/user_team: Player", Screen);
		Assert.Contains("canvas/toss_selection_obj/opponent_team: Opponent", Screen);

		Click("onBatBtn");
		Assert.True(RunUntil(() => log.ToString().Contains("game: MULTIPLAYER_TOSS_SELECTION:2"), 1), log.ToString());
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
			if (m == "MULTIPLAYER_BOWLING_PARAMS_REQUEST:0") peer.Send("MULTIPLAYER_BOWLING_PARAMS:-0.2,0.8,1.8,0,1,1,0");
			if (m.StartsWith("MULTIPLAYER_SCORE:")) score = m;
		}), log.ToString() + Screen);
		Assert.Contains("game: MULTIPLAYER_BATSMAN_INFO:0,1,0", log.ToString());
		string[] f = score.Split(':')[1].Split(',');
		Assert.True(RunUntil(() => Screen.Contains("canvas/score_bar/batting_team_score_label: You " + f[3] + "/" + f[5]), 5), score + "\n" + Screen);
		Assert.Contains("canvas/score_bar/overs_label: Ovrs 0." + f[4] + "/3", Screen);
		Assert.Empty(Host.Errors);
	}
}
