/*
 * Grants a blessing. It first stores the received kitten shelf in the game's shelf list at the
 * shelf's own left-to-right index, then passes the blessing looked up by id to the game struct.
 */
using System.Linq;

using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public class NetworkMessage_GrantBlessing : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.GrantBlessing;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer recipient,
			NetPeer sender,
			NetDataReader reader,
			GameStruct gameStruct
		) {
			NetworkStruct_UShort_KittenShelfStruct	readStruct		= new NetworkStruct_UShort_KittenShelfStruct(reader);
			BlessingID								blessingID		= (BlessingID)readStruct.UShort;
			KittenShelfStruct						kittenShelfStruct	= readStruct.kittenShelfStruct;
			sbyte									leftToRightIndex	= kittenShelfStruct.leftToRightIndex;
			// The index is signed, so negative or too-large values are ignored and the shelf list
			// stays as is. For example, index 2 with three shelves replaces the third.
			if (leftToRightIndex >= 0 && leftToRightIndex < gameStruct.kittenShelfStructs.Count()) {
				gameStruct.kittenShelfStructs[leftToRightIndex]			= kittenShelfStruct;
			}

			Debug.Log("NetworkMessage_GrantBlessing: Received message for blessingID " + blessingID);

			Blessing								blessing		= db.GetBlessing(blessingID);
			gameStruct.ReceiveBlessing(blessing, out kittenShelfStruct);
		}
	}
}
