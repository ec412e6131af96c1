/*
 * Plays a dungeon room object's opening sequence for a creature, with that creature marked as the
 * source. Both NetIDs must resolve, and the object must accept activation by that creature.
 */
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class NetworkMessage_InteractWithDungeonRoomObject : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.InteractWithDungeonRoomObject;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer recipient,
			NetPeer sender,
			NetDataReader reader,
			GameStruct gameStruct
		) {
			NetworkStruct_NetID_NetID				readStruct					= new NetworkStruct_NetID_NetID(reader);
			NetID									creatureNetID				= readStruct.netIDA;
			NetID									objectNetID					= readStruct.netIDB;
			// The object is removed from the device's waiting set before any lookup, so the wait
			// ends even when the creature or object is unknown or activation is refused.
			device.objectStructNetIDsWeAreWaitingFor.Remove(objectNetID);

			NetIDDatabase							netIDDatabase				= gameStruct.netIDDatabase;
			CreatureStruct							creatureStruct				= netIDDatabase.GetCreatureStruct(creatureNetID);
			if (creatureStruct == null) { return; }

			DungeonRoomObjectStruct					dungeonRoomObjectStruct		= netIDDatabase.GetDungeonRoomObjectStruct(objectNetID);
			if (dungeonRoomObjectStruct == null) { return; }
			if (!dungeonRoomObjectStruct.CanBeActivatedByCreatureStruct(creatureStruct)) { return; }

			bool isSource = true;
			dungeonRoomObjectStruct.DoOpeningSequence(creatureStruct, isSource);
		}
	}
}
