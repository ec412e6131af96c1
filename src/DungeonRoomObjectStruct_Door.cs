/*
 * Door variant of the room object record. It adds the door's state, type, timer and an optional
 * scripted sequence to the network stream, and decides whether a creature's carried key can open
 * the door. Opening sets the state to Unlocking and hands off to the DungeonRoomObject_Door
 * component, which drives the animation through this shared timer.
 */
using System;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class DungeonRoomObjectStruct_Door : DungeonRoomObjectStruct
	{
		/// <summary>
		/// These values repeat the base header numbers but are only read inside the extra-data
		/// block, between base header 2 and this block's own 255.
		/// </summary>
		const byte HeaderByte_Door_State = 1;
		const byte HeaderByte_Door_TimerData = 2;
		const byte HeaderByte_DoorType = 3;
		const byte HeaderByte_ScriptedSequenceIDToExecuteOnOpen = 4;

		[Header("DungeonRoomObjectStruct: Door")]
		public DoorState doorState;
		public DoorType doorType;
		public ScriptedSequenceID scriptedSequenceIDToExecuteOnOpen;
		public bool IsSpecialDoor { get { return doorType == DoorType.Special; } }
		protected override bool ConsumesTemporaryItem { get { return true; } }

		public override void DoOpeningSequence(CreatureStruct creatureStruct, bool consumeTempItem)
		{
			if(creatureStruct == null)
			{
				Debug.LogWarning("WARNING: DungeonRoomObjectStruct_Door.DoOpeningSequence: creatureStruct is null.");
				return;
			}

			if(roomObject == null)
			{
				Debug.LogWarning("WARNING: DungeonRoomObjectStruct_Door.DoOpeningSequence: roomObject is null.");
				return;
			}

			doorState = DoorState.Unlocking;
			roomObject.DoOpeningSequence(creatureStruct.creature);

			if(consumeTempItem)
				creatureStruct.UnassignTemporaryItem(true);
		}

		public override bool CanBeActivatedByCreatureStruct(CreatureStruct creatureStruct)
		{
			if(creatureStruct == null)
				return false;

			// Only a Closed door can be activated, and only by a creature holding a temporary
			// item: a white key for a special door, a regular key for any other type.
			if(doorState == DoorState.Closed)
			{
				TemporaryItem tempItem = creatureStruct.currentTemporaryItemPrefab;
				if(tempItem)
				{
					if(IsSpecialDoor)
						return tempItem.id == TemporaryItemID.Key_White;
					else
						return tempItem.id == TemporaryItemID.Key;
				}
			}

			return false;
		}

		protected override bool UsesCustomExtendedData { get { return true; } }


		public Timer timer = new Timer();

		public DungeonRoomObjectStruct_Door(Vector2 newSpawnVector)
		{
			id = DungeonRoomObjectID.Door;
			spawnVector = newSpawnVector;
			doorState = DoorState.Closed;
		}

		public DungeonRoomObjectStruct_Door(NetDataReader reader) { _ImportDataFromReader(reader); }

		protected override void _ImportExtraDataFromReader(NetDataReader reader)
		{
			while(reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch(headerByte)
				{
					case HeaderByte_Door_State:										doorState = (DoorState)reader.GetByte(); break;
					case HeaderByte_Door_TimerData: { var timerData = reader.GetTimerData(); timer.ImportTimerData(timerData); break; }
					case HeaderByte_DoorType:											doorType = (DoorType)reader.GetByte(); break;
					case HeaderByte_ScriptedSequenceIDToExecuteOnOpen: scriptedSequenceIDToExecuteOnOpen = (ScriptedSequenceID)reader.GetUShort(); break;
					case 255:							return;
				}
			}
		}

		protected override void _AddBytesToWriter(NetDataWriter writer)
		{
			// State is always written. The timer, a non-Regular type and a non-Null sequence id
			// are written only when set, so on reading, any that are absent keep the values the
			// instance already holds.
			writer.Put(HeaderByte_Door_State);
			writer.Put((byte)doorState);

			if(!timer.IsDone)
			{
				writer.Put(HeaderByte_Door_TimerData);
				writer.Put(timer.TimerData);
			}

			if(doorType != DoorType.Regular)
			{
				writer.Put(HeaderByte_DoorType);
				writer.Put((byte)doorType);
			}

			if(scriptedSequenceIDToExecuteOnOpen != ScriptedSequenceID.Null)
			{
				writer.Put(HeaderByte_ScriptedSequenceIDToExecuteOnOpen);
				writer.Put((ushort)scriptedSequenceIDToExecuteOnOpen);
			}

			writer.Put((byte)255);
		}

		protected override void _ApplyValuesToDungeonRoomObject(DungeonRoomObject roomObject)
		{
			var door = roomObject.ThisDoor;
			door.doorStruct = this;

			TimerData timerData = null;
			// A finished timer passes null, so SetDoorState keeps the fresh duration it sets for
			// the state instead of importing finished timing.
			if(!timer.IsDone) { timerData = timer.TimerData; }

			door.SetDoorState(doorState, timerData);
			door.mainSpriteRenderer.sprite = IsSpecialDoor ? db2.doorSprite_specialWhite : db2.doorSprite_regular;
		}
	}
}
