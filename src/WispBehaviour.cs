/*
 * Makes a wisp drift around a creature. It picks a random point near and above the creature's
 * centre, slerps toward it each frame, and picks a new point and flips to face it whenever its
 * timer ends. InstantiateWispBehaviour spawns a wisp at the creature's centre unless the creature
 * already has one. OnInstantiated links the wisp and creature in both directions, hides the local
 * particles and runs the first Update. Two frames after spawning, the particle object is toggled
 * and restarted once, and the wisp destroys itself once its creature is gone.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class WispBehaviour : TallowBehaviour
    {
        [Header("WispBehaviour")]
        public ParticleSystem localParticles;
        public Flipper flipper;

        [Header("Assigned @ Runtime")]
        public Creature targetCreature;
        public Vector2 newTargetPosition;
        public Timer timer = new Timer();
        bool needToToggleParticlesForFix = true;
        int frameInstantiated;

        /* ----------------------------------------------------------------------------------------------------*/

        const float speed = 2f;
        const float flipperDuration = 0.15f;

        /* ----------------------------------------------------------------------------------------------------*/

        public static void InstantiateWispBehaviour(Creature newTargetCreature)
        {
            if (!newTargetCreature)
                return;

            if (newTargetCreature.currentWispBehaviour)
                return;

            // The wisp spawns at the creature's centre with no rotation, and OnInstantiated is
            // then run on the new instance.
            Instantiate(Database.Global.wispBehaviourPrefab, newTargetCreature.body.centerPoint.position, Quaternion.identity).OnInstantiated(newTargetCreature);
        }

        public void OnInstantiated(Creature newTargetCreature)
        {
            targetCreature = newTargetCreature;
            targetCreature.currentWispBehaviour = this;

            // Particles start hidden and are re-enabled by the one-time toggle in Update. If the
            // wisp spawns on frame 100, the toggle first runs on frame 102.
            localParticles.gameObject.SetActive(false);
            frameInstantiated = Time.frameCount;
            needToToggleParticlesForFix = true;

            Update();
        }

        public void EmitHealParticles()
        {
            // Emits 20 particles from a shared game-wide particle system at the wisp's position.
            game.wispOnHealParticles.EmitAtPosition(20, transform.position);
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void ReturnToPool()
        {
            Destroy(gameObject);
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void SetNewTargetPosition()
        {
            SeedFactory seedFactory = game.seedFactory_generic;

            // The new point lies within ±1.7 units horizontally and 0.7 to 1.2 units above the
            // creature's centre, and each leg lasts 1 to 1.3 seconds.
            newTargetPosition.x = targetCreature.body.centerPoint.position.x + seedFactory.GetRandomFloat(-1.7f, 1.7f);
            newTargetPosition.y = targetCreature.body.centerPoint.position.y + seedFactory.GetRandomFloat(0.7f, 1.2f);

            timer.SetNewDuration(seedFactory.GetRandomFloat(1f, 1.3f));

            flipper.FlipTowardsPositionX(newTargetPosition.x, flipperDuration);
        }

        /* ----------------------------------------------------------------------------------------------------*/

        void Update()
        {
            // While time is stopped, the wisp neither moves nor picks new points.
            if (Time.timeScale <= 0f)
                return;

            if (!targetCreature)
            {
                ReturnToPool();
                return;  
            }

            if(needToToggleParticlesForFix && Time.frameCount > (frameInstantiated + 1))
            {
                localParticles.gameObject.SetActiveFalseThenTrue();
                localParticles.Stop();
                localParticles.Play();
                needToToggleParticlesForFix = false;
            }

            // At 60 fps, t = 2 × 0.0167 ≈ 0.033, so each frame covers a small fraction of the
            // remaining gap and the motion eases in. Slerp here treats both positions as vectors
            // from the world origin.
            Vector2 slerped = Vector3.Slerp(transform.position, newTargetPosition, speed * time.deltaTime);
            transform.position = slerped;

            // Each time the timer expires, a new point is picked, which also restarts the timer
            // and flips the wisp toward the new point.
            if (timer.IsDone)
            {
                SetNewTargetPosition();
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/
    }
}
