/*
 * Collects every stat-changing source (an "alterant") that applies to one creature or trap, and
 * derives that owner's combat stats from them. RebuildAlterants fills a cached list from room
 * modifiers, blessings, debuffs, offerings, racial trait, skills, runes, rewards, equipment
 * extensions and item modifiers. RecalculateAlterantsViaAlterantRebuilder can rebuild that list
 * first. It then has each core attribute recompute from the list and derives max health, attack
 * power, regen, projectile traits and immunity flags in ordered passes. OnFinishedRebuilding then
 * syncs current health and the HUD. The hook methods pass game events on to whatever list the last
 * rebuild left, and OnDealtDamage and OnKilledCreature also apply lifesteal, shock and health on
 * kill themselves.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Owns the alterant list and all derived stats for a single owner, reached through
    /// alterantUser.
    /// </summary>
    public class AlterantTracker : TallowClass
    {
        /// <summary>
        /// The owner whose creature struct or trap struct is read by every rebuild, recalculation
        /// and hook; it must be set before any of them run.
        /// </summary>
        [Header("Alterant Tracker")]
        public IAlterantUser alterantUser;

        [Header("Core Attributes")]
        private CoreAttribute[] coreAttributes;
        /// <summary>
        /// These attributes are shared between their named fields and the CoreAttributes array, so
        /// HardRecalculate on the array updates the same instances the recalculation later reads by
        /// name.
        /// </summary>
        public CoreAttribute_CritChance coreAttribute_critChance = new CoreAttribute_CritChance();
        public CoreAttribute_ExtraCritDamage coreAttribute_extraCritDamage = new CoreAttribute_ExtraCritDamage();
        public CoreAttribute_MovementSpeed coreAttribute_movementSpeed = new CoreAttribute_MovementSpeed();
        public CoreAttribute_Knockback coreAttribute_knockback = new CoreAttribute_Knockback();
        public CoreAttribute_Luck coreAttribute_luck = new CoreAttribute_Luck();
        public CoreAttribute_ChanceToStunOnHit coreAttribute_chanceToStunOnHit = new CoreAttribute_ChanceToStunOnHit();
        public CoreAttribute_DeathstrikeChance coreAttribute_deathstrikeChance = new CoreAttribute_DeathstrikeChance();
        public CoreAttribute_GoldFind coreAttribute_goldFind = new CoreAttribute_GoldFind();
        public CoreAttribute_Magnetism coreAttribute_magnetism = new CoreAttribute_Magnetism();
        public CoreAttribute_AllResist coreAttribute_allResist = new CoreAttribute_AllResist();
        public CoreAttribute_PhysicalResist coreAttribute_physicalResist = new CoreAttribute_PhysicalResist();
        public CoreAttribute_FireResist coreAttribute_fireResist = new CoreAttribute_FireResist();
        public CoreAttribute_LightningResist coreAttribute_lightningResist = new CoreAttribute_LightningResist();
        public CoreAttribute_PoisonResist coreAttribute_poisonResist = new CoreAttribute_PoisonResist();
        public CoreAttribute_ArcaneResist coreAttribute_arcaneResist = new CoreAttribute_ArcaneResist();
        public CoreAttribute_ElementalResist coreAttribute_elementalResist = new CoreAttribute_ElementalResist();
        public CoreAttribute_HealthOnKill coreAttribute_healthOnKill = new CoreAttribute_HealthOnKill();
        public CoreAttribute_ShockOnHitChance coreAttribute_shockOnHitChance= new CoreAttribute_ShockOnHitChance();
        public CoreAttribute_MerchantDiscount coreAttribute_merchantDiscount = new CoreAttribute_MerchantDiscount();
        public CoreAttribute_MultishotChance coreAttribute_multishotChance = new CoreAttribute_MultishotChance();
        public CoreAttribute_BuffDurationExtension coreAttribute_buffDurationExtension = new CoreAttribute_BuffDurationExtension();
        public CoreAttribute_ChestFind coreAttribute_chestFind = new CoreAttribute_ChestFind();
        public CoreAttribute_HeartFind coreAttribute_heartFind = new CoreAttribute_HeartFind();
        public CoreAttribute_HeartHeal coreAttribute_heartHeal = new CoreAttribute_HeartHeal();

        /// <summary>
        /// Field initializers in C# cannot pass this to a constructor, so the two lifesteal
        /// attributes are created lazily by the properties below instead.
        /// </summary>
        public CoreAttribute_LifestealAmount _coreAttribute_lifestealAmount;
        public CoreAttribute_LifestealChance _coreAttribute_lifestealChance;
        /// <summary>
        /// Assigned only when the CoreAttributes array is built, so CoreAttributes must have been
        /// read (a recalculation does this) before IncomingDamageLimit reads the field.
        /// </summary>
        public CoreAttribute_DamageLimit coreAttribute_damageLimit;

        public CoreAttribute_ExtraAxeDamage coreAttribute_extraAxeDamage = new CoreAttribute_ExtraAxeDamage();
        public CoreAttribute_ExtraBowDamage coreAttribute_extraBowDamage = new CoreAttribute_ExtraBowDamage();
        public CoreAttribute_ExtraElementalBallDamage coreAttribute_extraElementalBallDamage = new CoreAttribute_ExtraElementalBallDamage();
        public CoreAttribute_ExtraFlailDamage coreAttribute_extraFlailDamage = new CoreAttribute_ExtraFlailDamage();
        public CoreAttribute_ExtraKatanaDamage coreAttribute_extraKatanaDamage = new CoreAttribute_ExtraKatanaDamage();
        public CoreAttribute_ExtraLightningOrbDamage coreAttribute_extraLightningOrbDamage = new CoreAttribute_ExtraLightningOrbDamage();
        public CoreAttribute_ExtraStunBombDamage coreAttribute_extraStunBombDamage = new CoreAttribute_ExtraStunBombDamage();
        public CoreAttribute_ExtraScytheDamage coreAttribute_extraScytheDamage = new CoreAttribute_ExtraScytheDamage();
        public CoreAttribute_ExtraGrenadeDamage coreAttribute_extraGrenadeDamage = new CoreAttribute_ExtraGrenadeDamage();
        public CoreAttribute_ExtraElementalStaffDamage coreAttribute_extraElementalStaffDamage = new CoreAttribute_ExtraElementalStaffDamage();
        public CoreAttribute_ExtraBoomerangDamage coreAttribute_extraBoomerangDamage = new CoreAttribute_ExtraBoomerangDamage();

        public CoreAttribute_ExtraPhysicalDamage coreAttribute_extraPhysicalDamage = new CoreAttribute_ExtraPhysicalDamage();
        public CoreAttribute_ExtraArcaneDamage coreAttribute_extraArcaneDamage = new CoreAttribute_ExtraArcaneDamage();
        public CoreAttribute_ExtraFireDamage coreAttribute_extraFireDamage = new CoreAttribute_ExtraFireDamage();
        public CoreAttribute_ExtraLightningDamage coreAttribute_extraLightningDamage = new CoreAttribute_ExtraLightningDamage();
        public CoreAttribute_ExtraPoisonDamage coreAttribute_extraPoisonDamage = new CoreAttribute_ExtraPoisonDamage();
        public CoreAttribute_ExtraMeleeDamage coreAttribute_extraMeleeDamage = new CoreAttribute_ExtraMeleeDamage();
        public CoreAttribute_ExtraRangedDamage coreAttribute_extraRangedDamage = new CoreAttribute_ExtraRangedDamage();

        public CoreAttribute_ExtraDamageAgainstElites coreAttribute_extraDamageAgainstElites = new CoreAttribute_ExtraDamageAgainstElites();

        /// <summary>
        /// Creates the lifesteal-amount attribute bound to this tracker on first use and returns
        /// the same instance afterwards.
        /// </summary>
        public CoreAttribute_LifestealAmount CoreAttribute_LifestealAmount
        {
            get
            {
                if (_coreAttribute_lifestealAmount == null)
                {
                    _coreAttribute_lifestealAmount = new CoreAttribute_LifestealAmount(this);
                }

                return _coreAttribute_lifestealAmount;
            }
        }

        /// <summary>
        /// Creates the lifesteal-chance attribute bound to this tracker on first use and returns
        /// the same instance afterwards.
        /// </summary>
        public CoreAttribute_LifestealChance CoreAttribute_LifestealChance
        {
            get
            {
                if (_coreAttribute_lifestealChance == null)
                {
                    _coreAttribute_lifestealChance = new CoreAttribute_LifestealChance(this);
                }

                return _coreAttribute_lifestealChance;
            }
        }

        /// <summary>
        /// Builds the array once when it is null or empty. Its order is the order in which
        /// recalculation calls HardRecalculate. Base damage, max health, racial trait and health
        /// regen are new instances held only by the array.
        /// </summary>
        public CoreAttribute[] CoreAttributes
        {
            get
            {
                if (coreAttributes == null || coreAttributes.Length == 0)
                {
                    // Created before the array so that the array entry and the named field refer
                    // to the same object.
                    coreAttribute_damageLimit = new CoreAttribute_DamageLimit(this);
                    coreAttributes = new CoreAttribute[]
                    {
                        new CoreAttribute_BaseDamage(this),
                        new CoreAttribute_MaxHealth(this),
                        coreAttribute_movementSpeed,
                        coreAttribute_critChance,
                        coreAttribute_heartFind,
                        coreAttribute_heartHeal,
                        coreAttribute_luck,
                        new CoreAttribute_RacialTrait(this),
                        coreAttribute_extraCritDamage,
                        coreAttribute_knockback,
                        coreAttribute_chanceToStunOnHit,
                        coreAttribute_shockOnHitChance,
                        CoreAttribute_LifestealChance,
                        CoreAttribute_LifestealAmount,
                        coreAttribute_multishotChance,
                        coreAttribute_healthOnKill,
                        new CoreAttribute_HealthRegen(this),
                        coreAttribute_deathstrikeChance,
                        coreAttribute_goldFind,
                        coreAttribute_magnetism,
                        coreAttribute_chestFind,
                        coreAttribute_merchantDiscount,
                        coreAttribute_buffDurationExtension,

                        coreAttribute_allResist,
                        coreAttribute_elementalResist,
                        coreAttribute_physicalResist,
                        coreAttribute_arcaneResist,
                        coreAttribute_fireResist,
                        coreAttribute_lightningResist,
                        coreAttribute_poisonResist,

                        coreAttribute_damageLimit,

                        coreAttribute_extraMeleeDamage,
                        coreAttribute_extraRangedDamage,

                        coreAttribute_extraAxeDamage,
                        coreAttribute_extraFlailDamage,
                        coreAttribute_extraKatanaDamage,
                        coreAttribute_extraScytheDamage,
                        coreAttribute_extraBowDamage,
                        coreAttribute_extraBoomerangDamage,
                        coreAttribute_extraElementalBallDamage,
                        coreAttribute_extraElementalStaffDamage,
                        coreAttribute_extraGrenadeDamage,
                        coreAttribute_extraLightningOrbDamage,
                        coreAttribute_extraStunBombDamage,

                        coreAttribute_extraDamageAgainstElites,

                        coreAttribute_extraPhysicalDamage,
                        coreAttribute_extraArcaneDamage,
                        coreAttribute_extraFireDamage,
                        coreAttribute_extraLightningDamage,
                        coreAttribute_extraPoisonDamage,
                    };
                }

                return coreAttributes;
            }
        }

        /// <summary>
        /// Largest single hit the owner accepts, as max health times the damage-limit fraction,
        /// rounded up; e.g. a limit of 0.25 with maxHealth 20 gives 5.
        /// </summary>
        public uint IncomingDamageLimit
        {
            get
            {
                return (uint)Mathf.CeilToInt((maxHealth * coreAttribute_damageLimit.limit));
            }
        }

        [Header("Alterants Cache - Assigned @ Runtime")]
        private List<Alterant> alterants = new List<Alterant>();

        #region ASSIGNED @ RUNTIME
        [Header("Assigned @ Runtime")]
        public uint maxHealth;
        public uint baseAttackPower;
        public uint extraAttackPower;
        public uint healthRegenPerTick;

        public ProjectileSize projectileSize;
        public ProjectileSpeed projectileSpeed;

        public bool hasDoubleDamage;
        public bool hasStunImmunity;
        public bool hasPoisonImmunity;
        public bool hasBouncyProjectiles;
        public bool hasInvincibility;

        /// <summary>
        /// Set by RebuildAlterants when any alterant reports it can change attack power when its
        /// user takes damage.
        /// </summary>
        public bool shouldRecalculateWhenUserReceivesDamage;
        #endregion

        #region HOOKS
        /// <summary>
        /// Health on kill. Heals the owner by the attribute amount only when that amount is at
        /// least 1, the owner is alive and below full health, it is controlled by the device, and
        /// the victim belongs to the owner's opposing faction.
        /// </summary>
        public void OnKilledCreature(Creature creatureThatIsDying)
        {
            if (coreAttribute_healthOnKill.amount < 1)
            {
                return;
            }

            //Health on kill
            CreatureStruct creatureStruct = alterantUser.ThisCreatureStruct;

            if (creatureStruct.HasFullHealth || !creatureStruct.IsAlive)
            {
                return;
            }

            if (creatureStruct.creature.IsControlledByDevice && creatureThatIsDying.Faction == creatureStruct.faction.OpposingFaction
                )
            {
                bool wasCreatedLocally = true;
                // The device's online state is passed along with the healing.
                bool isOnline = device.IsOnline;
                creatureStruct.ReceiveHealing(coreAttribute_healthOnKill.amount, wasCreatedLocally, isOnline, HealingType.Default);
            }
        }

        /// <summary>
        /// Passes the attack start event to each alterant in list order.
        /// </summary>
        public void OnCastOrSwing(Creature targetCreature, SeedFactory seedFactory)
        {
            foreach (Alterant alterant in alterants)
            {
                alterant.OnCastOrSwing(targetCreature, seedFactory);
            }
        }

        /// <summary>
        /// Passes the attack end event, with the weapon used, to each alterant in list order.
        /// </summary>
        public void OnFinishedCastingOrSwinging(Creature targetCreature, SeedFactory seedFactory, Weapon weapon)
        {
            foreach (Alterant alterant in alterants)
            {
                alterant.OnFinishedCastingOrSwinging(targetCreature, seedFactory, weapon);
            }
        }

        /// <summary>
        /// Alterants see the damage event first, then lifesteal and shock-on-hit are resolved here.
        /// </summary>
        public void OnDealtDamage(Creature creatureReceivingDamage, SeedFactory seedFactory, uint amountDealt, DamageBlob damageBlob)
        {
            foreach (Alterant alterant in alterants)
            {
                alterant.OnDealtDamage(creatureReceivingDamage, seedFactory, amountDealt, damageBlob);
            }

            //Lifesteal
            {
                // Lifesteal is skipped when the owner has no creature struct or is dead.
                CreatureStruct creatureStruct = alterantUser.ThisCreatureStruct;

                if (creatureStruct != null && creatureStruct.IsAlive)
                {
                    // The chance roll is only made when the steal amount is above zero.
                    ushort amountToHeal = this.CoreAttribute_LifestealAmount.AmountToSteal;

                    if (amountToHeal > 0)
                    {
                        if (seedFactory.LuckyRoll(this.CoreAttribute_LifestealChance.Chance))
                        {
                            bool wasCreatedLocally = true;
                            // Unlike health on kill, device control is not an entry condition
                            // here; it only decides the online flag.
                            bool isOnline = device.IsOnline && creatureStruct.creature.IsControlledByDevice;

                            creatureStruct.ReceiveHealing(amountToHeal, wasCreatedLocally, isOnline, HealingType.Default);
                        }
                    }
                }
            }

            //Shock Nearby Enemies
            byte shockOnHitChance = coreAttribute_shockOnHitChance.amount;
            // A chance of 100 or more shocks without rolling, 0 never rolls, and anything between
            // rolls that percentage.
            if (shockOnHitChance >= 100 || (shockOnHitChance > 0 && seedFactory.LuckyRoll(shockOnHitChance)))
            {
                bool ignoreColliders = false;
                bool isOnline = false;
                // The local cosmetic effect plays on the creature that was hit before nearby
                // creatures are shocked.
                creatureReceivingDamage.DoElectricDamageCosmeticEffects(ignoreColliders, isOnline);

                // The shock is centred on the victim's body centre and takes the victim's faction,
                // the original damage blob and the victim itself.
                CoreAttribute_ShockOnHitChance.ShockNearbyCreatures(creatureReceivingDamage.body.centerPoint.position, creatureReceivingDamage.Faction, damageBlob, creatureReceivingDamage);
            }
        }

        /// <summary>
        /// Passes the full-health event to each alterant.
        /// </summary>
        public void OnGainedFullHealth()
        {
            foreach (Alterant alterant in alterants)
            {
                alterant.OnGainedFullHealth();
            }
        }

        /// <summary>
        /// Passes the landing event to each alterant.
        /// </summary>
        public void OnLanded()
        {
            foreach (Alterant alterant in alterants)
            {
                alterant.OnLanded();
            }
        }

        /// <summary>
        /// Each alterant receives the owner's creature struct rather than the seed factory.
        /// </summary>
        public void OnReceivedDamage(SeedFactory seedFactory)
        {
            foreach (Alterant alterant in alterants)
            {
                alterant.OnReceivedDamage(alterantUser.ThisCreatureStruct);
            }
        }

        /// <summary>
        /// Passes the room reveal event, with the player creature given, to each alterant.
        /// </summary>
        public void OnRoomIsBeingRevealed(Creature blessedPlayerCreature)
        {
            foreach (Alterant alterant in alterants)
            {
                alterant.OnRoomIsBeingRevealed(blessedPlayerCreature);
            }
        }

        /// <summary>
        /// Passes the elite-nearby events to each alterant.
        /// </summary>
        public void OnEliteBecameNear(Creature blessedPlayerCreature)
        {
            foreach (Alterant alterant in alterants)
            {
                alterant.OnEliteBecameNear(blessedPlayerCreature);
            }
        }

        public void OnEliteIsNoLongerNear(Creature blessedPlayerCreature)
        {
            foreach (Alterant alterant in alterants)
            {
                alterant.OnEliteIsNoLongerNear(blessedPlayerCreature);
            }
        }

        /// <summary>
        /// Alterants receive the owner's creature as the projectile's source, so nothing is passed
        /// on when the struct or its creature is missing.
        /// </summary>
        public void OnProjectileSpawned(Projectile projectile)
        {
            CreatureStruct creatureStruct = alterantUser.ThisCreatureStruct;

            if (creatureStruct != null && creatureStruct.creature)
            {
                foreach (Alterant alterant in alterants)
                {
                    alterant.OnProjectileSpawned(creatureStruct.creature, projectile);
                }
            }
        }

        /// <summary>
        /// Death handlers such as Blessing_DarkCorruption spawn their effects from here.
        /// </summary>
        public void OnThisCreatureDied(Creature deadCreature)
        {
            foreach (Alterant alterant in alterants)
            {
                alterant.OnThisCreatureDied(deadCreature);
            }
        }
        #endregion

        /// <summary>
        /// Clears the list and the flag first, so an owner with no creature struct (such as a trap)
        /// ends up with an empty list and the flag false. The order of additions below is the order
        /// every pass walks.
        /// </summary>
        private void RebuildAlterants()
        {
            alterants.Clear();

            shouldRecalculateWhenUserReceivesDamage = false;

            CreatureStruct creatureStruct = alterantUser.ThisCreatureStruct;

            if (creatureStruct == null)
            { return; }

            //RoomModifiers
            if (creatureStruct.faction.IsDark)
            {
                foreach (RoomModifier roomModifier in creatureStruct.ParentDungeonRoomStruct.RoomModifiers_ReadOnly)
                {
                    alterants.Add(roomModifier);
                }
            }

            //Blessings Received
            {
                bool belongsToAPlayer = creatureStruct.BelongsToAPlayer;

                GameStruct gameStruct = creatureStruct.parentNetIDDatabase.gameStruct;

                foreach (Blessing blessing in gameStruct.acquiredBlessings)
                {
                    // Player creatures take blessings marked for players. Non-player creatures
                    // take those marked for enemies only when they are dark faction. Any other
                    // creature takes none.
                    bool shouldAdd = (belongsToAPlayer && blessing.ShouldBeAddedToPlayerCreatures) || (
                        (belongsToAPlayer == false && creatureStruct.faction.IsDark) && blessing.ShouldBeAddedToEnemyCreatures);

                    if (shouldAdd)
                    {
                        alterants.Add(blessing);
                        // The blessing is told about this creature on every rebuild that adds it,
                        // not only the first.
                        blessing.OnAddedToAlterantTracker(creatureStruct.creature);
                    }
                }
            }

            //Debuffs 
            foreach (KeyValuePair<DebuffID, Debuff> kvp in creatureStruct.debuffs)
            {
                Debuff debuff = kvp.Value;
                alterants.Add(debuff);
            }

            //Offerings
            {
                // Offerings are shared game-wide effects and apply only to player-owned creatures.
                if (creatureStruct.BelongsToAPlayer)
                {
                    GameStruct gameStruct = creatureStruct.parentNetIDDatabase.gameStruct;

                    foreach (OfferingEffect offeringEffect in gameStruct.offeringEffects)
                    {
                        alterants.Add(offeringEffect);
                    }
                }
            }

            //Racial Trait
            if (creatureStruct.BelongsToAPlayer)
            {
                // The racial trait comes from the body prefab's profile and is added only for
                // players.
                alterants.Add(creatureStruct.creatureBodyPrefab.profile.RacialTrait);
            }

            //Skills
            foreach (KeyValuePair<SkillID, Skill> kvp in creatureStruct.skills)
            {
                Skill skill = kvp.Value;
                alterants.Add(skill);
            }

            //Runes
            foreach (SimpleItemStruct runeItemStruct in creatureStruct.inventoryStruct.GetRuneStructs(creatureStruct.parentNetIDDatabase))
            {
                alterants.Add(runeItemStruct.runeEffect);
            }

            //Rewards
            foreach (Reward reward in creatureStruct.Rewards)
            {
                alterants.Add(reward);
            }

            //MainItem (Base & Extensions & ItemModifiers)
            InventoryItemStruct mainItemStruct = creatureStruct.MainItemStruct;
            // The main item contributes two things: the extension of its instantiated scene
            // object, if one exists, and the modifiers stored on its struct.
            if (mainItemStruct != null)
            {
                //Base
                if (creatureStruct.creature)
                {
                    InventoryItem instantiatedInventoryItem = creatureStruct.creature.instantiatedMainInventoryItem;

                    if (instantiatedInventoryItem && instantiatedInventoryItem.alterantExtension != null)
                    {
                        alterants.Add(instantiatedInventoryItem.alterantExtension);
                    }
                }

                //ItemModifiers
                foreach (KeyValuePair<ItemModifierID, ItemModifier> kvp in mainItemStruct.itemModifiers)
                {
                    ItemModifier itemModifier = kvp.Value;
                    alterants.Add(itemModifier);
                }
            }

            //Creature's Shield - Extension
            if (creatureStruct.creature)
            {
                Shield instantiatedShield = creatureStruct.creature.instantiatedShield;

                if (instantiatedShield && instantiatedShield.alterantExtension != null)
                {
                    alterants.Add(instantiatedShield.alterantExtension);
                }
            }

            //MainShield (ItemModifiers)
            ShieldStruct mainShieldStruct = creatureStruct.CurrentShieldStruct;
            if (mainShieldStruct != null)
            {
                //ItemModifiers
                foreach (KeyValuePair<ItemModifierID, ItemModifier> kvp in mainShieldStruct.itemModifiers)
                {
                    ItemModifier itemModifier = kvp.Value;
                    alterants.Add(itemModifier);
                }
            }

            //Final Check: If we can alter attack power when user receives damage, we set that bool now.
            foreach (Alterant alterant in alterants)
            {
                if (alterant.CanAlterAttackPowerWhenUserReceivesDamage)
                {
                    shouldRecalculateWhenUserReceivesDamage = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Order matters: old max health is captured, then the list is optionally rebuilt, core
        /// attributes recompute, base stats are reset from the owner's source, alterants add and
        /// multiply, elite/boss/party scaling applies, then regen is derived and
        /// OnFinishedRebuilding syncs health and HUD. The error returns below end the call before
        /// any of the later steps run.
        /// </summary>
        public void RecalculateAlterantsViaAlterantRebuilder(bool rebuild, AlterantRebuildFilter filter)
        {
            uint oldMaxHealth = maxHealth;

            if (rebuild)
            {
                RebuildAlterants();
            }

            //Reset CoreAttributes
            foreach (CoreAttribute coreAttribute in CoreAttributes)
            {
                coreAttribute.HardRecalculate(alterants, alterantUser);
            }

            //Reset non-CoreAttributes
            CreatureStruct creatureStruct = alterantUser.ThisCreatureStruct;

            //From CreatureStruct
            if (creatureStruct != null)
            {
                // Players start from 5 health plus shield health. Base attack is the weapon's
                // damage plus one extra for its weapon type, one for its element and one for melee
                // or ranged. E.g. a weapon of 3 with axe +1, fire +2 and melee +1 gives 7.
                baseAttackPower = 0;
                if (creatureStruct.BelongsToAPlayer)
                {
                    //MaxHealth:
                    maxHealth = 5;

                    //BaseAttackPower:
                    InventoryItemStruct inventoryItemStruct = creatureStruct.MainItemStruct;

                    // Weapon 
                    if (inventoryItemStruct != null)
                    {
                        baseAttackPower += inventoryItemStruct.BaseDamageAsPlayerWeapon;

                        //Extras for damage types
                        switch (inventoryItemStruct.itemID)
                        {
                            case InventoryItemID.Weapon_Axe:
                                baseAttackPower += coreAttribute_extraAxeDamage.amount;
                                break;
                            case InventoryItemID.Weapon_Bow:
                                baseAttackPower += coreAttribute_extraBowDamage.amount;
                                break;
                            case InventoryItemID.Weapon_ElementalBall:
                                baseAttackPower += coreAttribute_extraElementalBallDamage.amount;
                                break;
                            case InventoryItemID.Weapon_Flail:
                                baseAttackPower += coreAttribute_extraFlailDamage.amount;
                                break;
                            case InventoryItemID.Weapon_Katana:
                                baseAttackPower += coreAttribute_extraKatanaDamage.amount;
                                break;
                            case InventoryItemID.Weapon_LightningOrb:
                                baseAttackPower += coreAttribute_extraLightningOrbDamage.amount;
                                break;
                            case InventoryItemID.Weapon_StunBomb:
                                baseAttackPower += coreAttribute_extraStunBombDamage.amount;
                                break;
                            case InventoryItemID.Weapon_Scythe:
                                baseAttackPower += coreAttribute_extraScytheDamage.amount;
                                break;
                            case InventoryItemID.Weapon_Grenade:
                                baseAttackPower += coreAttribute_extraGrenadeDamage.amount;
                                break;
                            case InventoryItemID.Weapon_ElementalStaff:
                                baseAttackPower += coreAttribute_extraElementalStaffDamage.amount;
                                break;
                            case InventoryItemID.Weapon_Boomerang:
                                baseAttackPower += coreAttribute_extraBoomerangDamage.amount;
                                break;
                        }

                        // Only the extra for the weapon's element is added.
                        switch (inventoryItemStruct.ElementPair.element.id)
                        {
                            case ElementID.Physical:
                                baseAttackPower += coreAttribute_extraPhysicalDamage.amount;
                                break;
                            case ElementID.Arcane:
                                baseAttackPower += coreAttribute_extraArcaneDamage.amount;
                                break;
                            case ElementID.Fire:
                                baseAttackPower += coreAttribute_extraFireDamage.amount;
                                break;
                            case ElementID.Lightning:
                                baseAttackPower += coreAttribute_extraLightningDamage.amount;
                                break;
                            case ElementID.Poison:
                                baseAttackPower += coreAttribute_extraPoisonDamage.amount;
                                break;
                        }

                        // Melee is checked first, so a weapon reporting both gets only the melee
                        // extra.
                        if (inventoryItemStruct.IsMeleeWeapon)
                        {
                            baseAttackPower += coreAttribute_extraMeleeDamage.amount;
                        }
                        else if (inventoryItemStruct.IsRangedWeapon)
                        {
                            baseAttackPower += coreAttribute_extraRangedDamage.amount;
                        }
                    }

                    // Shield 
                    ShieldStruct shieldStruct = creatureStruct.CurrentShieldStruct;
                    if (shieldStruct != null)
                    {
                        // Shield health is added to the player base of 5.
                        maxHealth += shieldStruct.BaseHealthAsPlayerShield;
                    }
                }
                else
                {
                    // Enemies start from spreadsheet values for their level before level-ups and
                    // prefab factors apply.
                    ushort level = creatureStruct.level;

                    maxHealth = Spreadsheet.GetEnemyBaseHealth(level);
                    baseAttackPower = Spreadsheet.GetEnemyBaseAttackPower(level);

                    //LevelUps
                    NetIDDatabase database = creatureStruct.parentNetIDDatabase;

                    if (database == null)
                    {
                        Debug.LogError("ERROR: creatureStruct.parentNetIDDatabase is null");
                        return;
                    }

                    GameStruct gameStruct = database.gameStruct;
                    
                    if (gameStruct == null)
                    {
                        Debug.LogError("ERROR: creatureStruct.parentNetIDDatabase.gameStruct is null");
                        return;
                    }

                    float addToMaxHealth = 0f;
                    float addToAttackPower = 0f;

                    // Level-up gains for results matching this prefab are summed as floats and
                    // rounded up once. E.g. two gains of 1.2 give 2.4, so 3 is added.
                    foreach (EnemyLevelUpResult enemyLevelUpResult in gameStruct.enemyLevelUpResults)
                    {
                        if (enemyLevelUpResult.creaturePrefabID == creatureStruct.creaturePrefab.id)
                        {
                            addToMaxHealth += Spreadsheet.GetEnemyLevelUpHealthAmountFromStatIncrease_Halved(enemyLevelUpResult.healthIncrease);
                            addToAttackPower += Spreadsheet.GetEnemyLevelUpAttackPowerAmountFromStatIncrease_Halved(enemyLevelUpResult.attackPowerIncrease);
                        }
                    }

                    if (addToMaxHealth > 0f)
                    {
                        maxHealth += (uint)Mathf.CeilToInt(addToMaxHealth);
                    }

                    if (addToAttackPower> 0f)
                    {
                        baseAttackPower += (uint)Mathf.CeilToInt(addToAttackPower);
                    }

                    // Prefab factors scale by rounding to the nearest whole number, with a floor
                    // of 1. E.g. 10 health at factor 0.04 gives 0.4, which rounds to 0 and is
                    // raised to 1.
                    if (creatureStruct.creaturePrefab.healthFactor != 1f)
                    {
                        maxHealth = (uint)Mathf.RoundToInt(maxHealth * creatureStruct.creaturePrefab.healthFactor);
                        if (maxHealth < 1)
                        {
                            maxHealth = 1;
                        }
                    }

                    if (creatureStruct.creaturePrefab.damageFactor != 1f)
                    {
                        baseAttackPower = (uint)Mathf.RoundToInt(baseAttackPower* creatureStruct.creaturePrefab.damageFactor);
                        if (baseAttackPower < 1)
                        {
                            baseAttackPower = 1;
                        }
                    }
                }
            }
            else
            {
                // Traps get attack power only, based on the room enemies last levelled up in plus
                // level-ups whose trap ID matches. This branch does not set max health.
                TrapStruct trapStruct = alterantUser.ThisTrapStruct;

                if (trapStruct != null)
                {
                    GameStruct gameStruct = trapStruct.parentNetIDDatabase.gameStruct;

                    baseAttackPower = Spreadsheet.GetEnemyBaseAttackPower(gameStruct.roomNumberEnemiesLastLeveledUpIn);

                    float addToAttackPower = 0f;
                    foreach (EnemyLevelUpResult enemyLevelUpResult in gameStruct.enemyLevelUpResults)
                    {
                        if (enemyLevelUpResult.trapObjectID == trapStruct.id)
                        {
                            addToAttackPower += Spreadsheet.GetEnemyLevelUpAttackPowerAmountFromStatIncrease_Halved(enemyLevelUpResult.attackPowerIncrease);
                        }
                    }

                    if (addToAttackPower > 0f)
                    {
                        baseAttackPower += (uint)Mathf.CeilToInt(addToAttackPower);
                    }
                }
                else
                {
                    Debug.LogError("ERROR: AlterantTracker.RecalculateAlterants -- parent is neither creature nor trap");
                    return;
                }
            }

            // Derived values are cleared here so the passes below start from zero or defaults.
            healthRegenPerTick = 0;

            projectileSize = null;
            projectileSpeed = ProjectileSpeed.Default;

            extraAttackPower = 0;

            hasDoubleDamage = false;
            hasStunImmunity = false;
            hasPoisonImmunity = false;
            hasInvincibility = false;
            hasBouncyProjectiles = false;

            // First pass, in list order. Squishy and tanky scale the running total at that
            // alterant's position, so health added by later alterants is not scaled. E.g. 30
            // health then squishy gives ceil(9.99) = 10; tanky instead doubles 30 to 60.
            foreach (Alterant alterant in alterants)
            {
                //BaseAttackPower
                baseAttackPower += alterant.BaseDamage;

                //ExtraAttackPower
                extraAttackPower += alterant.ExtraDamage;

                //MaxHealth/SquishyMonsters
                maxHealth += alterant.MaxHealthIncrease;
                if (alterant.SquishyMonsters)
                {
                    maxHealth = (uint)Mathf.CeilToInt(maxHealth * 0.333f);
                }
                else if (alterant.TankyMonsters)
                {
                    maxHealth += maxHealth;
                }

                //ProjectileSize
                ProjectileSize size = alterant.ProjectileSize;
                // The largest size wins. projectileSize starts null, so the first non-null size is
                // compared against null.
                if (size && size.IsLargerThan(projectileSize))
                {
                    projectileSize = size;
                }

                //ProjectileSpeed
                if (alterant.ProjectileSpeed != ProjectileSpeed.Default)
                {
                    projectileSpeed = alterant.ProjectileSpeed;
                }

                //StunImmunity
                if (alterant.StunImmunity)
                {
                    hasStunImmunity = true;
                }

                //PoisonImmunity
                if (alterant.PoisonImmunity)
                {
                    hasPoisonImmunity = true;
                }

                //Bouncy
                if (alterant.MakesProjectilesBouncy)
                {
                    hasBouncyProjectiles = true;
                }

                //Invincibility
                if (alterant.GrantsInvincibility)
                {
                    hasInvincibility = true;
                }
            }

            // Multipliers run after the first pass so they scale the full base attack, and the
            // gain goes into extra attack. E.g. base 10 at multiplier 1.5 adds 5. The cast
            // truncates, so 1.25 adds 2 rather than 2.5.
            foreach (Alterant alterant in alterants)
            {
                //BaseAttackPower Multipliers
                if (alterant.BaseDamageMultiplier != 0f)
                {
                    hasDoubleDamage = true;
                    extraAttackPower += (uint)((float)baseAttackPower * (alterant.BaseDamageMultiplier - 1));
                }
            }

            //Adjust for Elite/Boss
            if (creatureStruct != null)
            {
                if (creatureStruct.faction.IsDark)
                {
                    if (creatureStruct.isElite)
                    {
                        baseAttackPower = baseAttackPower * 2;
                        maxHealth = maxHealth * 4;
                    }
                    else if (creatureStruct.isBoss)
                    {
                        baseAttackPower = baseAttackPower * 2;
                        maxHealth = maxHealth * 8;
                    }

                    int playerStructCount = creatureStruct.parentNetIDDatabase.playerStructs.Count;
                    if (playerStructCount > 1)
                    {
                        maxHealth *= (uint) playerStructCount;
                    }
                }

                //Adjust Current Health if it's larger than max health
                if (creatureStruct.currentHealth > maxHealth)
                {
                    creatureStruct.currentHealth = maxHealth;
                }
            }

            //Second Pass - dependent on post-first-pass modified maxHealth
            foreach (Alterant alterant in alterants)
            {
                //HealthRegen
                healthRegenPerTick += alterant.HealthRegenPerTick;

                if (alterant.EnemyHealthRegen || alterant.GenericHealthRegen)
                {
                    //healthRegenPerTick is a % of the *maxHealth*
                    //Therefore, this must occur AFTER the maxHealth has been calculated!
                    healthRegenPerTick += (uint)Mathf.CeilToInt(maxHealth * 0.10f);
                }
            }

            // Falls back to the regular size from db when no alterant set one.
            if (!projectileSize)
            {
                projectileSize = db.projectileSize_regular;
            }

            OnFinishedRebuilding(oldMaxHealth, filter);
        }

        /// <summary>
        /// Syncs current health with the new maximum, then refreshes the regen ticker, HUD and
        /// elite health bar. Only creature owners are handled; traps skip it all.
        /// </summary>
        private void OnFinishedRebuilding(uint oldMaxHealth, AlterantRebuildFilter filter)
        {
            CreatureStruct creatureStruct = alterantUser.ThisCreatureStruct;
            if (creatureStruct != null)
            {
                uint newMaxHealth = maxHealth;

                //Forced Recalculation as Max Health Has Changed
                if (oldMaxHealth > 0 && creatureStruct.currentHealth >= oldMaxHealth)
                {
                    creatureStruct.currentHealth = newMaxHealth;
                }

                // Clamps to the new maximum, or forces full health when the filter asks for it.
                if (creatureStruct.currentHealth > newMaxHealth || filter.makeCurrentHealthEqualMaxHealth)
                {
                    //Adjust Current Health if it's larger than max health
                    creatureStruct.currentHealth = newMaxHealth;
                }

                Creature creature = creatureStruct.creature;
                if (creature)
                {
                    creature.healthRegenTicker.EnableHealthRegenTickerIfNeeded();

                    HUD hud = creatureStruct.HUD;
                    if (hud)
                    {
                        hud.SetHealth(creature, false);
                        hud.SetAttackPower(creature);

                        // A full HUD refresh, which also enables the canvas, happens only when the
                        // filter requests it.
                        if (filter.updateHudForEverything)
                        {
                            hud.SetEverything(creature);
                            hud.SetCanvasEnabled(true);
                        }
                    }
                    creatureStruct.UpdateEliteHealthbarIfNeeded();
                }
            }
        }

        /// <summary>
        /// Base plus extra attack power, with no random spread.
        /// </summary>
        public uint CombinedAttackPower
        {
            get
            {
                return baseAttackPower + extraAttackPower;
            }
        }

        /// <summary>
        /// Attack damage with spread. There is a 10% chance of 110% of combined power, rounded up.
        /// Otherwise the value is drawn from the bounds round(90%) and round(110%) + 1; e.g. 20
        /// gives bounds 18 and 23. Any result below 1, including a combined power of 0, becomes 1.
        /// </summary>
        public uint RandomDamageForDealingDamage
        {
            get
            {
                uint amount;

                uint combinedAttackPower = CombinedAttackPower;

                //10% chance for above-expectation damage
                if (game.seedFactory_generic.LuckyRoll(10))
                {
                    amount = (uint)Mathf.CeilToInt(combinedAttackPower * 1.10f);
                }
                else
                {
                    int low = Mathf.RoundToInt(combinedAttackPower * 0.9f);
                    int high = Mathf.RoundToInt(combinedAttackPower * 1.1f);

                    amount = (uint)game.seedFactory_generic.GetRandomInt(low, high + 1);
                }

                if (amount < 1)
                {
                    amount = 1;
                }

                return amount;
            }
        }

    }
}
