/*
 * A room modifier that only raises the LovelyLoot flag and supplies a localized name. It has no
 * incompatibility override, so the base class alone decides its clashes.
 */
namespace Tallowmere2
{
    public class RoomModifier_LovelyLoot : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.LovelyLoot;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_LovelyLoot");
            }
        }

        public override bool LovelyLoot
        {
            get
            {
                return true;
            }
        }
    }
}
