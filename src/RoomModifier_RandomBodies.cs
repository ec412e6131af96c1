/*
 * A room modifier that sets the RandomBodies flag and shows a BodyScramble string as its name. Its
 * incompatibility list is filled by the helper named for random bodies, which no other modifier
 * here calls.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_RandomBodies : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.RandomBodies;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_BodyScramble");
            }
        }

        public override bool RandomBodies
        {
            get
            {
                return true;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_RandomBodies(otherMods);
        }
    }
}
