/*
 * Forces the elemental ball; the forced-weapon rule removes clashes, and it adds projectile size
 * and speed modifiers if the weapon prefab is not ranged.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_ElementalBallsOnly : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.ElementalBallsOnly; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_SimplySpitting");
			}
		}
		public override InventoryItemID ForceWeaponID { get { return InventoryItemID.Weapon_ElementalBall; } }
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_ForceWeapon(otherMods);
		}
	}
}
