/*
 * A room modifier that sets MobsAlwaysDropHearts to true and shows a localized name. It passes its
 * incompatibility list to the helper named for that flag, while Heartless, which turns hearts off,
 * overrides no list of its own.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_Hearty : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.Hearty;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_Hearty");
            }
        }

        public override bool MobsAlwaysDropHearts
        {
            get
            {
                return true;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_MobsAlwaysDropHearts(otherMods);
        }
    }
}
