/*
 * A room modifier that supplies the database's large projectile size, read from the shared db
 * object on each access. Its incompatibilities go through the projectile-size helper it shares
 * with HugeProjectiles.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_LargeProjectiles : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.LargeProjectiles;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_LargeProjectiles");
            }
        }


        public override ProjectileSize ProjectileSize
        {
            get
            {
                return db.projectileSize_large;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_ProjectileSize(otherMods);
        }
    }
}
