using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Room-geometry queries for the AI and position fixers, and the world effects (blood, dust,
    /// gibs, knockback, gore sounds, one-off particles).
    /// </summary>
    public partial class Game
    {
        #region Room Geometry

        // Unity layers: 8 is blocks (ground), 16 is traps (spikes); 12, 14 and 19 are the gib, ore
        // and mirror layers an explosion moves. No code names the cling fixers' layer: 20, the one
        // free layer between the used ones, is taken for them and must match the project.
        private const int BlockLayerMask = 1 << 8;
        private const int BlockOrTrapLayerMask = (1 << 8) | (1 << 16);
        private const int BlockOrClingFixerLayerMask = (1 << 8) | (1 << 20);
        private const int FlyingGibLayerMask = (1 << 12) | (1 << 14) | (1 << 19);

        /// <summary>
        /// One block is 2 world units wide and high (DungeonRoom.Scale).
        /// </summary>
        private const float BlockSize = DungeonRoom.Scale;
        /// <summary>
        /// Solid ground under a standing creature is found 2 units below its center, as in
        /// CreatureBody.IsOverChasm.
        /// </summary>
        private const float GroundDepthBelowCenter = 2f;
        /// <summary>
        /// A spot counts as standable when a block lies 1.5 below it, as in
        /// CreatureBody.GetNearbyLedgeGroundPoint.
        /// </summary>
        private const float StandableGroundProbe = 1.5f;
        private const int MaxHorizontalSearchSteps = 16;
        private const int MaxUpwardsSearchLevels = 3;

        public int TotalBlocksOnPoint(Vector2 point)
        {
            return Physics2D.OverlapPointNonAlloc(point, nonAllocColliders, BlockLayerMask);
        }

        public int TotalBlocksOrTrapsOnPoint(Vector2 point)
        {
            return Physics2D.OverlapPointNonAlloc(point, nonAllocColliders, BlockOrTrapLayerMask);
        }

        public int TotalBlocksOrClingFixersOnPoint(Vector2 point)
        {
            return Physics2D.OverlapPointNonAlloc(point, nonAllocColliders, BlockOrClingFixerLayerMask);
        }

        public int TotalBlocksInPath(Vector2 start, Vector2 end)
        {
            return Physics2D.LinecastNonAlloc(start, end, nonAllocRaycastHits, BlockLayerMask);
        }

        public int TotalBlocksAndTrapsInPath(Vector2 start, Vector2 end)
        {
            return Physics2D.LinecastNonAlloc(start, end, nonAllocRaycastHits, BlockOrTrapLayerMask);
        }

        /// <summary>
        /// The point where the line from start to end first enters a block, or Vector2.zero when
        /// the line meets no block.
        /// </summary>
        public Vector2 GetBlockIntersectionFromLine(Vector2 start, Vector2 end)
        {
            RaycastHit2D[] hits = nonAllocRaycastHits;
            int count = Physics2D.LinecastNonAlloc(start, end, hits, BlockLayerMask);
            if (count == 0) { return Vector2.zero; }

            Vector2 closestPoint = hits[0].point;
            float closestDistance = Vector2.Distance(start, closestPoint);
            for (int i = 1; i < count; i++)
            {
                Vector2 point = hits[i].point;
                float distance = Vector2.Distance(start, point);
                if (distance < closestDistance)
                {
                    closestPoint = point;
                    closestDistance = distance;
                }
            }
            return closestPoint;
        }

        /// <summary>
        /// Walks from a creature's center toward direction, 1 unit per step, until the floor under
        /// it runs out. The point returned lies just past that ledge, one block down, so a creature
        /// heading there steps off it. A block or trap in the way ends the search with nothing.
        /// </summary>
        public void GetOppositeLedgeToWalkTo(Vector2 centerPointPosition, Direction direction, out bool found, out Vector2 ledgePoint)
        {
            float stepX = direction == Direction.West ? -1f : 1f;
            for (int i = 1; i <= MaxHorizontalSearchSteps; i++)
            {
                Vector2 point = centerPointPosition.PlusX(stepX * i);
                if (TotalBlocksOrTrapsOnPoint(point) > 0) { break; }

                Vector2 below = point.PlusY(-GroundDepthBelowCenter);
                if (TotalBlocksOnPoint(below) == 0)
                {
                    found = true;
                    ledgePoint = below;
                    return;
                }
            }
            found = false;
            ledgePoint = Vector2.zero;
        }

        /// <summary>
        /// Walks from a creature's center toward direction, 1 unit per step (starting right above
        /// it), looking for a hole in the ceiling: a column clear of blocks and traps for two blocks
        /// up. The point returned is the top of that column. A block or trap in the way ends the
        /// search with nothing.
        /// </summary>
        public void GetCeilingEntryPointToWalkTo(Vector2 centerPointPosition, Direction direction, out bool found, out Vector2 entryPoint)
        {
            float stepX = direction == Direction.West ? -1f : 1f;
            for (int i = 0; i <= MaxHorizontalSearchSteps; i++)
            {
                Vector2 point = centerPointPosition.PlusX(stepX * i);
                if (TotalBlocksOrTrapsOnPoint(point) > 0) { break; }

                Vector2 above = point.PlusY(BlockSize * 2f);
                if (TotalBlocksAndTrapsInPath(point, above) == 0)
                {
                    found = true;
                    entryPoint = above;
                    return;
                }
            }
            found = false;
            entryPoint = Vector2.zero;
        }

        /// <summary>
        /// Climbs straight up from point one block at a time, then looks one block to either side
        /// (an L shape) for a free spot with ground under it. The lowest such spot is returned,
        /// the +x side first. A block or trap overhead ends the climb.
        /// </summary>
        public void GetUpwardsLVacantLocation(Vector2 point, out bool found, out Vector2 location)
        {
            Vector2 previous = point;
            for (int level = 1; level <= MaxUpwardsSearchLevels; level++)
            {
                Vector2 up = point.PlusY(BlockSize * level);
                if (TotalBlocksAndTrapsInPath(previous, up) > 0) { break; }
                previous = up;

                for (int side = 1; side >= -1; side -= 2)
                {
                    Vector2 across = up.PlusX(BlockSize * side);
                    if (TotalBlocksAndTrapsInPath(up, across) == 0 && TotalBlocksOnPoint(across.PlusY(-StandableGroundProbe)) > 0)
                    {
                        found = true;
                        location = across;
                        return;
                    }
                }
            }
            found = false;
            location = Vector2.zero;
        }

        /// <summary>
        /// True when a block lies within one block above the point and within one block below it,
        /// i.e. the point is in a passage between a floor and a ceiling.
        /// </summary>
        public bool PointHasBlocksAboveAndBelow(Vector2 point)
        {
            return TotalBlocksInPath(point, point.PlusY(BlockSize)) > 0 && TotalBlocksInPath(point, point.PlusY(-BlockSize)) > 0;
        }

        /// <summary>
        /// The room grid vector nearest a world position: world positions are vectors times
        /// DungeonRoom.Scale, with halves rounded away from zero, e.g. (4.9, -3) gives (2, -2).
        /// </summary>
        public static Vector2 GetClosestVectorToPosition(Vector2 worldPosition)
        {
            float x = (float)System.Math.Round(worldPosition.x / DungeonRoom.Scale, System.MidpointRounding.AwayFromZero);
            float y = (float)System.Math.Round(worldPosition.y / DungeonRoom.Scale, System.MidpointRounding.AwayFromZero);
            return new Vector2(x, y);
        }

        /// <summary>
        /// The launch velocity that carries a body under world gravity (gravity scale 1) from start
        /// to end in exactly duration seconds.
        /// </summary>
        public static Vector2 GetDesiredVelocity(Vector2 startPosition, Vector2 endPosition, float duration)
        {
            return (endPosition - startPosition) / duration - Physics2D.gravity * (0.5f * duration);
        }

        #endregion
        #region Blood & Decals

        [Header("World Effects")]
        [SerializeField] private ParticleSystem bloodSplashParticles;
        [SerializeField] private ParticleSystem familyFriendlySmokePuffs;
        [SerializeField] private ParticleSystem deathstrikeParticles;
        [SerializeField] private ParticleSystem[] homeRoomMysteryParticles = new ParticleSystem[0];
        /// <summary>
        /// Instantiated onto each player creature after an offering is received.
        /// </summary>
        [SerializeField] private ParticleSystem offeringPostReceiveParticlesPrefab;

        private readonly List<ParticleSystem> offeringPostReceiveParticles = new List<ParticleSystem>();
        private ParticleSystem[] worldParticleSystems;

        private const int BloodSplashCount = 20;
        private const int BloodSplashCount_FallenCorpse = 8;

        public void SplashBloodAndCreateDecal(Vector2 position, BloodType bloodType)
        {
            _SplashBlood(position, bloodType);
            _CreateBloodDecalOnWall(position, bloodType);
        }

        /// <summary>
        /// Red blood sprays only while the blood option is on. Mechanical bodies throw sparks and
        /// smoke instead, which are shown either way. A fallen corpse bleeds less than a fresh hit.
        /// </summary>
        public void _SplashBlood(Vector2 position, BloodType bloodType, BloodSplashIntensity intensity = BloodSplashIntensity.Default)
        {
            int count = intensity == BloodSplashIntensity.FallenCorpse ? BloodSplashCount_FallenCorpse : BloodSplashCount;
            switch (bloodType)
            {
                case BloodType.Red:
                    if (option_blood.IsEnabled)
                    {
                        bloodSplashParticles.EmitAtPosition(count, position);
                    }
                    break;
                case BloodType.Mechanical:
                    grenadeSparkParticles.EmitAtPosition(count, position);
                    electricSmokeParticlesBehind.EmitAtPosition(count / 2, position);
                    break;
            }
        }

        /// <summary>
        /// A random blood splat behind the hit point; mechanical bodies leave a scorch mark. The
        /// decal groups apply the blood option and their own chance to create a decal.
        /// </summary>
        public void _CreateBloodDecalOnWall(Vector2 position, BloodType bloodType)
        {
            DecalGroup decalGroup = bloodType == BloodType.Mechanical ? db.decalGroup_scorchMarks : db.decalGroup_bloodSplats;
            decalGroup.CreateDecal(null, position, 0f, 1f);
        }

        #endregion
        #region Particles

        /// <summary>
        /// Dust kicked up by a jump or landing. A body standing in a puddle splashes the puddle
        /// instead. Small bodies kick up less dust.
        /// </summary>
        public void EmitDustClouds(Vector2 position, CreatureBody creatureBody)
        {
            if (creatureBody && creatureBody.IsStandingOnPuddle)
            {
                Puddle puddle = creatureBody.puddleBeingStoodOn;
                if (puddle && puddle.profile && puddle.profile.splashParticles)
                {
                    puddle.profile.splashParticles.EmitAtPosition(5, position);
                    return;
                }
            }
            dustClouds.EmitAtPosition(creatureBody && creatureBody.IsSmall ? 3 : 5, position);
        }

        public void EmitDeathstrikeEffect(Vector2 position)
        {
            deathstrikeParticles.EmitAtPosition(20, position);
            flashOfLightParticles.EmitAtPosition(10, position);
            db.deathstrikeSound.PlaySoundEffect();
            db.deathstrikeSounds_whispers.PlayRandomSoundEffect();
        }

        /// <summary>
        /// Shown in place of gibs when a creature dies with the blood option off.
        /// </summary>
        public void EmitFamilyFriendlySmokePuffs(Vector2 position)
        {
            familyFriendlySmokePuffs.EmitAtPosition(12, position);
            familyFriendlyDeathStars.EmitAtPosition(10, position);
        }

        public void EmitHomeRoomMysteryParticlesOneOff(Vector2 position)
        {
            foreach (ParticleSystem ps in homeRoomMysteryParticles)
            {
                ps.EmitAtPosition(15, position);
            }
        }

        /// <summary>
        /// Puts a lingering aura on every player creature in the game; it follows the body until
        /// halted or cleared.
        /// </summary>
        public void EnableOfferingPostReceiveParticlesOnPlayerCreatures()
        {
            ClearOfferingPostReceiveParticles();
            foreach (var entry in currentGameStruct.netIDDatabase.playerStructs)
            {
                CreatureStruct creatureStruct = entry.Value.CreatureStruct;
                Creature creature = creatureStruct != null ? creatureStruct.creature : null;
                if (!creature) { continue; }

                Transform centerPoint = creature.body.centerPoint;
                ParticleSystem ps = Instantiate(offeringPostReceiveParticlesPrefab, centerPoint.position, Quaternion.identity, centerPoint);
                ps.Play();
                offeringPostReceiveParticles.Add(ps);
            }
        }

        /// <summary>
        /// Stops new particles; the ones already out fade naturally.
        /// </summary>
        public void HaltOfferingPostReceiveParticles()
        {
            foreach (ParticleSystem ps in offeringPostReceiveParticles)
            {
                // A body may have been destroyed with its aura since it was added.
                if (ps) { ps.Stop(true, ParticleSystemStopBehavior.StopEmitting); }
            }
        }

        public void ClearOfferingPostReceiveParticles()
        {
            foreach (ParticleSystem ps in offeringPostReceiveParticles)
            {
                if (ps) { Destroy(ps.gameObject); }
            }
            offeringPostReceiveParticles.Clear();
        }

        public void CreateWaypointFlare(Vector2 position)
        {
            Instantiate(db2.prefab_waypointFlare, position, Quaternion.identity).OnInstantiated();
            db2.waypointBlipSoundProfile.PlaySoundEffect();
            waypointSwirls_blue.EmitAtPosition(35, position);
            waypointSwirls_white.EmitAtPosition(20, position);
        }

        /// <summary>
        /// Clears every world particle system, so particles from the previous room do not show in
        /// the next one.
        /// </summary>
        public void ResetParticleSystems()
        {
            if (worldParticleSystems == null)
            {
                worldParticleSystems = new ParticleSystem[]
                {
                    bloodSplashParticles, familyFriendlySmokePuffs, deathstrikeParticles,
                    dustClouds, jumpSparks, yellowHitSparks, meleeWeaponHitBlockParticles,
                    grenadeSparkParticles, grenadeExplosionParticles, electricSmokeParticlesBehind,
                    lightningGlowParticleSystem, lightningElectrocuteParticles, lightningElectrocuteShowerParticles,
                    lightningElectrocuteShowerParticles_large, familyFriendlyDeathStars, offeringCurseDeathStars,
                    flashOfLightParticles, fireballCircleHitParticles, shieldSparkParticles,
                    poisonGlowParticleSystem, poisonParticlesWorldExplosion, poisonParticlesWorldExplosionShiny,
                    healthRegenParticles, heartHealParticles, wispOnHealParticles,
                    keyDoorUnlockParticles, keyDoorUnlockParticles_white,
                    creatureIsStunnedParticles, creatureIsStunnedParticles_green, creatureIsStunnedParticles_purpleNew,
                    creatureRespawnParticles, boomerangReceiveParticlesBlue, boomerangReceiveParticlesGreen,
                    waypointSwirls_blue, waypointSwirls_white, waypointBlackSmokeParticles,
                    offeringParticles_coffeeStains01, offeringParticles_whiteAndBlue_stretched,
                    offeringParticles_whiteAndBlue_forBursting, offeringParticles_blueStretchedOnReceived,
                };
            }
            foreach (ParticleSystem ps in worldParticleSystems)
            {
                if (ps) { ps.Clear(); }
            }
            foreach (ParticleSystem ps in homeRoomMysteryParticles)
            {
                if (ps) { ps.Clear(); }
            }
        }

        #endregion
        #region Gibs & Knockback

        /// <summary>
        /// Force given to gibs caught by MakeGibsFly (hits and bursts that are not explosions).
        /// </summary>
        private const float GibsFlyForce = 2f;
        /// <summary>
        /// Anything caught by a blast is pushed with at least this share of its force, even at the
        /// edge of the radius.
        /// </summary>
        private const float MinimumExplosionFalloff = 0.25f;

        public void MakeGibsFly(Vector2 position, float radius)
        {
            Collider2D[] colliders = nonAllocColliders;
            int count = Physics2D.OverlapCircleNonAlloc(position, radius, colliders, FlyingGibLayerMask);
            for (int i = 0; i < count; i++)
            {
                MakeGibFly(position, radius, colliders[i], GibsFlyForce);
            }
        }

        /// <summary>
        /// A gib is launched by Gib.Fly, away from the blast, with the blast's force added
        /// upward. Other loose bodies (ore, mirror shards) are pushed away from the blast and given
        /// a little spin.
        /// </summary>
        public static void MakeGibFly(Vector2 explosionPosition, float explosionRadius, Collider2D gibCollider, float explosionForce)
        {
            Gib gib = gibCollider.GetComponent<Gib>();
            Rigidbody2D rb = gib ? gib.thisRigidbody : gibCollider.GetComponent<Rigidbody2D>();
            if (!rb || rb.bodyType == RigidbodyType2D.Kinematic) { return; }

            Vector2 rbPosition = rb.position;
            float force = explosionForce * GetExplosionFalloff(explosionPosition, explosionRadius, rbPosition);
            if (gib)
            {
                gib.Fly(explosionPosition, rb.velocity, rbPosition, force);
                return;
            }

            PushRigidbodyAway(rb, explosionPosition, rbPosition, force);
            rb.AddTorque(Global.seedFactory_generic.GetRandomFloat(-Gib.Torque, Gib.Torque), ForceMode2D.Impulse);
        }

        /// <summary>
        /// Blasts a creature away from the explosion, weaker toward the edge of the radius, with
        /// extraYForce added upward. Kinematic bodies are not moved.
        /// </summary>
        public static void MakeCreatureFly(Vector2 explosionPosition, float explosionRadius, Creature creature, float explosionForce, float extraYForce)
        {
            CreatureBody body = creature.body;
            Rigidbody2D rb = body.thisRigidbody;
            if (rb.bodyType == RigidbodyType2D.Kinematic) { return; }

            Vector2 bodyPosition = body.centerPoint.position;
            float force = explosionForce * GetExplosionFalloff(explosionPosition, explosionRadius, bodyPosition);
            PushRigidbodyAway(rb, explosionPosition, bodyPosition, force);
            if (extraYForce > 0f)
            {
                rb.velocity = rb.velocity.PlusY(extraYForce);
            }
        }

        /// <summary>
        /// The small push a hit gives when its damage carries no knockback of its own: the tiny
        /// explosion force of a projectile, away from the hit position.
        /// </summary>
        public static void MakeCreatureFly_GenericTinyKnockback(Vector2 fromPosition, Creature creature)
        {
            CreatureBody body = creature.body;
            Rigidbody2D rb = body.thisRigidbody;
            if (rb.bodyType == RigidbodyType2D.Kinematic) { return; }

            PushRigidbodyAway(rb, fromPosition, body.centerPoint.position, Projectile.TinyExplosionForce);
        }

        /// <summary>
        /// Rattles what a weapon or projectile struck, if it can rattle: a door through ShakeDoor,
        /// anything else that carries a Shaker on the struck object.
        /// </summary>
        public static void ShakeColliderIfNeeded(Collider2D collider)
        {
            DungeonRoomObjectPart part = collider.GetComponent<DungeonRoomObjectPart>();
            if (part && part.parentDungeonRoomObject)
            {
                DungeonRoomObject_Door door = part.parentDungeonRoomObject.ThisDoor;
                if (door)
                {
                    door.ShakeDoor();
                    return;
                }
            }

            Shaker shaker = collider.GetComponent<Shaker>();
            if (shaker) { shaker.Shake(0.25f); }
        }

        private static float GetExplosionFalloff(Vector2 explosionPosition, float explosionRadius, Vector2 targetPosition)
        {
            if (explosionRadius <= 0f) { return 1f; }
            float falloff = 1f - Vector2.Distance(explosionPosition, targetPosition) / explosionRadius;
            return Mathf.Clamp(falloff, MinimumExplosionFalloff, 1f);
        }

        /// <summary>
        /// Adds force to the body's velocity along the line from fromPosition to targetPosition
        /// (straight up when they coincide), like the velocity knockbacks elsewhere.
        /// </summary>
        private static void PushRigidbodyAway(Rigidbody2D rb, Vector2 fromPosition, Vector2 targetPosition, float force)
        {
            Vector2 direction = targetPosition - fromPosition;
            direction = direction == Vector2.zero ? new Vector2(0f, 1f) : direction.normalized;
            rb.velocity += direction * force;
        }

        #endregion
        #region Gore Sounds

        // Gore sounds belong to the blood option: with it off, none of them play.

        public void PlayGoreSound_OnHit()
        {
            if (!option_blood.IsEnabled) { return; }
            db.goreSounds_punch.PlayRandomSoundEffect();
        }

        public void PlayGoreSound_OnCrit()
        {
            if (!option_blood.IsEnabled) { return; }
            db.goreSounds_pummel.PlayRandomSoundEffect();
            db.goreSounds_break.PlayRandomSoundEffect();
        }

        public void PlayGoreSound_OnDeath()
        {
            if (!option_blood.IsEnabled) { return; }
            db.goreSounds_squish.PlayRandomSoundEffect();
            db.goreSounds_splash.PlayRandomSoundEffect();
        }

        #endregion
    }
}
