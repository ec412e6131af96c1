/*
 * A room modifier whose forced weapon ID is the grenade. Besides its ID and a localized name, its
 * only rule is its incompatibility list, which it passes to the forced-weapon helper shared with
 * five other modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_GrenadesOnly : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.GrenadesOnly;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_GrenadeParty");
            }
        }

        public override InventoryItemID ForceWeaponID
        {
            get
            {
                return InventoryItemID.Weapon_Grenade;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_ForceWeapon(otherMods);
        }
    }
}
