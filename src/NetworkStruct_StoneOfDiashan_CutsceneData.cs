/*
 * Carries one cutscene action's custom data: a list of creature NetIDs and a list of
 * NetID-plus-gib entries, each preceded on the wire by a one-byte count. The building constructor
 * sets the action to ManageCustomData and derives both counts from the lists. AddBytesToWriter
 * writes the action, then a count and its entries, then the other count and its entries. The
 * reader constructor reads that same sequence back and turns a zero count into a null list.
 */
using System.Collections.Generic;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	// Struct containing custom data for the Stone of Diashan cutscene, such as exactly which creatures to kill
	[System.Serializable]
	public struct NetworkStruct_StoneOfDiashan_CutsceneData : INetworkMessageStruct
	{
		public NetworkCutsceneAction cutsceneAction;
		public byte totalCreatureNetIDsToSlay;
		public List<NetID> creatureNetIDsToSlay;
		public byte totalImportantGibStructs;
		public List<NetworkStruct_NetID_GibStruct> list_creatureNetIDs_importantGibStructs;
		
		public NetworkStruct_StoneOfDiashan_CutsceneData
		(
			List<NetID> newCreatureNetIDsToSlay,
			List<NetworkStruct_NetID_GibStruct> newList_creatureNetIDs_importantGibStructs
		)
		{
			this.cutsceneAction = NetworkCutsceneAction.ManageCustomData;
			this.creatureNetIDsToSlay = newCreatureNetIDsToSlay;
			// A null list gives a count of 0. The cast keeps only the low 8 bits, so each list
			// must hold at most 255 entries for the count to match what is written.
			this.totalCreatureNetIDsToSlay = (byte)(this.creatureNetIDsToSlay == null ? 0 : this.creatureNetIDsToSlay.Count);
			this.list_creatureNetIDs_importantGibStructs = newList_creatureNetIDs_importantGibStructs;
			this.totalImportantGibStructs = (byte)(this.list_creatureNetIDs_importantGibStructs == null ? 0 : this.list_creatureNetIDs_importantGibStructs.Count);
		}

		/// <summary>
		/// Builds data with two empty lists rather than nulls, so both counts are 0 and the writer
		/// emits only the action byte and two zero counts.
		/// </summary>
		public static NetworkStruct_StoneOfDiashan_CutsceneData Empty
		{
			get
			{
				List<NetID> newCreatureNetIDsToSlay = new List<NetID>();
				List<NetworkStruct_NetID_GibStruct> newList_creatureNetIDs_importantGibStructs = new List<NetworkStruct_NetID_GibStruct>();
				return new NetworkStruct_StoneOfDiashan_CutsceneData(newCreatureNetIDsToSlay, newList_creatureNetIDs_importantGibStructs);
			}
		}

		public override string ToString()
		{
			return "NetworkStruct_StoneOfDiashan_CutsceneData: " +
				"totalCreatureNetIDsToSlay: " + totalCreatureNetIDsToSlay +
				". totalImportantGibStructs: " + totalImportantGibStructs;
		}

		public NetworkStruct_StoneOfDiashan_CutsceneData(NetDataReader reader)
		{
			cutsceneAction = (NetworkCutsceneAction)reader.GetByte();

			// Creature netIDs to slay
			totalCreatureNetIDsToSlay = reader.GetByte();
			// A zero count reads no entries and leaves the list null rather than empty, so
			// consumers must check for null; data built by Empty arrives with null lists.
			if (totalCreatureNetIDsToSlay > 0)
			{
				creatureNetIDsToSlay = new List<NetID>();
				for (byte i = 0; i < totalCreatureNetIDsToSlay; i++)
				{
					NetID thisNetID = new NetID(reader);
					creatureNetIDsToSlay.Add(thisNetID);
				}
			}
			else
			{
				creatureNetIDsToSlay = null;
			}
			
			// Important gib structs
			totalImportantGibStructs = reader.GetByte();
			if (totalImportantGibStructs > 0)
			{
				list_creatureNetIDs_importantGibStructs = new List<NetworkStruct_NetID_GibStruct>();
				for (byte i = 0; i < totalImportantGibStructs; i++)
				{
					NetworkStruct_NetID_GibStruct thisGibStruct = new NetworkStruct_NetID_GibStruct(reader);
					list_creatureNetIDs_importantGibStructs.Add(thisGibStruct);
				}
			}
			else
			{
				list_creatureNetIDs_importantGibStructs = null;
			}
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put((byte)cutsceneAction);

			// Creature netIDs to slay
			writer.Put(totalCreatureNetIDsToSlay);
			// The stored count, not the list's current length, decides whether and how many
			// entries follow, so the lists must not change after construction.
			if (totalCreatureNetIDsToSlay > 0)
			{
				foreach (NetID creature in creatureNetIDsToSlay)
				{
					creature.AddBytesToWriter(writer);
				}
			}
			
			// Important gib structs
			writer.Put(totalImportantGibStructs);
			if (totalImportantGibStructs > 0)
			{
				foreach (var gibStruct in list_creatureNetIDs_importantGibStructs)
				{
					gibStruct.AddBytesToWriter(writer);
				}
			}
		}
	}
}
