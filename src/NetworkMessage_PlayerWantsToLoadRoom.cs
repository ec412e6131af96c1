/*
 * Carries room loading between client and server under one message ID. TellServerWeWantToLoadRoom
 * sends the corridor or waypoint NetID, the target room number and whether room data is needed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using InControl;
using LiteNetLib.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tallowmere2;

public class NetworkMessage_PlayerWantsToLoadRoom : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.PlayerWantsToLoadRoom;
		}
	}

	public void TellServerWeWantToLoadRoom(NetID fromCorridorOrWaypointNetID, ushort toRoomNumber, bool clientNeedsRoomData)
	{
		NetworkStruct_NetID_UShort_Bool messageStruct = new NetworkStruct_NetID_UShort_Bool(fromCorridorOrWaypointNetID, toRoomNumber, clientNeedsRoomData);
		SendToServer(messageStruct);
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		// The received packet is read as a room blob, not as the request struct, and is imported
		// into the NetID database.
		NetworkedRoomStructBlob networkedRoomStructBlob = new NetworkedRoomStructBlob(reader, gameStruct);
		gameStruct.netIDDatabase.ImportRoomBlob(networkedRoomStructBlob);
	}
}
