using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_StunBombsOnly : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.StunBombsOnly;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_StunBombsGalore");
            }
        }

        public override InventoryItemID ForceWeaponID
        {
            get
            {
                return InventoryItemID.Weapon_StunBomb;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_ForceWeapon(otherMods);
        }
    }
}
