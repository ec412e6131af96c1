/*
 * A room modifier that sets the NoHealing flag with a localized name. It fills its incompatibility
 * list through the helper named for no healing rather than through a helper shared with other
 * modifiers.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_NoHealing : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.NoHealing;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_NoHealing");
            }
        }

        public override bool NoHealing
        {
            get
            {
                return true;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_NoHealing(otherMods);
        }
    }
}
