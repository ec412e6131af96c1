/*
 * Gives a creature a temporary item taken from an important gib. Both are looked up by NetID, and
 * the item prefab is chosen from the gib's profile by the gib's ID. The prefab is stored on the
 * creature struct, then the gib is removed from the database and returned to its pool.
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

public class NetworkMessage_PickUpTemporaryItem : NetworkMessage, INetworkMessage_SenderMustHaveGameStruct
{
	public override NetworkMessageID ID
	{
		get
		{
			return NetworkMessageID.PickUpTemporaryItem;
		}
	}

	public override void ProcessReceivedPacket(NetworkPeer? recipient, global::LiteNetLib.NetPeer? sender, global::LiteNetLib.Utils.NetDataReader reader, GameStruct gameStruct)
	{
		NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
		NetworkStruct_NetID_NetID readStruct = new NetworkStruct_NetID_NetID(reader);
		NetID creatureNetID = readStruct.netIDA;
		CreatureStruct creatureStruct = netIDDatabase.GetCreatureStruct(creatureNetID);
		if (creatureStruct != null)
		{
			NetID gibNetID = readStruct.netIDB;
			GibStruct gibStruct = netIDDatabase.GetGibStruct(gibNetID);
			// Gibs that are missing or not marked important are ignored without a log; only a
			// found important gib with no spawned object logs a warning.
			if (gibStruct != null && gibStruct.isImportant)
			{
				GibID id = gibStruct.id;
				Gib gib = gibStruct.gib;
				if (gib == null)
				{
					Debug.LogWarning("WARNING: NetworkMessage_PickUpTemporaryItem >> gib is null");
					return;
				}
				TemporaryItem temporaryItemPrefab = gib!.profile.GetTemporaryItemPrefab(id);
				creatureStruct.currentTemporaryItemPrefab = temporaryItemPrefab;
				creatureStruct!.creature!.HoldTemporaryItemIfNeeded();
				// The prefab is read before this call because the gib goes back to the pool here.
				gib!.RemoveFromNetIDDatabaseAndReturnToPool();
			}
		}
	}
}
