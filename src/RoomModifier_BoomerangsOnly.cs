/*
 * Forces the boomerang; the forced-weapon rule removes clashes, and it adds projectile size and
 * speed modifiers if the boomerang prefab is not ranged.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_BoomerangsOnly : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.BoomerangsOnly; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_BoomerangParty");
			}
		}
		public override InventoryItemID ForceWeaponID { get { return InventoryItemID.Weapon_Boomerang; } }
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_ForceWeapon(otherMods);
		}
	}
}
