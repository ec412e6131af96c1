/*
 * Runs the Stone of Diashan cutscene, which slays every dark-faction creature in the current room
 * one at a time. BeginSpecialSequence snapshots those creatures into creaturesToSlay.
 * PickNextDarkCreature and OnUpdate then drive a phase machine: pan the camera to the nearest
 * remaining creature, pause, slay it and pick again. Once the list is empty, the camera pans back
 * to the pedestal and the phase reaches Done. Each pick shortens the timings. A separate
 * ShakingAndExploding phase shatters the stone after two seconds, and fading to black ends
 * everything at once, slaying whatever is left.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2 {
    public class Offering_StoneOfDiashan : Offering {
        [Header("Stone of Diashan")]
        public Shaker shaker;
        public ParticleSystem hugeLightRayParticles;
        public ParticleSystem glassFragmentParticles;

        [Header("Assigned @ Runtime")]
        List<Creature> creaturesToSlay;
        bool doingSlayingSequence;
        int index;
        Phase phase;
        Timer timer;
        Creature targetDarkCreature;
        /// <summary>
        /// Scales the pan and pause durations; starts at 1.0 and drops by 0.1 per pick, floored at
        /// 0.6.
        /// </summary>
        float speedMultiplier;

        public override void BeginSpecialSequence() {
            doingSlayingSequence = true;
            speedMultiplier = 1.0f;
            timer = new Timer();
            PopulateListOfCreaturesToSlay();
            PickNextDarkCreature();
        }
        /// <summary>
        /// Only creatures whose struct still has a live Creature are added; the list is a snapshot,
        /// so dark creatures that appear afterwards are not included.
        /// </summary>
        private void PopulateListOfCreaturesToSlay() {
            creaturesToSlay = new List<Creature>();
            var gameStruct = game.currentGameStruct;
            var dungeonRoomNetID = gameStruct.CurrentDungeonRoomStruct.netID;
            var creatureStructs = gameStruct.netIDDatabase.GetCreatureStructsForDungeonRoom(dungeonRoomNetID);

            foreach (var creatureStruct in creatureStructs) {
                if (creatureStruct.faction.IsDark) {
                    var creature = creatureStruct.creature;
                    if (creature)
                        creaturesToSlay.Add(creature);
                }
            }
        }
        protected override void OnUpdate() {
            if (doingSlayingSequence) {
                switch (phase) {
                    case Phase.LerpingCameraToDarkCreature:
                        if (timer.IsDone) {
                            phase = Phase.PauseBeforeSlaying;
                            // speedMultiplier was already lowered when this target was picked, so
                            // for the first target this pause is 0.025 * 0.9 = 0.0225 s.
                            timer.SetNewDuration(0.025f * speedMultiplier);
                        }
                        break;
                    case Phase.PauseBeforeSlaying:
                        if (timer.IsDone) {
                            float delay;
                            // The target may have been destroyed during the camera pan; then
                            // nothing is slain and the sequence moves on after a 0.01 s delay.
                            if (targetDarkCreature) {
                                delay = 0.5f * speedMultiplier;
                                var darkCreatureRaw = (Vector2)targetDarkCreature.body.centerPoint.position;
                                // The point handed to Slay is the creature's center moved up to
                                // 1.5 units toward the stone.
                                var darkCreatureModified = Vector2.MoveTowards(darkCreatureRaw, transform.position, 1.5f);
                                var burstOfLight = true;

                                game.EmitDeathstrikeEffect(darkCreatureRaw);
                                targetDarkCreature.Slay(darkCreatureModified, burstOfLight);
                                Offering.ShakeCamera();
                            }
                            else {
                                delay = 0.01f;
                            }
                            phase = Phase.Slaying;
                            timer.SetNewDuration(delay);
                        }
                        break;
                    case Phase.Slaying:
                        if (timer.IsDone) {
                            // Either pans to another creature or, if none are left, enters
                            // PauseBeforeReturningCameraToPlayer.
                            PickNextDarkCreature();
                        }
                        break;
                    case Phase.PauseBeforeReturningCameraToPlayer:
                        if (timer.IsDone) {
                            phase = Phase.ReturningCameraToPlayer;
                            var playerPositionDuration = 2.25f;
                            var playerPosition = (Vector2)pedestal.transform.position;
                            game.cutscene.LerpCamera(playerPosition, playerPositionDuration, SmoothStepType.Single);
                            timer.SetNewDuration(playerPositionDuration);
                        }
                        break;
                    case Phase.ReturningCameraToPlayer:
                        if (timer.IsDone) {
                            phase = Phase.Done;
                            // Turns the component off now that the sequence is over;
                            // PickNextDarkCreature and BeginShakingAndExploding re-enable it when
                            // they need updates again.
                            enabled = false;
                        }
                        break;
                    case Phase.ShakingAndExploding:
                        if (timer.IsDone) {
                            Shatter();
                            phase = Phase.ShakingAndExploding_Done;
                        }
                        break;
                }
            }
        }
        public override void Shatter() {
            spriteContainer.SetInactiveIfNeeded();
            StopResonating();
            glassFragmentParticles.Emit(15);

            PerformSmokeExplosion(transform.position, true);
        }
        /// <summary>
        /// Chooses the remaining creature closest to where the camera currently is, so the camera
        /// hops between nearby targets rather than following list order.
        /// </summary>
        void PickNextDarkCreature() {
            var count = creaturesToSlay.Count;

            if (count > 0) {
                var currentCameraPosition = (Vector2)game.MainUnityCamera.transform.position;
                targetDarkCreature = creaturesToSlay[0];
                // Destroyed entries are dropped and the search restarts from scratch, because the
                // list's indices and count have changed.
                if (!targetDarkCreature) {
                    creaturesToSlay.RemoveAt(0);
                    PickNextDarkCreature();
                    return;
                }
                var distanceSquared = Vector2.Distance(currentCameraPosition, targetDarkCreature.body.centerPoint.position);

                // Index 0 is already the first candidate; each later entry replaces it only if it
                // lies closer to the camera.
                for (int i = 1; i < count; i++) {//Start at 1, NOT 0!
                    var darkCreature = creaturesToSlay[i];
                    if (darkCreature) {
                        var distanceSquared2 = Vector2.Distance(currentCameraPosition, darkCreature.body.centerPoint.position);

                        if (distanceSquared2 < distanceSquared) {
                            targetDarkCreature = darkCreature;
                            distanceSquared = distanceSquared2;
                        }
                    }
                    else {
                        //Is null. Remove it from the list.
                        creaturesToSlay.RemoveAt(i);
                        PickNextDarkCreature();
                        return;
                    }
                }
                // Once removed here the target is no longer in the list, which is why
                // OnCutsceneFinishedFadingToBlack slays targetDarkCreature separately.
                creaturesToSlay.Remove(targetDarkCreature);
                var Seconds = 1.75f * speedMultiplier;
                game.cutscene.LerpCamera(targetDarkCreature.body.centerPoint, Seconds, SmoothStepType.Single);
                phase = Phase.LerpingCameraToDarkCreature;
                this.EnableBehaviourIfNeeded();
                timer.SetNewDuration(Seconds);

                // E.g. pans last 1.75 s, 1.575 s, 1.4 s, 1.225 s, then 1.05 s for every later pick
                // once the multiplier is held at 0.6.
                speedMultiplier -= 0.1f;
                if (speedMultiplier < 0.6f) {
                    speedMultiplier = 0.6f;
                }
            }
            else {
                // With no creatures left, wait 0.45 s before panning back to the pedestal.
                phase = Phase.PauseBeforeReturningCameraToPlayer;
                timer.SetNewDuration(0.45f);
            }
        }

        public override bool HasFinishedDoingSpecialSequence {
            get {
                return phase == Phase.Done;
            }
        }

        /// <summary>
        /// Starts a two-second shake with light rays; OnUpdate calls Shatter when the timer ends.
        /// OnUpdate handles phases only while doingSlayingSequence is set, and timer must already
        /// exist, so BeginSpecialSequence has to have run first.
        /// </summary>
        public override void BeginShakingAndExploding() {
            phase = Phase.ShakingAndExploding;

            hugeLightRayParticles.EnableEmission(true);
            hugeLightRayParticles.Play();
            shaker.Shake(1);

            timer.SetNewDuration(2);
            OnUpdate();

            this.EnableBehaviourIfNeeded();

            game.gameCamera.ZoomInCameraForCutscene_Closer2(2f);
        }
        public override bool HasFinishedShakingAndExploding {
            get {
                // Done also counts, so a skip to the fade-to-black ends any wait on the shake.
                return phase == Phase.ShakingAndExploding_Done || phase == Phase.Done;
            }
        }

        /// <summary>
        /// Ends the sequence at once, whatever phase it is in, and slays all remaining dark
        /// creatures including the current target.
        /// </summary>
        public override void OnCutsceneFinishedFadingToBlack() {
            phase = Phase.Done;
            this.DisableBehaviourIfNeeded();

            if (creaturesToSlay == null)//In case we get 'Instant Stone of Diashan' as our starting item
                PopulateListOfCreaturesToSlay();

            var forceZaerieExplosionNow = true;
            foreach (var darkCreature in creaturesToSlay)
                SlayEnemyCreature(darkCreature, forceZaerieExplosionNow);
            creaturesToSlay.Clear();

            SlayEnemyCreature(targetDarkCreature, forceZaerieExplosionNow);
            targetDarkCreature = null;
        }
        /// <summary>
        /// Returns without effect for creatures already destroyed or lacking a creatureStruct, so
        /// null or already-slain entries can be passed.
        /// </summary>
        void SlayEnemyCreature(Creature darkCreature, bool forceZaerieExplosionNow) {
            if (!darkCreature)
                return;

            if (darkCreature.creatureStruct == null)
                return;

            var darkCreatureRaw = (Vector2)darkCreature.body.centerPoint.position;
            var darkCreatureModified = Vector2.MoveTowards(darkCreatureRaw, transform.position, 1.5f);

            game.EmitDeathstrikeEffect(darkCreatureRaw);
            darkCreature.Slay(darkCreatureModified, forceZaerieExplosionNow);
        }

        private enum Phase : byte {
            Null,
            LerpingCameraToDarkCreature,
            PauseBeforeSlaying,
            Slaying,
            PauseBeforeReturningCameraToPlayer,
            ReturningCameraToPlayer,
            Done,
            ShakingAndExploding,
            ShakingAndExploding_Done,
        }
    }
}
