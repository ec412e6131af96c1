/*
 * Holds the particle system and burst count that FakeProjectile.EmitDeathParticles emits at its
 * position.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class FakeProjectileProfile : TallowBehaviour
    {
        [Header("Fake Projectile Profile")]
        public ParticleSystem onDeathParticles;
        public int onDeathParticlesAmount;
    }
}
