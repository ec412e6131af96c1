/*
 * Forces a monster density of 40; when it is chosen, every candidate that forces a positive
 * density is removed, and the filter skips it in room 40.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_ExtraLargeRoom : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.ExtraLargeRoom; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_ExtraLargeRoom");
			}
		}
		public override int ForceMonsterDensity {
			get {
				return 40;
			}
		}
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_MonsterDensity(otherMods);
		}
	}
}
