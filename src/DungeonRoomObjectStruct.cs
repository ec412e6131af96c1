/*
 * Networked record for a dungeon room object: it is written to and read from LiteNetLib byte
 * streams and applied onto the live DungeonRoomObject component. A stream starts with the object
 * id as a ushort, then header-tagged fields, then a closing 255 byte. Subclasses add their own
 * block under header 2 through the paired _AddBytesToWriter and _ImportExtraDataFromReader
 * overrides. ApplyValuesToDungeonRoomObject links the struct and the component both ways, then
 * lets the subclass push its state.
 */
using System;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class DungeonRoomObjectStruct : NetworkedTallowClass
	{
		const byte HeaderByte_SpawnVector = 1;
		const byte HeaderByte_EXTRA_CUSTOM_DATA = 2;
		const byte HeaderByte_ParentDungeonRoomNetID = 3;
		const byte HeaderByte_NetID = 4;
		const byte HeaderByte_Tag = 5;

		[Header("DungeonRoomObject Struct")]
		public DungeonRoomObjectID id;
		public Vector2 spawnVector;
		public NetID parentDungeonRoomNetID;
		public TagID tagID;

		[Header("Assigned @ Runtime")]
		public DungeonRoomObject roomObject;

		public virtual CorridorStruct ThisCorridorStruct { get { return null; } }

		protected virtual bool ConsumesTemporaryItem { get { return false; } }
		public virtual void DoOpeningSequence(CreatureStruct creatureStruct, bool consumeTempItem) { }
		public virtual bool CanBeActivatedByCreatureStruct(CreatureStruct creatureStruct) { return false; }

		public DungeonRoomStruct ParentDungeonRoomStruct { get { return parentNetIDDatabase.GetDungeonRoomStruct(parentDungeonRoomNetID); } }
		protected virtual bool UsesCustomExtendedData { get { return false; } }

		public virtual DungeonRoomObjectID OppositeObjectID { get { return DungeonRoomObjectID.Null; } }






		public virtual WaypointStruct ThisWaypointStruct { get { return null; } }
		public virtual TrapStruct ThisTrapStruct { get { return null; } }

		public static DungeonRoomObjectStruct NewFromReader(NetDataReader reader)
		{
			// PeekUShort reads the id without advancing, so the struct constructor chosen by the
			// prefab reads the same id again in _ImportDataFromReader.
			DungeonRoomObjectID structID = (DungeonRoomObjectID)reader.PeekUShort();

			DungeonRoomObjectStruct output = Database.Global.GetDungeonRoomObjectPrefab(structID).CreateObjectStructFromReader(reader);
			return output;
		}

		protected virtual void _AddBytesToWriter(NetDataWriter writer) { }

		public DungeonRoomObjectStruct() { }
		public DungeonRoomObjectStruct(DungeonRoomObjectID newID, Vector2 newSpawnVector)
		{
			id = newID;
			spawnVector = newSpawnVector;
		}

		public DungeonRoomObjectStruct(DungeonRoomObject roomObject, Vector2 newSpawnVector)
		{
			_CONSTRUCTOR_ApplyBaseValuesFromDungeonRoomObject(roomObject, newSpawnVector);
		}

		protected void _CONSTRUCTOR_ApplyBaseValuesFromDungeonRoomObject(DungeonRoomObject roomObject, Vector2 newSpawnVector)
		{
			id = roomObject.id;
			spawnVector = newSpawnVector;
		}

		public void ApplyValuesToDungeonRoomObject(DungeonRoomObject newRoomObject)
		{
			// The link is set in both directions before the subclass hook runs, so overrides can
			// rely on roomObject.objectStruct already pointing here.
			roomObject = newRoomObject;
			roomObject.objectStruct = this;

			roomObject.spawnVector = spawnVector;

			if(tagID != TagID.Null)
				roomObject.gameObject.tag = db.tags[tagID];

			_ApplyValuesToDungeonRoomObject(roomObject);
		}

		protected virtual void _ApplyValuesToDungeonRoomObject(DungeonRoomObject roomObject) { }

		public DungeonRoomObjectStruct(NetDataReader reader) { _ImportDataFromReader(reader); }
		public void _ImportDataFromReader(NetDataReader reader)
		{
			id = (DungeonRoomObjectID)reader.GetUShort();

			// Reads tagged fields until the 255 terminator or the end of the data. Header 0 is
			// skipped, and unknown headers are logged before the loop moves to the next byte.
			// Header 2 hands the reader to the subclass, which consumes its block up to its own
			// 255 before this loop resumes.
			while(reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();

				switch(headerByte)
				{
					case HeaderByte_SpawnVector:						spawnVector = reader.GetVector2(); break;
					case HeaderByte_ParentDungeonRoomNetID:	parentDungeonRoomNetID = new NetID(reader); break;
					case HeaderByte_EXTRA_CUSTOM_DATA:			_ImportExtraDataFromReader(reader); break;
					case HeaderByte_NetID:									netID = new NetID(reader); break;
					case HeaderByte_Tag:										tagID = (TagID)reader.GetUShort(); break;
					case 255:		return;

					case 0:
						break;
					default:
						Debug.LogError("ERROR: DungeonRoomObjectStruct._ImportDataFromReader does not have a case for header byte " + headerByte);
						break;
				}
			}
		}

		protected virtual void _ImportExtraDataFromReader(NetDataReader reader) { } // Overridden in DungeonRoomObjectStruct_Door

		public void AddBytesToWriter(NetDataWriter writer)
		{
			// Layout for a tagged door: ushort id, 1 + Vector2, 3 + parent NetID, 2 + door block
			// ending in 255, 4 + NetID, 5 + ushort tag, then 255. The extra block is left out when
			// UsesCustomExtendedData is false, and the tag is left out when tagID is Null.
			writer.Put((ushort)id);



			writer.Put(HeaderByte_SpawnVector);							writer.Put(spawnVector);
			writer.Put(HeaderByte_ParentDungeonRoomNetID); parentDungeonRoomNetID.AddBytesToWriter(writer);
			if(UsesCustomExtendedData) { writer.Put(HeaderByte_EXTRA_CUSTOM_DATA); _AddBytesToWriter(writer); }

			writer.Put(HeaderByte_NetID);										netID.AddBytesToWriter(writer);
			if(tagID != TagID.Null) { writer.Put(HeaderByte_Tag); writer.Put((ushort)tagID); }

			writer.Put((byte)255);
		}
	}
}
