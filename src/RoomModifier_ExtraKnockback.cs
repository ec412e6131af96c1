/*
 * Supplies the database's Strong knockback profile; when it is chosen, every other candidate that
 * sets a knockback profile is removed.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_ExtraKnockback : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.ExtraKnockback; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_ExtraKnockback");
			}
		}
		public override KnockbackProfile KnockbackProfile {
			get { return db.GetKnockbackProfile(KnockbackProfileID.Strong); }
		}
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_ExtraKnockback(otherMods);
		}
	}
}
