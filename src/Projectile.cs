/*
 * Runs a pooled projectile whose networked state lives in a ProjectileStruct. The static factories
 * build a DamageBlob, size, speed and bounciness from the firing weapon's or trap's
 * AlterantTracker, register a struct under a new temporary NetID, and then take an instance from
 * the per-ID pool or instantiate one. _OnSpawned then sets scale, velocity and rotation. Physics
 * callbacks and the circle casts in FixedUpdate both feed ProcessCollisionAndOrCollider, which
 * branches on the hit collider's layer to bounce, deal damage, register shield blocks, detonate
 * other projectiles or fling gibs. StartDestroying stops effects, drops the struct and arms
 * destroyTimer for two seconds, after which FixedUpdate calls ReturnToPool to reset the object and
 * pool it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Tallowmere2 { 
    /// <summary>
    /// Subclasses can override ActsLikeGrenade, IsCloseEnoughToBeAbsorbedByOwner and
    /// EmitElementalExplosionEffects. In this base class those return false and false, and do
    /// nothing, so grenade explosions, owner absorption and elemental effects only happen in
    /// derived types.
    /// </summary>
    public class Projectile : TallowBehaviour {

        [Header("Projectile")]
        public ProjectileProfile        profile;
        /// <summary>
        /// Key into the current room's pool dictionary in Pool. Pooled instances of one prefab
        /// share this list.
        /// </summary>
        public ProjectileID             projectileID;
        /// <summary>
        /// Set in _OnSpawned from the parent creature, or to db.faction_dark for trap projectiles.
        /// Otherwise it keeps whatever it held before. A null faction becomes FactionID.Null in
        /// LastHitInfo.
        /// </summary>
        public Faction                  faction = null;
        /// <summary>
        /// Optional. Most uses check it first, but the bouncing branch of _OnSpawned, the carrot
        /// branch and the pinwheel bounce write its velocity directly.
        /// </summary>
        public Rigidbody2D              thisRigidbody;
        public Collider2D               thisCollider;
        public CircleCollider2D         circleCollider;
        /// <summary>
        /// Has three jobs. It is the lifetime when maxTimeAlive is positive. StartDestroying sets
        /// it to a two-second grace before pooling. Explode shortens it to 0.01 s.
        /// </summary>
        [Header("Destroy")] public Timer destroyTimer = new Timer();
        /// <summary>
        /// _OnSpawned writes size.scale here, with x negated for west-facing asymmetrical
        /// projectiles. The root transform's scale is left alone.
        /// </summary>
        public Transform                transformToScaleForSize;

        [Header("Parent Collision Enabler")]
        public ProjectileParentCollisionEnabler parentCollisionEnabler;

        [Header("Objects To Disable On Destroy")]
        public List<GameObject> objectsToDisableOnDestroy = new List<GameObject>();

        [Header("Carrot/Flies Straight: Optional")]
        public Transform carrot;

        [Header("Particles")]
        public ParticleSystem worldParticles;
        /// <summary>
        /// Each entry is played when reused from the pool and stopped in StartDestroying, alongside
        /// worldParticles.
        /// </summary>
        public ParticleSystem[] worldParticles_array;
        public ParticleSystem localParticles, localParticles2;
        public SpriteRenderer glowRenderer;
        public ParticleSystem           spawnParticles;
        /// <summary>
        /// Count emitted once in _OnSpawned. numberOfBounceParticlesToEmit is the burst size used
        /// by every EmitBounceParticles call.
        /// </summary>
        public ushort                   spawnParticlesToEmit;
        public ushort                   numberOfBounceParticlesToEmit;
        public ParticleSystem           onHitCreatureParticles, onHitCircleParticles;
        [Header("Local Collide Particles")]
        public ParticleSystem           localCollideParticles;
        /// <summary>
        /// Emitted on every collision that reaches ProcessCollisionAndOrCollider while not being
        /// destroyed, before the collider is even checked.
        /// </summary>
        public int                      localCollideParticles_amount;
        [Header("Container To Toggle")]
        public GameObject               containerToToggle;
        /// <summary>
        /// Each flag hides containerToToggle on the matching hit. CreateProjectile shows the
        /// container again on every spawn.
        /// </summary>
        public bool                     toggleContainerOnHitCreature, toggleContainerOnHitBlock;
        [Header("On Hit Shield")]
        public Gib                      onHitShield_gibToSpawn;

        [Header("Assigned @ Runtime")]
        public ProjectileSize size;
        /// <summary>
        /// Only a positive value arms destroyTimer as a lifetime. Zero means that only collisions
        /// or Explode end the flight.
        /// </summary>
        public float maxTimeAlive;
        /// <summary>
        /// Resolved from NetIDs in CreateProjectile, with the creature taking priority over the
        /// trap. Both are cleared in ReturnToPool so a reused instance starts without a parent.
        /// </summary>
        public Creature parentCreature;
        public Trap parentTrap;
        /// <summary>
        /// Read only by the CurvesThroughAir cast: once it is done, or past 60% with the projectile
        /// below stunBomb_targetYPosition, the ground layer joins the cast mask.
        /// </summary>
        public Timer                    timer                                           = new Timer();
        public Vector2 spawnPosition;
        public Creature targetCreature;
        public float airDuration;
        /// <summary>
        /// Set by StartDestroying and cleared when reused from the pool. While true, collisions,
        /// Explode, the per-frame casts and a second StartDestroying are all ignored.
        /// </summary>
        public bool isBeingDestroyed                                                    = false;
        /// <summary>
        /// Vector2.zero doubles as "unset". GetPositionPreviousFrame then returns the current
        /// position, so the first cast of a flight has zero length. ReturnToPool zeroes it again.
        /// </summary>
        public Vector2 positionPreviousFrame;
        /// <summary>
        /// When profile.tracksHitCreatureNetIDs is set, each creature is damaged, or its shield
        /// struck, at most once per flight; later contacts only bounce. Boomerang retargeting also
        /// skips creatures in this set. It is cleared in ReturnToPool.
        /// </summary>
        public HashSet<NetID> hitCreatureNetIDs                                         = new HashSet<NetID>();
        /// <summary>
        /// Advanced every FixedUpdate, even while destroying, and returned to its own pool in
        /// ReturnToPool.
        /// </summary>
        public BoomerangTrack boomerangTrack;
        /// <summary>
        /// Compared against position.y once timer passes 60%, to let a curving projectile start
        /// hitting ground early.
        /// </summary>
        public float stunBomb_targetYPosition;
        /// <summary>
        /// Set to one second after a pinwheel bounce. While it runs, OnHitPinwheel does nothing, so
        /// one contact cannot reflect the projectile repeatedly.
        /// </summary>
        public Timer                    pinwheelCooldownTimer                           = new Timer();
        /// <summary>
        /// Returned to its pool on ReturnToPool. On StartDestroying its fake projectiles are
        /// destroyed first.
        /// </summary>
        public ProjectileShield currentProjectileShield;

        [Header("EXPLOSIONS")]
        public ParticleSystem           explosionParticles;
        public SoundEffectProfile       explosionSound;
        public ParticleSystem           explosionCircleParticle;
        public ParticleSystem           explosionParticles_minor;
        /// <summary>
        /// Copied from the weapon in CreateProjectile. A projectile without a weapon keeps whatever
        /// value it held before.
        /// </summary>
        public InventoryItemID          parentWeaponItemID;






        //  Here, The "backup" is the thing that will always return a value.
        //  If the _projectileStruct is null, every frame we will still have the damageblob as a backup.
        private ProjectileStruct            _projectileStruct;
        /// <summary>
        /// The setter copies the struct's damageBlob into _damageBlobBackup. DamageBlob therefore
        /// stays readable after DestroyProjectileStruct clears the struct. Assigning null leaves
        /// the previous backup in place.
        /// </summary>
        public ProjectileStruct ProjectileStruct {
            get { 
                return _projectileStruct; }
            set { _projectileStruct = value; 
                if (_projectileStruct != null) {
                    _damageBlobBackup = _projectileStruct.damageBlob; }}}
            

        private DamageBlob                  _damageBlobBackup;
        /// <summary>
        /// Null until a non-null struct has been assigned. Afterwards it returns the blob of the
        /// last struct, even during destruction, which is when the grenade explosion in
        /// StartDestroying reads it.
        /// </summary>
        public DamageBlob DamageBlob {
            get { 
                return _damageBlobBackup;
            }
        }

        /// <summary>
        /// True only when there is a parent creature and its player reference is set. Trap and
        /// ownerless projectiles give false.
        /// </summary>
        protected bool BelongsToAHumanPlayer {
            get {
                return parentCreature && parentCreature.player;
            }
        }


        //  A ProjectileStruct is deconstructed once .isBeingDestroyed is called.
        public bool IsWorthCreatingAStructFor {
            get {
                // False from StartDestroying until the instance is reused from the pool.
                if (isBeingDestroyed) { return false; }
                return true;
            }
        }


        //  Constants

        public const float TinyExplosionRadius = 1.0f;
        /// <summary>
        /// Values used by ExplosionRadius and ExplosionForce for every projectile that is not
        /// grenade-like, for example when flinging gibs on contact.
        /// </summary>
        public const float TinyExplosionForce = 0.50f;


        //  Pooling
        public List<Projectile> Pool {
            // Lazily adds an empty list for this projectileID to the current dungeon room's
            // dictionary, so pools belong to the room. ReturnToPool appends and CreateProjectile
            // removes from the end.
            get {
                var _dictionary = game.dungeonRoom.dictionary_projectileIDs_projectileLists;
                if (!_dictionary.ContainsKey(projectileID)) {
                    _dictionary.Add(projectileID, new List<Projectile>()); }
                    
                return _dictionary[projectileID];
            }
        }



        /// <summary>
        /// Uses an explicit position, no trap, no rotation override and no faction limit. Unlike
        /// the CreateProjectile overloads, it does not report the projectile to the creature's
        /// AlterantTracker.
        /// </summary>
        static public Projectile CreateProjectile_FromTheGrave(Weapon weapon, Projectile prefab, SeedFactory seedFactory, Vector2 newWorldPosition) {
            return _CreateProjectile(weapon, null, prefab, seedFactory, true, newWorldPosition, false, 0.0f, null);
        }
        /// <summary>
        /// Fixes both position and z rotation and can restrict hits to one faction. When a weapon
        /// is given, its ParentCreature and creatureStruct are dereferenced with no checks, so both
        /// must exist.
        /// </summary>
        static public Projectile CreateProjectile(Weapon weapon, Projectile prefab, SeedFactory seedFactory, Vector2 newWorldPosition, float newZRotation, Faction onlyHitCertainFaction) {
            Trap trap = null;
            bool overrideWorldPosition = true;
            bool overrideZRotation = true;
            Projectile projectile = _CreateProjectile(weapon, trap, prefab, seedFactory, overrideWorldPosition, newWorldPosition, overrideZRotation, newZRotation, onlyHitCertainFaction);
            if (!projectile) { return null; }
            // The spawn is reported only after the projectile exists. A null result returns before
            // this.
            if (weapon != null) { weapon.ParentCreature.creatureStruct.AlterantTracker.OnProjectileSpawned(projectile); }
            return projectile;
        }
        /// <summary>
        /// Position comes from ProjectileStruct.GetWorldSpawnPosition and rotation is not
        /// overridden. Every link to the AlterantTracker is null-checked before the spawn is
        /// reported.
        /// </summary>
        static public Projectile CreateProjectile(Weapon weapon, Trap trap, Projectile prefab, SeedFactory seedFactory) {
            bool overrideWorldPosition = false;
            bool overrideZRotation = false;
            Faction onlyHitCertainFaction = null;
            Projectile projectile = _CreateProjectile(weapon, trap, prefab, seedFactory, overrideWorldPosition, Vector2.zero, overrideZRotation, 0.0f, onlyHitCertainFaction);
            if (!projectile) { return null; }
            if (weapon) {
                var creature = weapon.ParentCreature;
                if (creature) {
                    var creatureStruct = creature.creatureStruct;
                    if (creatureStruct != null) {
                        creatureStruct.AlterantTracker.OnProjectileSpawned(projectile); }}}
            return projectile;
        }
        /// <summary>
        /// Chooses the stats source in this order: weapon first, then trap, otherwise fixed
        /// defaults. It then builds and registers the struct, creates the object, hides it from
        /// other players' creatures and runs _OnSpawned. A weapon without a creature or
        /// creatureStruct returns null before anything is registered.
        /// </summary>
        static Projectile _CreateProjectile(Weapon weapon, Trap trap, Projectile prefab, SeedFactory seedFactory, 
            bool overrideWorldPosition, Vector2 newWorldPosition, bool overrideZRotation, float newZRotation, Faction onlyHitCertainFaction) {

            //  Get Global game
            var game = Game.Global;

            NetID parentCreatureNetID, parentTrapNetID;
            DamageBlob damageBlob;
            ProjectileSize size;
            ProjectileSpeed speed;
            bool isBouncy;
            bool belongsToAHumanPlayer;

            //  Initialize variables for network
            if (weapon) {
                // Reads weapon.creature here, while the public overloads later read
                // weapon.ParentCreature.
                Creature creature = weapon.creature;
                if (!creature) { return null; }
                CreatureStruct parentCreatureStruct = creature.creatureStruct;
                if (parentCreatureStruct == null) { return null; }
                parentCreatureNetID = parentCreatureStruct.netID;
                parentTrapNetID = NetID.zero;

                AlterantTracker alterantTracker = parentCreatureStruct.AlterantTracker;
                // Damage stats, size, speed and bounciness all come from the creature's
                // AlterantTracker, combined with the weapon's item ID and element.
                damageBlob = new DamageBlob(alterantTracker, weapon.itemID, weapon.Element);
                size = alterantTracker.projectileSize;
                speed = alterantTracker.projectileSpeed;
                isBouncy = alterantTracker.hasBouncyProjectiles;
                belongsToAHumanPlayer = parentCreatureStruct.BelongsToAPlayer;

            } else if (trap) {
                // Traps pass item ID 0 to the DamageBlob and never count as player-owned, so the
                // player-collision pass below is skipped.
                parentCreatureNetID = NetID.zero;
                parentTrapNetID = trap.trapStruct.netID;

                AlterantTracker alterantTracker = trap.trapStruct.AlterantTracker;
                damageBlob = new DamageBlob(alterantTracker, 0, trap.Element);
                size = alterantTracker.projectileSize;
                speed = alterantTracker.projectileSpeed;
                isBouncy = alterantTracker.hasBouncyProjectiles;
                belongsToAHumanPlayer = false;

            } else {
                // Ownerless shots deal DamageBlob.empty at regular size and default speed, without
                // bouncing.
                parentCreatureNetID = NetID.zero;
                parentTrapNetID = NetID.zero;
                damageBlob = DamageBlob.empty;
                size = Database.Global.projectileSize_regular;
                speed = ProjectileSpeed.Default;
                isBouncy = false;
                belongsToAHumanPlayer = false; }


            //  Get Spawn Position
            //
            //  Create ProjectileStruct
            //
            //    -   Each Projectile Gets a New NetID
            Vector2 newPosition = overrideWorldPosition ? newWorldPosition : ProjectileStruct.GetWorldSpawnPosition(weapon, trap);

            // Velocity starts at zero. _OnSpawned writes the real velocity, facing and z rotation
            // back into the struct once it has computed them.
            var projectileStruct = new ProjectileStruct(prefab.projectileID, newPosition, Vector2.zero, game.currentGameStruct.CurrentDungeonRoomNetID, parentCreatureNetID, parentTrapNetID, seedFactory, damageBlob, size, speed, isBouncy);

            // Only a non-null faction restricts targets. It is stored by ID on the struct.
            if (onlyHitCertainFaction) {
                projectileStruct.onlyHitCertainFactionID = onlyHitCertainFaction.id;  }

            //  Assign New NetID and Insert Struct Into Game.
            var netIDDatabase = game.currentGameStruct.netIDDatabase;
            // The temporary NetID is assigned first and the struct is inserted afterwards, so it
            // enters the database with its ID set.
            projectileStruct.AssignNewNetID(netIDDatabase, NetIDType.Temp);
            netIDDatabase.InsertProjectileStruct(projectileStruct);

            //  Create Projectile Object
            //  
            //    -   Use Projectile Struct to Link Back.
            var projectile = Projectile.CreateProjectile(projectileStruct, weapon);
            // A null here skips the collision setup and _OnSpawned.
            if (!projectile) { return null; }




            //  Ignore Collision With Other Players' Creatures
            if (belongsToAHumanPlayer) {
                // Runs only with more than one player struct. For every player struct whose netID
                // differs from parentCreatureNetID, it ignores collisions between this collider
                // and each collider of that player's creature. Because it reads weapon.creature,
                // this path needs a weapon.
                var playerStructs = netIDDatabase.playerStructs;
                if (playerStructs.Count > 1) {
                    var parentCreatureColliders = weapon.creature.body.CreatureColliders;
                    foreach (var kvPair in playerStructs) {
                        var playerStruct = kvPair.Value;
                        if (playerStruct.netID != parentCreatureNetID) {
                            var creature = playerStruct.CreatureStruct?.creature;
                            if (creature) {
                                foreach (var creatureCollider in creature.body.CreatureColliders) {
                                    UnityEngine.Physics2D.IgnoreCollision(creatureCollider.thisCollider, projectile.thisCollider);
                                }}}}}}


            // Runs last because it reads parentCreature, size and ProjectileStruct, which
            // CreateProjectile has just set.
            projectile._OnSpawned(overrideZRotation, newZRotation);

            return projectile;
        }

        /// <summary>
        /// Swaps the rigidbody's shared physics material between the profile's bouncy and default
        /// materials. Without a rigidbody it does nothing.
        /// </summary>
        public void SetBounciness(bool bouncy) {
            if (thisRigidbody) {
                thisRigidbody.sharedMaterial = bouncy ? profile.physicsMaterial_bouncy : profile.physicsMaterial_default; }}


	    /// <summary>
	    /// Boomerangs keep their collider off, so they never get OnCollisionEnter2D. Everything
	    /// else has its collider enabled on spawn.
	    /// </summary>
	    public bool ColliderShouldBeEnabled { get { return !ActsLikeBoomerang; } }


        /// <summary>
        /// Reuses the last pooled instance of the prefab or instantiates a new one under the room's
        /// projectile container. It then resolves the parent from NetIDs, links object and struct
        /// both ways, and marks the object active and tracked.
        /// </summary>
        static public Projectile CreateProjectile(ProjectileStruct projectileStruct, Weapon weapon) {
            var profile = Database.Global.GetProjectile(projectileStruct.id);
            var game = Game.Global;
            var pool = profile.Pool;
            Projectile projectile;
            var position = projectileStruct.position;

            //  If we have one in the pool:
            int count = pool.Count;
            // Taking from the end avoids shifting the list. Everything StartDestroying turned off
            // (collider, objects, particles, glow, simulation) is turned back on here, and the
            // transform is placed at the struct position.
            if (count > 0) {
                int lastIndex = count - 1;
                projectile = pool[lastIndex];
                pool.RemoveAt(lastIndex);

                var trans = projectile.transform;
                trans.localRotation = Quaternion.identity;
                trans.position = position;

                var rigidbody = projectile.thisRigidbody;
                if (rigidbody) {
                    // Both velocity and rigidbody position are reset. Simulation is switched back
                    // on, since StartDestroying turned it off.
                    rigidbody.velocity = Vector2.zero;
                    rigidbody.position = position; 
                    rigidbody.simulated = true;  }

                if (projectile.ColliderShouldBeEnabled) { projectile.thisCollider.EnableBehaviourIfNeeded(); }
                else { projectile.thisCollider.DisableBehaviourIfNeeded(); }

                // Cleared before reuse. Otherwise every collision and cast would be skipped by the
                // isBeingDestroyed guards.
                projectile.isBeingDestroyed = false;
                foreach (var gO in projectile.objectsToDisableOnDestroy) {
                    gO.SetActiveIfNeeded(); }


                // Restarts the systems that StartDestroying stopped. localParticles2 only plays
                // when localParticles exists.
                ParticleSystem worldParticles = projectile.worldParticles;
                if (worldParticles) { worldParticles.Play();}
                foreach (var worldParticle in projectile.worldParticles_array) {
                    worldParticle.Play(); }
                ParticleSystem localParticles = projectile.localParticles;
                if (localParticles) { 
                    localParticles.Play();

                    var localParticles2 = projectile.localParticles2;
                    if (localParticles2) { localParticles2.Play();}}

                var glowRenderer = projectile.glowRenderer;
                if (glowRenderer) { 
                    glowRenderer.enabled = true; }

            //  If we must instantiate a new one:
            } else {
                //  We must disable the collider before spawning.
                profile.thisCollider.DisableBehaviourIfNeeded();

                // The prefab's own collider is disabled just before this Instantiate, so the clone
                // starts with its collider off. _OnSpawned enables it later when
                // ColliderShouldBeEnabled is true.
                projectile = GameObject.Instantiate<Projectile>(profile, position, Quaternion.identity, parent: game.dungeonRoom.projectileContainer);
            }


            //  Get Parent Creature Reference
            NetID parentCreatureNetID = projectileStruct.parentCreatureNetID;
            // A NetID value of 0 means no parent. A creature parent takes priority, and the trap
            // is looked up only when there is no creature ID.
            if (parentCreatureNetID.ushortValue > 0) {
                var creatureStruct = projectileStruct.parentNetIDDatabase.GetCreatureStruct(parentCreatureNetID);
                if (creatureStruct != null) {
                    projectile.parentCreature = creatureStruct.creature; }

            } else {
                NetID parentTrapNetID = projectileStruct.parentTrapNetID;
                if (parentTrapNetID.ushortValue > 0) {
                    // The generic room-object lookup result is cast to TrapStruct.
                    var trapStruct = (TrapStruct) projectileStruct.parentNetIDDatabase.GetDungeonRoomObjectStruct(parentTrapNetID);
                    if (trapStruct != null) {
                        projectile.parentTrap = trapStruct.trap; }}}


            //  If Parent Doesn't Die, Ignore Collisions With Parent
            var parentCreature = projectile. parentCreature;
            // Ignores only the parent's main collider: permanently when the profile asks for it,
            // or while the struct's owner timer has a duration and is still running.
            // StartDestroying lifts the permanent case.
            if (parentCreature) {
                if (projectile.profile.ignoreCollisionWithParentCreature || (!projectileStruct.ownerTimer.IsDone && projectileStruct.ownerTimer.HasDuration)) {
                    UnityEngine.Physics2D.IgnoreCollision(projectile.thisCollider, parentCreature.body.MainCreatureCollider.thisCollider, true); }}


            var containerToToggle = projectile.containerToToggle;
            // Re-shows a container that a previous flight may have hidden on a hit.
            if (containerToToggle) { 
                containerToToggle.SetActiveIfNeeded(); }


            // The property setter also caches the damage blob. The back link lets the struct reach
            // this object.
            projectile.ProjectileStruct = projectileStruct;
            projectileStruct.projectile = projectile;

            projectile.size = projectileStruct.size;
            if (weapon) {
                projectile.parentWeaponItemID = weapon.itemID;
            }

            // Applies the struct's bounciness, so a pooled instance does not keep the previous
            // flight's material.
            projectile.SetBounciness(projectileStruct.isBouncy);

            // Stays in the room's instantiated list until ReturnToPool removes it.
            game.dungeonRoom.instantiatedProjectiles.Add(projectile);

            projectile.SetActiveIfNeeded();
            return projectile;
        }


        /// <summary>
        /// Derives faction and facing, applies scale, speed and velocity, sets rotation, then arms
        /// the owner and lifetime timers. At the end it writes facing, velocity and z rotation back
        /// into ProjectileStruct. It needs the parent, size and struct already set by
        /// CreateProjectile.
        /// </summary>
        public void _OnSpawned(bool overrideZRotation, float newZRotation) {
            //  Get Initial References

            bool facingWest;

            // A creature parent supplies facing from its body and a trap from itself. Without a
            // parent the projectile faces east and faction keeps its old value.
            if (parentCreature) {
                faction = parentCreature.Faction;
                facingWest = parentCreature.body.IsFacingWest;
            } else if (parentTrap) {
                faction = db.faction_dark;
                facingWest = parentTrap.IsFacingWest;
            } else {
                facingWest = false;
            }


            // velocityToBe starts as the profile's initial velocity and is changed step by step
            // below.
            bool bounces = Bounces;
            Vector3 localScale;
            {
                float scale = size.scale;
                localScale = new Vector3(scale, scale, scale);
            }
            Vector2 velocity = profile.initialVelocity;
            Vector2 velocityToBe = velocity;


            //  If created from a ceiling trap
            if (parentTrap && parentTrap.IsOnCeiling) {
                // Only bouncing shots from a ceiling trap are turned. The x speed becomes a
                // downward y speed, so initialVelocity (4, 2) becomes (0, -4).
                if (bounces) {
                    velocityToBe = new Vector2(0.0f, -velocity.x);
                }
            //  If facing West
            } else if (facingWest) {
                // Asymmetric sprites are mirrored by negating x scale. Only bouncing projectiles
                // have their x velocity flipped here, so (4, 2) becomes (-4, 2).
                if (!profile.isSymmetrical)
                    localScale.x = -localScale.x;

                if (bounces)
                    velocityToBe.x = -velocity.x;
            }


            //  We scale a Transform, NOT the whole object.
            if (transformToScaleForSize.localScale != localScale)
                transformToScaleForSize.localScale = localScale;


            var ps = ProjectileStruct;


            //  Adjust initialVelocity due to ProjectileSpeed.
            ProjectileSpeed projSpeed = ps.speed;
            // Both axes are scaled by the same multiplier. With a multiplier of 1.5, (4, 2)
            // becomes (6, 3).
            if (projSpeed != ProjectileSpeed.Default) {
                float speedMultiplier = projSpeed.SpeedMultiplier();
                velocityToBe = new Vector2(velocityToBe.x * speedMultiplier, velocityToBe.y * speedMultiplier); }




            //  Set Velocity
            if (bounces) {

                //  Add some variance in the y velocity
                Vector2 vyVariance = profile.velocityYVariance;
                // The y component is multiplied by a random factor between velocityYVariance.x and
                // velocityYVariance.y, drawn from the struct's seedFactory. With a range of (0.8,
                // 1.2) and y = 2, the result lies between 1.6 and 2.4.
                velocityToBe.y *= ps.seedFactory.GetRandomFloat(vyVariance.x, vyVariance.y);


                //  Inherit velocity from firing parent.
                if (parentCreature) {
                    // The shooter's current rigidbody velocity is added, so shots thrown while
                    // running carry that motion.
                    velocityToBe += parentCreature.body.thisRigidbody.velocity;
                }


                //  Use oRZ to inject y velocity
                if (overrideZRotation) {
                    // For bouncing shots an override rotation is never applied as an angle. It
                    // adds lift and stretches range instead: (4, 2) becomes (4.7, 5).
                    velocityToBe.y += 3.0f;
                    velocityToBe.x *= 1.175f;
                }


                // Requires thisRigidbody, unlike the straight branch below.
                thisRigidbody.velocity = velocityToBe;


            } else {

                // Curving projectiles get no velocity here. Other non-bouncing projectiles get
                // velocityToBe when they have a rigidbody.
                if (!CurvesThroughAir) {

                    //  Any Flies Straight projectiles.
                    if (thisRigidbody) {
                        thisRigidbody.velocity = velocityToBe; }}}



            //  Rotation
            Weapon weapon = parentCreature ? parentCreature.CurrentWeapon : null;

            //  Override Z Rotation (non-bouncing) -OR- Weapon Uses AutoAim -OR- Weapon is Elemental Staff
            if ((overrideZRotation && !bounces) || (weapon && (weapon.UsesAutoAim || weapon.IsElementalStaff))) {

                // Starts from zero rotation, so only z is set.
                var localEulerAngles = Vector3.zero;
                if (overrideZRotation) {
                    // An explicit z rotation wins over auto-aim.
                    localEulerAngles.z = newZRotation;

                } else {
                    // Copies the auto-aim container's angle, negates it for west, then adds seeded
                    // jitter. An aim of 30° facing west with variance 5 gives a value between -35°
                    // and -25°. ThisRangedWeapon must exist for auto-aim or staff weapons.
                    var rangedWeapon = weapon.ThisRangedWeapon;
                    localEulerAngles = rangedWeapon.containerToRotateForAutoAim.localEulerAngles;

                    //  Negative Z for West
                    if (facingWest) { localEulerAngles.z *= -1.0f; }
                    float autoAimRotationVariance = rangedWeapon.autoAimRotationVariance;
                    if (autoAimRotationVariance != 0.0f) {
                        localEulerAngles.z += ps.seedFactory.GetRandomFloat(-autoAimRotationVariance, autoAimRotationVariance); }
                }

                transform.localEulerAngles = localEulerAngles;


                //  Carrot
                if (carrot) {
                    // Replaces the velocity with the unit direction to the carrot times
                    // velocityToBe.x. With the carrot up and to the right at 45° and x = 10,
                    // velocity becomes about (7.07, 7.07).
                    var velocity_ = ((Vector2) carrot.transform.position - (Vector2) transform.position).normalized;
                    thisRigidbody.velocity = velocity_ * velocityToBe.x; }
            }

            SoundEffectProfile onSpawnSoundProfile = profile.onSpawnSoundProfile;
            if (onSpawnSoundProfile) {
                onSpawnSoundProfile.PlaySoundEffect(); }


            // ProcessCollisionAndOrCollider skips the parent's body while this half-second timer
            // runs, and ground contact resets the timer. Profiles that always ignore the parent
            // skip this step.
            if (!profile.ignoreCollisionWithParentCreature && parentCreature) {
                ps.ownerTimer.SetNewDuration(0.500f);
                parentCollisionEnabler.enabled = true;
            }
            // Newly instantiated objects start with the collider disabled, and this is where it
            // turns on. Boomerangs stay off.
            if (ColliderShouldBeEnabled) { thisCollider.EnableBehaviourIfNeeded(); }

            if (spawnParticles) {
                // Emits either at the projectile's world position or in the particle system's own
                // space, per the profile flag.
                if (profile.emitSpawnParticlesUsingWorldPosition) {
                    spawnParticles.EmitAtPosition(spawnParticlesToEmit, (Vector2) transform.position);
                } else {
                    spawnParticles.Emit(spawnParticlesToEmit); }}


            // A positive maxTimeAlive arms the lifetime. FixedUpdate acts when it runs out.
            if (maxTimeAlive > 0.0f) {
                destroyTimer.SetNewDuration(maxTimeAlive); }

            // The struct gets the final facing and velocity. The rotation is read back from the
            // transform, so it also reflects any override or auto-aim applied above.
            ps.facingWest = facingWest;
            ps.velocity = velocityToBe;
            ps.zRotation = transform.localEulerAngles.z; }


        //  Returns us to our pool.
        public void ReturnToPool() {
            // A returning boomerang clears its weapon's waiting flag, plays the receive sound,
            // emits 10 sparks at the catch point and restores the weapon's fake projectile scale.
            // This needs the struct and the weapon struct to still exist.
            if (ActsLikeBoomerang){
                var projectileStruct = ProjectileStruct;
                if (projectileStruct != null) {
                    var weaponStruct = game.currentGameStruct.netIDDatabase.GetInventoryItemStruct(projectileStruct.parentWeaponNetID);
                    if (weaponStruct != null) {
                        var weaponStructStructStruct = weaponStruct.ThisWeaponStruct;
                        weaponStructStructStruct.SetWaitingForBoomerangToReturn_False();
                        db2.boomerangReceiveSoundProfile.PlaySoundEffect();
                        weaponStructStructStruct.element.EmitBoomerangReceiveSparks(10, (Vector2) transform.position);

                        weaponStructStructStruct.InstantiatedInventoryItem?.ThisRangedWeapon.RestoreFakeProjectileScale();
                    }}}


            // The shield is pooled separately and the reference is cleared so a reused projectile
            // starts without one.
            if (currentProjectileShield) { 
                currentProjectileShield.ReturnToPool();
                currentProjectileShield = null;
            }



            // Runs before Pool.Add, so a pooled instance never holds a struct. The cached
            // DamageBlob remains.
            DestroyProjectileStruct();

            //  So We Don't Get Colliders.
            parentCollisionEnabler.DisableBehaviourIfNeeded();


            // The instance is added to the pool first, then every per-flight reference is cleared.
            // Zeroing positionPreviousFrame makes the next flight's first cast start at its spawn
            // point.
            Pool.Add(this);
            parentCreature = null;
            parentTrap = null;
            positionPreviousFrame = Vector2.zero;
            hitCreatureNetIDs.Clear();
            if (boomerangTrack) {
                boomerangTrack.ReturnBoomerangTrackToPool();
                boomerangTrack = null; }

            // Once removed from the room list and deactivated, the instance waits in the pool
            // until CreateProjectile takes it again.
            game.dungeonRoom.instantiatedProjectiles.Remove(this);
            SetInactiveIfNeeded();  }

 
        /// <summary>
        /// The profile's flightID selects exactly one of these three modes.
        /// </summary>
        private bool Bounces { get { return profile.flightID == ProjectileFlightID.Bounces; } }
        private bool FliesStraight { get { return profile.flightID == ProjectileFlightID.FliesStraight; } }
        private bool CurvesThroughAir { get { return profile.flightID == ProjectileFlightID.CurvesThroughAir; } }
        private Creature Owner { get {  return parentCreature; } }

        /// <summary>
        /// Only grenade-like projectiles react to Explode. In the base class this is always false.
        /// </summary>
        public bool CanBeExploded { get { return ActsLikeGrenade; } }

        /// <summary>
        /// Uses the first contact point, or the transform position when there is none.
        /// useContactPoint is false, so the shield side test uses the transform's x.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision) {
            Vector2 contactPoint;
            if (collision != null && collision.contactCount > 0) { contactPoint = collision.GetContact(0).point; }
            else { contactPoint = transform.position; }

            ProcessCollisionAndOrCollider(collision, collision.collider, ProjectileCollisionPhase.BouncingOrFlying, false, out _, contactPoint);
        }

        private void PlayBounceSound() {
            var bounceSound = profile.onBounceSoundProfile;
            if (bounceSound) {
                bounceSound.PlaySoundEffect(); }
        }
        /// <summary>
        /// Destroys only when the profile's flag for the kind of hit is set: it flings gibs, hides
        /// the container and starts destroying.
        /// </summary>
        private void OnCreatureOrShieldCollision(bool hitCreature, bool hitShield) {
            if ((hitCreature && profile.destroyOnCreatureCollision) || (hitShield && profile.destroyOnShieldCollision)) {
                MakeGibsFlyFromExplosion();
                OnHitCreature();
                StartDestroying(); }}

        /// <summary>
        /// Radius is the profile value scaled by the absolute x scale. A radius of 2 at scale -1.5
        /// flings gibs within 3.
        /// </summary>
        private void MakeGibsFlyFromExplosion() {
            if (profile.makeGibsFlyOnDestroy) {
                float radius = profile.explosionRadius * Mathf.Abs(transform.localScale.x);
                game.MakeGibsFly(transform.position, radius); }}


        /// <summary>
        /// Central hit handler for physics callbacks and both cast paths. It branches on the
        /// collider's layer. hitParentCreatureShield becomes true only when a boomerang or staff
        /// projectile meets its own parent's shield, or when ignoreParentShieldForAMoment applies
        /// while the owner timer runs. FixedUpdate uses that value to suppress bounce effects.
        /// </summary>
        private void ProcessCollisionAndOrCollider(Collision2D collision, Collider2D collider, ProjectileCollisionPhase collisionPhase, bool useContactPoint, out bool hitParentCreatureShield, Vector2 contactPoint) {
            
            hitParentCreatureShield = false;

            // A dying projectile ignores hits completely, including particles.
            if (isBeingDestroyed) { return; }

            //  Emit Particles
            {
                // Emitted before the collider checks, so even a null collider produces these
                // particles.
                EmitLocalCollideParticles();
            }


            if (!collider) { 
                return; }



            GameObject colliderGO = collider.gameObject;
            if (!colliderGO) { 
                return; }



            // Layer numbers follow the labels on each case. Layers 13, 15, 17, 18 and any unlisted
            // layer are ignored.
            switch (colliderGO.layer) {
                case 8: // (Ground)

                    // Ground contact resets the owner timer, plays bounce effects a profile-set
                    // number of times and shakes the collider if needed.
                    ProjectileStruct?.ownerTimer.Reset();

                    PlayBounceSound();
                    for (byte i = 0; i < profile.onHitBlock_numberOfTimesToEmitBounceParticles; i++) {
                        EmitBounceParticles(contactPoint);
                    }
                    if (profile.emitFinaleParticlesOnBlockHit) { EmitFinaleParticles(contactPoint);}

                    Game.ShakeColliderIfNeeded(collider);

                    // Destroys on any block hit, or, for collision-only projectiles, on the first
                    // block hit after destroyTimer has finished. Before that, such projectiles
                    // simply bounce.
                    if (profile.destroyOnBlockCollision || (profile.onlyDestroyUponCollision && destroyTimer.IsDone)) {
                        MakeGibsFlyFromExplosion();
                        OnHitBlock(colliderGO);
                        StartDestroying();}
                    break;

                case 9: // Creature

                    // Needs a CreatureCollider with a body on the collider's object. Otherwise the
                    // hit is ignored.
                    CreatureCollider creatureCollider = colliderGO.GetComponent<CreatureCollider>();
                    if (!creatureCollider) {
                        break; }

                    CreatureBody creatureBody = creatureCollider.creatureBody;
                    if (!creatureBody) {
                        break; }


                    //  This is only for BouncingOrFlying
                    bool hitParentCreature;

	                // Within BouncingOrFlying, the only phase passed by the shown callers, the
	                // early return skips the owner's body while its timer runs. Every creature
	                // that gets past it sets hitParentCreature to true, not only the owner.
	                if (collisionPhase == ProjectileCollisionPhase.BouncingOrFlying) {

                        var ownerCreature = Owner;
		                if (ownerCreature && creatureBody == ownerCreature.body) {
			                //  Ignore the parent while the owner timer is running

                            var ps = ProjectileStruct;
                            if (ps != null) {
                                var ownerTimer = ps.ownerTimer;
				                if (!ownerTimer.IsDone && ownerTimer.HasDuration) {
					                return; }}}
                        hitParentCreature = true;

                    } else {
                        hitParentCreature = false; }

                
                    bool hitCreature = true;
                    bool hitShield = false;

                    bool isGrenade = ActsLikeGrenade;
                    // With hitParentCreature set as above, a grenade in this phase always takes
                    // the bounce branch and leaves without dealing contact damage.
                    if (isGrenade && collisionPhase == ProjectileCollisionPhase.BouncingOrFlying) {
                        if (!hitParentCreature) {
                            break;
                        }else {
                            PlayBounceSound();
                            EmitBounceParticles(contactPoint);
                            break; }}

                    // mousePosition holds the projectile's own position, used when useContactPoint
                    // is false.
                    var mousePosition = (Vector2) transform.position;

                    // A body without a creature just bounces.
                    var creature = creatureBody.creature;
                    if (!creature) {
                        if (hitParentCreature) {
                            PlayBounceSound();
                            EmitBounceParticles(contactPoint);
                            break; }
                        break; }



                    // Counts as a shield block only when the shield is raised and the projectile
                    // is on the side the creature faces. A creature at x = 5 facing west blocks a
                    // projectile at x = 4, but not one at x = 6.
                    Shield shield = creature.instantiatedShield;
                    if (shield && shield.IsRaised) {
                        float projectileXPosition = useContactPoint ? contactPoint.x : mousePosition.x;
                        if (creatureBody.IsFacingWest && projectileXPosition < creatureBody.transform.position.x) {
                            hitShield = true;
                        } else if (!creatureBody.IsFacingWest && projectileXPosition > creatureBody.transform.position.x) {
                            hitShield = true; }}


                    bool dealDamage = true;

                    // hitCreature stays true, so OnCreatureOrShieldCollision later checks both the
                    // creature and the shield destroy flags.
                    if (hitShield) {

                        bool emitParticles = true;

                        //  Check If We Have Already Hit This Creature 
                        if (profile.tracksHitCreatureNetIDs) {
                            NetID creatureNetID = creature.creatureStruct.netID;

                            //  We've hit this creature before, instead of dealing damage, we bounce off.
                            if (hitCreatureNetIDs.Contains(creatureNetID)) {
                                // A repeat shield contact produces no particles and no block. A
                                // first contact makes a boomerang turn for home.
                                emitParticles = false;

                            } else {
                                hitCreatureNetIDs.Add(creatureNetID);
                                if (ActsLikeBoomerang) {
                                    MakeBoomerangAboutFace(out _); }}}

                        if (emitParticles) {
                            EmitBounceParticles(contactPoint);
                            EmitBounceParticles(contactPoint);

                            // Two bounce bursts, then the shield absorbs the blob's amount. The
                            // second check runs because OnBlockedDamage may have removed the
                            // shield. The solid-hit reaction zeroes velocity.
                            if (shield) {
                                shield.OnBlockedDamage(DamageBlob.amount);
                                if (shield) {
                                    OnHitSomethingSolidThatWasntABlock(shield.transform.position, true); }}}}


                    else if (dealDamage) {

                        // Grenades count as damaging even when the profile's contact damage flag
                        // is off.
                        bool isDamagingProjectile = profile.dealDamageOnCreatureCollision || isGrenade;
                        if (creature) {
                            var creatureStruct = creature.creatureStruct;
                            if (creatureStruct != null) {
                                var projectileStruct = ProjectileStruct;

                                // When both the projectile and the target belong to players and
                                // the target is not the shooter's own creature, all damage and
                                // bounce effects are cancelled. The shooter's own creature falls
                                // through to the tracking check instead.
                                if (projectileStruct != null && projectileStruct.BelongsToAPlayer && creatureStruct.BelongsToAPlayer && projectileStruct.parentCreatureNetID != creatureStruct.netID) {
                                    hitParentCreature = false;
                                    dealDamage = false;
                                    isDamagingProjectile = false;
                                } else if (profile.tracksHitCreatureNetIDs) {
                                    NetID creatureNetID = creatureStruct.netID;

                                    //  We've hit this creature before, instead of dealing damage, we bounce off.
                                    if (hitCreatureNetIDs.Contains(creatureNetID)) {
                                        // A repeat hit deals no damage, but dealDamage stays true,
                                        // so bounce particles and the destroy check still run.
                                        isDamagingProjectile = false;

                                    } else {
                                        hitCreatureNetIDs.Add(creatureNetID);
                                    }
                                }
                            }
                        }

                        if (isDamagingProjectile) {
                            Vector2 hitCreatureEffectPosition;
                            bool emitHitCreatureEffects = false;
                            bool endEffectPositionIsCreatureCenter = true;

                            // Effect position: the first physics contact when available. Without a
                            // collision, a boss uses the passed contact point and other creatures
                            // use their body center. A collision with no contacts leaves the
                            // position at zero and suppresses the world particles.
                            if (collision != null) {
                                var contactPoints = game.nonAllocContactPoints;
                                if (collision.GetContacts(contactPoints) > 0) {
                                    hitCreatureEffectPosition = contactPoints[0].point;
                                    emitHitCreatureEffects = true;
                                } else {
                                    hitCreatureEffectPosition = Vector2.zero;
                                    endEffectPositionIsCreatureCenter = false; }
                            } else if (creature && creature.IsBoss) {
                                hitCreatureEffectPosition = contactPoint;
                                emitHitCreatureEffects = true;
                            } else if (creatureBody) {
                                hitCreatureEffectPosition = creatureBody.centerPoint.position;
                                emitHitCreatureEffects = true;
                            } else {
                                hitCreatureEffectPosition = contactPoint;
                                endEffectPositionIsCreatureCenter = false; }
                            if (endEffectPositionIsCreatureCenter) {
                                EmitOnDealDamageWorldParticles(hitCreatureEffectPosition); }


                            var damageBlob = DamageBlob;
                            // A missing faction is recorded as FactionID.Null in the hit info.
                            var factionID = faction ? faction.id : FactionID.Null;
                            var lastHitInfo = new LastHitInfo(damageBlob.parentWeaponItemID, damageBlob.ElementID, factionID);

                            // A grenade turns off the generic tiny knockback and instead throws
                            // the creature with grenade values after successful damage.
                            if (isGrenade) {
                                damageBlob.applyGenericTinyKnockback = false; 
                            }


                            //  Deal Damage
                            if (creature) {
                                CreatureStruct creatureStruct = creature.creatureStruct;

                                // Yellow sparks, grenade knockback and blood run only when
                                // ReceiveDamage returns true.
                                if (creatureStruct != null && creatureStruct.ReceiveDamage(parentCreature, contactPoint, damageBlob, null, lastHitInfo)) {

                                    byte count = profile.onDealDamage_yellowHitSparksCount;
                                    if (count > 0) {
                                        game.yellowHitSparks.EmitAtPosition(count, hitCreatureEffectPosition); }

                                    if (isGrenade) {
                                        Game.MakeCreatureFly(contactPoint, ExplosionRadius, creature, ExplosionForce, ExplosionYForce); }


                                    if (emitHitCreatureEffects) {

                                        //  World Particles (AND SOUND!)
                                        if (creatureBody) {
                                            game.SplashBloodAndCreateDecal(hitCreatureEffectPosition, creatureBody.bloodType); }}}}


                            // This burst and the damage sound play for every damaging contact,
                            // whether or not ReceiveDamage accepted the hit.
                            EmitBounceParticles(contactPoint);

                            var sound = profile.onDealDamage_sound;
                            if (sound) {
                                sound.PlaySoundEffect(); }}


                        // Still true after a repeat hit, so a tracked projectile keeps bouncing
                        // visibly off creatures it has already hurt.
                        if (dealDamage) {
                            EmitBounceParticles(contactPoint);

                            if (profile.dealDamageOnCreatureCollision) {
                                EmitFinaleParticles(contactPoint); }}}

                    // dealDamage is false only in the player-on-player case above, which therefore
                    // never destroys the projectile.
                    if (dealDamage) {
                        OnCreatureOrShieldCollision(hitCreature, hitShield); }

                    // Cleared only in the player-on-player case. Otherwise each creature contact
                    // in this phase also plays bounce sound and particles here.
                    if (hitParentCreature) {
                        PlayBounceSound();
                        EmitBounceParticles(contactPoint);}
                        
                    break;

                case 10: // CreatureShield

                    // Walks from shield to creature to struct. Any missing link ignores the hit.
                    Shield creatureShield = colliderGO.GetComponent<Shield>();
                    if (!creatureShield) {
                        break; }

                    var creatureShieldCreature = creatureShield.ParentCreature;
                    if (!creatureShieldCreature) {
                        break; }


                    var creatureShieldCreatureStruct = creatureShieldCreature.creatureStruct;
                    if (creatureShieldCreatureStruct == null) {
                        break; }

                    NetID parentCreatureNetID = creatureShieldCreatureStruct.netID;

                    // Boomerangs and staff projectiles pass through their own parent's shield and
                    // report it to the caller through the out flag.
                    if (ActsLikeBoomerangOrIsElementalStaffProjectile) {
                        if (BelongsToParentCreatureNetID(parentCreatureNetID)) {
                            hitParentCreatureShield = true;
                            break; }}


                    //  If this flag is true and we hit someone's shield!
                    {
                        var ps = ProjectileStruct;
                        if (ps != null) {
                            // For profiles that ask for it, the parent's shield is ignored while
                            // the owner timer is running.
                            if (profile.ignoreParentShieldForAMoment && BelongsToParentCreatureNetID(parentCreatureNetID)) {
                                var ownerTimer = ps.ownerTimer;
                                if (!ownerTimer.IsDone && ownerTimer.HasDuration) {
                                    hitParentCreatureShield = true;
                                    break; }}}}




                        
                    // Tracked profiles register each shield owner once. A boomerang's first block
                    // turns it around, and repeat contacts do nothing.
                    bool hitShield2 = true;

                    //  Check If We Have Already Hit This Creature 
                    if (profile.tracksHitCreatureNetIDs) {
                        //  We've hit this creature before, instead of dealing damage, we bounce off.
                        if (hitCreatureNetIDs.Contains(parentCreatureNetID)) {
                            hitShield2 = false;
                        } else {
                            hitCreatureNetIDs.Add(parentCreatureNetID);
                            if (ActsLikeBoomerang) {
                                MakeBoomerangAboutFace(out _);}}}

                    if (!hitShield2) { 
                        break; }


                    //  Apply To Creature
                    PlayBounceSound();
                    // Bounce sound and particles play for any shield hit that gets this far. Only
                    // contact-damage profiles go on to be blocked and possibly destroyed.
                    EmitBounceParticles(contactPoint);

                    // The shield absorbs the blob amount and velocity is zeroed. Destruction then
                    // depends only on destroyOnShieldCollision, because hitCreature is passed as
                    // false.
                    if (profile.dealDamageOnCreatureCollision) {
                        EmitBounceParticles(contactPoint);
                        if (creatureShield) {
                            creatureShield.OnBlockedDamage(DamageBlob.amount);
                            OnHitSomethingSolidThatWasntABlock(creatureShield.transform.position, true);}

                        OnCreatureOrShieldCollision(false, true);
                        if (profile.emitFinaleParticlesOnShieldHit) {
                            EmitFinaleParticles(contactPoint); }}
                    break;
                
                case 11: // Explode Detonator

                    // Ignores its own collider. Any other Projectile found on the collider is told
                    // to Explode.
                    if (!thisCollider || !collider || collider == thisCollider) {
                        break; }
                    Projectile otherProjectile = collider.GetComponent<Projectile>();
                    if (!otherProjectile) {
                        break; }
                    // Explode only shortens the other projectile's destroyTimer. Its FixedUpdate
                    // then starts destruction when maxTimeAlive is positive and
                    // onlyDestroyUponCollision is off.
                    otherProjectile.Explode();
                    break;

                case 12: // GibSmaller
                    // Gib layers are flung with tiny or grenade force, depending on
                    // ActsLikeGrenade.
                    MakeGibFly(collider);
                    break;

                case 14: // GibOpaque
                    MakeGibFly(collider);
                    break;


                case 16: // Spike Trap Collider

                    // Spike traps act like ground, but without the owner-timer reset or collider
                    // shake, and they destroy only under destroyOnBlockCollision.
                    PlayBounceSound();
                    EmitBounceParticles(contactPoint);
                    if (profile.emitFinaleParticlesOnBlockHit) {
                        EmitFinaleParticles(contactPoint); }

                    if (profile.destroyOnBlockCollision) {
                        MakeGibsFlyFromExplosion();
                        OnHitBlock(colliderGO);
                        StartDestroying();}
                    break;

                case 19: // HitFire
                    MakeGibFly(collider);
                    break;

                case 13: // MoneyGib
                case 15: // GibOpaqueHD
                case 17: // GibThickness
                case 18: // SuperGibThickness
                // Any layer not listed above is ignored.
                default:
                    break; }}


        /// <summary>
        /// A projectile that is dying or not grenade-like ignores the call. Otherwise destruction
        /// happens in FixedUpdate within about one step.
        /// </summary>
        public void Explode() {
            if (isBeingDestroyed) { return; }
            if (!CanBeExploded) { return; }

            destroyTimer.SetNewDuration(0.01f);    
        }

        /// <summary>
        /// Uses ExplosionRadius and ExplosionForce: 1.0 and 0.5 normally, 1.25 and 3.0 for
        /// grenade-like projectiles.
        /// </summary>
        private void MakeGibFly(Collider2D gibCollider) {
            Game.MakeGibFly(transform.position, ExplosionRadius, gibCollider, ExplosionForce);
        }
        private bool ActsLikeBoomerangOrIsElementalStaffProjectile { 
            get {
                return ActsLikeBoomerang || profile.isElementalStaffProjectile;
            }
        }
        /// <summary>
        /// Returns false once the struct is gone, so parent-shield exemptions stop working after
        /// destruction.
        /// </summary>
        private bool BelongsToParentCreatureNetID(NetID testCreatureNetID) {
            var projectileStruct = ProjectileStruct;
            return projectileStruct != null && projectileStruct.parentCreatureNetID == testCreatureNetID;
        }

        /// <summary>
        /// Emits the optional single system, then every entry of the profile's list, all at the
        /// same position.
        /// </summary>
        private void EmitOnDealDamageWorldParticles(Vector2 position) {
            var onDealDamageParticleSystem = profile.onDealDamage_worldParticleSystem;
            if (onDealDamageParticleSystem)
                onDealDamageParticleSystem.EmitAtPosition(profile.onDealDamage_worldParticlesAmount, position);
            foreach (var psData in profile.onDealDamage_worldParticleSystemDatas) {
                psData.particleSystem.EmitAtPosition(psData.amount, position); }
        }

        /// <summary>
        /// Does nothing while the cooldown runs. Otherwise it plays bounce effects, fires the
        /// profile's optional explosion at the collider's position, then bounces or dies according
        /// to the profile.
        /// </summary>
        public void OnHitPinwheel(PinwheelTrap pinwheel, Vector2 contactPoint) {
            if (pinwheelCooldownTimer.IsDone) {
                PlayBounceSound();
                EmitBounceParticles(contactPoint);

                var currentPosition = (Vector2)transform.position;
                var pinwheelPosition = (Vector2) pinwheel.transform.position;
                {
                    var expProfile = profile.onHitPinwheel_explosionProfile;
                    if (expProfile) {
                        expProfile.ExplodeAtPosition((Vector2)thisCollider.transform.position); }}



                // Any pinwheelInteraction other than these two cases only gets the effects above.
                switch(profile.pinwheelInteraction) {

                    case ProjectilePinwheelInteraction.ProjectileBounces:
                        OnHitSomethingSolidThatWasntABlock(contactPoint, false);

                        var velocity = thisRigidbody.velocity;

                        // Each axis flips only if it points toward the pinwheel's center. A
                        // projectile below-left of the pinwheel moving (3, 2) becomes (-3, -2),
                        // then (-3.75, -2.5) after the multiplier below.
                        if (currentPosition.y < pinwheelPosition.y && velocity.y > 0.0f) { velocity.y *= -1.0f; }
                        else if (currentPosition.y > pinwheelPosition.y && velocity.y < 0.0f) { velocity.y *= -1.0f; }

                        if (currentPosition.x < pinwheelPosition.x && velocity.x > 0.0f) { velocity.x *= -1.0f; }
                        else if (currentPosition.x > pinwheelPosition.x && velocity.x < 0.0f) { velocity.x *= -1.0f; }

                        {
                            const float BounceMultiplier = 1.25f;
                            velocity.x *= BounceMultiplier;
                            velocity.y *= BounceMultiplier; }

                        thisRigidbody.velocity = velocity;
                        pinwheelCooldownTimer.SetNewDuration(1.0f);
                        break;

                    // Velocity is zeroed before the gib spawns, the container is hidden and
                    // destruction starts. Finale particles depend on the shield-hit flag.
                    case ProjectilePinwheelInteraction.ProjectileGetsDestroyed:
                        OnHitSomethingSolidThatWasntABlock(contactPoint, true);
                        OnHitCreature();
                        StartDestroying();

                        if (profile.emitFinaleParticlesOnShieldHit) {
                            EmitFinaleParticles(contactPoint); }
                        break; }}}

        /// <summary>
        /// Emits one particle from each optional system.
        /// </summary>
        private void EmitFinaleParticles(Vector2 position) {
            if (onHitCreatureParticles)
                onHitCreatureParticles.EmitAtPosition(1, position);
            if (onHitCircleParticles)
                onHitCircleParticles.EmitAtPosition(1, position); }

        /// <summary>
        /// Optionally zeroes velocity, then spawns a clone of onHitShield_gibToSpawn matching the
        /// projectile's scale and rotation. The clone flies with the projectile's current velocity,
        /// which is already zero when resetVelocity was true, and gets a random spin of up to ±720.
        /// </summary>
        public void OnHitSomethingSolidThatWasntABlock(Vector2 impactPosition, bool resetVelocity) { 
            if (resetVelocity && thisRigidbody) {
                thisRigidbody.velocity = Vector2.zero; }

            var _onHitShield_gibToSpawn = onHitShield_gibToSpawn;
            if (_onHitShield_gibToSpawn != null) {
                // The prefab's own transform is moved to the projectile before cloning.
                var position = this.transform.position;
                _onHitShield_gibToSpawn.transform.position = position;

                var newGib = _onHitShield_gibToSpawn.container.CreateGibFromPrefab(_onHitShield_gibToSpawn);
                var transform = newGib.transform;
                transform.localScale = this.transform.localScale;
                transform.localRotation = this.transform.localRotation;
                newGib.OnGibStart();
                {
                    var flyingSurvivorGibSpawn = ProjectileStruct;
                    SeedFactory seedFactory_temp = flyingSurvivorGibSpawn != null ? flyingSurvivorGibSpawn.seedFactory : game.seedFactory_generic;
                    // Both the spin seed and the launch velocity come from the projectile. The
                    // seed uses the struct's factory while the struct exists and
                    // game.seedFactory_generic after that.
                    newGib.Fly(impactPosition, thisRigidbody.velocity, position, 0.0f);
                    newGib.thisRigidbody.angularVelocity += seedFactory_temp.GetRandomFloat(-720, 720); }}

            // Gated by toggleContainerOnHitCreature, the same flag OnHitCreature uses.
            if (toggleContainerOnHitCreature) {
                containerToToggle.SetInactiveIfNeeded(); }}
        private void OnHitCreature() {
            if (toggleContainerOnHitCreature) {
                containerToToggle.SetInactiveIfNeeded(); }}
        /// <summary>
        /// Hides the container when configured. It then places up to two decals: one at the
        /// projectile, optionally matched in scale and rotation and parented to a door, and one
        /// puddle decal partway along the last frame's path.
        /// </summary>
        private void OnHitBlock(GameObject blockGameObject) {
            if (toggleContainerOnHitBlock) {
                containerToToggle.SetInactiveIfNeeded(); }

            //  Decal Creation
            var decalA = profile.onHitBlock_decalGroup;
            // A door collider must carry a DungeonRoomObjectPart, because the decal is parented to
            // the door and linked to its room object.
            if (decalA) {
                var d = decalA.CreateDecal(null, transform.position, 0.0f, 1.0f);
                if (profile.onHitBlock_decalGroup_matchRotationAndScale) {
                    var t = d.transform;
                    t.localScale = transform.localScale;
                    t.localRotation = transform.localRotation;
                    if (blockGameObject.CompareTag("DoorCollider")) {
                        t.parent = blockGameObject.transform;
                        d.parentDungeonRoomObject = blockGameObject.GetComponent<DungeonRoomObjectPart>().parentDungeonRoomObject; }}}

            var decalB = profile.onHitBlock_puddleDecalGroup;
            if (decalB) {
                // The puddle is placed halfway between last frame's position and now. From (2, 4)
                // to (4, 4) it lands at (3, 4). An unset previous position gives the current one.
                var position = Vector2.Lerp(GetPositionPreviousFrame(transform.position), transform.position, 0.5f);
                decalB.CreateDecal(null, position, 0.0f, 1.0f); }}

        /// <summary>
        /// Writes the field directly instead of using the setter, so the cached DamageBlob
        /// survives. A second call does nothing.
        /// </summary>
        private void DestroyProjectileStruct() {
            if (_projectileStruct != null) {
                _projectileStruct.Destroy();
                _projectileStruct = null; }}

        /// <summary>
        /// Non-grenades use radius 1.0, force 0.5 and y force 0. Grenade-like projectiles use 1.25,
        /// 3.0 and 2.0.
        /// </summary>
        private float ExplosionRadius {
            get {
                if (!ActsLikeGrenade) { return TinyExplosionRadius; }
                const float _explosionRadius = 1.25f;
                return _explosionRadius; }}
        private float ExplosionForce {
            get {
                if (!ActsLikeGrenade) { return TinyExplosionForce; }
                const float _explosionForce = 3.0f;
                return _explosionForce; }}
        private float ExplosionYForce {
            get {
                if (!ActsLikeGrenade) { return 0.0f; }
                const float _explosionYForce = 2.0f;
                return _explosionYForce; }}

        /// <summary>
        /// Called with the explosion position in StartDestroying, only for grenade-like
        /// projectiles.
        /// </summary>
        protected virtual void EmitElementalExplosionEffects(Vector2 explosionPosition) { }

        /// <summary>
        /// Runs once per flight. It hides the container if configured, plays grenade effects and
        /// the explosion, emits the damage particles and clears the shield. It then drops the
        /// struct, disables collisions, physics, effects and the parent-ignore, spawns gibs, and
        /// finally arms the two-second grace before pooling.
        /// </summary>
        public void StartDestroying() {
            if (isBeingDestroyed) { return; }

            if (profile.toggleContainerOnDestroy && containerToToggle) {
                containerToToggle.SetInactiveIfNeeded(); }


            // Disabled before anything else so no parent collision is re-enabled during teardown.
            parentCollisionEnabler.DisableBehaviourIfNeeded();

            var position = transform.position;

            //  Particles
            if (ActsLikeGrenade) {
                // Grenade bursts of 12, 12 and 30 particles, then an explosion carrying the cached
                // DamageBlob with radius 1.25, force 3 and y force 2.
                explosionParticles.EmitAtPosition(12, (Vector2) position);
                explosionParticles_minor.EmitAtPosition(12, (Vector2) position);
                profile.grenadeSparkParticles.EmitAtPosition(30, (Vector2) position);
                explosionSound.PlaySoundEffect();

                EmitElementalExplosionEffects(position);


                const float yForce = 2.0f;
                ExplosionFactory.CreateExplosion((Vector2) position, ExplosionRadius, ExplosionForce, parentCreature, this, DamageBlob, yForce, ExplosionType.Generic); }


            // The profile's on-damage particle list also fires on every destruction, not only when
            // damage is dealt.
            foreach (var psData in profile.onDealDamage_worldParticleSystemDatas) {
                psData.particleSystem.EmitAtPosition(psData.amount, position); }


            // Fake projectiles are destroyed before the shield goes back to its pool.
            if (currentProjectileShield) {
                currentProjectileShield.DestroyFakeProjectiles();
                currentProjectileShield.ReturnToPool();
                currentProjectileShield = null;
            }



            // The struct is destroyed before the flag is set. DamageBlob still returns the cached
            // blob for any later reads.
            DestroyProjectileStruct();

            isBeingDestroyed = true;
            thisCollider.enabled = false;


            foreach (var gO in objectsToDisableOnDestroy) {
                gO.SetInactiveIfNeeded(); }
            if (worldParticles) { worldParticles.Stop(); }
            foreach (var worldParticle in worldParticles_array) {
                worldParticle.Stop(); }
            if (localParticles) { 
                localParticles.Stop(); 
                if (localParticles2) { localParticles2.Stop(); }}


            // Stopping simulation freezes the body in place for the grace period. CreateProjectile
            // re-enables it on reuse.
            if (thisRigidbody) { thisRigidbody.simulated = false; }
            if (glowRenderer) { glowRenderer.enabled = false;}



            thisCollider.DisableBehaviourIfNeeded();
            // Lifts the permanent parent-ignore set in CreateProjectile, so a reused instance does
            // not keep ignoring that creature.
            if (profile.ignoreCollisionWithParentCreature) {
                var creature = Owner;
                if (creature) {
                    UnityEngine.Physics2D.IgnoreCollision(thisCollider, creature.body.MainCreatureCollider.thisCollider, false); }}


            // Spawns totalGibsToSpawnOnDestroy random gibs at the projectile. Each gets a random
            // angle from 0 to 360, a velocity within ±variance on each axis and a tiny spin.
            if (profile.spawnRandomGibsOnDestroy) {
                var vector3Position = transform.position;

                var gibContainerForOnDestroy = profile.gibContainerForOnDestroy;
                float gibsOnDestroy_velocityVariance = profile.gibsOnDestroy_velocityVariance;
                for (byte i = 0; i < profile.totalGibsToSpawnOnDestroy; i++) {
                    Gib gibToSpawnFrom = gibContainerForOnDestroy.RandomGibPrefab;
                    gibToSpawnFrom.transform.position = vector3Position;
                    Gib gib = gibContainerForOnDestroy.CreateGibFromPrefab(gibToSpawnFrom);
                    float seed_angle;
                    float seed_velocityX, seed_velocityY;
                    SeedFactory seedFactory_temp;
                    {
                        var flyingSurvivorGibSpawn = ProjectileStruct;
                        // The struct was cleared above, so at this point this always falls back to
                        // game.seedFactory_generic.
                        seedFactory_temp = flyingSurvivorGibSpawn != null ? flyingSurvivorGibSpawn.seedFactory : game.seedFactory_generic;
                        seed_angle = seedFactory_temp.GetRandomFloat(0.0f, 360.0f);
                        seed_velocityX = seedFactory_temp.GetRandomFloat(-gibsOnDestroy_velocityVariance, gibsOnDestroy_velocityVariance);
                        seed_velocityY = seedFactory_temp.GetRandomFloat(-gibsOnDestroy_velocityVariance, gibsOnDestroy_velocityVariance); }

                    gib.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, seed_angle);

                    gib.OnGibStart();
                    var rb = gib.thisRigidbody;
                    rb.velocity = new Vector2(seed_velocityX, seed_velocityY);
                    rb.angularVelocity = seedFactory_temp.GetRandomFloat(-0.1f, 0.1f); }}


            // FixedUpdate returns the object to its pool once this grace period ends, giving
            // particles and gibs time to play.
            destroyTimer.SetNewDuration(2.0f);
        }


        /// <summary>
        /// Subclasses return true to get explosion effects, detonation by Explode and grenade
        /// knockback values.
        /// </summary>
        public virtual bool ActsLikeGrenade { 
            get { 
                return false;
            }
        }
        private bool ActsLikeBoomerang {
            get {
                return profile.actsLikeBoomerang; }}
        /// <summary>
        /// Uses the profile's system with this object's burst count. Without a system it does
        /// nothing.
        /// </summary>
        private void EmitBounceParticles(Vector2 position) { 
            if (profile.bounceParticles) {
                profile.bounceParticles.EmitAtPosition(numberOfBounceParticlesToEmit, position); }}


        /// <summary>
        /// Emits from the attached system, not at a world position.
        /// </summary>
        private void EmitLocalCollideParticles() {
            if (localCollideParticles) { localCollideParticles.Emit(localCollideParticles_amount); }}

        /// <summary>
        /// While creature damage is off, the casts below drop the creature layer from their masks.
        /// </summary>
        private bool CreaturesCanReceiveDamage {
            get {
                return game.dungeonRoomTransitioner.CreaturesCanReceiveDamage; }}


        /// <summary>
        /// Skips while paused. It advances the boomerang track, sweeps for hits, then checks owner
        /// absorption, the lifetime and the destroy grace period, in that order.
        /// </summary>
        private void FixedUpdate() {
            if (Time.timeScale <= 0.0f) {
                return;
            }

            // Runs even while the projectile is being destroyed.
            if (boomerangTrack) { boomerangTrack.OnUpdate_BoomerangTrack(UpdateType.FixedUpdate); }


            var hasHit = false;
            ProjectileStruct projectileStruct = ProjectileStruct;



            // All the rotation and cast logic below is skipped once destruction has started.
            if (!isBeingDestroyed) {

	            
                // Adds rotationSpeed × fixed step. At 360°/s and a 0.02 s step, that is 7.2° per
                // step.
                if (profile.rotateWhileInMotion) {
			        var transform = this.transform;
			        var eul = transform.localEulerAngles;
			        transform.localEulerAngles = new Vector3(eul.x, eul.y, eul.z + (profile.rotationSpeed * time.fixedDeltaTime)); }


		        // Curving projectiles sweep their circle from last frame's position to the current
		        // one, with a mask chosen from the timer and the damage gate.
		        if (CurvesThroughAir) {
			        var transform = this.transform;
			        var position = transform.position;
			        float radius = GetRadius(circleCollider);
			        Vector2 positionPreviousFrame = GetPositionPreviousFrame(position);
			        Vector2 frameDirection = GetDirection(positionPreviousFrame, position);
			        float frameDistance = Vector2.Distance(positionPreviousFrame, position);

			        (int layerMask, bool shouldCast) rayParams;
			        {
				        int layerMask;
				        bool shouldCast;
                        // For example, once timer is 70% done and the projectile has dropped below
                        // stunBomb_targetYPosition, ground hits count early.
                        if (timer.IsDone || (timer.PercentageDone > 0.6f && position.y < stunBomb_targetYPosition)) {
					        layerMask = CreaturesCanReceiveDamage ? 768 : 256;   // Ground + Creature : Ground
					        shouldCast = true;
				        } else if (CreaturesCanReceiveDamage) {
					        layerMask = (int)LayerMaskIndex.Creature;
					        shouldCast = true;
				        } else {
					        // Without creature damage and before the timer condition, nothing is
					        // cast.
					        layerMask = -1;
					        shouldCast = false; }
                    	rayParams = (layerMask, shouldCast); }


			        RaycastHit2D[] raycastHits2D = game.nonAllocRaycastHits;
			        // Only the first hit is processed. A linecast to that point then replaces the
			        // contact point with the first surface on the straight path, if one is found.
			        if (rayParams.shouldCast && Physics2D.CircleCastNonAlloc(positionPreviousFrame, radius, frameDirection, raycastHits2D, frameDistance, rayParams.layerMask) > 0) {
				        RaycastHit2D raycastHit2D = raycastHits2D[0];
				        Collider2D collider = raycastHit2D.collider;

				        bool useContactPoint = true;
				        Vector2 contactPoint = raycastHit2D.point;
				        int hitCount = Physics2D.LinecastNonAlloc(positionPreviousFrame, contactPoint, raycastHits2D, rayParams.layerMask);
                        if (hitCount > 0) { contactPoint = raycastHits2D[0].point; }
				        ProcessCollisionAndOrCollider(null, collider, ProjectileCollisionPhase.BouncingOrFlying, useContactPoint, out hasHit, contactPoint); }
			        // Stored every frame after the cast, so the next sweep starts here.
			        this.positionPreviousFrame = position;
		        } else {
			        // Other flight modes sweep only when the profile asks. Without a hit, an
			        // outgoing boomerang still checks for walls.
			        if (profile.checksForEnemyCollisionEveryFrame) {
                        var transform = this.transform;
				        var position = transform.position;
				        float radius = GetRadius(circleCollider);
				        Vector2 positionPreviousFrame = GetPositionPreviousFrame(position);
				        Vector2 frameDirection = GetDirection(positionPreviousFrame, position);
				        float frameDistance = Vector2.Distance(positionPreviousFrame, position);


                        // The masks match the labels beside them. Spikes are included only for
                        // projectiles that die on blocks.
                        bool destroyOnBlockCollision = profile.destroyOnBlockCollision;
				        int layerMask;
				        if (destroyOnBlockCollision) {
					        layerMask = CreaturesCanReceiveDamage ? 67328 : 66816;   // Ground, Creature, Shield, Spikes : Ground, Shield, Spikes
				        } else {
					        layerMask = CreaturesCanReceiveDamage ? 1536 : 1024; }   // Creature, Shield : Shield


				        RaycastHit2D[] raycastHits2D = game.nonAllocRaycastHits;
				        // Every hit is processed in order. hasHit is overwritten by each call, so
				        // the check after the loop sees the last one.
				        int hitCount = Physics2D.CircleCastNonAlloc(positionPreviousFrame, radius, frameDirection, raycastHits2D, frameDistance, layerMask);
				        if (hitCount > 0) {
					        var hitCreatureCollider = false;
					        var hitGround = false;
					        Vector2 contactPoint = position;
					        var collisionPhase = ProjectileCollisionPhase.BouncingOrFlying;
					        for (int i = 0; i < hitCount; i++) {
						        RaycastHit2D raycastHit2D = raycastHits2D[i];
						        Collider2D collider = raycastHit2D.collider;
						        switch (collider.gameObject.layer) {

                                    //  Creature
						            case 9:

						                // Creature hits need the struct for the parent, faction
						                // and coop checks.
						                if (projectileStruct == null) {
						                    break; }

                                        // Every collider on this layer must carry a
                                        // CreatureCollider with a body.
                                        var creatureCollider = collider.GetComponent<CreatureCollider>();
						                var creature = creatureCollider.creatureBody.creature;
						                if (!creature) {
						                    break; }

						                var creatureStruct = creature.creatureStruct;
						                if (creatureStruct == null) {
						                    break; }

						                // The parent, dead creatures and creatures excluded by
						                // faction or coop rules are skipped and do not count as a
						                // creature hit.
						                NetID creatureNetID = creatureStruct.netID;


						                //  If it's not the parent, then hit
						                if (projectileStruct.parentCreatureNetID.ushortValue != creatureNetID.ushortValue
						                    && creature.IsAlive
						                    && projectileStruct.CanHitCreatureBasedOnFaction(creature)
                                            && projectileStruct.CanHitCreatureBasedOnCoop(creature)) {
							                // The contact point is kept for the effects after the
							                // loop.
							                contactPoint = raycastHit2D.point;
							                ProcessCollisionAndOrCollider(null, collider, collisionPhase, true, out hasHit, contactPoint);
							                hitCreatureCollider = true;
						                }
						                break;

						            //  Creature Shield
						            case 10:
							            // Shields count as a creature hit even if processing
							            // ignored them.
							            hitCreatureCollider = true;
						                
							            contactPoint = raycastHit2D.point;
							            ProcessCollisionAndOrCollider(null, collider, collisionPhase, true, out hasHit, contactPoint);
							            break;


						            //  Environment
						            case 8:
							            hitGround = true;
						                
							            contactPoint = raycastHit2D.point;
							            ProcessCollisionAndOrCollider(null, collider, collisionPhase, true, out hasHit, contactPoint);
							            break;


						            //  Solid Gates Layer (and spike traps)
						            case 16: 
							            // Only colliders tagged as spike traps on this layer
							            // count, and only for projectiles that die on blocks.
							            if (destroyOnBlockCollision && collider.CompareTag("SpikeTrapCollider")) {
								            hitGround = true;
							                
								            contactPoint = raycastHit2D.point;
								            ProcessCollisionAndOrCollider(null, collider, collisionPhase, true, out hasHit, contactPoint);
							            }
							            break;

						            default:
						                break; }}
					        // Boomerang and staff projectiles that met their parent's shield get
					        // no follow-up. A boomerang turns or retargets. Others are destroyed
					        // when the profile says so or when ground was also hit.
					        if (hitCreatureCollider) {
						        if (!ActsLikeBoomerangOrIsElementalStaffProjectile || !hasHit) {
							        EmitBounceParticles(contactPoint);
							        if (ActsLikeBoomerang) {
                                        MakeBoomerangAboutFaceOrKeepGoingForMultishot();
                                    }
                                    else if (profile.destroyOnCreatureCollision || hitGround) {
								        StartDestroying();
							        }

						        }
					        } else {
						        // Ground alone always destroys here.
						        if (hitGround) {
							        EmitBounceParticles(contactPoint);
							        StartDestroying(); }}
                        } else if (projectileStruct != null && projectileStruct.boomerang_projectileState == BoomerangProjectileState.GoingToTarget) {
                            // An outgoing boomerang that touched no creature or shield checks for
                            // walls and spikes. On a hit it bursts 60 particles, plays two sounds,
                            // turns home and shakes each collider it hit.
                            layerMask = 65792;   // Ground, Spikes

                            hitCount = Physics2D.CircleCastNonAlloc(positionPreviousFrame, radius, frameDirection, raycastHits2D, frameDistance, layerMask);
                            if (hitCount > 0) {
                                ExtensionMethods.EmitAtPosition(game.meleeWeaponHitBlockParticles, 60, position);
                                db.meleeWeaponHitBlockSoundProfile.PlaySoundEffect();
                                profile.onDealDamage_sound.PlaySoundEffect();

                                boomerangTrack.AboutFaceToOwner(out bool _);

                                for (int i = 0; i<hitCount; i++){
                                    RaycastHit2D raycastHit2D = raycastHits2D[i];
                                    Collider2D collider = raycastHit2D.collider;
                                    Game.ShakeColliderIfNeeded(collider); 
                                }}}
                
				        // Updated after every frame of this path, hit or not.
				        this.positionPreviousFrame = position;}}}


            // Base class never absorbs. A subclass returning true sends the projectile straight to
            // the pool, skipping destruction effects.
            if (IsCloseEnoughToBeAbsorbedByOwner) {
                ReturnToPool();
                return; }


            // Once the lifetime ends, the first check starts destroying, which re-arms the timer
            // for two seconds. When it runs out again, the projectile is pooled.
            if (maxTimeAlive > 0.0f && destroyTimer.IsDone && !profile.onlyDestroyUponCollision) {
                if (!isBeingDestroyed) {
                    StartDestroying();
                    return; }
                ReturnToPool();
                return; }

            // Destruction started by collisions or Explode ends here after the two-second grace.
            if (isBeingDestroyed && destroyTimer.IsDone) {
                ReturnToPool(); }}

        /// <summary>
        /// Checked every FixedUpdate before the lifetime. A subclass returning true sends the
        /// projectile straight back to the pool.
        /// </summary>
        protected virtual bool IsCloseEnoughToBeAbsorbedByOwner { 
            get {
                return false;
            }    
        }

        /// <summary>
        /// Works only on an outgoing boomerang. With multishot, it retargets the nearest live
        /// on-screen opposing creature that has not been hit yet and is in clear line of sight.
        /// Otherwise, or with no such creature, it turns for home.
        /// </summary>
        private void MakeBoomerangAboutFaceOrKeepGoingForMultishot() {
            var projectileStruct = ProjectileStruct;
            if (projectileStruct == null || projectileStruct.boomerang_projectileState != BoomerangProjectileState.GoingToTarget) {
                return; }

            // Needs a parent whose creatureStruct exists, because the multishot check dereferences
            // it.
            if (parentCreature && parentCreature.creatureStruct.AlterantTracker.coreAttribute_multishotChance.LaunchExtraProjectiles) {

                if (!transform) {
                    //  Coming back.
                    _MakeBoomerangAboutFace(out _);
                    return; }

                Vector2 currentLocation;
                // If reading the position throws, the boomerang simply turns home.
                try {
                    currentLocation = transform.position;
                } catch (Exception) {
                    //  Coming back.
                    _MakeBoomerangAboutFace(out _);
                    return;}


                Creature closestCreature = null;
                // The large starting distance lets the first visible candidate win.
                float closestCreatureDistance = 100000.0f;
                foreach (Creature otherCreature in parentCreature.OpposingFaction.creaturesOnScreen) {

                    if (otherCreature.IsAlive) {
                        if (!hitCreatureNetIDs.Contains(otherCreature.creatureStruct.netID)) {

                            bool hasLocomotion;
                            Vector2 otherLocation;
                            try {
                                otherLocation = otherCreature.body.centerPoint.position;
                                hasLocomotion = true;
                            } catch (Exception) {
                                hasLocomotion = false;
                                otherLocation = Vector2.zero; }

                            // The line-of-sight mask equals 65792, the value labelled Ground,
                            // Spikes in FixedUpdate. A creature whose center cannot be read is
                            // skipped.
                            if (hasLocomotion && Physics2D.LinecastNonAlloc(currentLocation, otherLocation, game.nonAllocRaycastHits, 65536 + 256) == 0) {
                                float dist = Vector2.Distance(currentLocation, otherLocation);
                                if (dist < closestCreatureDistance) {
                                    closestCreature = otherCreature;
                                    closestCreatureDistance = dist; }}}}}

                // Retargets only when the nearest creature differs from the current target.
                if (closestCreature) {
                    if (ProjectileStruct.boomerang_targetCreatureNetID != closestCreature.creatureStruct.netID) {
                        boomerangTrack.SetNewTargetCreature(closestCreature);
                    }
                } else {
                    _MakeBoomerangAboutFace(out _);
                    return;
                }
            } else {
                _MakeBoomerangAboutFace(out _);  }
        }

        /// <summary>
        /// Turns only an outgoing boomerang. Otherwise aboutFaced is false.
        /// </summary>
        public void MakeBoomerangAboutFace(out bool aboutFaced) {
            var projectileStruct = ProjectileStruct;
            if (projectileStruct != null && projectileStruct.boomerang_projectileState == BoomerangProjectileState.GoingToTarget) {
                _MakeBoomerangAboutFace(out aboutFaced);
                return;
            }
            aboutFaced = false;
        }
        /// <summary>
        /// Without a boomerang track nothing turns, and aboutFaced is false.
        /// </summary>
        private void _MakeBoomerangAboutFace(out bool aboutFaced) {
            if (boomerangTrack) {
                boomerangTrack.AboutFaceToOwner(out aboutFaced);
                return; }
            aboutFaced = false;
        }


        /// <summary>
        /// World radius is the absolute x of the lossy scale times the collider radius. A radius of
        /// 0.5 under a scale of -2 gives 1.0.
        /// </summary>
        static public float GetRadius(CircleCollider2D _circleCollider) {
            return Mathf.Abs(_circleCollider.transform.lossyScale.x) * _circleCollider.radius;
        }
        /// <summary>
        /// A stored position of exactly (0, 0) reads as unset and yields the current position,
        /// making the sweep zero length.
        /// </summary>
        private Vector2 GetPositionPreviousFrame(Vector2 thisTransformPosition) {
            if (positionPreviousFrame == Vector2.zero) {
                return thisTransformPosition;
            }
            return positionPreviousFrame;
        }
        /// <summary>
        /// Unit vector from last frame to now. Vector2.normalized returns zero when the two
        /// positions coincide.
        /// </summary>
        static public Vector2 GetDirection(Vector2 posPrevFrame, Vector2 thisTransformPosition) {
            return (thisTransformPosition - posPrevFrame).normalized;
        }
    }
    }
