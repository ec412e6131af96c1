/*
 * A room modifier that sets projectile speed to Slow, shows a localized name, and builds its
 * incompatibility list through the projectile-speed helper.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class RoomModifier_SlowProjectiles : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.SlowProjectiles;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_SlowProjectiles");
            }
        }


        /// <summary>
        /// The enum is written with its namespace because inside this class the bare name
        /// ProjectileSpeed refers to this property, not to the type.
        /// </summary>
        public override ProjectileSpeed ProjectileSpeed
        {
            get
            {
                return Tallowmere2.ProjectileSpeed.Slow;
            }
        }

        public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
        {
            PopulateIncompatibleModifiers_ProjectileSpeed(otherMods);
        }
    }
}
