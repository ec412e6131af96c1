/*
 * A room modifier that names the lightning orb as the forced weapon. Its display name comes from
 * an Electrifying key rather than one that matches the class name, and it builds its
 * incompatibility list through the shared forced-weapon helper.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_LightningOrbsOnly : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.LightningOrbsOnly;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_Electrifying");
            }
        }

        public override InventoryItemID ForceWeaponID
        {
            get
            {
                return InventoryItemID.Weapon_LightningOrb;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_ForceWeapon(otherMods);
        }
    }
}
