/*
 * Starts the death sequence when all players have died. The game struct is told first, then the
 * packet's uint, ushort and float are passed unchanged to youHaveDied.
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

public class NetworkMessage_PerformYouHaveDiedSequence : NetworkMessage
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.PerformYouHaveDiedSequence;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetworkStruct_UInt_UShort_Float readStruct = new NetworkStruct_UInt_UShort_Float(reader);
		gameStruct.OnAllPlayersDied();
		game.youHaveDied.OnAllPlayerCreaturesDied(readStruct.UInt, readStruct.UShort, readStruct.Float);
	}
}
