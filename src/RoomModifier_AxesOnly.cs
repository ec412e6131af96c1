/*
 * Forces the axe; the forced-weapon rule removes clashing modifiers, and it also removes
 * projectile size and speed modifiers if the axe prefab is not ranged.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_AxesOnly : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.AxesOnly; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_AxeParty");
			}
		}
		public override InventoryItemID ForceWeaponID { get { return InventoryItemID.Weapon_Axe; } }
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_ForceWeapon(otherMods);
		}
	}
}
