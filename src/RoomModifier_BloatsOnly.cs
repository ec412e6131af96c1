/*
 * Sets Enemy_Bloat as the whole-room creature fill; the whole-room rule removes what the half-room
 * rule does and also removes element-requiring modifiers.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_BloatsOnly : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.BloatsOnly; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_BloatParty");
			}
		}
		public override CreaturePrefabID FillWholeRoomWithCreaturePrefabID { get { return CreaturePrefabID.Enemy_Bloat; } }
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_FillWholeRoomWithCreaturePrefabID(otherMods);
		}
	}
}
