/*
 * Applies a received creature tell state on this machine. The packet carries a creature NetID, a
 * tell-mode byte and a position. The creature is looked up through the game's NetID database, and
 * a missing struct or live creature ends the handler silently. Showing starts the tell, FadingOut
 * stops it, and the body is then moved to the sent position.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkMessage_SetCreatureTellState : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		// ================================ CONST ================================
		private const bool sendNetworkMessage = false;

		public override NetworkMessageID ID { get { return NetworkMessageID.SetCreatureTellState; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			NetworkStruct_NetID_Byte_Vector2 networkStruct = new NetworkStruct_NetID_Byte_Vector2( reader );
			NetID creatureNetID = networkStruct.netID;
			CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct( creatureNetID );
			if ( creatureStruct == null ) { return; }

			Creature creature = creatureStruct.creature;
			// The Unity object test also treats a destroyed creature as missing.
			if ( !creature ) { return; }

			// Any mode other than Showing or FadingOut skips both tell calls, but the position
			// below is still applied.
			CreatureTellMode newTellMode = ( CreatureTellMode ) networkStruct.Byte;
			if ( newTellMode == CreatureTellMode.Showing ) {
				creature.ai.StartTell( false );
			} else if ( newTellMode == CreatureTellMode.FadingOut ) {
				creature.ai.StopTell( false );
			}
			
			creature.body.transform.position = networkStruct.vector2;
		}
	}
}
