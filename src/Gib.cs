/*
 * Base behaviour for pooled physics debris used for gold, hearts, souls, skull tokens and corpse
 * pieces. A GibContainer hands one out through OnRemovedFromPool or instantiation plus
 * OnInstantiated. The caller pairs it with a GibStruct via CreateNewGibStruct, then OnGibStart
 * activates it, and Fly may launch it. Collection applies the profile's reward by gib type, then
 * RemoveFromNetIDDatabaseAndReturnToPool unregisters the gib and sends it back to its container,
 * unlinking the struct. Subclasses hook in through the underscore-prefixed virtuals and the
 * virtual flags for rotation, velocity inheritance and multipliers.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
    public class Gib : InteractableObject
    {
        public const string SortingLayer_GibsBehind = "Gibs_Behind";
        public const string SortingLayer_GibsFront = "Gibs_Front";
        /// <summary>
        /// Impulse torque applied in __GetNewVelocityForFlying to gibs that can rotate; its sign
        /// follows the horizontal push.
        /// </summary>
        public const float Torque = 0.1f;

        [Header("Gib")]
        //settings
        public GibID id;

        //references
        public GibProfile profile;
        public GibContainer container;

        //components
        public Rigidbody2D thisRigidbody;
        public SpriteRenderer spriteRenderer;

        //DebrisFader stuff
        [Header("DebrisFader Stuff")]
        public ushort debrisFaderIndex;
        public SpriteRenderer[] spriteRenderersForDebrisFader;
        private DebrisFaderComponent debrisFaderComponent;
        /// <summary>
        /// Created and initialised on first access only, then cached. ReturnGibToContainer reads
        /// the field instead, so returning a gib never adds the component.
        /// </summary>
        public DebrisFaderComponent DebrisFaderComponent
        {
            get
            {
                if (!debrisFaderComponent)
                {
                    debrisFaderComponent = gameObject.AddComponent<DebrisFaderComponent>();
                    debrisFaderComponent.InitForGib(this);
                }
                return debrisFaderComponent;
            }
        }

        //persistent world object state system
        [Header("World Object Position Fixer")]
        public WorldObjectPositionFixer positionFixer;

        //importantgibpoller
        [Header("Importance")]
        public bool isImportant;

        //moving towards creatures
        [Header("For Treasure/Soul")]
        public Transform centerPoint;

        //non io ivars
        [NonSerialized]
        public Timer collisionTimer = new Timer();
        [Header("Assigned @ Runtime")]
        public GibStruct gibStruct;
        /// <summary>
        /// Guards ReturnGibToContainer so a gib is pushed onto its pool list once; it is cleared
        /// again in OnRemovedFromPool.
        /// </summary>
        private bool isInPool;

        //virtual methods
        public GibStruct CreateNewGibStruct(bool assignGibToGibStruct, bool isBeingCreatedFromPrefab, Transform parentCreatureBodyCenterPoint)
        {
            // Stores the new struct on this gib either way, but the back link from the struct is
            // set only when asked. _CreateNewGibStruct lets subclasses build their own struct
            // type.
            gibStruct = _CreateNewGibStruct(isBeingCreatedFromPrefab, parentCreatureBodyCenterPoint);
            if (assignGibToGibStruct) { gibStruct.gib = this; }
            return gibStruct;
        }
        protected virtual GibStruct _CreateNewGibStruct(bool isBeingCreatedFromPrefab, Transform parentCreatureBodyCenterPoint)
        {
            return new GibStruct(this, isBeingCreatedFromPrefab, parentCreatureBodyCenterPoint);
        }
        /// <summary>
        /// Reused gibs are reset to unit scale, no rotation and no motion before use.
        /// </summary>
        public void OnRemovedFromPool() { isInPool = false; ResetToZeroes(); }
        public void OnInstantiated() { game.dungeonRoom.instantiatedGibs.Add(this); _OnInstantiated(); }
        public virtual void _OnInstantiated() { }
        /// <summary>
        /// Important gibs get a Master net ID, others a Temp one.
        /// </summary>
        public NetIDType AppropriateNetIDType { get { return isImportant ? NetIDType.Master : NetIDType.Temp; } }
        public virtual void OnValuesAreBeingAppliedFromGibStruct() { }
        public bool IsUsingLayerBehind { get { return spriteRenderer.sortingLayerName == SortingLayer_GibsBehind; } }

        /// <summary>
        /// When the gib inherits from its parent, the parent's x velocity is pushed away from the
        /// parent by 1 to 2 times VelocityXMultiplier; a spawn point level with the parent keeps it
        /// unchanged and adds no torque. Otherwise x is replaced by a random value between -2 and 2
        /// times the multiplier. A null gib uses multipliers of 1 and the non-inheriting path.
        /// </summary>
        public static Vector2 __GetNewVelocityForFlying(Vector2 fromPosition, Vector2 parentVelocity, Vector2 parentPosition, float extraYForce, Gib gib)
        {
            Game game = Game.Global;
            Vector2 newVelocity = parentVelocity;

            const float minX = 1f;
            const float maxX = 2f;
            float xMultiplier = gib ? gib.VelocityXMultiplier : 1f;
            SeedFactory seedFactory = game.seedFactory_generic;

            if (gib && gib.VelocityInheritsFromParent)
            {
                if (fromPosition.x > parentPosition.x)
                {
                    newVelocity.x -= seedFactory.GetRandomFloat(minX, maxX) * xMultiplier;
                    if (gib.CanRotate) { gib.thisRigidbody.AddTorque(Torque, ForceMode2D.Impulse); }
                }
                else if (fromPosition.x < parentPosition.x)
                {
                    newVelocity.x += seedFactory.GetRandomFloat(minX, maxX) * xMultiplier;
                    if (gib.CanRotate) { gib.thisRigidbody.AddTorque(-Torque, ForceMode2D.Impulse); }
                }
            }
            else
            {
                newVelocity.x = seedFactory.GetRandomFloat(-maxX, maxX) * xMultiplier;
                if (gib && gib.CanRotate) { gib.thisRigidbody.AddTorque((newVelocity.x > 0f) ? Torque : -Torque, ForceMode2D.Impulse); }
            }

            // The parent's vertical velocity is always discarded: y becomes 4 to 6 times
            // VelocityYMultiplier plus any positive extraYForce. Example: parent velocity (3, -1),
            // gib right of the parent, rolls 1.5 and 5, extraYForce 2 and multipliers 1 give (1.5,
            // 7).
            float yMultiplier = gib ? gib.VelocityYMultiplier : 1f;
            newVelocity.y = seedFactory.GetRandomFloat(4f, 6f) * yMultiplier;

            //this might be a little cheap, but workable and efficient...
            if (extraYForce > 0f) { newVelocity.y += extraYForce; }


            return newVelocity;
        }
        public void Fly(Vector2 fromPosition, Vector2 parentVelocity, Vector2 parentPosition, float extraYForce)
        {
            thisRigidbody.velocity = __GetNewVelocityForFlying(fromPosition, parentVelocity, parentPosition, extraYForce, this);
        }
        private void ResetToZeroes()
        {
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;
            thisRigidbody.velocity = Vector2.zero;
            thisRigidbody.angularVelocity = 0f;
            thisRigidbody.rotation = 0f;
        }
        public void ReturnGibToContainer()
        {
            // A second call while already pooled returns here, so the gib is never listed twice in
            // its container's pool.
            if (isInPool) { return; }
            isInPool = true;

            // Both links between gib and struct are cut before pooling, so the struct no longer
            // points at an object that may be reused.
            if (gibStruct != null)
            {
                gibStruct.gib = null;
                gibStruct = null;
            }

            _ReturnToContainer();
            container.ReturnGibToContainer(this);

            debrisFaderComponent?.OnGibReturnedToPool();
        }
        /// <summary>
        /// Must run before ReturnGibToContainer: the struct's net ID is needed to unregister it,
        /// and returning nulls gibStruct.
        /// </summary>
        public void RemoveFromNetIDDatabaseAndReturnToPool()
        {
            if (gibStruct != null)
            {
                NetIDDatabase netIDDatabase = gibStruct.parentNetIDDatabase;
                if (netIDDatabase != null) { netIDDatabase.RemoveGibStruct(gibStruct.netID); }
            }

            game.dungeonRoom.RemoveGibFromInstantiatedGibs(this);

            ReturnGibToContainer();
        }
        protected virtual void _ReturnToContainer() { }
        public void OnGibStart()
        {
            collisionTimer.SetNewDuration(0.00001f);
            this.EnableBehaviourIfNeeded();

            // Needs gibStruct already set, as GibContainer.InstantiateCorpseGibs does by calling
            // CreateNewGibStruct before OnGibStart.
            if (positionFixer)
            {
                WorldObjectPositionFixerConstructorData constructorData = new WorldObjectPositionFixerConstructorData(gibStruct);
                positionFixer.InitFixer(transform, WorldPositionFixerType.Gib, constructorData);
            }

            // The important-gib poller is told about spawns and collections only when offline.
            if (isImportant && device.IsOffline)
            {
                game.importantGibPoller.OnGibSpawned(gibStruct, this);
            }

            SetActiveIfNeeded();
            _OnGibStart();
        }
        public virtual void _OnGibStart() { }
        public virtual bool CanBeCollectedByCreature(Creature creature, CreatureCollectionMethod collectionMethod)
        {
            return false;
        }
        /// <summary>
        /// A null creature skips rewards, sound and particles, but the gib is still unregistered
        /// and pooled. Rewards also need both a creature struct and a profile.
        /// </summary>
        public void OnCollectedByCreature(Creature creature)
        {
            if (creature)
            {
                if (isImportant && device.IsOffline)
                {
                    game.importantGibPoller.OnGibCollected(gibStruct);
                }

                CreatureStruct creatureStruct = creature.creatureStruct;

                if (creatureStruct != null && profile)
                {
                    switch (profile.gibType)
                    {
                        case GibType.Gold:
                            // Example: a goldValue of 5 with a gold-find amount of 2 adds 7 gold.
                            uint goldValue = profile.goldValue + creatureStruct.AlterantTracker.coreAttribute_goldFind.amount;
                            creatureStruct.IncreaseGold(goldValue);
                            break;
                        case GibType.Heart:
                            if (creatureStruct.HasJournal)
                            {
                                GameStruct gameStruct = game.currentGameStruct;
                                if (gameStruct != null)
                                {
                                    DungeonRoomStruct dungeonRoomStruct = gameStruct.CurrentDungeonRoomStruct;
                                    if (dungeonRoomStruct != null)
                                    {
                                        ushort roomNumber = dungeonRoomStruct.RoomNumber;
                                        creatureStruct.Journal.RecordEvent_CollectedHeart(roomNumber);
                                    }
                                }
                            }

                            // Healing always happens; its effects are requested only for an online
                            // creature that this device controls.
                            bool playEffects = device.IsOnline && creature.IsControlledByDevice;
                            float heartHealPercentage = creatureStruct.AlterantTracker.coreAttribute_heartHeal.PercentageAsFloat;
                            creatureStruct.RecoverPercentageOfHealth(heartHealPercentage, true, playEffects, HealingType.Default);
                            break;
                        case GibType.Soul:
                            // Online, the server is asked to add the souls for the creature's net
                            // ID; offline they are added directly and the returned reward set is
                            // discarded.
                            if (device.IsOnline)
                            {
                                NetworkStruct_NetID_UInt data = new NetworkStruct_NetID_UInt(creatureStruct.netID, profile.soulsValue);
                                network.message_increaseSoulsForCreature.SendToServer(data);
                            }
                            else
                            {
                                creatureStruct.IncreaseSouls(profile.soulsValue, game.currentGameStruct, out RewardSet useless);
                            }
                            break;
                        case GibType.SkullToken:
                            // Skull tokens go to the account, not the creature, and are saved to
                            // disk immediately.
                            Account account = game.account;
                            ++account.skullTokens.Quantity;
                            account.CommitToDisk();
                            break;
                    }

                    SoundEffectProfile onCollectSoundProfile = profile.onCollectSoundProfile;
                    if (onCollectSoundProfile) { onCollectSoundProfile.PlaySoundEffect(); }

                    // Particles need a centerPoint to place them, and subclasses can turn them off
                    // through EmitOnCollectedParticlesFromProfileIfAvailable.
                    if (EmitOnCollectedParticlesFromProfileIfAvailable && centerPoint)
                    {
                        Vector2 worldPosition = centerPoint.position;

                        ParticleSystem onCollectedParticles = profile.onCollectedParticles;
                        if (onCollectedParticles) { onCollectedParticles.EmitAtPosition(profile.onCollected_numberOfParticlesToEmit, worldPosition); }

                        ParticleSystem onCollectedCircleParticle = profile.onCollectedCircleParticle;
                        if (onCollectedCircleParticle) { onCollectedCircleParticle.EmitAtPosition(1, worldPosition); }
                    }

                    _OnCollectedByCreature(creature);
                }
            }

            RemoveFromNetIDDatabaseAndReturnToPool();
        }
        protected virtual bool EmitOnCollectedParticlesFromProfileIfAvailable { get { return true; } }
        public virtual bool SortingLayerCanChange { get { return false; } }
        public virtual bool CanRotate { get { return false; } }
        public virtual bool CanFlipSideToSide { get { return false; } }
        public virtual bool VelocityInheritsFromParent { get { return false; } }
        public virtual void _OnCollectedByCreature(Creature creature) { }
        /// <summary>
        /// Subclasses report through the out flag whether they already registered with the poller,
        /// so an important gib is not announced twice when resumed offline. gibStruct must be set,
        /// because its rigidbody values are applied last.
        /// </summary>
        public void OnGibResume()
        {
            bool toldImportantGibPoller;
            _OnGibResume(out toldImportantGibPoller);
            if (isImportant && !toldImportantGibPoller && device.IsOffline) { game.importantGibPoller.OnGibSpawned(gibStruct, this); }

            SetActiveIfNeeded();

            gibStruct.ApplyRigidbodyValuesToGib();
        }
        protected virtual void _OnGibResume(out bool toldImportantGibPoller) { toldImportantGibPoller = false; }
        public virtual void OnReturnToGibContainer() { }
        public virtual float VelocityXMultiplier { get { return 1f; } }
        public virtual float VelocityYMultiplier { get { return 1f; } }
    }
}
