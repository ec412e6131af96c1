/*
 * A grenade projectile whose elemental explosion adds extra particle bursts, and for lightning a
 * hit sound, chosen by the projectile's ID.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Projectile_Grenade : Projectile
    {
        public override bool ActsLikeGrenade => true;

        protected override void EmitElementalExplosionEffects(Vector2 explosionPosition)
        {
            // Only the lightning and poison grenade IDs add effects here; any other ID falls
            // through the switch and emits nothing extra.
            switch (projectileID)
            {
                case ProjectileID.Grenade_Lightning:
                    game.lightningGlowParticleSystem.EmitAtPosition(1, explosionPosition);
                    game.lightningElectrocuteParticles.EmitAtPosition(6, explosionPosition);
                    game.lightningElectrocuteShowerParticles_large.EmitAtPosition(6, explosionPosition);
                    game.electricSmokeParticlesBehind.EmitAtPosition(7, explosionPosition);
                    db.electricityHitSoundProfile.PlaySoundEffect();
                    break;

                case ProjectileID.Grenade_Poison:
                    game.poisonGlowParticleSystem.EmitAtPosition(1, explosionPosition);
                    break;
            }
        }
    }
}
