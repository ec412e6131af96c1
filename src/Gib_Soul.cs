/*
 * Animates a collectible soul and colors it for the player it belongs to. Its state lives in a
 * GibStruct_Soul. It drifts between random points near where it started, pausing between moves.
 * Once its target creature is within 6.5 units, it accelerates toward that creature's center; if
 * the target is lost, it wanders again from where it is. Only the target creature can collect it,
 * and only by InstantAoe.
 */
using UnityEngine;
using InControl;

namespace Tallowmere2
{
    public class Gib_Soul : Gib
    {
        [Header("Gib_Soul")]
        public GibSoulType gibSoulType;

        public ParticleSystem particles_local;
        public ParticleSystem particles_world;
        public ParticleSystem particles_worldBig;
        public ParticleSystem particles_onCollectedCircle;
        public ParticleSystem particles_onCollectedBlast;
        public SpriteRenderer spriteRenderer_backgroundGlow;
        public SpriteRenderer spriteRenderer_darkFrontHalo;

        [Header("HUD_Singleplayer Stuff")]
        public ParticleSystem[] particleSystems;
        public SpriteRenderer[] spriteRenderers;

        [Header("Gib Soul - Assigned @ Runtime")]
        public GibStruct_Soul soulStruct;

        #region Setup

        /// <summary>
        /// HUD souls are set up once here, before any struct exists.
        /// </summary>
        private void Awake()
        {
            if (gibSoulType == GibSoulType.HudSoul)
            {
                InitAsHudSoul();
            }
        }

        private const string HudSoulSortingLayerName = "Canvas: HUD";

        /// <summary>
        /// Covers the renderers of the listed particle systems and the listed sprite renderers
        /// alike.
        /// </summary>
        private void InitAsHudSoul()
        {
            foreach (var ps in particleSystems)
            {
                Renderer renderer = ps.GetComponent<Renderer>();
                SetRendererForHudSoul(renderer);
            }

            foreach (var spriteRenderer in spriteRenderers)
            {
                SetRendererForHudSoul(spriteRenderer);
            }
        }

        protected override bool EmitOnCollectedParticlesFromProfileIfAvailable => false;

        /// <summary>
        /// Increments the order rather than setting it, so the renderers keep their order relative
        /// to each other.
        /// </summary>
        private void SetRendererForHudSoul(Renderer renderer)
        {
            renderer.sortingLayerName = HudSoulSortingLayerName;
            renderer.sortingOrder++;
        }

        /// <summary>
        /// Pass a couch-coop index to force that player's colors, or -1 to use the target's. With
        /// -1 and no human players yet, the soul is queued on the room transitioner to be colored
        /// later, and nothing else changes.
        /// </summary>
        public void ApplyColors(int couchCoopPlayerIndex)
        {
            if (couchCoopPlayerIndex < 0 && game.TotalHumanPlayers == 0)
            {
                game.dungeonRoomTransitioner.soulsWaitingToApplyColors.Add(this);
                return;
            }
            CouchCoopPlayerProfile profile;
            if (couchCoopPlayerIndex >= 0)
            {
                profile = db2.GetCouchCoopPlayerProfile(couchCoopPlayerIndex);
            }
            else
            {
                profile = TargetPlayerProfile;
            }

            particles_local.SetStartColor(profile.soulColor_particles_local_min, profile.soulColor_particles_local_max);
            particles_world.SetStartColor(profile.soulColor_particles_world_min, profile.soulColor_particles_world_max);
            // These three systems are optional; the rest must be assigned.
            if (particles_worldBig)
            {
                particles_worldBig.SetStartColor(profile.soulColor_particles_worldBig_min, profile.soulColor_particles_worldBig_max);
            }

            if (particles_onCollectedCircle)
            {
                particles_onCollectedCircle.SetStartColor(profile.soulColor_particles_onCollectedCircle);
            }

            if (particles_onCollectedBlast)
            {
                particles_onCollectedBlast.SetStartColor(profile.soulColor_particles_onCollectedBlast_min, profile.soulColor_particles_onCollectedBlast_max);
            }

            spriteRenderer_backgroundGlow.color = profile.soulColor_backgroundGlow;
            spriteRenderer_darkFrontHalo.color = profile.soulColor_darkFrontHalo;
        }

