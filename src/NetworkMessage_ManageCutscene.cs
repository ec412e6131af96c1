/*
 * Handles cutscene control messages, chosen by an action byte at the front of the packet: starting
 * a scripted sequence, hurrying dialogue, recording skip votes, ending the cutscene and importing
 * custom cutscene data. Skip votes and the natural end both finish through BeginFadingToBlack, and
 * only while the cutscene game state is on the stack.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using InControl;
using LiteNetLib.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Tallowmere2;

public class NetworkMessage_ManageCutscene : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.ManageCutscene;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		// PeekByte reads the action without advancing the reader, so each case that builds a
		// struct starts reading from that same byte.
		switch ((NetworkCutsceneAction)reader.PeekByte())
		{
		case NetworkCutsceneAction.StartCutscene:
		{
			NetworkStruct_Byte_UShort_NetID startCutsceneStruct = new NetworkStruct_Byte_UShort_NetID(reader);
			ScriptedSequenceID scriptedSequenceID = (ScriptedSequenceID)startCutsceneStruct.UShort;
			// The sequence ID travels as a ushort; an ID with no sequence in db is ignored.
			ScriptedSequence scriptedSequence = db.GetScriptedSequence(scriptedSequenceID);
			if (scriptedSequence != null)
			{
				NetID netID = startCutsceneStruct.netID;
				scriptedSequence!.OnPrefabReceivedMessageToStart(netID);
			}
			break;
		}
		case NetworkCutsceneAction.HurryDialogue:
			game.cutscene.dialogueBox.network_hurryUp = true;
			network.waitingToHurryDialogue = false;
			break;
		case NetworkCutsceneAction.VoteToSkip:
		{
			NetworkStruct_Byte_NetIDArray skipVoteStruct = new NetworkStruct_Byte_NetIDArray(reader);
			List<NetID> list_playerNetIDsThatWantToSkipCutscene = gameStruct.playerNetIDsThatWantToSkipCutscene;
			// The received list replaces the local one instead of adding to it, so the count
			// equals the number of NetIDs in this packet.
			list_playerNetIDsThatWantToSkipCutscene.Clear();
			foreach (NetID playerNetID in skipVoteStruct.netIDs)
			{
				list_playerNetIDsThatWantToSkipCutscene.Add(playerNetID);
			}
			Cutscene cutscene = game.cutscene;
			cutscene.UpdatePlayersWantToSkipText();
			// Example: with TotalPlayers 3, two votes only update the text; a third vote starts
			// the fade with the Skip finish type.
			if (list_playerNetIDsThatWantToSkipCutscene.Count >= gameStruct.TotalPlayers && db.gameState_showingCutscene.IsOnStack)
			{
				cutscene!.BeginFadingToBlack(CutsceneFinishType.Skip);
			}
			break;
		}
		case NetworkCutsceneAction.EndCutscene:
			if (db.gameState_showingCutscene.IsOnStack)
			{
				game.cutscene.BeginFadingToBlack(CutsceneFinishType.Natural);
			}
			break;
		case NetworkCutsceneAction.ManageCustomData:
		{
			// The decoded data is stored on the network object before the null check, so it is
			// kept even when it carries no gib list.
			NetworkStruct_StoneOfDiashan_CutsceneData cutsceneData = (network.stoneOfDiashan_cutsceneData = new NetworkStruct_StoneOfDiashan_CutsceneData(reader));
			List<NetworkStruct_NetID_GibStruct> list_creatureNetIDs_importantGibStructs = cutsceneData.list_creatureNetIDs_importantGibStructs;
			if (list_creatureNetIDs_importantGibStructs == null)
			{
				return;
			}
			NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
			foreach (NetworkStruct_NetID_GibStruct creatureNetIDAndGibStruct in list_creatureNetIDs_importantGibStructs)
			{
				GibStruct gibStruct = creatureNetIDAndGibStruct.gibStruct;
				// Each gib struct gets its parent database set before it is inserted.
				gibStruct!.parentNetIDDatabase = netIDDatabase;
				netIDDatabase!.InsertGibStruct(gibStruct);
			}
			break;
		}
		}
	}
}
