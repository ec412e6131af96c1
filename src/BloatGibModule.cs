/*
 * Drives a short-lived blob gib. For two seconds after OnStart it sprinkles purple and green stun
 * particles inside its circle. Each frame it sweeps its collider along the path moved since the
 * last frame to find creatures and shields. Dark, unstunned creatures it touches are stunned. A
 * creature shield, or a creature able to block from the blob's x position, instead gets a
 * zero-damage block and kicks the parent gib upward and toward the creature's facing side. Shield
 * hits share a 0.25 s delay, players registered through IgnoreCollisionWithPlayers are skipped,
 * and the object deactivates itself when its lifetime timer runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Tallowmere2
{
    public class BloatGibModule : TallowBehaviour
    {
        [Header("Bloat Gib Module")]
        public Gib parentGib;
        public CircleCollider2D circleCollider;
        public ParticleSystem pinkLocalParticles;

        //non-loading settings
        private const float particlesPerSecond_purple = 20f;
        private const float particlesPerSecond_green = 8f;

        /// <summary>
        /// Each shield hit rearms timer_hitDelay with this 0.25 s, and both shield branches in
        /// Update skip while it runs, so one shield cannot bounce the blob every frame.
        /// </summary>
        private const float hitDelay = 0.25f;
        [NonSerialized]
        public Timer particleTimer_purple = new Timer();
        [NonSerialized]
        public Timer particleTimer_green = new Timer();
        private const float ActiveDuration = 2f;
        [Header("Assigned @ Runtime")]
        public Timer timer = new Timer();
        public Timer timer_hitDelay = new Timer();
        [NonSerialized]
        public Vector2 positionLastFrame;
        
        /// <summary>
        /// Flags every player creature's main collider as ignored against this blob's circle. The
        /// sweep in Update reads that flag through IsIgnoredCreature, so players are never stunned
        /// or bounced. Player entries without a creature are skipped.
        /// </summary>
        public void IgnoreCollisionWithPlayers()
        {
            foreach (KeyValuePair<NetID, PlayerStruct> pair in game.currentGameStruct.netIDDatabase.playerStructs)
            {
                PlayerStruct playerStruct = pair.Value;

                Creature creature = playerStruct.CreatureStruct?.creature;
                if (!creature) { continue; }

                Physics2D.IgnoreCollision(circleCollider, creature.body.MainCreatureCollider.thisCollider, true);
            }
        }

        private bool IsIgnoredCreature(Creature creature)
        {
            return creature && Physics2D.GetIgnoreCollision(circleCollider, creature.body.MainCreatureCollider.thisCollider);
        }

        /// <summary>
        /// The interval is the inverse of the rate: 1 / 20 = 0.05 s for purple, and
        /// ResetGreenParticleTimer gives 1 / 8 = 0.125 s.
        /// </summary>
        private void ResetPurpleParticleTimer()
        {
            particleTimer_purple.SetNewDuration(1f / particlesPerSecond_purple);
        }
        private void ResetGreenParticleTimer()
        {
            particleTimer_green.SetNewDuration(1f / particlesPerSecond_green);
        }
        /// <summary>
        /// Seeds positionLastFrame with the current position before calling Update directly, so the
        /// first sweep covers no distance.
        /// </summary>
        public void OnStart()
        {
            ResetPurpleParticleTimer();
            ResetGreenParticleTimer();

            pinkLocalParticles.Play();

            timer.SetNewDuration(ActiveDuration);
            SetActiveIfNeeded();

            positionLastFrame = transform.position;

            Update();
        }
        public void OnResume()
        {
            pinkLocalParticles.Clear();
        }
        private void OnDisable()
        {
            pinkLocalParticles.Stop();
        }

        private void Update()
        {
            // While paused, positionLastFrame is not advanced, so the first sweep after unpausing
            // spans everything moved meanwhile.
            if (Time.timeScale <= 0f) { return; }

            if (timer.IsDone)
            {
                SetInactiveIfNeeded();
                return;
            }

            if (particleTimer_purple.IsDone)
            {
                game.creatureIsStunnedParticles.EmitAtPosition(1, RandomPositionWithinRadius);
                ResetPurpleParticleTimer();
            }
            if (particleTimer_green.IsDone)
            {
                game.creatureIsStunnedParticles_green.EmitAtPosition(1, RandomPositionWithinRadius);
                ResetGreenParticleTimer();
            }

            // Sweeps the circle from last frame's position to this one, so creatures passed
            // between frames are still hit even at high speed.
            Vector2 currentPosition = transform.position;
            float radius = Projectile.GetRadius(circleCollider);
            Vector2 direction = Projectile.GetDirection(positionLastFrame, currentPosition);
            float castDistance = Vector2.Distance(positionLastFrame, currentPosition);

            RaycastHit2D[] checkHits = game.nonAllocRaycastHits;
            //creature colliders and creature shields only...
            int totalChecked = Physics2D.CircleCastNonAlloc(positionLastFrame, radius, direction, checkHits, castDistance, 1536);

            for (int i = 0; i < totalChecked; i++)
            {
                Collider2D leCollider = checkHits[i].collider;
                Creature hitCreature = null;
                Shield hitShield = null;
                int layerOfLeCollider = leCollider.gameObject.layer;

                switch (layerOfLeCollider)
                {
                    case 9: //creature colliders...
                        {
                            Creature potentialHitCreature = leCollider.GetComponent<CreatureCollider>()?.creatureBody.creature;

                            //skip this collider if the creature is not alive...
                            if (!potentialHitCreature.IsAlive) { continue; }

                            //skip creatures whose collision with the blob is ignored (players)...
                            if (IsIgnoredCreature(potentialHitCreature)) { continue; }

                            //shield block check...
                            //...shield and ready to hit, hit...
                            if (potentialHitCreature.CanBlockDamageFromXPosition(currentPosition.x) && timer_hitDelay.IsDone)
                            {
                                // Reached only when the creature can block from the blob's x and
                                // the hit delay is done; a blocker still inside the delay falls
                                // through to the stun check below.
                                hitShield = potentialHitCreature.instantiatedShield;
                                hitCreature = potentialHitCreature;
                            }
                            //ok to apply stun to this creature?
                            //...dark and not already affected...
                            else if (potentialHitCreature.Faction.IsDark && !potentialHitCreature.IsAffectedByStunDebuff)
                            {
                                //apply stun...
                                DamageProfile_Debuff stun = new DamageProfile_Debuff(DebuffID.Stunned, 1.8f);
                                bool allowOverriding = true;
                                // The stun lasts 1.8 and is skipped for creatures already stunned,
                                // so touching the same creature every frame does not reapply it.
                                potentialHitCreature.creatureStruct.ApplyDebuff(stun, true, InventoryItemID.Null, allowOverriding);
                            }
                            break;
                        }
                    case 10: //Layer.CreatureShield...
                        {
                            //ready to hit shield?
                            if (timer_hitDelay.IsDone)
                            {
                                hitShield = leCollider.GetComponent<Shield>();

                                //skip shields of creatures whose collision with the blob is ignored (players)...
                                if (IsIgnoredCreature(hitShield.ParentCreature)) { continue; }

                                //no need to null check here...
                                //collision checks are using a specific layer just for shields...
                                hitCreature = hitShield.ParentCreature;
                            }

                            break;
                        }
                }

                // hitShield is set only by the two shield branches, so stunning a creature never
                // bounces the blob.
                if (hitShield)
                {
                    timer_hitDelay.SetNewDuration(hitDelay);
                    hitShield.OnBlockedDamage(0u);

                    Rigidbody2D parentRigidbody = parentGib.thisRigidbody;
                    Vector2 parentVelocity = parentRigidbody.velocity;
                    parentVelocity.y += 6f;
                    // Vertical speed gains 6 on top of its current value, while horizontal speed
                    // is replaced: a creature facing west sends the blob to x = -6, otherwise to
                    // +6.
                    parentVelocity.x = hitCreature.body.IsFacingWest ? -6f : 6f;
                    parentRigidbody.velocity = parentVelocity;
                }
            }

            // Advanced after all hits are handled, so next frame's sweep starts where this one
            // ended.
            positionLastFrame = currentPosition;
        }

        private Vector2 RandomPositionWithinRadius
        {
            get
            {
                Transform thisTransform = circleCollider.transform;
                // Random point in the circle, scaled by the collider radius and the transform's
                // world x scale so the spread follows the blob's size.
                Vector2 randomWorldPositionInCircle = (Vector2)thisTransform.position + (game.seedFactory_generic.GetRandomPointInsideCircle() * circleCollider.radius * thisTransform.lossyScale.x);
                return randomWorldPositionInCircle;
            }
        }
    }
}
