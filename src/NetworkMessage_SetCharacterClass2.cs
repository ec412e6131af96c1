/*
 * Applies a chosen character class and starting weapon to a creature. The packet holds the
 * creature NetID, the starting weapon NetID and the class ID as a ushort. The class is resolved
 * through db and the work is handed to Action_SelectStartingWeapon.SELECT_STARTING_WEAPON. An
 * unknown creature ends processing.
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

public class NetworkMessage_SetCharacterClass2 : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.SetCharacterClass2;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_NetID_NetID_UShort readStruct = new NetworkStruct_NetID_NetID_UShort(reader);
		NetID creatureNetID = readStruct.netIDA;
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(creatureNetID);
		if (creatureStruct == null)
		{
			return;
		}
		NetID startingWeaponNetID = readStruct.netIDB;
		CharacterClassID characterClassID = (CharacterClassID)readStruct.UShort;
		CharacterClass characterClassByID = db.GetCharacterClassByID(characterClassID);
		Action_SelectStartingWeapon.SELECT_STARTING_WEAPON(creatureStruct, characterClassByID, startingWeaponNetID);
	}
}
