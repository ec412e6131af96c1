/*
 * A room modifier whose forced weapon ID is the flail. Besides its own ID and a localized name,
 * its only rule is its incompatibility list, which it builds through a helper in the base class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_FlailsOnly : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.FlailsOnly;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_FlailParty");
            }
        }

        public override InventoryItemID ForceWeaponID
        {
            get
            {
                return InventoryItemID.Weapon_Flail;
            }
        }

        /// <summary>
        /// The grenade, katana, lightning orb, scythe and stun bomb modifiers call this same
        /// forced-weapon helper, so a change to it affects all six.
        /// </summary>
        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_ForceWeapon(otherMods);
        }
    }
}
