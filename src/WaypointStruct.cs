/*
 * Holds network and save data for a waypoint room object: the waypoint it leads to by NetID, its
 * visual style and an optional room sequence. The extra fields are serialised as tagged values
 * ending in 255. Applying the struct to a waypoint room object hands that object this struct and
 * its style. MakePlayersEnterWaypoint starts the waypoint game state for this waypoint.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	[System.Serializable()]
	public class WaypointStruct : DungeonRoomObjectStruct
	{
		const byte HeaderByte_TargetWaypointNetID = 1;
		const byte HeaderByte_WaypointStyle = 2;
		const byte HeaderByte_DungeonRoomSequenceID = 3;
		
		[Header("Waypoint Struct")]
		public NetID targetWaypointNetID;
		public WaypointStyle style;
		public DungeonRoomSequenceID sequenceID;
		
		protected override bool UsesCustomExtendedData
		{
			get
			{
				return true;
			}
		}
		
#region basic
		public WaypointStruct(DungeonRoomObjectID newID, Vector2 newSpawnVector, NetID newTargetWaypointNetID)
		{
			id = newID;
			spawnVector = newSpawnVector;
			targetWaypointNetID = newTargetWaypointNetID;
		}
#endregion
		
#region importing/exporting
		public WaypointStruct(NetDataReader reader)
		{
			_ImportDataFromReader(reader);
		}
#endregion
		
#region more stuff
		public DungeonRoomSequence Sequence
		{
			get
			{
				if (sequenceID != DungeonRoomSequenceID.Null)
					return db2.GetDungeonRoomSequence(sequenceID);
				
				return null;
			}
		}
		
		public void MakePlayersEnterWaypoint()
		{
			GameStruct currentGameStruct = game.currentGameStruct;
			
			// Outside the home room, the waypoint for room number 0 is retargeted to this
			// waypoint's NetID before the game state is pushed.
			if (currentGameStruct.CurrentDungeonRoomStruct.roomID != DungeonRoomID.HomeRoom)
			{
				WaypointStruct waypointStruct = currentGameStruct.netIDDatabase.GetWaypointStructForRoomNumber(0);
				waypointStruct.targetWaypointNetID = netID;
			}
			
			GameState_UsingWaypoint gameState_usingWaypoint = db2.gameState_usingWaypoint;
			gameState_usingWaypoint.waypointStruct = this;
			gameState_usingWaypoint.AddToStack();
		}
		
		public override WaypointStruct ThisWaypointStruct
		{
			get
			{
				return this;
			}
		}
		
		public WaypointStruct ConnectedWaypointStruct
		{
			get
			{
				// A target NetID of 0 means no link. The lookup goes through ThisWaypointStruct,
				// so the target must resolve to a struct that returns a waypoint.
				if (targetWaypointNetID.ushortValue == 0)
					return null;
				
				return parentNetIDDatabase.GetDungeonRoomObjectStruct(targetWaypointNetID).ThisWaypointStruct;
			}
		}
#endregion
		
#region DungeonRoomObjectStruct
		protected override void _ImportExtraDataFromReader(NetDataReader reader)
		{
			// Reads extra fields until the data runs out or tag 255 appears; an unlisted tag is
			// taken as a single byte with no payload, and NetID reads its own bytes.
			while (reader.AvailableBytes > 0)
				switch (reader.GetByte())
				{
					case HeaderByte_TargetWaypointNetID:
						targetWaypointNetID = new NetID(reader);
						break;
						
					case HeaderByte_WaypointStyle:
						style = (WaypointStyle)reader.GetByte();
						break;
						
					case HeaderByte_DungeonRoomSequenceID:
						sequenceID = (DungeonRoomSequenceID)reader.GetUShort();
						break;
						
					case 255:
						return;
				}
		}

		protected override void _AddBytesToWriter(NetDataWriter writer)
		{
			// The target NetID is written every time, even when it is 0; style and sequence are
			// written only when set.
			writer.Put(HeaderByte_TargetWaypointNetID);
			targetWaypointNetID.AddBytesToWriter(writer);
			
			if (style != 0)
			{
				writer.Put(HeaderByte_WaypointStyle);
				writer.Put((byte)style);
			}

			if (sequenceID != DungeonRoomSequenceID.Null)
			{
				writer.Put(HeaderByte_DungeonRoomSequenceID);
				writer.Put((ushort)sequenceID);
			}
			
			writer.Put((byte)255);
		}
		
		protected override void _ApplyValuesToDungeonRoomObject(DungeonRoomObject roomObject)
		{
			// The cast throws an InvalidCastException if the object is not a
			// DungeonRoomObject_Waypoint.
			DungeonRoomObject_Waypoint waypoint = (DungeonRoomObject_Waypoint)roomObject;
			waypoint.waypointStruct = this;
			waypoint.SetStyle(style);
		}
#endregion
	}
}
