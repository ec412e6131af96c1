/*
 * A room modifier that names the scythe as the forced weapon, with its own ID and a ScytheParty
 * string for its name. Its incompatibilities come from the forced-weapon helper, as with the
 * flail, grenade, katana, lightning orb and stun bomb modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_ScythesOnly : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.ScythesOnly;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_ScytheParty");
            }
        }

        public override InventoryItemID ForceWeaponID
        {
            get
            {
                return InventoryItemID.Weapon_Scythe;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_ForceWeapon(otherMods);
        }
    }
}
