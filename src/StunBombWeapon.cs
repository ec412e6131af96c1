/*
 * A ranged weapon that sets a stun-bomb alterant extension on awake, shows its held projectile at
 * the fireball spawn point, and takes two creatures for extra projectiles.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class StunBombWeapon : RangedWeapon
    {
        protected override void _Awake()
        {
            alterantExtension = new AlterantExtension_StunBomb(this);
        }

        protected override void PutFakeProjectileOnAppropriatePoint()
        {
            PutFakeProjectileOnFireballSpawnPoint();
        }

        protected override int TotalCreaturesToGetWhenLaunchingExtraProjectiles => 2;
    }
}
