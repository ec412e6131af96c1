/*
 * Poison debuff that damages its creature by damagePerTick each time tickTimer finishes, while the
 * inherited timer bounds its whole lifetime. Values come either from a damage profile, where the
 * tick delay is derived, or from a network packet. For players, OnAboutToAffectCreaturePlayer then
 * lengthens the delay and cuts the damage. _OnAppliedToCreatureStruct stores the target and starts
 * particles, overlay, sound and tints, _OnUpdate deals the ticks, and _OnRemovedFromCreatureStruct
 * undoes the visuals.
 */
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public class Debuff_Poisoned : Debuff
    {
        /// <summary>
        /// Factor applied to tick damage for player targets; e.g. 10 becomes 4, and any result
        /// under 1 is raised to 1.
        /// </summary>
        private const float PLAYER_INCOMING_POISON_DAMAGE_AMOUNT_REDUCTION = 0.4f;

        /// <summary>
        /// Tag bytes that prefix each value in the packet. The reader dispatches on them, so fields
        /// can come in any order and a missing field keeps its current value.
        /// </summary>
        private const byte HeaderByte_TotalTicks = 1;
        private const byte HeaderByte_DamagePerTick = 2;
        private const byte HeaderByte_DelayBetweenTicks = 3;
        private const byte HeaderByte_ParentWeaponItemID = 4;
        /// <summary>
        /// Marks the end of this debuff's data so the reader stops before any bytes that follow it.
        /// </summary>
        private const byte HeaderByte_EndOfPacket = 255;

        public override DebuffID DebuffID => DebuffID.Poisoned;

        /// <summary>
        /// Paces the individual ticks; it is reset after each tick and whenever the delay changes.
        /// </summary>
        public Timer tickTimer = new Timer();
        public byte totalTicks;
        public uint damagePerTick;
        /// <summary>
        /// Set in _OnAppliedToCreatureStruct; _OnUpdate deals no damage while it is null.
        /// </summary>
        [Header("Assigned @ Runtime")]
        public CreatureStruct creatureStruct;
        [Header("Assigned @ Runtime")]
        public InventoryItemID parentWeaponItemID;

        /// <summary>
        /// Filled only from a damage profile, doubled for players when applied, and used as the
        /// portrait tint length. It is not written to the packet, so a debuff built from the reader
        /// alone keeps 0 here.
        /// </summary>
        private float _totalDuration;
        /// <summary>
        /// Seconds between ticks, derived from _totalDuration and totalTicks or read straight from
        /// a packet.
        /// </summary>
        public float delayBetweenTicks;

        /// <summary>
        /// Doubles both the tick delay and the total duration for player targets.
        /// </summary>
        private const float PlayerDurationMultiplier = 2f;

        public Debuff_Poisoned(byte newTotalTicks, uint newDamagePerTick, InventoryItemID newParentWeaponItemID) : base()
        {
            totalTicks = newTotalTicks;
            damagePerTick = newDamagePerTick;
            parentWeaponItemID = newParentWeaponItemID;
        }
        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            // Starts with zero ticks and zero damage and keeps only the weapon ID; the real values
            // arrive through one of the import methods.
            return new Debuff_Poisoned(0, 0, newParentWeaponItemID);
        }

        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Debuff_Poisoned");
        public override bool Poisons => true;


        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////
        public override void _ImportValuesFromDamageProfile(DamageProfile_Debuff damageProfile_debuff)
        {
            totalTicks = damageProfile_debuff.customByteA;
            damagePerTick = damageProfile_debuff.customUIntA;
            _totalDuration = damageProfile_debuff.duration;
            // Spreads the duration over totalTicks + 1 intervals, e.g. 5 s with 4 ticks gives 1 s
            // each; the + 1 also keeps the divisor at least 1 when totalTicks is 0.
            delayBetweenTicks = _totalDuration / ((float)totalTicks + 1);

            // Restarts the tick timer so the first tick waits one full interval at the new delay.
            ResetTickTimer();
        }

        public override void OnAboutToAffectCreaturePlayer()
        {
            // E.g. a 1 s delay becomes 2 s, so a player is hit half as often.
            delayBetweenTicks *= PlayerDurationMultiplier;
            ResetTickTimer();

            // Half the doubled delay is subtracted from the base timer's Duration and the result
            // is passed to ExtendDuration; e.g. Duration 5 s with a 2 s delay passes 4 s.
            float timeToLop = delayBetweenTicks * 0.5f;
            timer.ExtendDuration(timer.Duration - timeToLop);

            // Rounded, then clamped so a player takes at least 1 per tick; e.g. 7 × 0.4 = 2.8
            // gives 3, while 1 × 0.4 = 0.4 rounds to 0 and is raised to 1.
            int calc = Mathf.RoundToInt((float)damagePerTick * PLAYER_INCOMING_POISON_DAMAGE_AMOUNT_REDUCTION);
            if (calc < 1)
                calc = 1;
            damagePerTick = (uint)calc;
        }

        private void ResetTickTimer()
        {
            tickTimer.SetNewDuration(delayBetweenTicks);
        }

        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
        public override void _ImportValuesFromReader(NetDataReader reader)
        {
            // Reads one tag at a time until the end byte or until no bytes remain; an unrecognized
            // tag consumes only that single byte.
            while (reader.AvailableBytes > 0)
            {
                byte b = reader.GetByte();
                switch (b)
                {
                    case HeaderByte_TotalTicks:
                        totalTicks = reader.GetByte();
                        break;
                    case HeaderByte_DamagePerTick:
                        damagePerTick = reader.GetUInt();
                        break;
                    case HeaderByte_DelayBetweenTicks:
                        delayBetweenTicks = reader.GetFloat();
                        break;
                    case HeaderByte_ParentWeaponItemID:
                        // The weapon ID travels as a ushort and is cast back to InventoryItemID.
                        parentWeaponItemID = (InventoryItemID)reader.GetUShort();
                        break;
                    case HeaderByte_EndOfPacket:
                        return;        
                }
            }
        }
        /// <summary>
        /// Writes the same tagged layout the reader expects; ticks, damage and delay are written
        /// every time.
        /// </summary>
        public override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_TotalTicks);
            writer.Put(totalTicks);

            writer.Put(HeaderByte_DamagePerTick);
            writer.Put(damagePerTick);

            writer.Put(HeaderByte_DelayBetweenTicks);
            writer.Put(delayBetweenTicks);

            // A weapon ID of 0 is left out, so the receiving side keeps the ID it was constructed
            // with.
            if ((ushort)parentWeaponItemID != 0)
            {
                writer.Put(HeaderByte_ParentWeaponItemID);
                writer.Put((ushort)parentWeaponItemID);
            }

            writer.Put(HeaderByte_EndOfPacket);
        }
        protected override void _OnAppliedToCreatureStruct(CreatureStruct newCreatureStruct)
        {
            // Must run before the portrait tint below, which reads the doubled value for players.
            if (newCreatureStruct.BelongsToAPlayer)
                _totalDuration *= PlayerDurationMultiplier;

            // Stored so _OnUpdate has a target; no tick damage is dealt before this.
            creatureStruct = newCreatureStruct;

            Creature creature = creatureStruct.creature;
            if (creature)
            {
                CreatureBody creatureBody = creature.body;
                var poisonParticlesLocal = creatureBody.poisonParticles_local;
                // The two world particle systems start only when the local one exists on the body.
                if (poisonParticlesLocal)
                {
                    poisonParticlesLocal.Play();
                    creatureBody.poisonParticles_world_behind.Play();
                    creatureBody.poisonParticles_world_shiny.Play();
                }

                Player player = creature.player;
                // Healthbar, sound, overlay and HUD changes apply only when the creature has a
                // player.
                if (player)
                {
                    HealthbarRenderTextureContainer htContainer = player.HealthbarRenderTextureContainer;
                    htContainer.SetPoisoned();
                    htContainer.SetActiveIfNeeded();

                    db.poisonReceiveSoundProfile.PlaySoundEffect();

                    player.PoisonOverlay.BeginShowingOverlay();

                    HUD hud = player.hud;
                    hud.SetHealthbarFadeColorGreen();
                    // Tints the portrait for the whole poison duration, already doubled for
                    // players.
                    hud.MakePortraitTurnGreen(_totalDuration);
                }
            }
        }

        protected override void _OnUpdate()
        {
            // Each finished interval deals one tick, flagged as poison-debuff damage, with no
            // source creature and no push, and credits the last hit to the faction opposing the
            // victim's.
            if (tickTimer.IsDone && creatureStruct != null)
            {
                DamageBlob damageBlob = new DamageBlob(damagePerTick, parentWeaponItemID, db.element_poison);
                damageBlob.amountIsFromPoisonDebuff = true;
                LastHitInfo lastHitInfo = new LastHitInfo(parentWeaponItemID, ElementID.Poison, creatureStruct.faction.OpposingFaction.id);
                creatureStruct.ReceiveDamage(null, Vector2.zero, damageBlob, null, lastHitInfo);

                // Rearms the timer so the next tick waits another full interval.
                ResetTickTimer();
            }
        }

        public override void OnAffectedCreatureDied(Creature creature)
        {
            Vector2 worldSpawnPosition = (Vector2)creature.body.centerPoint.position;
            // Bursts 30 particles from each of two world systems at the body's center point when
            // the poisoned creature dies.
            game.poisonParticlesWorldExplosion.EmitAtPosition(30, worldSpawnPosition);
            game.poisonParticlesWorldExplosionShiny.EmitAtPosition(30, worldSpawnPosition);
        }

        /// <summary>
        /// Works on the parameter, which shadows the creatureStruct field, and reverses the visuals
        /// that _OnAppliedToCreatureStruct started.
        /// </summary>
        public override void _OnRemovedFromCreatureStruct(CreatureStruct creatureStruct)
        {
            Creature creature = creatureStruct.creature;

            if (creature)
            {
                CreatureBody creatureBody = creature.body;
                var poisonParticlesLocal = creatureBody.poisonParticles_local;
                if (poisonParticlesLocal)
                {
                    poisonParticlesLocal.Stop();
                    creatureBody.poisonParticles_world_behind.Stop();
                    creatureBody.poisonParticles_world_shiny.Stop();
                }

                Player player = creature.player;
                if (player)
                {
                    // Restores the regular healthbar, starts hiding the overlay and sets the
                    // healthbar fade color back to red.
                    player.HealthbarRenderTextureContainer.SetRegular();
                    player.PoisonOverlay.BeginHidingOverlay();
                    player.hud.SetHealthbarFadeColorRed();
                }
            }
        }
    }
}
