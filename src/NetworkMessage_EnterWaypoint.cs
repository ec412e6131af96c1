/*
 * Reads the NetID of a dungeon room object and makes players enter that object's waypoint. If the
 * object is unknown, it logs a warning and stops.
 */
using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public class NetworkMessage_EnterWaypoint : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.EnterWaypoint;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer recipient,
			NetPeer sender,
			NetDataReader reader,
			GameStruct gameStruct
		) {
			NetID					netID			= new NetID(reader);
			DungeonRoomObjectStruct	objectStruct	= gameStruct.netIDDatabase.GetDungeonRoomObjectStruct(netID);
			if (objectStruct == null) {
				Debug.LogWarning("WARNING: NetworkMessage_EnterWaypoint >> objectStruct is null");
				return;
			}
			objectStruct.ThisWaypointStruct.MakePlayersEnterWaypoint();
		}
	}
}
