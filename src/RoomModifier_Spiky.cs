/*
 * A room modifier that marks the database's spike trap group as the high-chance trap group and
 * takes its name from a localized string. It lists its clashes through the high-chance-trap-group
 * helper.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_Spiky : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.Spiky;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_Spiky");
            }
        }

        public override TrapGroup HighChanceTrapGroup
        {
            get
            {
                return db.trapGroup_spikes;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_HighChanceTrapGroup(otherMods);
        }
    }
}
