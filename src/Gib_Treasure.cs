/*
 * Handles treasure gibs. A static helper spawns a random treasure, registers its struct and flies
 * it in. While active, a treasure emits idle sparkles on a random timer and pulses on a fixed one.
 * On a hit it plays a sound and can puff dust. Keys are collected by pressing the action button,
 * other treasure by InstantAoe.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Gib_Treasure : Gib
    {
        [Header("Gib: Treasure")]
        public bool canBeAddedToDatabaseAsRandomTreasure;
        public Transform pulsePoint;
        public bool emitDustCloudsOnGroundCollision;

        public ParticleSystem localPulseParticleSystem;

        [Header("Key")]
        public KeyCreatureCollider keyCreatureCollider;

        /// <summary>
        /// The prefab is moved to worldPosition before creation, and each new treasure takes the
        /// next gib sorting order. With no gibBlob, the struct goes straight into the net ID
        /// database for the current room; otherwise it is added to the blob.
        /// </summary>
        public static void CreateAndInstantiateRandomTreasure(Vector2 worldPosition, Vector2 fromPosition, NetworkedRoomStructBlob gibBlob, Transform parentCreatureBodyCenterPoint)
        {
            Gib_Treasure prefab = Database.Global.RandomTreasureGibPrefab;
            prefab.transform.position = worldPosition;
            Gib treasure = prefab.container.CreateGibFromPrefab(prefab);

            Game game = Game.Global;

            // sort order
            treasure.spriteRenderer.sortingOrder = game.NextGibOrderNumber;

            // gib struct
            GibStruct gibStruct = treasure.CreateNewGibStruct(true, true, parentCreatureBodyCenterPoint);
            if (gibBlob == null)
            {
                GameStruct gameStruct = game.currentGameStruct;
                gameStruct.netIDDatabase.ImportSingleGibStruct(gibStruct, gameStruct.CurrentDungeonRoomNetID);
            }
            else
            {
                gibBlob.gibStructs.Add(gibStruct);
            }

            treasure.OnGibStart();
            // Flies from fromPosition to worldPosition.
            treasure.Fly(fromPosition, Vector2.zero, worldPosition, 0f);
        }

        #region Gib stuff

        public Timer idleSparkleTimer = new Timer();
        public Timer pulseParticleTimer = new Timer();

        /// <summary>
        /// Calls Update once right away, so the sparkle and pulse checks run at start.
        /// </summary>
        public override void _OnGibStart()
        {
            if (keyCreatureCollider)
                keyCreatureCollider.OnThrown();

            if (profile.idleParticles)
                SetIdleSparkleTimerDuration();

            Update();
        }

        /// <summary>
        /// Resume reruns the full start and reports the important gib poller as told.
        /// </summary>
        protected override void _OnGibResume(out bool toldImportantGibPoller)
        {
            OnGibStart();
            toldImportantGibPoller = true;
        }

        private void SetIdleSparkleTimerDuration()
        {
            Vector2 range = profile.idleSparkleWaitDurationRange;
            idleSparkleTimer.SetNewDuration(game.seedFactory_generic.GetRandomFloat(range.x, range.y));
        }

        public override bool CanBeCollectedByCreature(Creature creature, CreatureCollectionMethod collectionMethod)
        {
            if (gameObject.CompareTag("Key"))
            {
                return collectionMethod == CreatureCollectionMethod.PressActionToInteract;
            }
            else
            {
                return collectionMethod == CreatureCollectionMethod.InstantAoe;
            }
        }

        public override float VelocityXMultiplier => 2f;
        public override float VelocityYMultiplier => 1.5f;

        /// <summary>
        /// Idle sparkles emit one particle after each random wait drawn from the profile range.
        /// </summary>
        private void Update()
        {
            ParticleSystem parts_idle = profile.idleParticles;
            if (parts_idle && idleSparkleTimer.IsDone)
            {
                parts_idle.EmitAtPosition(1, centerPoint.position);
                SetIdleSparkleTimerDuration();
            }

            // A local pulse system pulses only while the body is exactly at rest. Without one, the
            // profile's system pulses at pulsePoint whether the treasure moves or not.
            if (localPulseParticleSystem)
            {
                if (thisRigidbody.velocity == Vector2.zero && pulseParticleTimer.IsDone)
                {
                    localPulseParticleSystem.Emit(profile.numberOfPulsesToEmit);
                    pulseParticleTimer.SetNewDuration(profile.secondsBetweenPulses);
                }
            }
            else
            {
                ParticleSystem parts_pulse = profile.pulseParticleSystem;
                if (parts_pulse && pulseParticleTimer.IsDone)
                {
                    parts_pulse.EmitAtPosition(profile.numberOfPulsesToEmit, pulsePoint.position);
                    pulseParticleTimer.SetNewDuration(profile.secondsBetweenPulses);
                }
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // When minor sounds are off, the dust clouds are skipped too.
            if (!game.CanPlayMinorSoundEffects) return;

            SoundEffectProfile s = profile.onHitBlockSoundProfile;
            if (s)
            {
                s.PlaySoundEffect();
            }

            if (emitDustCloudsOnGroundCollision)
            {
                // Uses the shared contact buffer, and the dust appears at the first contact.
                ContactPoint2D[] nonallocPoints = game.nonAllocContactPoints;
                int num = collision.GetContacts(nonallocPoints);
                if (num > 0)
                {
                    game.EmitDustClouds(nonallocPoints[0].point, null);
                }
            }
        }

        #endregion
    }
}
