/*
 * A room modifier that sets the RangedOnly flag and takes its name from a RangedPractice string.
 * It builds its incompatibility list through the ranged-only helper, the mirror of the melee-only
 * helper that MeleeOnly calls.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_RangedOnly : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.RangedOnly;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_RangedPractice");
            }
        }

        public override bool RangedOnly
        {
            get
            {
                return true;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_RangedOnly(otherMods);
        }
    }
}
