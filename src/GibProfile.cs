/*
 * Per-kind gib settings: collection sound and particles, reward values that Gib reads when
 * collected, and a temporary item prefab that subclasses may choose per GibID.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class GibProfile : MonoBehaviour
    {
        [Header("Gib Type")]
        public GibType gibType;

        //particles
        [Header("Gib Profile")]
        public SoundEffectProfile onHitBlockSoundProfile;
        public SoundEffectProfile onCollectSoundProfile;

        [Header("Temporary Item")]
        [SerializeField]
        private TemporaryItem temporaryItemPrefab;

        [Header("Treasure ParticleSystems")]
        public ParticleSystem idleParticles;
        public Vector2 idleSparkleWaitDurationRange;
        public ParticleSystem onCollectedParticles;
        /// <summary>
        /// Particle count that Gib.OnCollectedByCreature emits from onCollectedParticles; the
        /// circle particle always emits one.
        /// </summary>
        public int onCollected_numberOfParticlesToEmit;
        public ParticleSystem onCollectedCircleParticle;

        //for pulse emitter stuff...
        [Header("Pulse Emitter")]
        public ParticleSystem pulseParticleSystem;
        public float secondsBetweenPulses;
        public int numberOfPulsesToEmit;

        //rotation
        [Header("Treasure Rotation")]
        public Vector3 eulersA;
        public Vector3 eulersB;

        //reward data
        [Header("Treasure Reward")]
        public uint goldValue;

        [Header("Key Reward")]
        public uint keyValue;

        [Header("Souls Reward")]
        public uint soulsValue;

        //virtual methods
        public virtual TemporaryItem GetTemporaryItemPrefab(GibID gibID)
        {
            return temporaryItemPrefab;
        }
    }
}
