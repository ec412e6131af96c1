/*
 * A room modifier that turns on NoHeartsFromEnemies and supplies a localized name. It leaves
 * PopulateIncompatibleModifiers to the base class, unlike the Hearty modifier, which overrides it.
 */
namespace Tallowmere2
{
    public class RoomModifier_Heartless : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.Heartless;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_Heartless");
            }
        }

        public override bool NoHeartsFromEnemies
        {
            get
            {
                return true;
            }
        }
    }
}
