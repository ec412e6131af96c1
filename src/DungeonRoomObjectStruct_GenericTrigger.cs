/*
 * Record for a trigger object whose only extra state is an enabled flag, always written inside the
 * extra-data block and read back up to the block's 255 terminator.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomObjectStruct_GenericTrigger : DungeonRoomObjectStruct
	{
		public const byte HeaderByte_Enabled = 1;

		protected override bool UsesCustomExtendedData { get { return true; } }

		/// <summary>
		/// Defaults to true, so a block without header 1 leaves the trigger enabled.
		/// </summary>
		public bool enabled = true;

		public DungeonRoomObjectStruct_GenericTrigger(DungeonRoomObjectID newObjectID, Vector2 newSpawnVector, bool enableTrigger)
		{
			id = newObjectID;
			spawnVector = newSpawnVector;
			enabled = enableTrigger;
		}

		public DungeonRoomObjectStruct_GenericTrigger(NetDataReader reader) { _ImportDataFromReader(reader); }

		protected override void _ImportExtraDataFromReader(NetDataReader reader)
		{
			while(reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch(headerByte)
				{
					case HeaderByte_Enabled:									enabled = reader.GetBool(); break;
					case 255:			return;
				}
			}
		}

		protected override void _AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(HeaderByte_Enabled);
			writer.Put(enabled);

			writer.Put((byte)255);
		}

		protected override void _ApplyValuesToDungeonRoomObject(DungeonRoomObject roomObject)
		{
			// The cast requires the room object to be a DungeonRoomObject_GenericTrigger. Applying
			// the record shows or hides the trigger's whole GameObject according to enabled.
			DungeonRoomObject_GenericTrigger theTrigger = (DungeonRoomObject_GenericTrigger)roomObject;
			theTrigger.triggerStruct = this;
			theTrigger.gameObject.SetActive(enabled);
		}
	}
}
