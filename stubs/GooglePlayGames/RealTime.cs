// Stand-in for Google Play Games' real-time multiplayer: pairs two game processes on this machine.
// The first CreateQuickGame listens on a loopback port (MULTIPLAYER_HOST and MULTIPLAYER_PORT,
// default 127.0.0.1:47621), the second connects; both get OnRoomConnected(true) with the same two
// participants, participant 0 being the one that listened. Messages reach the peer's listener on
// its next frame; a left room or a closed connection gives the peer OnPeersDisconnected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Participant
	{
		public string ParticipantId { get; internal set; }
		public string DisplayName { get; internal set; }
	}

	public class Invitation { }

	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnParticipantLeft(Participant participant);
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public interface IRealTimeMultiplayerClient
	{
		void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
		List<Participant> GetConnectedParticipants();
		Participant GetSelf();
		void SendMessage(bool reliable, string participantId, byte[] data);
		void LeaveRoom();
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi.Multiplayer;

	class RealTimeClient : IRealTimeMultiplayerClient
	{
		RealTimeMultiplayerListener listener;
		TcpListener server;
		TcpClient peer;
		BinaryWriter writer;
		List<Participant> participants = new List<Participant>();
		Participant self;
		int room;

		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener l)
		{
			LeaveRoom();
			listener = l;
			int myRoom = ++room;
			IPAddress host = IPAddress.Parse(Environment.GetEnvironmentVariable("MULTIPLAYER_HOST") ?? "127.0.0.1");
			int port = int.Parse(Environment.GetEnvironmentVariable("MULTIPLAYER_PORT") ?? "47621");
			// Two games searching at once may both find nobody listening; the one that then fails
			// to listen connects to the other.
			for (int attempt = 0; ; attempt++)
			{
				try
				{
					TcpClient c = new TcpClient();
					c.Connect(host, port);
					Start(c, false, myRoom);
					return;
				}
				catch (SocketException) { }
				TcpListener s = new TcpListener(host, port);
				try { s.Start(); }
				catch (SocketException) when (attempt < 10) { Thread.Sleep(50); continue; }
				server = s;
				s.BeginAcceptTcpClient(ar =>
				{
					try { TcpClient c = s.EndAcceptTcpClient(ar); s.Stop(); Start(c, true, myRoom); }
					catch (Exception) { }
				}, null);
				return;
			}
		}

		/// <summary>Names are exchanged first; then each frame read is handed to the listener on the game's next frame.</summary>
		void Start(TcpClient c, bool isServer, int myRoom)
		{
			peer = c;
			// Each message goes out at once, as the service sends it, not held back to fill a packet.
			c.NoDelay = true;
			writer = new BinaryWriter(c.GetStream());
			string myName = PlayGamesPlatform.Instance.localUser.userName;
			writer.Write(myName);
			writer.Flush();
			BinaryReader reader = new BinaryReader(c.GetStream());
			string peerName = reader.ReadString();
			self = new Participant { ParticipantId = isServer ? "p0" : "p1", DisplayName = myName };
			Participant other = new Participant { ParticipantId = isServer ? "p1" : "p0", DisplayName = peerName };
			participants = isServer ? new List<Participant> { self, other } : new List<Participant> { other, self };
			RealTimeMultiplayerListener l = listener;
			Host.Post(() => { if (room == myRoom) l.OnRoomConnected(true); });
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						byte[] data = reader.ReadBytes(reader.ReadInt32());
						Host.Post(() => { if (room == myRoom) l.OnRealTimeMessageReceived(false, other.ParticipantId, data); });
					}
				}
				catch (Exception) { }
				Host.Post(() => { if (room == myRoom) l.OnPeersDisconnected(new[] { other.ParticipantId }); });
			}) { IsBackground = true }.Start();
		}

		public List<Participant> GetConnectedParticipants() { return new List<Participant>(participants); }
		public Participant GetSelf() { return self; }

		public void SendMessage(bool reliable, string participantId, byte[] data)
		{
			if (writer == null) return;
			try { lock (writer) { writer.Write(data.Length); writer.Write(data); writer.Flush(); } }
			catch (IOException) { }
		}

		public void LeaveRoom()
		{
			room++;
			if (server != null) server.Stop();
			if (peer != null) peer.Close();
			server = null;
			peer = null;
			writer = null;
			if (listener != null) { RealTimeMultiplayerListener l = listener; listener = null; Host.Post(l.OnLeftRoom); }
		}
	}
}