        #endregion

        /// <summary>
        /// Needs soulStruct to be set. Compares the creature's net ID with the target stored in the
        /// struct.
        /// </summary>
        public override bool CanBeCollectedByCreature(Creature creature, CreatureCollectionMethod collectionMethod)
        {
            return collectionMethod == CreatureCollectionMethod.InstantAoe && creature.creatureStruct.netID == soulStruct.targetCreatureNetID;
        }

        /// <summary>
        /// Clears the link, so a reused gib gets a fresh struct.
        /// </summary>
        protected override void _ReturnToContainer()
        {
            soulStruct = null;
        }

        /// <summary>
        /// Caches the new struct on the gib as well as returning it.
        /// </summary>
        protected override GibStruct _CreateNewGibStruct(bool isBeingCreatedFromPrefab, Transform parentCreatureBodyCenterPoint)
        {
            soulStruct = new GibStruct_Soul(this, isBeingCreatedFromPrefab);
            return soulStruct;
        }

        /// <summary>
        /// Starts from the current position, so the move has no jump. It picks a point within 0.5
        /// of the origin on each axis: an origin of (2, 3) gives x from 1.5 to 2.5 and y from 2.5
        /// to 3.5. Each move lasts 2.25 seconds.
        /// </summary>
        private void SetNearbyPosition()
        {
            soulStruct.previousPosition = transform.position;
            soulStruct.timer.SetNewDuration(2.25f);

            float range = 0.5f;
            SeedFactory sf = game.seedFactory_generic;

            Vector2 op = soulStruct.originalPosition;
            float x = op.x + sf.GetRandomFloat(-range, range);
            float y = op.y + sf.GetRandomFloat(-range, range);
            soulStruct.nearbyPosition = new Vector2(x, y);

            soulStruct.soulState = GibSoulState.MovingToNearbyPosition;
        }

        /// <summary>
        /// Also restarts wandering. The current position becomes the new origin, speed drops to
        /// zero and the cached creature is cleared. The target net ID is kept, so the creature can
        /// be looked up again.
        /// </summary>
        public override void _OnGibStart()
        {
            soulStruct.targetCreature = null;

            soulStruct.originalPosition = transform.position;
            soulStruct.currentMovementSpeed = 0;
            SetNearbyPosition();

            ApplyColors(-1);
        }

        /// <summary>
        /// Resume keeps the existing state; it only refreshes colors and re-enables Update.
        /// </summary>
        protected override void _OnGibResume(out bool toldImportantGibPoller)
        {
            toldImportantGibPoller = false;
            ApplyColors(-1);
            enabled = true;
        }

        /// <summary>
        /// Uses the target player's profile only when there is more than one human player and every
        /// link from net ID to Player resolves. Otherwise it uses the singleplayer profile.
        /// </summary>
        private CouchCoopPlayerProfile TargetPlayerProfile
        {
            get
            {
                if (game.TotalHumanPlayers > 1)
                {
                    CreatureStruct creatureStruct = game.currentGameStruct.netIDDatabase.GetCreatureStruct(soulStruct.targetCreatureNetID);
                    if (creatureStruct != null)
                    {
                        PlayerStruct playerStruct = creatureStruct.ParentPlayerStruct;
                        if (playerStruct != null)
                        {
                            Player player = playerStruct.player;
                            if (player)
                            {
                                return player.CouchCoopProfile;
                            }
                        }
                    }
                }

                return db2.couchCoopPlayerProfile_singleplayer;
            }
        }

