/*
 * Emits one particle from a shared particle system every delay seconds while a sprite is on
 * screen, optionally at a random point within radius of this object.
 */
namespace Tallowmere2
{
    using UnityEngine;

    public class WorldParticleEmitter : TallowBehaviour
    {
        [Header("World Particle Emitter")]
        public Timer timer = new Timer();
        public float delay;
        public ParticleSystem worldParticleSystem;
        public SpriteRenderer spriteRenderer;

        [Header("Optional")]
        public bool useRadius;
        public float radius;

        private void Start() => timer.SetNewDuration(delay);

        private void Update()
        {
            // While the sprite is off screen the timer is not restarted, so a timer that has run
            // out fires on the first visible frame.
            if (spriteRenderer.isVisible)
            {
                if (timer.IsDone)
                {
                    Vector2 worldPosition = transform.position;
                    if (useRadius)
                    {
                        worldPosition += game.seedFactory_generic.GetRandomPointInsideCircle() * radius;
                    }

                    worldParticleSystem.EmitAtPosition(1, worldPosition);
                    timer.SetNewDuration(delay);
                }
            }
        }
    }
}
