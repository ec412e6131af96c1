/*
 * Serializable room state for a trap, built on DungeonRoomObjectStruct. It is built either from a
 * NetDataReader or from a prefab, spawn vector, position ID and seed factory, and the seed factory
 * rolls a random Z rotation for traps that use one. NewStructForPinwheel adds world positions and
 * lerp data. Extra data goes out as tagged fields, each a header byte followed by its value, with
 * fields at their default values left out and 255 closing the list. The reader loops over headers
 * until it meets that marker or runs out of bytes. Applying the struct to a room object links the
 * live Trap back to it.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2 
{
	[Serializable]
	public class TrapStruct : DungeonRoomObjectStruct, IAlterantUser
	{
		#region Header Bytes
		/// <summary>
		/// The writer and the reader both match on these bytes, so a new field needs a unique byte
		/// handled in both methods, and 255 is reserved as the end marker.
		/// </summary>
		const byte HeaderByte_Trap_PositionID			= 0x01;
		const byte HeaderByte_Trap_Timer				= 0x02;
		const byte HeaderByte_Trap_WorldPositions		= 0x03;
		const byte HeaderByte_Trap_LerpPhase			= 0x04;
		const byte HeaderByte_Trap_LerpDuration			= 0x05;
		const byte HeaderByte_Trap_SpinningTrapZRotation= 0x06;
		const byte HeaderByte_EndOfBytes				= 255;
		#endregion

		[Header("DungeonRoomObjectStruct: Trap")]
		public TrapPositionID positionID;

		[Header("Assigned @ Runtime")]
		public Trap trap;
		public Timer timer = new Timer();

		[Header("Assigned @ Runtime - World Position Stuff")]
		public Vector2 worldPositionA;
		public Vector2 worldPositionB;
		public LerpPhase lerpPhase;
		public float lerpDuration;
		[SerializeField] protected AlterantTracker alterantTracker = new AlterantTracker();
		
		public float spinningTrapZRotation;
		
		/// <summary>
		/// The tracker's user is set before the import runs.
		/// </summary>
		public TrapStruct(NetDataReader reader) { alterantTracker.alterantUser = this; _ImportDataFromReader (reader); }
		public TrapStruct(Trap trapPrefab, Vector2 newSpawnVector, TrapPositionID newPositionID, SeedFactory seedFactory)
		{
			alterantTracker.alterantUser = this;
			_CONSTRUCTOR_ApplyBaseValuesFromDungeonRoomObject(trapPrefab, newSpawnVector);

			positionID = newPositionID;

			// Other traps keep a rotation of 0, which the writer then leaves out.
			if(trapPrefab.UsesZRotation)
				spinningTrapZRotation = seedFactory.GetRandomFloat(0f, 360f);
		}
		
		public static TrapStruct NewStructForPinwheel(	Trap trapPrefab,
														Vector2 newSpawnVector,
														TrapPositionID newPositionID,
														Vector2 newWorldPositionA,
														Vector2 newWorldPositionB, 
														LerpPhase newLerpPhase,
														float newLerpDuration,
														SeedFactory seedFactory
													 )
		{
			// The base constructor runs first, so the pinwheel also gets the position ID and the
			// rolled rotation before its lerp fields are set.
			TrapStruct returnValue							= new TrapStruct(trapPrefab, newSpawnVector, newPositionID, seedFactory);
			returnValue.worldPositionA						= newWorldPositionA;
			returnValue.worldPositionB						= newWorldPositionB;
			returnValue.lerpPhase							= newLerpPhase;
			returnValue.lerpDuration						= newLerpDuration;
			return returnValue;
		}

		public void QueueAlterantsForRebuilding()
		{
			// When no live trap is attached yet, nothing is queued.
			if(trap)
				trap.alterantRebuilder.QueueForRebuilding(AlterantRebuildFilter.empty);
		}

		public override TrapStruct ThisTrapStruct			{ get { return this; } }
		public DungeonRoomObject Prefab						{ get { return db.GetDungeonRoomObjectPrefab(id); } }
		/// <summary>
		/// Only the pinwheel ID writes world positions.
		/// </summary>
		public bool UsesWorldPositions						{ get { return id == DungeonRoomObjectID.Trap_Pinwheel; } }
		public CreatureStruct ThisCreatureStruct			{ get { return null; } }
		public AlterantTracker AlterantTracker				{ get { return alterantTracker; } }

		protected override bool UsesCustomExtendedData => true;
			
		protected override void _ImportExtraDataFromReader(NetDataReader reader)
		{
			// Reading stops at the end marker or when no bytes are left.
			while(reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();

				switch(headerByte)
				{
					case HeaderByte_Trap_PositionID:			positionID							= (TrapPositionID)(reader.GetByte()); break;
					case HeaderByte_Trap_Timer:					TimerData timerData					= reader.GetTimerData(); timer.ImportTimerData(timerData); break;
					// A is read before B, in the same order the writer puts them.
					case HeaderByte_Trap_WorldPositions:		worldPositionA						= reader.GetVector2(); worldPositionB = reader.GetVector2(); break;
					case HeaderByte_Trap_LerpPhase:				lerpPhase							= (LerpPhase)(reader.GetByte()); break;
					case HeaderByte_Trap_LerpDuration:			lerpDuration						= reader.GetFloat(); break;
					case HeaderByte_Trap_SpinningTrapZRotation:	spinningTrapZRotation				= reader.GetFloat(); break;
					case HeaderByte_EndOfBytes: return;
				}
			}
		}
			
		protected override void _AddBytesToWriter(NetDataWriter writer)
		{
			// A field that is left out keeps its initial value when imported, so it must be a
			// default the reader can rely on.
			if(positionID != TrapPositionID.Null)
			{
				writer.Put(HeaderByte_Trap_PositionID);
				writer.Put((byte)(positionID));
			}

			// The timer is sent only while it is still running.
			if(timer.IsDone == false)
			{
				writer.Put(HeaderByte_Trap_Timer);
				writer.Put(timer.TimerData);
			}

			if(UsesWorldPositions)
			{
				writer.Put(HeaderByte_Trap_WorldPositions);
				writer.Put(worldPositionA);
				writer.Put(worldPositionB);
			}

			// The enum's zero value is left out.
			if((byte)(lerpPhase) != 0)
			{
				writer.Put(HeaderByte_Trap_LerpPhase);
				writer.Put((byte)(lerpPhase));
			}

			if(lerpDuration > 0f)
			{
				writer.Put(HeaderByte_Trap_LerpDuration);
				writer.Put(lerpDuration);
			}

			// A rotation of exactly 0 is left out and comes back as 0.
			if(spinningTrapZRotation != 0f)
			{
				writer.Put(HeaderByte_Trap_SpinningTrapZRotation);
				writer.Put(spinningTrapZRotation);
			}

			// end of bytes!
			writer.Put(HeaderByte_EndOfBytes);
		}

		protected override void _ApplyValuesToDungeonRoomObject(DungeonRoomObject roomObject)
		{
			// The cast throws if the room object is not a Trap.
			trap							= (Trap)(roomObject);
			trap.transform.parent			= game.dungeonRoom.trapContainer;
			trap.trapStruct					= this;
			// trapStruct is assigned before SetRuntimeVars, so that call can already reach this
			// struct.
			trap.SetRuntimeVars(positionID);
		}
	}
}
