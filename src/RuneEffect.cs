/*
 * Runs the behaviour of three runes as an alterant attached to a rune item, switching on the
 * item's ID in each hook. The Berserker Skull adds damage that grows as its owner loses health and
 * keeps a Berserk debuff in step with that state. The Giant Toe stuns grounded enemies nearby when
 * the owner lands, and the Flash of Light hits nearby enemies for a tenth of the owner's rolled
 * damage whenever the owner takes damage. The owner is reached through the rune's parent creature
 * struct, and the landing and damage hooks share the game's collider buffer.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class RuneEffect : Alterant
    {
        /// <summary>
        /// This is the rune item the effect belongs to. Its item ID picks the branch in every hook
        /// and its parent creature struct supplies the owner, so the constructor must set it before
        /// any hook runs.
        /// </summary>
        [Header("Rune Effect")]
        public SimpleItemStruct parentRuneStruct;

        /// <summary>
        /// This caps the skull's bonus as a fraction of base attack power; at 1, the bonus can
        /// reach the full, rounded-up base value when health is near zero.
        /// </summary>
        public const float BerserkerSkull_MaxPercentage = 1f;
        /// <summary>
        /// This is the share of the owner's rolled damage that the Flash of Light deals to each
        /// enemy; 0.1 means 10 percent.
        /// </summary>
        public const float FlashOfLight_Percentage = 0.1f;
        /// <summary>
        /// Both radii are in world units around the owner's body center and are used by the overlap
        /// queries below.
        /// </summary>
        public const float FlashOfLight_Radius = 5f;
        public const float GiantToe_Radius = 5f;
        /// <summary>
        /// This is the stun length given to each Stunned debuff the Giant Toe applies.
        /// </summary>
        public const float GiantToe_StunDuration = 1f;

        public RuneEffect(SimpleItemStruct newParentRuneStruct)
        {
            this.parentRuneStruct = newParentRuneStruct;
        }

        /// <summary>
        /// This is the owner creature object, used for position, faction and shield checks. It
        /// throws if the rune's parent creature struct is null.
        /// </summary>
        protected Creature _ParentCreature
        {
            get
            {
                return parentRuneStruct.ParentCreatureStruct.creature;
            }
        }
        protected CreatureStruct ParentCreatureStruct
        {
            get
            {
                return parentRuneStruct.ParentCreatureStruct;
            }
        }

        /// <summary>
        /// Reading this property has side effects for the Berserker Skull: every read applies or
        /// removes the Berserk debuff, so each caller that asks for damage also refreshes that
        /// debuff.
        /// </summary>
        public override uint ExtraDamage
        {
            get
            {
                uint additionalDamage = 0;
                switch (parentRuneStruct.itemID)
                {
                    case InventoryItemID.Rune_BerserkerSkull:
                        // Additional Damage from Berserker Skull
                        if (ParentCreatureStruct.IsMissingHealth)
                        {
                            bool doNotForceApplyDebuff = false;
                            ParentCreatureStruct.ApplyDebuff(new DamageProfile_Debuff(DebuffID.Berserk, -1f), true, InventoryItemID.Null, doNotForceApplyDebuff);
                            // The bonus scales linearly with missing health. With base attack
                            // power 20 and 75 percent health, the missing share of 0.25 gives
                            // Lerp(0, 20, 0.25) = 5.
                            float extraBerserkerDamagePercentage = 1f - ParentCreatureStruct.HealthPercentage;
                            additionalDamage = (uint)(Mathf.Lerp(0, Mathf.Ceil(ParentCreatureStruct.AlterantTracker.baseAttackPower * BerserkerSkull_MaxPercentage), extraBerserkerDamagePercentage));
                            // Casting to uint truncates the value and can zero a small bonus; for
                            // example, 0.01 of 20 is 0.2, which becomes 0. Any missing health
                            // therefore gives at least 1 extra damage.
                            if (additionalDamage < 1)
                            {
                                additionalDamage = 1;
                            }
                        }
                        else
                        {
                            // A read at full health clears the debuff, matching what
                            // OnGainedFullHealth does.
                            ParentCreatureStruct.RemoveDebuff(DebuffID.Berserk);
                        }

                        break;

                    // The other runes add no damage, so the property returns 0 for them.
                    case InventoryItemID.Rune_GiantToe:
                    case InventoryItemID.Rune_FlashOfLight:
                        break;
                }

                return additionalDamage;
            }
        }

        /// <summary>
        /// Only the Berserker Skull reports true, because its bonus depends on health, which
        /// changes when the owner is hit; every other rune returns false.
        /// </summary>
        public override bool CanAlterAttackPowerWhenUserReceivesDamage
        {
            get
            {
                switch (parentRuneStruct.itemID)
                {
                    case InventoryItemID.Rune_BerserkerSkull:
                        return true;
                    case InventoryItemID.Rune_FlashOfLight:
                        break;
                }

                return false;
            }
        }

        /// <summary>
        /// For the skull, Berserk is cleared as soon as health is full, matching the full-health
        /// branch of ExtraDamage.
        /// </summary>
        public override void OnGainedFullHealth()
        {
            switch (parentRuneStruct.itemID)
            {
                case InventoryItemID.Rune_BerserkerSkull:
                    ParentCreatureStruct.RemoveDebuff(DebuffID.Berserk);
                    break;

                case InventoryItemID.Rune_FlashOfLight:
                    break;
            }
        }

        public override void OnLanded()
        {
            switch (parentRuneStruct.itemID)
            {
                case InventoryItemID.Rune_GiantToe:
                    // Stun nearby enemies if the parent creature doesn't have a shield that is currently up
                    Creature parentCreature = _ParentCreature;
                    // A raised shield stops the stomp, while a missing or lowered shield lets it
                    // through. The first test uses Unity's null check on the shield object.
                    if (!parentCreature.instantiatedShield || parentCreature.instantiatedShield.IsLowered)
                    {
                        int affectedEnemies = 0;

                        // Gathers the colliders within 5 units into the shared game buffer.
                        int colliderCount = Physics2D.OverlapCircleNonAlloc(parentCreature.body.centerPoint.position, GiantToe_Radius, game.nonAllocColliders, (int)LayerMaskIndex.Creature);
                        // The loop relies on colliderCount, which the non-alloc query limits to
                        // the buffer's length, so creatures beyond that size are not stunned.
                        for (int i = 0; i < colliderCount; i++)
                        {
                            // Every collider on the creature layer must carry a CreatureCollider,
                            // or this chain throws.
                            Creature creature = game.nonAllocColliders[i].GetComponent<CreatureCollider>().creatureBody.creature;
                            // Only living, grounded members of the opposing faction are stunned;
                            // airborne enemies and allies, including the owner, are skipped.
                            if (creature.IsAlive && creature.Faction == parentCreature.Faction.OpposingFaction && creature.body.IsGrounded)
                            {
                                DamageProfile_Debuff profile = new DamageProfile_Debuff(DebuffID.Stunned, GiantToe_StunDuration);
                                creature.creatureStruct.ApplyDebuff(profile, true, InventoryItemID.Null, true);
                                affectedEnemies++;
                            }
                        }

                        // The camera shakes only for a player-owned rune that hit at least one
                        // enemy, and only when the camera-shake option is on.
                        if (affectedEnemies > 0 && parentCreature.player && game.option_shakeCameraOnHit.IsEnabled)
                        {
                            game.gameCamera.Shake(false, false, ShakeAmount.Regular, false);
                        }
                    }

                    break;

                case InventoryItemID.Rune_BerserkerSkull:
                case InventoryItemID.Rune_FlashOfLight:
                    break;
            }
        }

        /// <summary>
        /// This runs on every hit the owner takes, whatever its size, but only the Flash of Light
        /// reacts.
        /// </summary>
        public override void OnReceivedDamage(CreatureStruct creatureStructReceivingDamage)
        {
            if (parentRuneStruct.itemID == InventoryItemID.Rune_FlashOfLight)
            {
                Creature parentCreature = _ParentCreature;
                Vector3 parentCreaturePosition = parentCreature.body.centerPoint.position;

                // This reuses the same shared collider buffer as OnLanded, so the results must be
                // used before another query overwrites them.
                int colliderCount = Physics2D.OverlapCircleNonAlloc(parentCreaturePosition, FlashOfLight_Radius, game.nonAllocColliders, (int)LayerMaskIndex.Creature);
                for (int i = 0; i < colliderCount; i++)
                {
                    Creature creature = game.nonAllocColliders[i].GetComponent<CreatureCollider>().creatureBody.creature;
                    // Unlike the Giant Toe, this does not check whether targets are grounded, so
                    // airborne enemies in range are hit too.
                    if (creature.IsAlive && creature.Faction == parentCreature.Faction.OpposingFaction)
                    {
                        // Emits 20 particles at each enemy that is hit.
                        game.flashOfLightParticles.EmitAtPosition(10 * 2, creature.body.centerPoint.position);

                        // Do a % of the damage to the opposing faction
                        ushort damage = (ushort)Mathf.RoundToInt(parentCreature.creatureStruct.AlterantTracker.RandomDamageForDealingDamage * FlashOfLight_Percentage);
                        // The damage value is read again for each enemy, so targets may take
                        // different amounts if it varies between reads. For example, 27 gives 2.7,
                        // which rounds to 3, while 4 gives 0.4, which rounds to 0 and is raised to
                        // 1 here.
                        if (damage == 0)
                        {
                            damage = 1;
                        }

                        // The damage element is physical, while the hit record carries the Rune
                        // element and the owner's faction.
                        DamageBlob blob = new DamageBlob(damage, InventoryItemID.Null, db.element_physical);
                        LastHitInfo lastHitInfo = new LastHitInfo(InventoryItemID.Null, ElementID.Rune, parentCreature.Faction.id);
                        // The owner is passed as the attacker and its center as the source
                        // position of the hit.
                        creature.creatureStruct.ReceiveDamage(parentCreature, parentCreaturePosition, blob, null, lastHitInfo);
                    }
                }
            }
        }
    }
}
