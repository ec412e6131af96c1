/*
 * Forces the bow; the forced-weapon rule removes clashes, and it adds projectile size and speed
 * modifiers only if the bow prefab is not ranged.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_BowsOnly : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.BowsOnly; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_ArcheryPractice");
			}
		}
		public override InventoryItemID ForceWeaponID { get { return InventoryItemID.Weapon_Bow; } }
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_ForceWeapon(otherMods);
		}
	}
}
