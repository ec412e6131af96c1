/*
 * Moves a networked gib to a received position and velocity. The GibStruct record is updated even
 * when no Gib object exists, so its stored values stay current. A live Gib, if present, also gets
 * its transform and rigidbody set directly.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkMessage_SetGibPosition : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get { return NetworkMessageID.SetGibPosition; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) {
			NetworkStruct_NetID_Vector2_Vector2 networkStruct = new NetworkStruct_NetID_Vector2_Vector2( reader );
			NetID gibNetID = networkStruct.netID;
			GibStruct gibStruct = gameStruct.netIDDatabase.GetGibStruct( gibNetID );
			if ( gibStruct == null ) { return; }

			Vector2 newPosition = networkStruct.vector2A;
			Vector2 newVelocity = networkStruct.vector2B;
			gibStruct.position = newPosition;
			gibStruct.velocity = newVelocity;
			Gib gib = gibStruct.gib;
			// The Unity object test skips a Gib that is missing or destroyed, leaving only the
			// struct updated.
			if ( gib ) {
				gib.transform.position = newPosition;
				gib.thisRigidbody.velocity = newVelocity;
			}
		}
	}
}
