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
		NetworkStruct_NetID_NetID_UShort networkStruct_NetID_NetID_UShort = new NetworkStruct_NetID_NetID_UShort(reader);
		NetID netIDA = networkStruct_NetID_NetID_UShort.netIDA;
		CreatureStruct creatureStruct = gameStruct.netIDDatabase.GetCreatureStruct(netIDA);
		if (creatureStruct == null)
		{
			return;
		}
		NetID netIDB = networkStruct_NetID_NetID_UShort.netIDB;
		CharacterClassID characterClassID = (CharacterClassID)networkStruct_NetID_NetID_UShort.UShort;
		CharacterClass characterClassByID = db.GetCharacterClassByID(characterClassID);
		Action_SelectStartingWeapon.SELECT_STARTING_WEAPON(creatureStruct, characterClassByID, netIDB);
	}
}
