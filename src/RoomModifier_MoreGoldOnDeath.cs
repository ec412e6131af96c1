/*
 * A room modifier that sets MoreGoldOnDeath and takes its name from a Wealth string. It builds its
 * incompatibility list through the gold-is-allowed helper, the counterpart of the no-gold-allowed
 * helper that Penniless calls.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_MoreGoldOnDeath : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.MoreGoldOnDeath;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_Wealth");
            }
        }

        public override bool MoreGoldOnDeath
        {
            get
            {
                return true;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_GoldIsAllowed(otherMods);
        }
    }
}
