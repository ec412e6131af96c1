/*
 * A room modifier that sets the NoTraps flag and a localized name. It hands its incompatibility
 * list to the no-traps helper, which is separate from the helper ManyTraps uses for the opposite
 * flag.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_NoTraps : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.NoTraps;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_NoTraps");
            }
        }

        public override bool NoTraps
        {
            get
            {
                return true;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_NoTraps(otherMods);
        }
    }
}
