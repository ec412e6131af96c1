/*
 * A room modifier that sets NoGoldFromEnemies and a localized name. Its incompatibility list goes
 * through the no-gold-allowed helper, the counterpart of the gold-is-allowed helper that
 * MoreGoldOnDeath calls.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_Penniless : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.Penniless;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_Penniless");
            }
        }

        public override bool NoGoldFromEnemies
        {
            get
            {
                return true;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_NoGoldAllowed(otherMods);
        }
    }
}
