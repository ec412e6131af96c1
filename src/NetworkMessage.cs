/*
 * Base class for network messages. Each subclass overrides ID, which becomes its header byte, and
 * overrides ProcessReceivedPacket to handle incoming data. To send a message, PrepWriter resets
 * the shared writer of the current client or server, writes the header byte, then appends the
 * payload struct. The send methods use ReliableOrdered delivery and do nothing when there is no
 * current client or server. HandleMerchantError logs a failed merchant transaction and reports the
 * error back to the sender.
 */
using System.Collections.Generic;

using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public class NetworkMessage : TallowClass {
		/// <summary>
		/// Only the low 8 bits of ID are sent, so message ids must stay within byte range to be
		/// told apart.
		/// </summary>
		public byte HeaderByte { get { return (byte)ID; } }

		/// <summary>
		/// The base version logs an error and returns Null, so every subclass must override it.
		/// </summary>
		public virtual NetworkMessageID ID { get {
			Debug.LogError("ERROR: NetworkMessage " + GetType().Name + " has not overridden its ID.");
			return NetworkMessageID.Null;
		} }

		public void SendToOthers(
			INetworkMessageStruct messageStruct
		) {
			SendToServer(messageStruct);
		}

		private void PrepWriter(
			NetDataWriter			writer,
			INetworkMessageStruct	messageStruct
		) {
			// The writer is shared and reused for every send, so it is reset first; otherwise the
			// previous message's bytes would come before this header. A null messageStruct sends
			// the header alone.
			writer.Reset();
			writer.Put(HeaderByte);
			if (messageStruct != null) {
				messageStruct.AddBytesToWriter(writer);
			}
		}

		public void SendToServer(
			INetworkMessageStruct messageStruct
		) {
			GameClient client = device.currentGameClient;
			if (client) {
				PrepWriter(client.writer, messageStruct);
				client.SendWriterToServer(DeliveryMethod.ReliableOrdered);
			}
		}

		public void SendToClient(
			NetworkClientStruct		clientStruct,
			INetworkMessageStruct	messageStruct
		) {
			GameServer gameServer = device.currentGameServer;
			if (gameServer) {
				PrepWriter(gameServer.writer, messageStruct);
				gameServer.SendWriterToLiteNetPeer(clientStruct.liteNetPeer, DeliveryMethod.ReliableOrdered);
			}
		}

		/// <summary>
		/// Skips only the excluded peer, which may be null to send to everyone. Each client goes
		/// through SendToClient, so the shared writer is rebuilt for every recipient.
		/// </summary>
		public void SendToClients(
			INetworkMessageStruct	messageStruct,
			GameStruct				gameStruct,
			NetPeer					excludedNetPeer
		) {
			List<NetworkClientStruct> networkClientStructs = gameStruct.networkClientStructs;
			foreach (NetworkClientStruct networkClientStruct in networkClientStructs) {
				if (networkClientStruct.liteNetPeer != excludedNetPeer) {
					SendToClient(networkClientStruct, messageStruct);
				}
			}
		}

		public void SendToLiteNetPeer(
			NetPeer					liteNetPeer,
			INetworkMessageStruct	messageStruct
		) {
			GameServer gameServer = device.currentGameServer;
			if (gameServer) {
				PrepWriter(gameServer.writer, messageStruct);
				gameServer.SendWriterToLiteNetPeer(liteNetPeer, DeliveryMethod.ReliableOrdered);
			}
		}

		public virtual void ProcessReceivedPacket(
			NetworkPeer		recipient,
			NetPeer			sender,
			NetDataReader	reader,
			GameStruct		gameStruct
		) {
			// Reached only when a subclass does not override this method; the packet is otherwise
			// ignored.
			Debug.LogError("ERROR: ProcessReceivedPacket method for " + GetType().Name + " has not been overridden.");
		}

		protected void HandleMerchantError(
			NetworkMessage					networkMessage,
			MerchantTransactionError		error,
			NetID							relatedNetID,
			NetPeer							sender
		) {
			Debug.LogWarning("WARNING: " + networkMessage.GetType().Name + ": " + error + ". relatedNetID: " + relatedNetID);
			// The sender is told, so its pending purchase or sale state is removed.
			network.message_merchantTransactionFailed.SendToLiteNetPeer(sender, new NetworkStruct_Byte_NetID((byte)error, relatedNetID));
		}
	}
}
