using System.Collections.Generic;
using System.Text;
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Dev tool for online games: runs extra network clients on this device that join the current
	/// game through the relay server and send stress-testing messages. Each send round, every
	/// joined client sends numberOfMessagesToSendPerFrame messages in one frame; rounds are
	/// delayBetweenSends seconds apart. It starts once its options are changed while online and
	/// stops all clients when the device goes offline.
	/// </summary>
	public class NetworkStressTester : TallowBehaviour
	{
		public static NetworkStressTester Global;

		[Header("Network Stress Tester")]
		public CategoryItemGroup catGroup;
		public int totalExtraClients = 1;
		public int numberOfMessagesToSendPerFrame = 1;
		public float delayBetweenSends = 1f;

		[Header("Assigned @ Runtime")]
		public bool isRunning;
		public Timer sendTimer = new Timer { useUnscaledTime = true };
		private uint messagesSent;
		private readonly List<ExtraClient> extraClients = new List<ExtraClient>();

		/// <summary>
		/// One extra connection with its own LiteNetLib manager and writer.
		/// </summary>
		class ExtraClient
		{
			public NetManager netManager;
			public NetPeer serverPeer;
			public bool hasSentHandshake;
			public readonly NetDataWriter writer = new NetDataWriter();
		}

		public static void Create()
		{
			if (Global)
			{
				return;
			}

			GameObject gameObject = new GameObject("Network Stress Tester");
			gameObject.transform.SetParent(Network.Global.transform, false);
			Global = gameObject.AddComponent<NetworkStressTester>();
			Global.catGroup = gameObject.AddComponent<CategoryItemGroup_NetworkStressTest>();
		}

		public string DescriptionForRightPanel
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("Extra clients: ").Append(totalExtraClients);
				sb.Append("\nMessages per frame: ").Append(numberOfMessagesToSendPerFrame);
				sb.Append("\nDelay between sends: ").Append(delayBetweenSends.ToString("0.0")).Append("s");
				sb.Append("\nMessages sent: ").Append(messagesSent);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Called after any setting changes: starts the test when online, and redraws the menu so
		/// the new values show.
		/// </summary>
		public void OnAdvancedOptionsChanged()
		{
			if (device.IsOnline)
			{
				isRunning = true;
			}

			if (canvasMenu.IsActive)
			{
				canvasMenu.leftPanel.UpdateMenuItemAppearances();
				canvasMenu.UpdateRightPanelAndButtons();
			}
		}

		void Update()
		{
			if (!isRunning)
			{
				return;
			}

			if (device.IsOffline)
			{
				isRunning = false;
				StopAllClients();
				return;
			}

			AdjustClientCount();

			foreach (ExtraClient client in extraClients)
			{
				client.netManager.PollEvents();
			}

			if (sendTimer.IsDone)
			{
				foreach (ExtraClient client in extraClients)
				{
					if (client.hasSentHandshake)
					{
						SendStressMessages(client);
					}
				}
				sendTimer.SetNewDuration(delayBetweenSends);
			}
		}

		/// <summary>
		/// Starts or stops clients until as many run as totalExtraClients asks for.
		/// </summary>
		void AdjustClientCount()
		{
			while (extraClients.Count < totalExtraClients)
			{
				extraClients.Add(StartClient());
			}
			while (extraClients.Count > totalExtraClients)
			{
				int lastIndex = extraClients.Count - 1;
				extraClients[lastIndex].netManager.Stop();
				extraClients.RemoveAt(lastIndex);
			}
		}

		/// <summary>
		/// Connects to the same server as this device's own client. Messages the server sends to
		/// the extra clients are dropped unread.
		/// </summary>
		ExtraClient StartClient()
		{
			ExtraClient client = new ExtraClient();
			EventBasedNetListener listener = new EventBasedNetListener();
			listener.PeerConnectedEvent += peer =>
			{
				client.serverPeer = peer;
				SendHandshake(client);
			};
			listener.PeerDisconnectedEvent += (peer, disconnectInfo) =>
			{
				client.serverPeer = null;
				client.hasSentHandshake = false;
				Debug.LogWarning("NETWORK STRESS TESTER: extra client disconnected: " + disconnectInfo.Reason);
			};
			listener.NetworkReceiveEvent += (peer, reader, channelNumber, deliveryMethod) => reader.Recycle();

			client.netManager = new NetManager(listener);
			client.netManager.Start();

			IServerStruct serverStruct = network.PendingServerStruct_Final;
			string address = game.ForceLocalhost ? "127.0.0.1" : serverStruct.Address;
			client.netManager.Connect(address, serverStruct.Port, serverStruct.ConnectionKey);
			return client;
		}

		/// <summary>
		/// Joins the current game as a new client, the way RelayClient does, so the server treats
		/// the client's messages as coming from a player in that game.
		/// </summary>
		void SendHandshake(ExtraClient client)
		{
			NetworkClientIntention intention = network.GetClientIntention(NetworkClientIntentionID.ConnectingToRelayServerAsClient);
			int newSessionID = 0;
			NetworkHandshakeStruct handshakeStruct = new NetworkHandshakeStruct
			(
				app.version.versionStruct.GetString_NumbersOnly(false),
				platform.id,
				intention,
				newSessionID,
				network.lastPasswordSentToRelayServer,
				game.account.lastUsedHumanPlayerInfos[0],
				platform.SteamAccountID
			);
			handshakeStruct.existingGameNetID = game.currentGameStruct.netID;

			NetDataWriter writer = client.writer;
			writer.Reset();
			writer.Put(network.message_handshakeWithRelayServer.HeaderByte);
			handshakeStruct.AddBytesToWriter(writer);
			client.serverPeer.Send(writer, DeliveryMethod.ReliableOrdered);
			client.hasSentHandshake = true;
		}

		void SendStressMessages(ExtraClient client)
		{
			NetDataWriter writer = client.writer;
			for (int i = 0; i < numberOfMessagesToSendPerFrame; i++)
			{
				writer.Reset();
				writer.Put(network.message_stressTesting.HeaderByte);
				client.serverPeer.Send(writer, DeliveryMethod.ReliableOrdered);
				messagesSent++;
			}
		}

		void StopAllClients()
		{
			foreach (ExtraClient client in extraClients)
			{
				client.netManager.Stop();
			}
			extraClients.Clear();
		}

		void OnDestroy()
		{
			StopAllClients();
			if (Global == this)
			{
				Global = null;
			}
		}
	}
}
