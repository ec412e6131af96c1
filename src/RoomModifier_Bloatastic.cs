/*
 * Sets Enemy_Bloat as the half-room creature fill; when it is chosen, the half-room rule removes
 * other creature fills, forced weapons and random-bodies modifiers.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_Bloatastic : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.Bloatastic; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_Bloatastic");
			}
		}
		public override CreaturePrefabID FillHalfRoomWithCreaturePrefabID { get { return CreaturePrefabID.Enemy_Bloat; } }
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_FillHalfRoomWithCreaturePrefabID(otherMods);
		}
	}
}
