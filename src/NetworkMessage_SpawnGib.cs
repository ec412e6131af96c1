/*
 * Creates a gib from a received GibStruct. The struct is parented to this game's NetID database
 * and inserted there, then told to instantiate its Gib object. Insertion comes first, so the
 * record is in the database when the object is built.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
	public class NetworkMessage_SpawnGib : NetworkMessage {
		public override NetworkMessageID ID { get { return NetworkMessageID.SpawnGib; } }

		// ================================ MESSAGE PROCESSING ================================
		public override void ProcessReceivedPacket( NetworkPeer recipient, NetPeer sender, NetDataReader reader, GameStruct gameStruct ) { // Important that this can be received over and over without consequence
			GibStruct structOfTheGib = GibStruct.NewFromReader( reader );

			NetIDDatabase newNetIDDatabase = gameStruct.netIDDatabase;
			structOfTheGib.parentNetIDDatabase = newNetIDDatabase;
			newNetIDDatabase.InsertGibStruct( structOfTheGib );
			structOfTheGib.InstantiateGib();
		}
	}
}
