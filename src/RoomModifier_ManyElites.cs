/*
 * A room modifier that sets the ManyElites flag and a localized name. Since it has no
 * PopulateIncompatibleModifiers override, it keeps whatever incompatibility behaviour the base
 * class provides.
 */
namespace Tallowmere2
{
    public class RoomModifier_ManyElites : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.ManyElites;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_ManyElites");
            }
        }

        public override bool ManyElites
        {
            get
            {
                return true;
            }
        }
    }
}
