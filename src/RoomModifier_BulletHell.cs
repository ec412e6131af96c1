/*
 * Combines a MultishotChance of 100, extra attacks and a ranged-only restriction, and runs all
 * three matching helpers. Melee-only modifiers, whole-room fills, non-ranged forced weapons and
 * half-room fills lacking a ranged starting weapon are removed.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_BulletHell : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.BulletHell; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_BulletHell");
			}
		}
		public override byte MultishotChance
		{
			get
			{
				return 100;
			}
		}
		public override bool ExtraAttacks
		{
			get
			{
				return true;
			}
		}
		public override bool RangedOnly
		{
			get
			{
				return true;
			}
		}
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_BulletHell(otherMods);
			PopulateIncompatibleModifiers_RangedOnly(otherMods);
			PopulateIncompatibleModifiers_ExtraAttacks(otherMods);
		}
	}
}