        /// <summary>
        /// A player gets a vibration and its profile's collect particles; other creatures use the
        /// gib profile's particles. Both then emit at the soul's center point, with the circle
        /// emitted once.
        /// </summary>
        public override void _OnCollectedByCreature(Creature creature)
        {
            creature.EmitSoulSparkles(30);

            ParticleSystem parts_onCollected, parts_onCollectedCircle;

            Player player = creature.player;
            if (player)
            {
                player.AddVibration_ReceiveSoul();
                CouchCoopPlayerProfile profile2 = game.TotalHumanPlayers > 1 ? player.CouchCoopProfile : db2.couchCoopPlayerProfile_singleplayer;
                parts_onCollected = profile2.soulParticles_onCollected;
                parts_onCollectedCircle = profile2.soulParticles_onCollectedCircle;
            }
            else
            {
                parts_onCollected = profile.onCollectedParticles;
                parts_onCollectedCircle = profile.onCollectedCircleParticle;
            }

            Vector2 centerPointPosition = centerPoint.position;
            parts_onCollected.EmitAtPosition(profile.onCollected_numberOfParticlesToEmit, centerPointPosition);
            parts_onCollectedCircle.EmitAtPosition(1, centerPointPosition);
        }

        #region Movement to creature

        /// <summary>
        /// Resolves the target once from the net ID and caches it, stopping if the creature or its
        /// body is missing. It switches to MovingToCreature within 6.5 units: a soul at (0, 0) and
        /// a center at (3, 4) are 5 apart, so the soul starts moving.
        /// </summary>
        private void BeginMovingToNearbyCreatureIfNeeded()
        {
            Creature targetCreature = soulStruct.targetCreature;
            if (!targetCreature)
            {
                CreatureStruct creatureStruct = game.currentGameStruct.netIDDatabase.GetCreatureStruct(soulStruct.targetCreatureNetID);
                if (creatureStruct != null)
                {
                    targetCreature = creatureStruct.creature;
                    if (!targetCreature || !targetCreature.body)
                    {
                        return;
                    }

                    soulStruct.targetCreature = targetCreature;
                }
            }

            // Catches a failed lookup, as well as a cached creature or body that has since been
            // destroyed.
            if (!transform || !targetCreature || !targetCreature.body)
            {
                return;
            }

            float distance = Vector2.Distance(transform.position, targetCreature.body.centerPoint.position);
            if (distance <= DistanceToStartMoving)
            {
                soulStruct.soulState = GibSoulState.MovingToCreature;
                soulStruct.targetCreature = targetCreature;
            }
        }

        private const float DistanceToStartMoving = 6.5f;
        /// <summary>
        /// Speed gained per second while moving toward the creature.
        /// </summary>
        private const float MovementSpeedIncrement = 2f;

        private void Update()
        {
            // With a time scale of zero or less, the soul stays frozen.
            float timeScale = Time.timeScale;
            if (timeScale <= 0)
            {
                return;
            }

            switch (soulStruct.soulState)
            {
                case GibSoulState.MovingToNearbyPosition:
                    {
                        Timer timer = soulStruct.timer;
                        // Smoothstep eases both the start and the end of each move.
                        transform.position = Vector2.Lerp(soulStruct.previousPosition, soulStruct.nearbyPosition, timer.PercentageDoneSmoothStep);
                        if (timer.IsDone)
                        {
                            // Pauses for 0.6 to 1.1 seconds before the next wander.
                            timer.SetNewDuration(game.seedFactory_generic.GetRandomFloat(0.6f, 1.1f));
                            soulStruct.soulState = GibSoulState.Pausing;
                        }

                        // Checked in both wander states, so a nearby target can interrupt at any
                        // moment.
                        BeginMovingToNearbyCreatureIfNeeded();
                        break;
                    }

                case GibSoulState.Pausing:
                    {
                        if (soulStruct.timer.IsDone)
                        {
                            SetNearbyPosition();
                        }

                        BeginMovingToNearbyCreatureIfNeeded();
                        break;
                    }

                case GibSoulState.MovingToCreature:
                    {
                        Creature c = soulStruct.targetCreature;
                        if (c && c.creatureStruct.IsAlive)
                        {
                            float dt = time.deltaTime;
                            // Speed grows linearly: after 1.5 seconds it is 3 units per second,
                            // and each frame's step is speed times delta.
                            soulStruct.currentMovementSpeed += MovementSpeedIncrement * dt;
                            transform.position = Vector2.MoveTowards(transform.position,
                                c.body.centerPoint.position, soulStruct.currentMovementSpeed * dt);
                        }
                        else
                        {
                            // Target gone or dead, so wandering restarts from here.
                            _OnGibStart();
                        }
                        break;
                    }
            }
        }

        #endregion
    }
}
