/*
 * Sets the room sequence cheat to the chosen dungeon room sequence and enables it.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceRoomSequence : DevCommand
	{
		[Header("Force Room Sequence")]
		public DungeonRoomSequence sequence;

		/// <summary>
		/// The label is the sequence's id, so the sequence must be assigned.
		/// </summary>
		public override string Name => New.StringBuilder(GetString("DevCommand_ForceRoomSequence"))
			.AddColonAndSpace()
			.Add(sequence.id)
			.ToString();

		public override void _OnExecute()
		{
			Cheat_ForceRoomSequence cheat = game.cheat_forceRoomSequence;
			cheat.sequence = sequence;
			cheat.isEnabled = true;
		}
	}
}
