/*
 * A room modifier that sets only the NoWaypoint flag and a localized name. It does not override
 * PopulateIncompatibleModifiers, leaving that to the base class.
 */
namespace Tallowmere2
{
    public class RoomModifier_NoWaypoint : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.NoWaypoint;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_NoWaypoint");
            }
        }

        public override bool NoWaypoint
        {
            get
            {
                return true;
            }
        }
    }
}
