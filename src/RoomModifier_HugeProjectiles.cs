/*
 * A room modifier that supplies the database's huge projectile size and a localized name. Its
 * incompatibility list goes through the projectile-size helper, the same one LargeProjectiles
 * calls, so both size modifiers are checked by one rule.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_HugeProjectiles : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.HugeProjectiles;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_HugeProjectiles");
            }
        }


        public override ProjectileSize ProjectileSize
        {
            get
            {
                return db.projectileSize_huge;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_ProjectileSize(otherMods);
        }
    }
}
