/*
 * Gives a TallowClass a NetID and remembers which NetIDDatabase issued or recorded it.
 * AssignNewNetID asks the database for a fresh ID only while the current ID's ushortValue is 0.
 * AssignExistingNetID overwrites both the database and the ID without any check, for an ID taken
 * from an existing struct.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Tallowmere2
{
	public class NetworkedTallowClass : TallowClass
	{
		#region NetID
		[Header("Networked Tallow Class")]
		public NetID netID;

		NetIDDatabase _parentNetIDDatabase;
		
		// Assign new NetID
		public void AssignNewNetID(NetIDDatabase newNetIDDatabase, NetIDType netIDType)
		{
			// A positive ushortValue means an ID is already held, so repeat calls keep the first
			// ID and do not ask the database again.
			if (netID.ushortValue > 0) { return; }
			if (newNetIDDatabase == null)
			{
				Debug.LogError("ERROR: newNetIDDatabase is null");
				return;
			}

			// Assign parent dictionary
			parentNetIDDatabase = newNetIDDatabase;

			// Assign new NetID from GameServer
			netID = parentNetIDDatabase.GetNewNetID(netIDType);
		}

		public void AssignExistingNetID(NetIDDatabase newNetIDDatabase, NetID existingNetID)
		{
			// Assign parent dictionary
			parentNetIDDatabase = newNetIDDatabase;

			// Assign existing NetID from struct
			netID = existingNetID;
		}

		// Property
		public NetIDDatabase parentNetIDDatabase
		{
			get { return _parentNetIDDatabase; }
			set { _parentNetIDDatabase = value; }
		}
		#endregion
	}
}
