/*
 * Ranged weapon whose held fake projectile is hidden by scaling it to zero once it attacks. On
 * becoming equipped, it checks whether its thrown projectile still exists, and shows the fake one
 * again if not. Launches of extra projectiles gather two creatures.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class BoomerangWeapon : RangedWeapon
    {
        protected override void _Awake()
        {
            alterantExtension = new AlterantExtension_Boomerang(this);
        }

        protected override void _OnAttacked()
        {
            ScaleFakeProjectileToZero();
        }

        protected override int TotalCreaturesToGetWhenLaunchingExtraProjectiles => 2;

        protected override void PutFakeProjectileOnAppropriatePoint()
        {
            PutFakeProjectileOnFireballSpawnPoint();
        }

        protected override void ___OnBecameEquipped()
        {
            RestoreBoomerangIfNeeded();
        }

        public override void RestoreBoomerangIfNeeded()
        {
            WeaponStruct weaponStruct = itemStruct.ThisWeaponStruct;
            if (weaponStruct.WaitingForBoomerangToReturn)
            {
                NetID netID = weaponStruct.WaitingForBoomerangToReturn_ProjectileNetID;
                // A zero ID, or an ID no longer in the projectile database, means the thrown
                // projectile is gone. The waiting flag is then cleared and the held copy is shown;
                // otherwise it stays hidden.
                if (netID.ushortValue == 0 || !game.currentGameStruct.netIDDatabase.projectileStructs.ContainsKey(netID))
                {
                    weaponStruct.SetWaitingForBoomerangToReturn_False();
                    RestoreFakeProjectileScale();
                }
                else
                    ScaleFakeProjectileToZero();
            }
            else
                RestoreFakeProjectileScale();
        }
    }
}
