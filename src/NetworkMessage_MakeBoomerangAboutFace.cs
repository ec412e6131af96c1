/*
 * Reverses a boomerang thrown by the creature named by the NetID. It finds the boomerang by
 * scanning every game object with the boomerang tag and comparing each projectile's parent
 * creature NetID.
 */
using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public class NetworkMessage_MakeBoomerangAboutFace : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.MakeBoomerangAboutFace;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer				recipient,
			NetPeer					sender,
			NetDataReader			reader,
			GameStruct				gameStruct
		) {
			NetID					netID			= new NetID(reader);
			CreatureStruct			creatureStruct	= gameStruct.netIDDatabase.GetCreatureStruct(netID);
			if (creatureStruct == null) { return; }
			if (!creatureStruct.creature) { return; }

			// The scan covers the whole scene on each message. Only the first matching boomerang
			// is turned before returning, so other boomerangs from the same creature are left as
			// they are.
			GameObject[] boomerangs = GameObject.FindGameObjectsWithTag("Projectile_Boomerang");
			foreach (GameObject boomerangGO in boomerangs) {
				Projectile_Boomerang boomerang	= boomerangGO.GetComponent<Projectile_Boomerang>();
				ProjectileStruct projectileStruct	= boomerang.ProjectileStruct;
				if (projectileStruct != null) {
					if (projectileStruct.parentCreatureNetID == netID) {
						boomerang.MakeBoomerangAboutFace(out bool success);
						return;
					}
				}
			}
		}
	}
}
