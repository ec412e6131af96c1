/*
 * Represents one spawned creature in a dungeon room and ties its runtime pieces (body, AI,
 * equipped weapon, shield, temporary item, state stack, soul group, minions) to the CreatureStruct
 * that holds its lasting data. The static InstantiateCreature builds a creature from a struct in a
 * fixed order: body first, then states, equipment, AI, elite visuals, debuffs, labels and
 * network-facing extras. During play, a stack of CreatureState objects governs movement and item
 * use, and the top entry drives physics in OnStateStackChanged. Slay handles death from start to
 * finish: it can fall the creature over for revival, drop a Zaerie off, gib it, spawn loot and
 * souls, respawn a player or end the game, and it usually ends with ReturnCreatureToPool tearing
 * the object down.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public class Creature : TallowBehaviour
    {
        #region Data

        /// <summary>
        /// Flinch duration that callers can pass to Flinch when they have no value of their own;
        /// nothing in this class reads it.
        /// </summary>
        public const float FlinchDuration_Default = 0.15f;
        
        /// <summary>
        /// Components on the creature prefab that Slay, OnRevived, CanReceiveDamageFromTrap and
        /// OnHealedByHealthRegenTicker reach through directly, so they are expected to be wired up;
        /// ai in particular is read by InstantiateCreature, IsControlledByDevice,
        /// BecomeMinionForParent and Slay without null checks.
        /// </summary>
        [UnityEngine.Header("Creature")]
        public CreatureAI ai;
        public InputActionRecordPlayer recordPlayer;
        public TrapDamageNullifier trapDamageNullifier;
        public HunterMarkSystem hunterMarkSystem;
        public HealthRegenTicker healthRegenTicker;
        public AlterantRebuilder alterantRebuilder;

        /// <summary>
        /// _stateStack is used as a stack whose last element is the current state (see
        /// CurrentState); states enter through CreatureState.AffectCreature and leave through
        /// ReturnCreatureStateToPool. incapacitatedStateStack is kept separately: any entry makes
        /// IsIncapacitated true, and IsAffectedByStunDebuff scans only this list.
        /// </summary>
        [UnityEngine.Header("States")]
        public List<CreatureState> _stateStack = new List<CreatureState>();
        public List<CreatureStateID> creatureStateIDs = new List<CreatureStateID>();
        public List<CreatureState> incapacitatedStateStack = new List<CreatureState>();

        [UnityEngine.Header("Weapon Wheel 2")]
        private WeaponWheel2 _weaponWheel2;
        /// <summary>
        /// Created lazily on first access from the database prefab, bound to this creature and left
        /// inactive until shown. Reading this property therefore always produces a wheel, so code
        /// that only wants to know whether one exists should use HasWeaponWheel2 instead.
        /// </summary>
        public WeaponWheel2 WeaponWheel2
        {
            get
            {
                if (!_weaponWheel2)
                {
                    _weaponWheel2 = Instantiate(db.weaponWheel2);
                    _weaponWheel2.creature = this;
                    _weaponWheel2.SetInactiveIfNeeded();
                }

                return _weaponWheel2;
            }
        }
        /// <summary>
        /// Relies on Unity's object-to-bool conversion, so it is false before the wheel was ever
        /// created and also after ReturnCreatureToPool destroyed it, and it never triggers
        /// creation.
        /// </summary>
        public bool HasWeaponWheel2
        {
            get
            {
                return _weaponWheel2;
            }
        }

        /// <summary>
        /// creatureStruct is set by InstantiateCreature right after the object is instantiated, and
        /// almost every member reads it. player is copied from the owning PlayerStruct and can stay
        /// null, which is how later code tells a local player's creature from a remote one.
        /// </summary>
        [UnityEngine.Header("Assigned @ Runtime")]
        public CreatureStruct creatureStruct;
        public CreatureBody body;
        public Player player;
        public bool launchedProjectileThisFrame;
        public SoulGroup soulGroup;
        public DevCreatureInfoLabel devCreatureInfoLabel;

        /// <summary>
        /// hasBeenSlain stops Slay from running twice for the same death; OnRevived clears it
        /// again.
        /// </summary>
        [UnityEngine.Header("Assigned @ Runtime Continued")]
        public InventoryItem instantiatedMainInventoryItem;
        public Shield instantiatedShield;
        public TemporaryItem instantiatedTemporaryItem;
        public bool hasBeenSlain;

        /// <summary>
        /// parentCreature and minions are updated together by BecomeMinionForParent and by Slay, on
        /// both the minion's side and the parent's side.
        /// </summary>
        [UnityEngine.Header("Assigned @ Runtime: Minion Stuff")]
        public Creature parentCreature;
        public List<Creature> minions = new List<Creature>();

        [UnityEngine.Header("Assigned @ Runtime - Wisp Stuff")]
        public WispBehaviour currentWispBehaviour;

        [UnityEngine.Header("Assigned @ Runtime - Leaf Shield Stuff")]
        public LeafShieldBehaviour currentLeafShieldBehaviour;

        [UnityEngine.Header("Assigned @ Runtime - Storm Cloud Stuff")]
        public StormCloudBehaviour currentStormCloudBehaviour;

        #endregion
        #region Soul Sparkles

        /// <summary>
        /// Common particle counts that callers can pass to EmitSoulSparkles.
        /// </summary>
        public const int SoulSparkleAmount_40 = 40;
        public const int SoulSparkleAmount_30 = 30;

        /// <summary>
        /// Picks the soul sparkle particle system by player. Solo games and creatures not owned by
        /// a player use the single-player system; in couch co-op the owner's index in
        /// game.activeHumanPlayers selects one of four per-player systems. A creature with no local
        /// Player uses index 0. An owner missing from the list gets -1 from IndexOf and falls to
        /// the default single-player case, as does a fifth player at index 4. Particles are emitted
        /// at the body's center point, so body must exist.
        /// </summary>
        public void EmitSoulSparkles(int amount)
        {
            ParticleSystem particleSystem;
            if (game.TotalHumanPlayers <= 1 || !BelongsToAPlayer)
            {
                particleSystem = game.soulParticles_sparkles_singleplayer;
            }
            else
            {
                int index = player ? game.activeHumanPlayers.IndexOf(player) : 0;
                switch (index)
                {
                    case 0:
                        particleSystem = game.soulParticles_sparkles_couchCoop_player0;
                        break;
                    case 1:
                        particleSystem = game.soulParticles_sparkles_couchCoop_player1;
                        break;
                    case 2:
                        particleSystem = game.soulParticles_sparkles_couchCoop_player2;
                        break;
                    case 3:
                        particleSystem = game.soulParticles_sparkles_couchCoop_player3;
                        break;
                    default:
                        particleSystem = game.soulParticles_sparkles_singleplayer;
                        break;
                }
            }

            particleSystem.EmitAtPosition(amount, body.centerPoint.position);
        }

        #endregion
        #region Trivial Conditionals

        /// <summary>
        /// A parent player NetID of 0 means there is no owning player; any positive ushort value
        /// marks the creature as a player's.
        /// </summary>
        public bool BelongsToAPlayer
        {
            get
            {
                return creatureStruct.parentPlayerNetID.ushortValue > 0;
            }
        }
        public bool IsZaerie
        {
            get
            {
                return body.IsZaerie;
            }
        }
        /// <summary>
        /// Checks HasWeaponWheel2 first, so asking whether the wheel is showing never instantiates
        /// one.
        /// </summary>
        public bool WeaponWheelIsShowing
        {
            get
            {
                return HasWeaponWheel2 && WeaponWheel2.IsShowing;
            }
        }
        /// <summary>
        /// True as soon as any state in the stack, not only the top one, reports
        /// AffectsNeckRotator. An empty stack gives false.
        /// </summary>
        public bool ContainsStateThatAffectsNeckRotator
        {
            get
            {
                foreach (CreatureState state in _stateStack)
                {
                    if (state.AffectsNeckRotator)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// Null-checks the shield first, so a creature without one reports false instead of
        /// throwing.
        /// </summary>
        public bool ShieldIsRaised
        {
            get
            {
                return instantiatedShield && instantiatedShield.IsRaised;
            }
        }
        public Shield CurrentShield
        {
            get
            {
                return instantiatedShield;
            }
        }
        /// <summary>
        /// Searches the whole stack, so a Flinching state counts even when another state sits above
        /// it.
        /// </summary>
        public bool IsFlinching
        {
            get
            {
                return StateStackContains(CreatureStateID.Flinching);
            }
        }

        #endregion
        #region HealthRegenTicker

        /// <summary>
        /// Heal particles show only when a wisp is currently bound to this creature; with none,
        /// nothing happens.
        /// </summary>
        public void OnHealedByHealthRegenTicker()
        {
            currentWispBehaviour?.EmitHealParticles();
        }

        #endregion
        #region Wisps

        /// <summary>
        /// Pools the wisp and clears the reference, so later calls and OnHealedByHealthRegenTicker
        /// see no wisp.
        /// </summary>
        public void DestroyWispBehaviour()
        {
            if (currentWispBehaviour)
            {
                currentWispBehaviour.ReturnToPool();
                currentWispBehaviour = null;
            }
        }

        #endregion
        #region Leaf Shield

        #endregion
        #region Storm Clouds

        #endregion
        #region Bosses

        public bool IsBoss
        {
            get
            {
                return creatureStruct.isBoss;
            }
        }

        #endregion
        #region State Stacking

        /// <summary>
        /// Linear scan of every state that returns on the first match; incapacitatedStateStack is
        /// not searched.
        /// </summary>
        public bool StateStackContains(CreatureStateID stateID)
        {
            foreach (CreatureState state in _stateStack)
            {
                if (state.id == stateID)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Removes every state with the given ID, not just the first. Each pass stops at the first
        /// match and starts again from index 0, because returning a state to its pool is expected
        /// to take it out of _stateStack and shift the later indices. The outer loop ends once a
        /// full pass finds nothing. With two Flinching states this takes three passes: two removals
        /// and one final empty scan.
        /// </summary>
        public void RemoveCreatureState(CreatureStateID stateID)
        {
            bool removedAtLeastOneState;
            do
            {
                removedAtLeastOneState = false;
                for (int i = 0; i < _stateStack.Count; i++)
                {
                    CreatureState state = _stateStack[i];
                    if (state.id == stateID)
                    {
                        state.ReturnCreatureStateToPool();
                        removedAtLeastOneState = true;
                        break;
                    }
                }
            }
            while (removedAtLeastOneState);
        }
        /// <summary>
        /// Returns the first waypoint state found scanning up from the bottom of the stack, or null
        /// if there is none.
        /// </summary>
        public CreatureState_UsingWaypoint GetCreatureState_UsingWaypoint()
        {
            foreach (CreatureState state in _stateStack)
            {
                if (state is CreatureState_UsingWaypoint castedState_UsingWaypoint)
                {
                    return castedState_UsingWaypoint;
                }
            }

            return null;
        }

        #endregion
        #region Temporary Item Holding

        /// <summary>
        /// Equips the struct's current temporary item, if it has one. It refuses with an error when
        /// an item is already instantiated, so callers must clear instantiatedTemporaryItem first.
        /// The main item is unequipped and hidden but not pooled, so ShowMainItem can bring the
        /// same object back later. The new item spawns at the body's temporaryItemPoint.
        /// </summary>
        public void HoldTemporaryItemIfNeeded()
        {
            if (instantiatedTemporaryItem)
            {
                Debug.LogError("ERROR: Creature.instantiatedTemporaryItem needs to be null first before calling EquipTemporaryItem");
                return;
            }

            TemporaryItem temporaryItemPrefab = creatureStruct.currentTemporaryItemPrefab;
            if (!temporaryItemPrefab)
            {
                return;         //---->
            }

            if (instantiatedMainInventoryItem)
            {
                instantiatedMainInventoryItem.OnBecameUnequipped();
                instantiatedMainInventoryItem.SetInactiveIfNeeded();
            }

            instantiatedTemporaryItem = TemporaryItem.InstantiateTemporaryItem(temporaryItemPrefab, body.temporaryItemPoint);
        }
        /// <summary>
        /// Counterpart of HoldTemporaryItemIfNeeded. It resets the hidden main item to its default
        /// state before reactivating it, so the item does not come back in whatever pose it had
        /// when hidden.
        /// </summary>
        public void ShowMainItem()
        {
            if (instantiatedMainInventoryItem)
            {
                instantiatedMainInventoryItem.ResetToDefaultState();
                instantiatedMainInventoryItem.SetActiveIfNeeded();
            }
        }

        #endregion
        #region Keys

        /// <summary>
        /// Reads the prefab assigned in the struct, not the instantiated item, so it answers even
        /// when no key object exists in the scene. Both Key and Key_White count.
        /// </summary>
        public bool IsHoldingKey
        {
            get
            {
                TemporaryItem temporaryItem = creatureStruct.currentTemporaryItemPrefab;
                if (temporaryItem)
                {
                    TemporaryItemID id = temporaryItem.id;
                    return id == TemporaryItemID.Key || id == TemporaryItemID.Key_White;
                }

                return false;
            }
        }

        #endregion
        #region Trivial Conditionals Continued

        /// <summary>
        /// Searches only the incapacitated stack; a Stunned state in _stateStack alone does not
        /// count.
        /// </summary>
        public bool IsAffectedByStunDebuff
        {
            get
            {
                foreach (CreatureState state in incapacitatedStateStack)
                {
                    if (state.id == CreatureStateID.Stunned)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        public bool IsAlive
        {
            get
            {
                return creatureStruct.IsAlive;
            }
        }
        /// <summary>
        /// True when alive and below max health: 7 of 10 health gives true, while 10 of 10 gives
        /// false.
        /// </summary>
        public bool IsHurtAndAlive
        {
            get
            {
                return IsAlive && creatureStruct.currentHealth < creatureStruct.MaxHealth;
            }
        }
        /// <summary>
        /// Needs both an instantiated temporary item and its blocksHorizontalLineOfSightTraps flag;
        /// holding nothing gives false.
        /// </summary>
        public bool IsHoldingItemThatBlocksHorizontalLineOfSightTraps
        {
            get
            {
                return instantiatedTemporaryItem && instantiatedTemporaryItem.blocksHorizontalLineOfSightTraps;
            }
        }

        #endregion
        #region Pooling

        /// <summary>
        /// Tears the creature down. The weapon wheel is destroyed, while the soul group, main item
        /// and shield go back to their pools. Only offline and outside a scene reload, a held
        /// temporary item is thrown as a gib and unassigned from the struct, so it stays in the
        /// room. The body is notified and the regen ticker is stopped, the tag is cleared, all
        /// states are pooled, and finally the creature's own GameObject is destroyed rather than
        /// kept.
        /// </summary>
        public void ReturnCreatureToPool(bool reloadingScene)
        {
            if (_weaponWheel2)
            {
                Destroy(_weaponWheel2.gameObject);
            }
            if (soulGroup)
            {
                soulGroup.ReturnSoulGroupToPool();
            }
            if (instantiatedMainInventoryItem)
            {
                instantiatedMainInventoryItem.ReturnToPool();
            }
            if (instantiatedShield)
            {
                instantiatedShield.ReturnToPool();
            }
            if (!reloadingScene && instantiatedTemporaryItem && device.IsOffline)
            {
                // Important for offline players, AI creature, or boss creature
                instantiatedTemporaryItem.CreateGibAndThrowGib_OfflineOnly(body, TemporaryItemThrowEvent.FullThrow);
                if (creatureStruct != null)
                {
                    bool destroyTheItemsGameObjectDirectly = false;
                    creatureStruct.UnassignTemporaryItem(destroyTheItemsGameObjectDirectly);
                }
            }
            if (body)
            {
                body.OnParentCreatureReturnedToPool();
            }
            if (healthRegenTicker)
            {
                healthRegenTicker.enabled = false;
            }

            // Clearing the tag stops tag-based searches from matching the object for the rest of
            // this frame, since Destroy only takes effect after the current update.
            gameObject.tag = "Untagged";
            ReturnAllCreatureStatesToPools();
            Destroy(gameObject);
        }

        #endregion
        #region Properties

        public CreaturePrefab Prefab
        {
            get
            {
                return creatureStruct.creaturePrefab;
            }
        }
        public Faction Faction
        {
            get
            {
                return creatureStruct.faction;
            }
        }
        /// <summary>
        /// Counts only the main stack; incapacitated states are not included.
        /// </summary>
        public int StateStackCount
        {
            get
            {
                return _stateStack.Count;
            }
        }

        #endregion
        #region Other Methods

        /// <summary>
        /// Pools states from the top of the stack downward. As in RemoveCreatureState, the loop
        /// ends only because returning a state removes it from _stateStack, which lowers
        /// StateStackCount each time.
        /// </summary>
        public void ReturnAllCreatureStatesToPools()
        {
            while (StateStackCount > 0)
            {
                _stateStack[StateStackCount - 1].ReturnCreatureStateToPool();
            }
        }

        #endregion
        #region Applying CreatureStruct Vars To Creature

        /// <summary>
        /// Replaces the creature's body with the prefab for newBodyID, keeping position, facing and
        /// name label. When a body exists, those values are read from it before it is destroyed. On
        /// the first build they come from the struct's stored position and facing, and there is no
        /// label yet. The new body is parented under the creature at the old position with no
        /// rotation.
        /// </summary>
        public void ApplyBody(CreatureBodyID newBodyID, bool isMidGame)
        {
            Vector3 oldBodyPosition;
            bool wasFacingWest;
            CreatureNameLabel nameLabel;

            if (body)
            {
                oldBodyPosition = body.transform.position;
                wasFacingWest = body.IsFacingWest;
                nameLabel = body.currentNameLabel;
                Destroy(body.gameObject);
            }
            else
            {
                oldBodyPosition = creatureStruct.CurrentBodyWorldPosition;
                wasFacingWest = creatureStruct.facingWest;
                nameLabel = null;
            }

            // New Body
            CreatureBody newBodyPrefab = db.GetCreatureBodyByID(newBodyID);
            body = Instantiate(newBodyPrefab, oldBodyPosition, Quaternion.identity, transform);
            body.creature = this;
            body.currentNameLabel = nameLabel;
            // Facing is restored by looking at a point 10 units to the chosen side. Facing west at
            // x = 3 looks at x = -7; facing east looks at x = 13.
            float xPosComparison = wasFacingWest ? -10f : 10f;
            body.FacePositionXImmediately(oldBodyPosition.x + xPosComparison);

            // A mid-game swap has to rebuild everything tied to the old body: elite scaling,
            // equipped items (anything parented to points on the destroyed body goes with it), the
            // revive trigger and the shield position. InstantiateCreature passes false because it
            // runs these steps itself afterwards.
            if (isMidGame)
            {
                SetEliteStuff();
                _EquipWeaponsAndItems(creatureStruct);
                body.InstantiateReviveTrigger();

                if (instantiatedShield)
                {
                    instantiatedShield.ResetPosition();
                }

                // If this is a dungeon-room transition, make the new colliders ignore player collisions
                if (creatureStruct.BelongsToAPlayer)
                {
                    game.currentGameStruct.MakePlayerCollidersIgnorePlayerCollisions();
                }
            }
        }
        /// <summary>
        /// Spawns only the inventory entries that are the current main item or the current shield;
        /// other inventory items stay as data. The temporary item is handled last, so that if one
        /// is held it hides the main item that was just equipped.
        /// </summary>
        public void _EquipWeaponsAndItems(CreatureStruct creatureStruct)
        {
            InventoryStruct inventoryStruct = creatureStruct.inventoryStruct;
            foreach (NetID itemNetID in inventoryStruct.ItemNetIDs_Readonly)
            {
                if (itemNetID == inventoryStruct.currentMainItemNetID || itemNetID == inventoryStruct.currentShieldNetID)
                {
                    InventoryItemStruct itemStruct_Again = creatureStruct.parentNetIDDatabase.GetInventoryItemStruct(itemNetID);
                    InstantiateAndHoldInventoryItemFromItemStruct(itemStruct_Again);
                }
            }

            HoldTemporaryItemIfNeeded();
        }

        #endregion
        #region Static Instantiator

        /// <summary>
        /// Builds a live creature from its struct and links the two both ways. The steps run in a
        /// fixed order: player link, then body (most later steps read creature.body), then a
        /// cleared state stack with the default state, boss setup, equipment, AI start, elite
        /// visuals and debuffs. Labels, HUD entries, the death pose and kitten setup come after
        /// activation and after ApplyValuesToCreature, and the player collider pass runs once more
        /// at the very end.
        /// </summary>
        public static Creature InstantiateCreature(CreatureStruct creatureStruct, SeedFactory seedFactory, bool allowAI)
        {
            Game game = Game.Global;
            DungeonRoom dungeonRoom = game.dungeonRoom;
            Database db = Database.Global;

            // Custom creatures skip the BeginPatrollingOrFollowing call further down.
            bool isCustomCreature = creatureStruct.creaturePrefab.id == CreaturePrefabID.Custom;
            Creature creature = Instantiate(game.creaturePrefab, dungeonRoom.creatureContainer);
            creatureStruct.creature = creature;
            creature.creatureStruct = creatureStruct;

            // Apply player-related things
            bool creatureBelongsToAPlayer = creatureStruct.BelongsToAPlayer;
            if (creatureBelongsToAPlayer)
            {
                // Only the Player reference is copied. It stays null when the owning PlayerStruct
                // has no local Player, and later steps use that to tell local players from remote
                // ones.
                PlayerStruct playerStruct_creaturePlayer = creatureStruct.parentNetIDDatabase.GetPlayerStruct(creatureStruct.parentPlayerNetID);
                creature.player = playerStruct_creaturePlayer.player;
            }

            // Apply Body (Important First)
            bool isMidGame = false;
            creature.ApplyBody(creatureStruct.creatureBodyPrefab.id, isMidGame);

            // Apply States
            creature.ClearStateStack();
            // Starts the fresh stack with the database's default state and a duration of -1.
            CreatureState.AffectCreature(db.creatureState_default, creature, -1f);

            // Body-related
            CreatureBody body = creature.body;
            Boss boss = body.boss;
            if (boss)
            {
                boss.OnInstantiated();
            }

            // Weapon/Shield/Temp Item Code
            creature._EquipWeaponsAndItems(creatureStruct);

            // AI Code
            if (!isCustomCreature)
            {
                creature.ai.BeginPatrollingOrFollowing();
            }

            // Apply other stuff
            creature.SetEliteStuff();
            foreach (KeyValuePair<DebuffID, Debuff> kvp in creatureStruct.debuffs)
            {
                Debuff debuff = kvp.Value;
                debuff.OnAppliedToCreatureStruct(creatureStruct);
            }

            // A player's creature gets a revive trigger, a name label and the last-player checks
            // in Slay only when the game is online or has more than one player struct, since only
            // then can someone else revive it.
            Device device = Device.Global;
            bool isOnline = device.IsOnline;
            GameStruct currentGameStruct = game.currentGameStruct;
            Dictionary<NetID, PlayerStruct> playerStructs = currentGameStruct.netIDDatabase.playerStructs;
            bool guarenteedToHaveAnotherHumanPlayer = isOnline || playerStructs.Count > 1;
            if (creatureBelongsToAPlayer && guarenteedToHaveAnotherHumanPlayer)
            {
                body.InstantiateReviveTrigger();
            }

            // Activate creature
            creature.SetActiveIfNeeded();

            // AI Bizzo
            bool brainsEnabled = false;
            // AI runs only on a device with AI authority, for non-boss creatures whose prefab uses
            // AI, and then only if the caller allows it. For example, a regular enemy on an
            // authority device with allowAI false stays idle, unless the demo rule below applies.
            if (device.HasAIAuthority && !boss && creatureStruct.creaturePrefab.usesAI)
            {
                brainsEnabled = allowAI;
            }
            // In the demo build, kittens from room 15 onward get their AI switched on even without
            // authority or allowAI.
            if (App.Global.isDemo && body.IsKitten && currentGameStruct.CurrentDungeonRoomStruct.RoomNumber >= 15)
            {
                brainsEnabled = true;
            }
            creature.ai.enabled = brainsEnabled;

            // NPC Bizzo
            if (creature.IsNPC)
            {
                // NPCs are pinned in place with a kinematic rigidbody and a disabled main
                // collider. OnStateStackChanged returns early for NPCs, so state changes never
                // undo this.
                body.thisRigidbody.isKinematic = true;
                body.MainCreatureCollider.SetInactiveIfNeeded();
            }

            // Apply creatureStruct vars
            creatureStruct.ApplyValuesToCreature(creature);

            // Apply personal stuff to local player only
            if (creatureBelongsToAPlayer && guarenteedToHaveAnotherHumanPlayer)
            {
                // Every player creature in these games gets a name label, but only online does it
                // take its background color from the owner's color profile.
                PlayerStruct creaturePlayerStruct = creatureStruct.ParentPlayerStruct;

                // OnlineCreatureNameLabel
                CreatureNameCanvas creatureNameCanvas = game.creatureNameCanvas;
                creatureNameCanvas.CreateLabelForCreature(creature, creaturePlayerStruct.Name);
                if (isOnline)
                {
                    PlayerColorID playerColorID = creaturePlayerStruct.playerColorID;
                    CouchCoopPlayerProfile colorProfile = Database.Global.database2.GetCouchCoopPlayerProfile(playerColorID);
                    creature.body.currentNameLabel.SetBackgroundColor(colorProfile.creatureLabelBackgroundColor);
                }
            }

            // Status Labels
            foreach (KeyValuePair<DebuffID, Debuff> kvp in creatureStruct.debuffs)
            {
                // Only a creature with a local Player gets HUD status labels. Each label is
                // created with the debuff timer's duration and elapsed seconds, so a debuff that
                // is already running shows its true remaining time.
                Debuff debuff = kvp.Value;
                Player creaturePlayer = creature.player;
                if (creaturePlayer)
                {
                    Timer timer = debuff.timer;
                    debuff.statusLabel = creaturePlayer.hud.statusPanel.CreateLabel(debuff.Name, debuff.Profile, timer.Duration, timer.SecondsElapsed);
                }
            }

            // Online HUD/Offscreen indicator stuff
            if (isOnline && !creature.player && creatureBelongsToAPlayer)
            {
                // Online, a player's creature with no local Player is a remote one, so it gets a
                // mini HUD panel and an offscreen indicator instead.
                game.onlineHudCanvas.AssignMiniPanelToPlayerStruct(creatureStruct.ParentPlayerStruct);
                game.offscreenIndicatorCanvas.CreateIndicatorForCreature(creature);
            }

            // A struct that is already dead spawns lying down, with its revive trigger enabled if
            // the body has one.
            if (!creatureStruct.IsAlive)
            {
                creature.FallOver();
            }

            // Kitten
            Kitten kitten = body.kitten;
            // The kitten's blessing interactable is shown only when blessingIDToGrant is non-zero.
            Interactable blessingInteractable;
            if (kitten)
            {
                kitten.OnInstantiated();
                blessingInteractable = body.kittenBlessingInteractable;
                if (blessingInteractable)
                {
                    bool blessingHasBeenGranted = (ushort)creatureStruct.blessingIDToGrant != 0;
                    blessingInteractable.SetActiveAsNeeded(blessingHasBeenGranted);
                }
            }

            // NOTE: Need to do this here again because SOME creature colliders are enabled after dungeonRoom.creatureContainer? (11/18/20)
            if (creatureBelongsToAPlayer)
            {
                currentGameStruct.MakePlayerCollidersIgnorePlayerCollisions();
            }

            return creature;
        }

        #endregion
        #region Simple Getters

        /// <summary>
        /// Returns false when the struct has no prefab instead of throwing.
        /// </summary>
        public bool IsNPC
        {
            get
            {
                CreaturePrefab creaturePrefab = creatureStruct.creaturePrefab;
                return creaturePrefab && creaturePrefab.isNPC;
            }
        }
        /// <summary>
        /// True for AI-driven creatures on the device with AI authority, and for any creature with
        /// a local Player.
        /// </summary>
        public bool IsControlledByDevice
        {
            get
            {
                return (ai.enabled && device.HasAIAuthority) || player;
            }
        }
        public Collider2D UnityCollider
        {
            get
            {
                return body.MainCreatureCollider.thisCollider;
            }
        }
        /// <summary>
        /// Equivalent to a null check on parentCreature; Slay clears that field, so a slain minion
        /// no longer counts as a minion.
        /// </summary>
        public bool IsMinion
        {
            get
            {
                if (!parentCreature)
                {
                    return false;
                }

                return true;
            }
        }

        #endregion
        #region Minion Conversion

        /// <summary>
        /// Moves this creature under newParentCreature, which must not be null. Any previous parent
        /// drops it from its minion list first, so the creature never sits in two lists. Its main
        /// collider then ignores the new parent's collider, and the AI restarts patrolling or
        /// following.
        /// </summary>
        public void BecomeMinionForParent(Creature newParentCreature)
        {
            if (parentCreature)
            {
                // Undo any old parent assignment
                parentCreature.minions.Remove(this);
                parentCreature = null;
            }

            parentCreature = newParentCreature;
            parentCreature.minions.Add(this);
            Physics2D.IgnoreCollision(UnityCollider, parentCreature.UnityCollider, true);

            ai.BeginPatrollingOrFollowing();
        }

        #endregion
        #region Other Getters

        public Faction OpposingFaction
        {
            get
            {
                return creatureStruct.faction.OpposingFaction;
            }
        }
        /// <summary>
        /// Requires CurrentWeapon to be non-null, since the spawn point is read from it directly.
        /// </summary>
        public Vector2 ProjectileSpawnPosition
        {
            get
            {
                return CurrentWeapon.projectileSpawnPoint.position;
            }
        }
        public bool TriggersTraps
        {
            get
            {
                return creatureStruct.faction.TriggersTraps;
            }
        }
        public bool IsElite
        {
            get
            {
                return creatureStruct.isElite;
            }
        }

        #endregion
        #region Elites

        /// <summary>
        /// Scale applied uniformly to an elite's neck rotator. Slay also uses it as the gold
        /// multiplier in rooms with the more-gold modifier.
        /// </summary>
        public const float EliteHeadScale = 1.5f;
        /// <summary>
        /// Elites get a 1.5x neck-rotator scale and a visible healthbar set to the current health
        /// percentage. Non-elites are reset to scale one, and their healthbar, if present, is
        /// hidden. Calling it again after the elite flag changes brings the visuals back in line in
        /// either direction.
        /// </summary>
        public void SetEliteStuff()
        {
            EliteHealthbar eliteHealthbar = body.eliteHealthbar;
            if (creatureStruct.isElite)
            {
                body.neckRotator.transform.localScale = new Vector3(EliteHeadScale, EliteHeadScale, EliteHeadScale);
                eliteHealthbar.SetPercentage(creatureStruct.HealthPercentage);
                eliteHealthbar.SetActiveIfNeeded();
            }
            else
            {
                body.neckRotator.transform.localScale = Vector3.one;
                eliteHealthbar?.SetInactiveIfNeeded();
            }
        }

        #endregion
        #region Damage
        /// <summary>
        /// Hands the decision to the trap damage nullifier, which OnRevived also uses through
        /// NullifyAllTrapDamageForPostRevival.
        /// </summary>
        public bool CanReceiveDamageFromTrap(Trap trap)
        {
            return trapDamageNullifier.DamageIsAllowedFromTrap(trap);
        }

        #endregion
        #region CreatureStates

        public bool IsIncapacitated
        {
            get
            {
                return incapacitatedStateStack.Count > 0;
            }
        }
        /// <summary>
        /// Pushes the flinching state for the given duration and shakes and jerks the neck right
        /// away. IsFlinching then reports true while that state is on the stack.
        /// </summary>
        public void Flinch(float duration)
        {
            CreatureState.AffectCreature(db.creatureState_flinching, this, duration);
            ShakeAndFlinchNeck();
        }

        #endregion
        #region Calculated Properties

        /// <summary>
        /// Null-safe: a creature with no struct yet has no HUD.
        /// </summary>
        public HUD HUD
        {
            get
            {
                if (creatureStruct != null)
                {
                    return creatureStruct.HUD;
                }

                return null;
            }
        }
        /// <summary>
        /// Blocked while the shield is raised or while any state forbids item use. Beyond that,
        /// only creatures with a local Player can interact, and only while the current game state
        /// allows player creature input.
        /// </summary>
        public bool CanUseInteractables
        {
            get
            {
                // Shields
                if ((instantiatedShield && instantiatedShield.IsRaised) || !CanUseItems)
                {
                    return false;
                }

                // Player/CreaturesInGreyscale
                return player && game.GameState.allowPlayerCreatureInput;
            }
        }
        /// <summary>
        /// Every state must allow items, so a single state with canUseItem false blocks them. An
        /// empty stack allows them.
        /// </summary>
        public bool CanUseItems
        {
            get
            {
                foreach (CreatureState state in _stateStack)
                {
                    if (!state.canUseItem)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        /// <summary>
        /// A raised shield blocks damage coming from the side the body faces, measured from its
        /// center point. Facing east with the center at x = 5, damage at x = 6 is blocked and
        /// damage at x = 4 is not. Damage at exactly x = 5 is blocked whichever way the body faces.
        /// Without a raised shield nothing is blocked.
        /// </summary>
        public bool CanBlockDamageFromXPosition(float damageXPosition)
        {
            if (instantiatedShield && instantiatedShield.IsRaised)
            {
                bool facingWest = body.IsFacingWest;
                float centerPointXPosition = body.centerPoint.position.x;
                if (!facingWest && damageXPosition >= centerPointXPosition)
                {
                    return true;
                }
                if (facingWest && damageXPosition <= centerPointXPosition)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Drops all entries without pooling them; InstantiateCreature calls it before pushing the
        /// default state.
        /// </summary>
        public void ClearStateStack()
        {
            _stateStack.Clear();
        }
        /// <summary>
        /// Matches the rigidbody mode to the top state. A kinematic top state makes the body
        /// kinematic and zeroes its velocity; anything else, including an empty stack, makes it
        /// dynamic. Velocity is zeroed only at the moment of switching, so a body that is already
        /// kinematic keeps its current velocity.
        /// </summary>
        public void OnStateStackChanged()
        {
            if (IsNPC)
            {
                return;
            }

            //-----

            CreatureState currentState = CurrentState;
            Rigidbody2D thisRigidbody = body.thisRigidbody;
            if (currentState && currentState.isKinematic)
            {
                if (!thisRigidbody.isKinematic)
                {
                    thisRigidbody.isKinematic = true;
                    thisRigidbody.velocity = Vector2.zero;
                }
            }
            else
            {
                if (thisRigidbody.isKinematic)
                {
                    thisRigidbody.isKinematic = false;
                }
            }
        }
        /// <summary>
        /// The last element of _stateStack is the current state; an empty stack gives null.
        /// </summary>
        public CreatureState CurrentState
        {
            get
            {
                int count = _stateStack.Count;
                if (count <= 0)
                {
                    return null;
                }

                return _stateStack[count - 1];
            }
        }

        #endregion
        #region Kittens and Keys
        /// <summary>
        /// Adds to the struct's running count and shows a fixed kitten-rescued text above the
        /// creature. Unlike keys, no HUD is refreshed here.
        /// </summary>
        public void IncreaseKittensRescued(uint amount)
        {
            creatureStruct.kittensRescued += amount;
            game.floatingTextFactory.CreateFloatingText(body.exclamationPoint.position, db.floatingTextProfile_kittenRescued, GetString("COMMON_KittenRescued"));
        }

        /// <summary>
        /// Adds keys, refreshes the local player's HUD when there is one, and shows a floating text
        /// that the current language builds for the given amount.
        /// </summary>
        public void IncreaseKeys(uint amount)
        {
            creatureStruct.keys += amount;
            player?.hud?.SetKeys(this, true);

            StringBuilder fixedString = new StringBuilder();
            game.CurrentLanguage.AppendKeysFloatingTextToStringBuilder(fixedString, amount);
            game.floatingTextFactory.CreateFloatingText(body.exclamationPoint.position, db.floatingTextProfile_keyReceived, fixedString.ToString());
        }
        /// <summary>
        /// Clamps at zero instead of subtracting directly, because keys is unsigned and would
        /// otherwise wrap around. For example, 3 keys minus 5 gives 0, not a huge number.
        /// </summary>
        public void DecreaseKeys(uint amount)
        {
            if (amount > creatureStruct.keys)
            {
                creatureStruct.keys = 0;
            }
            else
            {
                creatureStruct.keys -= amount;
            }
            player?.hud?.SetKeys(this, true);
        }

        #endregion
        #region Soul Group
        /// <summary>
        /// Replaces the soulGroup reference; ReturnCreatureToPool later pools whichever group it
        /// holds.
        /// </summary>
        public void InstantiateSoulGroup()
        {
            soulGroup = SoulGroup.InstantiateSoulGroupForCreature(this);
        }

        #endregion
        #region LevelEditor

        /// <summary>
        /// Freezes the creature for the room editor: no physics, no main collider, and parented
        /// under the editor instead of a dungeon room's container.
        /// </summary>
        public void InitForDungeonRoomEditor()
        {
            body.thisRigidbody.isKinematic = true;
            body.MainCreatureCollider.enabled = false;
            transform.parent = dungeonRoomEditor.transform;
        }

        #endregion
        #region Items

        /// <summary>
        /// Null when no main item is instantiated; otherwise whatever that item reports as its
        /// weapon.
        /// </summary>
        public Weapon CurrentWeapon
        {
            get
            {
                if (!instantiatedMainInventoryItem)
                {
                    return null;
                }

                return instantiatedMainInventoryItem.ThisWeapon;
            }
        }

        /// <summary>
        /// Instantiates and equips a weapon or shield from its struct, and logs an error for any
        /// other item type. Before a new weapon is created, the old main item is unequipped, pooled
        /// and nulled, because HoldInstantiatedWeapon refuses to run while
        /// instantiatedMainInventoryItem is set. A shield is rebuilt only when none exists or the
        /// item IDs differ; otherwise the existing shield is held again. Both paths end by queuing
        /// the struct's alterants for rebuilding with an empty filter.
        /// </summary>
        public void InstantiateAndHoldInventoryItemFromItemStruct(InventoryItemStruct itemStruct)
        {
            if (itemStruct is WeaponStruct)
            {
                Weapon weapon = null;
                WeaponStruct weaponStruct = (WeaponStruct)itemStruct;
                bool createNewWeapon = true;
                if (!instantiatedMainInventoryItem)
                {
                    createNewWeapon = true;
                }
                else if (instantiatedMainInventoryItem is Weapon)
                {
                    weapon = (Weapon)instantiatedMainInventoryItem;
                    if (weapon.itemID != weaponStruct.itemID)
                    {
                        createNewWeapon = true;
                    }
                }

                if (createNewWeapon)
                {
                    if (instantiatedMainInventoryItem)
                    {
                        instantiatedMainInventoryItem.OnBecameUnequipped();
                        instantiatedMainInventoryItem.ReturnToPool();
                        instantiatedMainInventoryItem = null;
                    }

                    weapon = Weapon.CreateWeaponFromStruct(weaponStruct);
                }
                else
                {
                    instantiatedMainInventoryItem = null;
                }

                // The struct's values are applied after the weapon exists and before it is held,
                // so the weapon is equipped with its final settings.
                weapon.EnableAppropriateElementContainer();
                weaponStruct.ApplyValuesToWeapon(weapon);
                HoldInstantiatedWeapon(weapon);
                creatureStruct.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
            }
            else if (itemStruct is ShieldStruct)
            {
                ShieldStruct shieldStruct = (ShieldStruct)itemStruct;

                if (!instantiatedShield || instantiatedShield.itemID != shieldStruct.itemID)
                {
                    if (instantiatedShield)
                    {
                        instantiatedShield.OnBecameUnequipped();
                        instantiatedShield.ReturnToPool();
                        instantiatedShield = null;
                    }

                    instantiatedShield = Shield.CreateShieldFromStruct(shieldStruct);
                }
                HoldInstantiatedShield(instantiatedShield);
                creatureStruct.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
            }
            else
            {
                Debug.LogError("ERROR: itemStruct does not have a case here");
            }
        }
        /// <summary>
        /// Attaches a weapon as the main item. Offline, a held temporary item is first thrown as a
        /// gib and unassigned, so equipping a weapon drops whatever the creature was carrying. The
        /// weapon goes to the body's custom weapon point when one exists, otherwise to its zero
        /// point, with zero local offset. It is equipped only after the reference is stored.
        /// </summary>
        private void HoldInstantiatedWeapon(Weapon weapon)
        {
            if (instantiatedMainInventoryItem)
            {
                Debug.LogError("ERROR: Can't HoldInstantiatedWeapon - Need to nullify instantiatedMainInventoryItem first!");
                return;
            }

            if (device.IsOffline && instantiatedTemporaryItem)
            {
                instantiatedTemporaryItem.CreateGibAndThrowGib_OfflineOnly(body, TemporaryItemThrowEvent.NewItemEquipped);
                bool destroyTheItemsGameObjectDirectly = false;
                creatureStruct.UnassignTemporaryItem(destroyTheItemsGameObjectDirectly);
            }


            weapon.creature = this;
            Transform weaponTransform = weapon.transform;
            Transform customWeaponPoint = body.customWeaponPoint;
            weaponTransform.parent = customWeaponPoint ? customWeaponPoint : body.zeroPoint;
            weaponTransform.localPosition = Vector3.zero;

            instantiatedMainInventoryItem = weapon;
            weapon.OnBecameEquipped();
        }
        /// <summary>
        /// Unlike the weapon version, holding the same shield again is allowed; this is the path
        /// taken when the item ID already matched. The shield is parented beside the front shield
        /// point and always starts lowered.
        /// </summary>
        private void HoldInstantiatedShield(Shield newShield)
        {
            if (instantiatedShield && instantiatedShield != newShield)
            {
                Debug.LogError("ERROR: Can't EquipShield - Need to nullify instantiatedShield first!");
                return;
            }

            newShield.creature = this;
            newShield.transform.parent = body.shieldPointFront.parent;
            instantiatedShield = newShield;
            instantiatedShield.OnBecameEquipped();
            bool snappedToLimit;
            instantiatedShield.Lower(out snappedToLimit);
        }

        #endregion
        #region Damage Response

        /// <summary>
        /// Emits bursts of 1, 6, 6 and 7 particles at the body center, optionally adds blood and
        /// scorch decals, then plays the electricity hit sound.
        /// </summary>
        public void DoElectricDamageCosmeticEffects(bool createBloodDecal, bool createScorchMark)
        {
            Vector3 position = body.centerPoint.position;

            game.lightningGlowParticleSystem.EmitAtPosition(1, position);
            game.lightningElectrocuteParticles.EmitAtPosition(6, position);
            game.lightningElectrocuteShowerParticles.EmitAtPosition(6, position);
            game.electricSmokeParticlesBehind.EmitAtPosition(7, position);

            if (createBloodDecal)
            {
                game._CreateBloodDecalOnWall(position, body.bloodType);
            }
            if (createScorchMark)
            {
                db.decalGroup_scorchMarks.CreateDecal(null, position, 0f, 1f);
            }
            db.electricityHitSoundProfile.PlaySoundEffect();
        }

        #endregion
        #region Health Control

        /// <summary>
        /// Unlike SetEliteStuff, this reads body.eliteHealthbar without a null check, so the body
        /// must have one.
        /// </summary>
        public void UpdateEliteHealthbar()
        {
            body.eliteHealthbar.SetPercentage(creatureStruct.HealthPercentage);
        }

        #endregion
        #region Flinching

        /// <summary>
        /// Shakes the body for 0.25 and flinches the neck; Flinch calls this together with pushing
        /// the flinching state.
        /// </summary>
        public void ShakeAndFlinchNeck()
        {
            body.shaker.Shake(0.25f);
            body.neckRotator.Flinch();
        }

        #endregion
        #region Death
        
        /// <summary>
        /// Puts a downed creature into its revivable pose: body rotated -90 degrees around z,
        /// revive trigger enabled, squisher disabled, shield lowered, and every non-null state told
        /// the creature has fallen. OnRevived later undoes the rotation and re-enables the
        /// squisher.
        /// </summary>
        private void FallOver()
        {
            if (body)
            {
                body.transform.localRotation = Quaternion.Euler(0, 0, -90);      // Fall left
                CreatureReviveTrigger reviveTrigger = body.reviveTrigger;
                if (reviveTrigger)
                {
                    reviveTrigger.EnableTrigger();
                }

                Squisher squisher = body.squisher;
                if (squisher)
                {
                    squisher.DisableBehaviourIfNeeded();
                }
            }
            if (instantiatedShield)
            {
                bool snappedToLimit;
                instantiatedShield.Lower(out snappedToLimit);
            }
            foreach (CreatureState creatureState in _stateStack)
            {
                if (creatureState)
                {
                    creatureState.OnCreatureHasFallen();
                }
            }
        }
        /// <summary>
        /// Public wrapper that lets other classes trigger the same fall-over.
        /// </summary>
        public void _FallOver()
        {
            FallOver();
        }
        /// <summary>
        /// Does nothing if the struct is already alive, so a second revive is ignored. Otherwise it
        /// clears the slain flag and the rotation, hops the body, heals by the struct's revival
        /// amount as a revival heal, plays the revive sound and re-enables the squisher. A local
        /// player records the revive on the account, and when a reviver is given, a system chat row
        /// names both players.
        /// </summary>
        public void OnRevived(PlayerStruct playerStructWhoPerformedRevival)
        {
            if (creatureStruct.IsAlive)
            {
                return;
            }

            // Runs before healing, so trap damage is already blocked at the moment the creature
            // becomes alive again.
            trapDamageNullifier.NullifyAllTrapDamageForPostRevival();

            // Physics
            hasBeenSlain = false;
            body.transform.localEulerAngles = Vector3.zero;
            uint healAmount = creatureStruct.AmountOfHealthToRegainOnRevival;
            body.hopper.Hop();

            // Apply Healing
            bool ignoreHealingModifierApplications = false;

            bool isRevival = true;
            creatureStruct.ReceiveHealing(healAmount, isRevival, ignoreHealingModifierApplications, HealingType.CreatureRevival);

            // Sound effect
            body.reviveTrigger.doneSound.PlaySoundEffect();

            if (player)
            {
                game.account.OnBecameRevivedByTeammate();
            }

            // Squisher
            Squisher squisher = body.squisher;
            if (squisher)
            {
                squisher.EnableBehaviourIfNeeded();
            }

            // Chat Panel Message
            if (playerStructWhoPerformedRevival != null)
            {
                // The localized template uses [player_x] and [player_y]. They become {0} and {1}
                // so that string.Format can fill in the reviver's name and then the revived
                // creature's name.
                StringBuilder fixedStringBuilder = New.StringBuilder(GetString("Multiplayer_PlayerXRevivedY"));
                fixedStringBuilder.Replace("[player_x]", "{0}");
                fixedStringBuilder.Replace("[player_y]", "{1}");
                string fixedString = fixedStringBuilder.ToString();
                fixedString = string.Format(fixedString, playerStructWhoPerformedRevival.Name, creatureStruct.Name);
                ChatPanelMessageStruct chatPanelMessageStruct = new ChatPanelMessageStruct(ChatPanelMessageType.System, NetID.zero, fixedString);
                game.chatPanel.CreateRow(chatPanelMessageStruct);
            }
        }
        /// <summary>
        /// Kills the creature and runs every death side effect: visuals, loot, souls, journals,
        /// HUD, respawn or game over, and usually teardown. Calls made during a physics step are
        /// queued and handled later through the queued creature slayer. A Zaerie first falls off
        /// without gibs or loot; a later call with forceZaerieExplosionNow then runs the full death
        /// despite the slain flag.
        /// </summary>
        public void Slay(Vector2 fromPosition, bool forceZaerieExplosionNow)
        {
            // Inside a fixed time step the creature is handed to the queued slayer with the same
            // arguments, and nothing else happens now.
            if (Time.inFixedTimeStep)
            {
                game.queuedCreatureSlayer.QueueCreatureForSlaying(this, fromPosition, forceZaerieExplosionNow);
                return;
            }

            // Forcing clears the flag, so a creature already marked slain, such as a falling
            // Zaerie, gets past the guard below.
            if (forceZaerieExplosionNow)
            {
                hasBeenSlain = false;
            }

            // Any other repeat call for the same death stops here; the flag is set before any
            // other work begins.
            if (hasBeenSlain)
            {
                return;
            }
            hasBeenSlain = true;

            // Base Clause
            if (!body)
            {
                Debug.LogWarning("WARNING: Creature.Slay: body is null", this);
                return;
            }

            // Exclamation
            CreatureExclamation exclamation = body.exclamation;
            // The exclamation is pooled and detached from the body.
            if (exclamation)
            {
                exclamation.ReturnToPool();
                body.exclamation = null;
            }

            // A slain minion leaves its parent's list and stops counting as a minion.
            if (parentCreature)
            {
                parentCreature.minions.Remove(this);
                parentCreature = null;
            }

            bool isFallingOff;
            bool isZaerie = body.IsZaerie;
            // A Zaerie that is not forced to explode becomes a free rigidbody with gravity scale
            // 1, an upward y velocity of 2 (x is kept) and an impulse torque, and its AI is
            // switched off. isFallingOff then suppresses gibs, loot, souls and the journal entry
            // further down.
            if (isZaerie && !forceZaerieExplosionNow)
            {
                isFallingOff = true;
                Rigidbody2D thisRigidbody = body.thisRigidbody;
                thisRigidbody.constraints = RigidbodyConstraints2D.None;
                thisRigidbody.gravityScale = 1;
                Vector2 newVelocity = thisRigidbody.velocity;
                newVelocity.y = 2;
                thisRigidbody.velocity = newVelocity;
                thisRigidbody.AddTorque(db2.zaerieDeathTorque, ForceMode2D.Impulse);

                ai.DisableBehaviourIfNeeded();
            }
            else
            {
                isFallingOff = false;
            }

            // Important for rooms - orphan all minions
            foreach (Creature minion in minions)
            {
                // The minions survive their parent here, just without a parent link.
                minion.parentCreature = null;
            }
            minions.Clear();

            Transform centerPoint = body.centerPoint;
            Vector2 centerPointPosition = centerPoint.position;
            game.SplashBloodAndCreateDecal(centerPointPosition, body.bloodType);
            // Death and gore sounds play on a normal death but not on the forced explosion, and
            // Zaerie never gets the gore sound.
            if (!forceZaerieExplosionNow)
            {
                SoundEffectProfile deathSoundProfile = body.profile.deathSoundProfile;
                if (deathSoundProfile)
                {
                    deathSoundProfile.PlaySoundEffect();
                }
                if (!isZaerie)
                {
                    game.PlayGoreSound_OnDeath();
                }
            }

            // The body position is captured now for gib and treasure spawns, while
            // centerPointPosition is used for effects.
            Vector2 spawnPosition = body.transform.position;

            // Bloat explosion
            if (body.IsBloat && creatureStruct != null)
            {
                // Bloat death explosion: radius 2 for both damage and knockback, knockback force
                // up to 3, and arcane damage carrying a Stunned debuff profile built with 1.8,
                // created with this creature's alterant tracker. It also plays the explosion
                // effect and shakes the camera.
                float bloatExplosionDamageRadius = 2f;
                DamageBlob damageBlob_explosion = new DamageBlob(creatureStruct.AlterantTracker, InventoryItemID.Null, db.element_arcane);
                DamageProfile_Debuff damageProfile_debuff = new DamageProfile_Debuff(DebuffID.Stunned, 1.8f);
                damageBlob_explosion.ImportDamageProfile(damageProfile_debuff);

                float maxKnockbackForce = 3f;
                float maxKnockbackForceRadius = 2f;
                db2.explosionProfile_bloatExplosion.ExplodeAtPosition(centerPointPosition);
                ExplosionFactory.CreateExplosion(centerPointPosition, bloatExplosionDamageRadius, maxKnockbackForce,
                    null, null, damageBlob_explosion, maxKnockbackForceRadius, ExplosionType.Bloat);

                game.gameCamera.Shake(false, false, ShakeAmount.Regular, false);
            }

            // creatureStruct may be null from here on, so most of the remaining steps check it
            // before use.
            GameStruct gameStruct = game.currentGameStruct;
            NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
            DungeonRoomStruct dungeonRoomStruct = gameStruct.CurrentDungeonRoomStruct;
            bool isOnline = device.IsOnline;
            bool isOffline = !isOnline;
            bool creatureBelongsToAPlayer = creatureStruct != null && creatureStruct.BelongsToAPlayer;

            // Fall over
            bool noGibs = true;
            // A player's creature falls over instead of gibbing as long as some player's creature
            // in the NetID database still reports IsAlive. The scan stops at the first such
            // creature. The fallen chat message is posted only when there is more than one player
            // struct or the game is online.
            if (creatureBelongsToAPlayer)
            {
                Dictionary<NetID, PlayerStruct>.ValueCollection playerStructs = netIDDatabase.playerStructs.Values;
                foreach (PlayerStruct playerStruct in playerStructs)
                {
                    Creature playerStructCreature = playerStruct.CreatureStruct?.creature;
                    if (playerStructCreature && playerStructCreature.IsAlive)
                    {

                        FallOver();
                        noGibs = false;

                        if (playerStructs.Count > 1 || isOnline)
                        {
                            StringBuilder fallenStringBuilder = New.StringBuilder(GetString("Multiplayer_PlayerXHasFallen"));
                            fallenStringBuilder.Replace("[player_name]", creatureStruct.ParentPlayerStruct.Name);
                            ChatPanelMessageStruct fallenMessageStruct = new ChatPanelMessageStruct(ChatPanelMessageType.System, NetID.zero, fallenStringBuilder.ToString());
                            game.chatPanel.CreateRow(fallenMessageStruct);
                        }

                        break;
                    }
                }
            }
            // A falling Zaerie keeps its body. Otherwise the floating text is skipped only for a
            // player's creature in a one-player game; enemies and multiplayer players get it.
            if (isFallingOff)
            {
                noGibs = false;
            }
            else if (!creatureBelongsToAPlayer || gameStruct.TotalPlayers != 1)
            {
                StringBuilder fixedStringBuilder;
                if (creatureStruct != null)
                {
                    // A gibbed creature shows the slain text and, offline, reports its death
                    // position to the important gib poller. A creature that fell over shows the
                    // player-down text instead.
                    if (noGibs)
                    {
                        if (isOffline)
                        {
                            game.importantGibPoller.OnCreatureDied(creatureStruct.netID, centerPointPosition);
                        }

                        fixedStringBuilder = New.StringBuilder(GetString("FloatingText_CreatureNameSlain"));
                        fixedStringBuilder.Replace("[creature_name]", creatureStruct.Name);
                    }
                    else
                    {
                        fixedStringBuilder = New.StringBuilder(GetString("FloatingText_PlayerXDown"));
                        fixedStringBuilder.Replace("[player_name]", creatureStruct.Name);
                    }
                    game.floatingTextFactory.CreateFloatingText(body.exclamationPoint.position, db.floatingTextProfile_creatureNameSlain,
                        fixedStringBuilder.ToString());
                }
            }

            // Create networked room struct
            NetworkedRoomStructBlob networkedRoomStructBlob = new NetworkedRoomStructBlob(dungeonRoomStruct);

            // Gibs
            if (noGibs)
            {
                // Only a creature that gibs notifies its item and spawns corpse gibs, or smoke
                // puffs when the blood option is off.
                if (instantiatedMainInventoryItem)
                {
                    instantiatedMainInventoryItem.OnParentCreatureBecameGibbed();
                }

                if (game.option_blood.IsEnabled)
                {
                    GibContainer gibContainerPrefab = body.profile.gibContainerPrefab;
                    if (gibContainerPrefab && creatureStruct != null)
                    {
                        bool fly = true;
                        bool randomVelocity = true;

                        float randomAdditionalVelocity;
                        // Bloat gibs get 2 extra random velocity; all others get 0.
                        if (body.IsBloat)
                        {
                            randomAdditionalVelocity = 2f;
                        }
                        else
                        {
                            randomAdditionalVelocity = 0f;
                        }

                        gibContainerPrefab.InstantiateCorpseGibs(spawnPosition, body.IsFacingWest, fly, networkedRoomStructBlob, randomVelocity, fromPosition,
                            body.thisRigidbody.velocity, spawnPosition, randomAdditionalVelocity, creatureStruct.isElite, centerPoint);
                    }
                }
                else
                {
                    game.EmitFamilyFriendlySmokePuffs(centerPointPosition);
                }
            }

            // Remove Items, Drops, Score
            bool isBadGuy;
            // isBadGuy is true for a dark faction. Loot, score and alterant credit follow only for
            // a dark creature that does not belong to a player and is not falling off.
            if (creatureStruct != null)
            {
                Faction faction = creatureStruct.faction;
                isBadGuy = faction && faction.IsDark;
                if (!creatureBelongsToAPlayer && isBadGuy && !isFallingOff)
                {

                    // ALTERANT INCREMENTING
                    NetID creatureThatDealtDamageNetID = creatureStruct.localLastHitInfo.creatureThatDealtDamageNetID;
                    // A last-hitter NetID of 0 means there is no known attacker, so no alterant
                    // tracker gets the kill.
                    if (creatureThatDealtDamageNetID.ushortValue > 0)
                    {
                        CreatureStruct attackingCreatureStruct = netIDDatabase.GetCreatureStruct(creatureThatDealtDamageNetID);
                        attackingCreatureStruct?.AlterantTracker.OnKilledCreature(this);
                    }

                    SeedFactory randomFactory = game.seedFactory_generic;
                    // Minor creatures roll between 1 and 3 gold pieces and all others between 2
                    // and 5, using the game's generic seed factory. With the more-gold modifier
                    // the count is multiplied by 1.5 and rounded up, so 3 becomes 5 and 2 becomes
                    // 3. Each piece is a separate treasure gib collected into the networked blob.
                    if (creatureStruct.CanDropGoldOnDeath)
                    {
                        bool hasNoGoldDungeonModifier = !dungeonRoomStruct.HasModifier_NoGold;
                        if (hasNoGoldDungeonModifier)
                        {
                            int amountOfGoldToDrop;
                            if (creatureStruct.creaturePrefab.isMinor)
                            {
                                amountOfGoldToDrop = randomFactory.GetRandomInt(1, 3);
                            }
                            else
                            {
                                amountOfGoldToDrop = randomFactory.GetRandomInt(2, 5);
                            }

                            bool moreGoldOnDeath = dungeonRoomStruct.HasModifier_MoreGoldOnDeath;
                            if (moreGoldOnDeath)
                            {
                                amountOfGoldToDrop = Mathf.CeilToInt(amountOfGoldToDrop * EliteHeadScale);
                            }

                            for (int i = 0; i < amountOfGoldToDrop; i++)
                            {
                                Gib_Treasure.CreateAndInstantiateRandomTreasure(centerPointPosition, centerPointPosition, networkedRoomStructBlob, centerPoint);
                            }
                        }
                    }

                    // Hearts
                    if (!creatureStruct.IsZaerie && !dungeonRoomStruct.HasModifier_NoHealing && !dungeonRoomStruct.HasModifier_NoHeartsFromEnemies)
                    {
                        // Heart drops are skipped for Zaerie and in rooms with no healing or no
                        // hearts from enemies. When allowed, the always-drop modifier forces a
                        // heart; otherwise a luck roll against the party's average heart find
                        // decides. The heart's struct is imported into the room before the heart
                        // starts flying.
                        if (dungeonRoomStruct.HasModifier_MobsAlwaysDropHearts || randomFactory.LuckyRoll(gameStruct.AverageHeartFindForParty))
                        {
                            Gib_Treasure gib_smallHeart_container = db.gib_smallHeart;
                            gib_smallHeart_container.transform.position = centerPointPosition;
                            Gib gib_smallHeart_instance = gib_smallHeart_container.container.CreateGibFromPrefab(gib_smallHeart_container);
                            gib_smallHeart_instance.spriteRenderer.sortingOrder = game.NextGibOrderNumber;
                            GibStruct gibStruct_smallHeart = gib_smallHeart_instance.CreateNewGibStruct(true, true, centerPoint);

                            netIDDatabase.ImportSingleGibStruct(gibStruct_smallHeart, dungeonRoomStruct.netID);
                            gib_smallHeart_instance.OnGibStart();
                            gib_smallHeart_instance.Fly(fromPosition, Vector2.zero, spawnPosition, 0f);
                        }
                    }

                    game.account.OnPlayerSlayedEnemyCreature(this);
                }

                // Track Kitten Deaths
                if (body && body.kitten && device.IsOffline)
                {
                    // Offline, killing a kitten is logged to the session whatever its faction.
                    session.LogAction(SessionActionID.SlayedKitten);
                }
            }
            else
            {
                Debug.LogWarning("WARNING: Creature.Slay: creatureStruct is null.");
                isBadGuy = false;
            }

            if (creatureStruct == null)
            {
                Debug.LogWarning("WARNING: Creature.Slay: creatureStruct is null.");
            }


            // Spawn Gibs On Death
            if (!isFallingOff && creatureStruct != null && creatureStruct.HasGibIDsToSpawnOnDeath)
            {
                // Important gibs spawned here record this creature as their birthing creature.
                // Each gib struct is imported into the room before the gib starts, and the gib
                // only flies while the body still exists.
                foreach (GibID gibID in creatureStruct.gibIDsToSpawnOnDeath)
                {
                    Gib gibPrefab = gibID.Prefab();
                    if (gibPrefab)
                    {
                        if (isOnline && gibPrefab.isImportant)
                        {
                            // NOP - Should have already been (or will be) spawned via AuthorityPacket
                            continue;
                        }

                        gibPrefab.transform.position = centerPointPosition;
                        Gib gibInstance = gibPrefab.container.CreateGibFromPrefab(gibPrefab);
                        GibStruct gibStruct = gibInstance.CreateNewGibStruct(true, true, centerPoint);
                        if (gibInstance.isImportant)
                        {
                            Debug.Log("Creature.Slay: Spawning giblet: " + gibID.ToString() + "...");
                            gibStruct.birthingCreatureNetID = creatureStruct.netID;
                        }

                        netIDDatabase.ImportSingleGibStruct(gibStruct, dungeonRoomStruct.netID);
                        gibInstance.OnGibStart();
                        if (body)
                        {
                            gibInstance.Fly(fromPosition, body.thisRigidbody.velocity, spawnPosition, 0f);
                        }
                    }
                }
            }

            // Spawn Important Gibs
            if (isOnline && creatureStruct != null && creatureStruct.WillDropAnImportantGibOnDeath)
            {
                // Online, the stored list is searched for important gibs belonging to this
                // creature, and those are instantiated from their stored structs; entries for
                // other creatures are ignored.
                List<NetworkStruct_NetID_GibStruct> allNetworkStruct_NetID_GibStructs =
                    network.stoneOfDiashan_cutsceneData.list_creatureNetIDs_importantGibStructs;
                if (allNetworkStruct_NetID_GibStructs != null)
                {
                    NetID creatureNetID = creatureStruct.netID;
                    foreach (NetworkStruct_NetID_GibStruct networkStruct_NetID_GibStruct in allNetworkStruct_NetID_GibStructs)
                    {
                        NetID possibleMatchCreatureNetID = networkStruct_NetID_GibStruct.netID;
                        if (possibleMatchCreatureNetID == creatureNetID)
                        {
                            networkStruct_NetID_GibStruct.gibStruct.InstantiateGib();
                        }
                    }
                }
            }

            // Spawn Soul Gib(s) on death
            if (!creatureBelongsToAPlayer && !isFallingOff && creatureStruct != null && creatureStruct.ShouldSpawnSoulOnDeath && game.activeHumanPlayers.Count > 0)
            {
                // One soul gib is spawned for each active human player that has a creature with a
                // struct, each aimed at that player's creature. The room's soulsSpawned journal
                // count goes up by one per death, not per soul. No souls spawn when a player's
                // creature dies, while falling off, or when there are no active human players.
                bool soulWasSpawned = false;

                Gib_Soul gib_soul_container = db.soulGibPrefab;
                GibContainer soulGibContainer = gib_soul_container.container;
                gib_soul_container.transform.position = centerPointPosition;

                foreach (Player player in game.activeHumanPlayers)
                {
                    Creature playerCreature = player.creature;
                    if (!playerCreature)
                    {
                        continue;
                    }

                    CreatureStruct playerCreatureStruct = playerCreature.creatureStruct;
                    if (playerCreatureStruct == null)
                    {
                        continue;
                    }

                    Gib_Soul gib_soul_instance = (Gib_Soul)soulGibContainer.CreateGibFromPrefab(gib_soul_container);
                    Transform parentTransform = null;
                    GibStruct_Soul gibStruct_soul = (GibStruct_Soul)gib_soul_instance.CreateNewGibStruct(true, true, parentTransform);
                    gibStruct_soul.targetCreatureNetID = playerCreatureStruct.netID;

                    netIDDatabase.ImportSingleGibStruct(gibStruct_soul, dungeonRoomStruct.netID);
                    gib_soul_instance.OnGibStart();

                    soulWasSpawned = true;
                }

                if (soulWasSpawned)
                {
                    dungeonRoomStruct.journal_soulsSpawned++;
                }
            }

            // Import and send NetworkStruct
            if (networkedRoomStructBlob.gibStructs.Count > 0)
            {
                // The blob is imported only when corpse gibs, treasure or other steps added gib
                // structs to it.
                netIDDatabase.ImportRoomBlob(networkedRoomStructBlob);
            }

            // Remove debuffs & pending debuffs
            if (body)
            {
                // Each debuff is told about the death and queued in the body's removal list.
                // RemovePendingDebuffs then runs after the loop, outside the enumeration of
                // creatureStruct.debuffs.
                if (creatureStruct != null)
                {
                    foreach (KeyValuePair<DebuffID, Debuff> kvp in creatureStruct.debuffs)
                    {
                        Debuff debuff = kvp.Value;
                        debuff.OnAffectedCreatureDied(this);
                        body.debuffsToRemove.Add(debuff);
                    }
                }
                body.RemovePendingDebuffs();
            }

            // Mark Dungeon Journal
            if (!isFallingOff && isBadGuy)
            {
                // For dark creatures that did not fall off, every active human player's journal
                // records one slain enemy in this room.
                ushort roomNumber = dungeonRoomStruct.RoomNumber;
                foreach (Player player in game.activeHumanPlayers)
                {
                    Creature playerCreature = player.creature;
                    if (!playerCreature)
                    {
                        continue;
                    }

                    CreatureStruct playerCreatureStruct = playerCreature.creatureStruct;
                    if (playerCreatureStruct == null)
                    {
                        continue;
                    }

                    playerCreatureStruct.Journal.RecordEvent_SlainEnemy(roomNumber);
                }
            }

            // Post-mortem cosmetics
            bool returnCreatureToPool = noGibs;

            // A local player's HUD stops treating this creature as interactable and receives its
            // death callback.
            HUD playerHUD = player ? player.hud : null;
            if (playerHUD)
            {
                playerHUD.SetInteractable(this, false);
                playerHUD.OnCreatureDied();
            }

            // For a local player, the inventory-viewing game state is told about the death; for a
            // remote player, the HUD health is refreshed instead.
            if (creatureBelongsToAPlayer)
            {
                if (player)
                {
                    db.gameState_playerViewingCreatureInventory.OnHumanPlayerDied(player);
                }
                else if (creatureStruct != null)
                {
                    creatureStruct.HUD?.SetHealth(this, false);
                }

                // ----------------------------------------------------- //

                // Are we the last player alive?
                bool weAreTheLastPlayerAlive = true;
                // The last-alive check scans every player struct. If any player creature still
                // reports IsAlive, others remain, and the low health warning and stun overlay are
                // left alone.
                foreach (PlayerStruct currentPlayerStruct in netIDDatabase.playerStructs.Values)
                {
                    Creature currentPlayerCreature = currentPlayerStruct.CreatureStruct?.creature;

                    if (currentPlayerCreature && currentPlayerCreature.IsAlive)
                    {
                        weAreTheLastPlayerAlive = false;
                        break;
                    }
                }

                // ----------------------------------------------------- //

                if (weAreTheLastPlayerAlive)
                {
                    // Disable low health warning if dead
                    game.yourHealthIsLow.StopShowing();

                    // Lower stunned overlay if necessary
                    game.overlay_stunned.BeginHidingOverlay();
                }

                // Offline only. With an unused Ankh offering the creature is kept, its body
                // hidden, and the respawning game state pushed with this creature and the camera
                // position. Without one, the game over sequence starts only when no player
                // creature remains alive.
                if (isOffline)
                {
                    if (CanRespawn)
                    {
                        returnCreatureToPool = false;
                        if (body)
                        {
                            body.SetInactiveIfNeeded();
                            body.LateUpdate();
                        }

                        GameState_Singleplayer_Respawning gameState_singleplayer_respawning = db.gameState_singleplayer_respawning;
                        gameState_singleplayer_respawning.AddToStack();
                        gameState_singleplayer_respawning.SetVars(this, game.gameCamera.transform.position);
                    }
                    else if (weAreTheLastPlayerAlive)
                    {
                        gameStruct.OnAllPlayersDied();
                        game.youHaveDied.OnAllPlayerCreaturesDied(gameStruct.TotalEnemiesSlain, gameStruct.TotalRoomsCleared,
                            gameStruct.TotalSecondsPlayed);
                    }
                }
            }

            // Vibration
            if (isBadGuy)
            {
                // Each local player whose creature is still alive gets a vibration when a dark
                // creature dies.
                foreach (Player player in game.activeHumanPlayers)
                {
                    Creature playerCreature = player.creature;
                    if (playerCreature && playerCreature.IsAlive)
                    {
                        player.AddVibration_EnemySlain();
                    }
                }
            }

            // Take item remove
            if (isOffline && instantiatedTemporaryItem)
            {
                // Offline, a carried temporary item is thrown as a gib on death and unassigned
                // from the struct.
                instantiatedTemporaryItem.CreateGibAndThrowGib_OfflineOnly(body, TemporaryItemThrowEvent.CreatureDied);
                bool destroyTheItemsGameObjectDirectly = false;
                creatureStruct.UnassignTemporaryItem(destroyTheItemsGameObjectDirectly);
            }

            // Teardown happens only for creatures that gibbed and were not kept for respawn. The
            // alterant tracker is notified first; non-player structs are then removed from the
            // NetID database, while a player's struct stays.
            if (returnCreatureToPool)
            {
                // AlterantTracker
                if (creatureStruct != null)
                {
                    creatureStruct.AlterantTracker.OnThisCreatureDied(this);

                    bool destroyGameObject = true;
                    if (!creatureStruct.BelongsToAPlayer)
                    {
                        creatureStruct.parentNetIDDatabase.RemoveCreatureStruct(creatureStruct.netID, destroyGameObject);
                    }
                }

                // Return to pool
                ReturnCreatureToPool(false);
            }
        }
        /// <summary>
        /// True only while the game has an accepted Ankh offering that has not been used yet.
        /// </summary>
        private bool CanRespawn
        {
            get
            {
                OfferingStruct ankhStruct = game.currentGameStruct.GetAcceptedOfferingStruct(OfferingID.Ankh);
                if (ankhStruct.IsValid && !ankhStruct.hasBeenUsed)
                {
                    return true;
                }

                return false;
            }
        }

        #endregion
    }
}
