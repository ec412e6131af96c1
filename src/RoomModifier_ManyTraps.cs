/*
 * A room modifier that sets the ManyTraps flag and shows a Traptastic string as its name. Its
 * incompatibility list is built by the helper named for many traps, while NoTraps uses a separate
 * helper.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class RoomModifier_ManyTraps : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.ManyTraps;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_Traptastic");
            }
        }

        public override bool ManyTraps
        {
            get
            {
                return true;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_ManyTraps(otherMods);
        }
    }
}
