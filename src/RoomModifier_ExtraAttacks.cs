/*
 * Sets ExtraAttacks; when it is chosen, the only candidate removed is a whole-room bloat fill, and
 * half-room bloat fills stay eligible.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_ExtraAttacks : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.ExtraAttacks; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_ExtraAttacks");
			}
		}
		public override bool ExtraAttacks
		{
			get
			{
				return true;
			}
		}
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_ExtraAttacks(otherMods);
		}
	}
}
