/*
 * A room modifier that sets the MeleeOnly flag, shows a MeleePractice string as its name, and
 * builds its incompatibility list through the melee-only helper. RangedOnly mirrors it with a
 * helper of its own.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_MeleeOnly : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.MeleeOnly;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_MeleePractice");
            }
        }

        public override bool MeleeOnly
        {
            get
            {
                return true;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_MeleeOnly(otherMods);
        }
    }
}
