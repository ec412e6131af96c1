/*
 * Holds one timestamped action event together with the creature's position at that moment, and
 * converts it to and from a tagged byte layout for LiteNetLib. Writing puts each field after its
 * own header byte and ends with HeaderByte_End; reading loops over header bytes until that end
 * byte, so several records can follow each other in one stream. ApplyToCreatureBody replays the
 * event by snapping the body to the stored position and then setting its jump, movement or
 * interact state.
 */
using System;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public struct InputActionRecord
	{
		const byte HeaderByte_InputActionID = 1;
		const byte HeaderByte_InputActionState = 2;
		const byte HeaderByte_Time = 3;
		const byte HeaderByte_CreatureBodyPosition = 4;
		const byte HeaderByte_End = 255;

		public InputActionID actionID;
		public InputActionState actionState;
		public float time;
		public Vector2 creatureBodyPosition;

		public InputActionRecord (InputActionID newActionID, InputActionState newState, float newTime, Vector2 newBodyPosition)
		{
			actionID = newActionID;
			actionState = newState;
			time = newTime;
			creatureBodyPosition = newBodyPosition;
		}

		public void ApplyToCreatureBody (CreatureBody body)
		{
			// Position is restored before the action so the replay starts from where the creature
			// was when the event was recorded.
			body.transform.position = creatureBodyPosition;
			switch (actionID)
			{
				case InputActionID.Creature_Jump:
					body.SetJumpTrue();
					break;
				case InputActionID.Creature_MoveWest:
					// Only Down starts movement; any other state, such as Up, clears the pending
					// direction.
					if (actionState == InputActionState.Down){ body.pendingMovementDirection = Direction.West; }
					else{ body.pendingMovementDirection = Direction.None; }
					break;
				case InputActionID.Creature_MoveEast:
					if (actionState == InputActionState.Down){ body.pendingMovementDirection = Direction.East; }
					else{ body.pendingMovementDirection = Direction.None; }
					break;
				case InputActionID.Creature_Interact:
					body.interact = true;
					break;
				case InputActionID.Creature_Attack:
					// Attack and RaiseShield records move the body but trigger nothing else.
					break;
				case InputActionID.Creature_RaiseShield:
					break;
				default:
					break;
			}
		}

		public InputActionRecord (NetDataReader reader)
		{
			// A struct constructor must assign every field, and these defaults remain for any
			// field whose header never appears.
			actionID = InputActionID.Null;
			actionState = InputActionState.Null;
			time = 0f;
			creatureBodyPosition = Vector2.zero;

			while (reader.AvailableBytes > 0)
			{
				var headerByte = reader.GetByte();
				// An unrecognised header byte is consumed on its own and the loop moves on.
				switch (headerByte)
				{
					case HeaderByte_InputActionID:
						actionID = (InputActionID)reader.GetByte();
						break;
					case HeaderByte_InputActionState:
						actionState = (InputActionState)reader.GetByte();
						break;
					case HeaderByte_Time:
						time = reader.GetFloat();
						break;
					case HeaderByte_CreatureBodyPosition:
						creatureBodyPosition = reader.GetVector2();
						break;
					case HeaderByte_End:
						// Returning at the end byte leaves the rest of the reader for the next
						// record or the recording's trailer.
						return;
				} //switch
			} //while
		}

		public void AddBytesToWriter (NetDataWriter writer)
		{
			writer.Put(HeaderByte_InputActionID);
			// IDs and states are written as single bytes.
			writer.Put((byte)actionID);

			writer.Put(HeaderByte_InputActionState);
			writer.Put((byte)actionState);

			writer.Put(HeaderByte_Time);
			writer.Put(time);

			writer.Put(HeaderByte_CreatureBodyPosition);
			writer.Put(creatureBodyPosition);

			writer.Put(HeaderByte_End);
		}
	} //InputActionRecord
} //namespace Tallowmere2
