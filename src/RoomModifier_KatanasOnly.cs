/*
 * A room modifier that names the katana as the forced weapon, with its own ID and a localized name
 * from a KatanaParty key. Its incompatibility list goes through the same forced-weapon helper the
 * other weapon-only modifiers use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_KatanasOnly : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.KatanasOnly;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_KatanaParty");
            }
        }

        public override InventoryItemID ForceWeaponID
        {
            get
            {
                return InventoryItemID.Weapon_Katana;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_ForceWeapon(otherMods);
        }
    }
}
