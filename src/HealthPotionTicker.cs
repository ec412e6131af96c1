/*
 * Manages every active potion heal on one creature. It pays them out together on a 0.62-second
 * tick and keeps a Healing debuff on the creature while any heal remains. AddHeal queues a heal
 * and applies the debuff. UpdateHealthPotionTicker acts only for a creature controlled by this
 * device. On each finished timer it adds up the per-tick amounts, drops finished heals, applies
 * the combined healing, and then either sets the timer again or removes the debuff. The heal list
 * and the timer are written and read in the same header-byte, EOF-terminated layout as
 * HealthPotionHeal.
 */
using System.Collections.Generic;
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
public class HealthPotionTicker : TallowClass
{
   #region Constants
   const byte HeaderByte_Heals = 1;
   const byte HeaderByte_Timer = 2;
   const byte EOF = 255;
   #endregion
   #region Construct
   public HealthPotionTicker()
   {
   }
   #endregion
   #region Adding
   /// <summary>
   /// Heals are not merged, so each added heal keeps its own per-tick amount and progress. The
   /// timer is not set here, so the first payout waits only for the timer to report done.
   /// </summary>
   public void AddHeal(HealthPotionHeal heal, CreatureStruct parentCreatureStruct)
   {
      this.heals.Add(heal);

      bool doAlert_withSparkle = false;

      DamageProfile_Debuff dp = new DamageProfile_Debuff(DebuffID.Healing, -1f);

      parentCreatureStruct.ApplyDebuff(dp, true, InventoryItemID.Null, doAlert_withSparkle);
   }
   #endregion
   #region Validation (Properties)
   public bool HasActiveHeals { get { return (this.heals.Count > 0); } }
   #endregion
   #region Update
   public void UpdateHealthPotionTicker(CreatureStruct parentCreatureStruct)
   {
      // Returns when the creature is missing or is controlled by another device, so only the
      // controlling device pays out heals.
      if (!parentCreatureStruct.creature || !parentCreatureStruct.creature.IsControlledByDevice)
      {
         return;
      }
      // ----------------------------------------

      if (this.heals.Count > 0 && this.timer.IsDone)
      {
         uint combinedAmountThisTurn = 0;

         bool creatureIsAlive = parentCreatureStruct.IsAlive;

         // Every heal adds its per-tick amount in the same tick, so two heals of 8 per tick give
         // 16 at once. Nothing is paid while the creature is dead or already at full health.
         foreach (HealthPotionHeal heal in this.heals)
         {
            if (creatureIsAlive && parentCreatureStruct.IsMissingHealth)
            {
               combinedAmountThisTurn += heal.amountPerTick;
               // With totalAmount 25 and 8 per tick, amountHealedSoFar goes 8, 16, 24, 32. The
               // heal therefore pays on four ticks and is queued for removal on the fourth.
               heal.amountHealedSoFar += heal.amountPerTick;
            }

            // A heal is also dropped unfinished once the creature is at full health or dead.
            // HasFullHealth is read before this tick's healing is applied, so a heal that fills
            // the creature is removed on the following tick.
            if (heal.amountHealedSoFar >= heal.totalAmount || parentCreatureStruct.HasFullHealth || !creatureIsAlive)
            {
               if (this.healsToRemove == null)
               {
                  this.healsToRemove = new List<HealthPotionHeal>();
               }
               this.healsToRemove.Add(heal);
            }
         }
         // ----------------------------------------

         while (this.healsToRemove.Count > 0)
         {
            int lastIndex = (this.healsToRemove.Count - 1);

            HealthPotionHeal heal = this.healsToRemove[lastIndex];

            this.heals.Remove(heal);

            this.healsToRemove.RemoveAt(lastIndex);
         }
         // ----------------------------------------

         if (combinedAmountThisTurn > 0)
         {
            // The guard at the top already requires IsControlledByDevice, so this value comes down
            // to whether the device is online.
            bool thisCreatureIsPredicted = (device.IsOnline && parentCreatureStruct.creature.IsControlledByDevice);

            parentCreatureStruct.ReceiveHealing(combinedAmountThisTurn, true, thisCreatureIsPredicted, HealingType.Default);
         }

         // ========================================
         //
         // The creature is still healing.
         if (this.heals.Count > 0)
         {
            // While heals remain, they are paid every 0.62 seconds, the same interval that
            // HealthPotionHeal divides its duration by.
            this.timer.SetNewDuration(0.62f);
         }
         // ========================================
         //
         // The creature is done healing.
         else
         {
            // With no heals left, the Healing debuff added in AddHeal is removed and the timer is
            // not set again.
            parentCreatureStruct.RemoveDebuff(DebuffID.Healing);
         }
      }
   }
   #endregion
   #region Import/Export
   public HealthPotionTicker(NetDataReader reader)
   {
      while (reader.AvailableBytes > 0)
      {
         byte headerByte = reader.GetByte();
         switch (headerByte)
         {
            case HeaderByte_Heals:
               // The heal count is a single byte. Each heal then reads itself up to its own EOF,
               // which leaves the reader at the next header.
               byte totalHeals = reader.GetByte();
               for (byte a = 0; a < totalHeals; a++)
               {
                  HealthPotionHeal heal = new HealthPotionHeal(reader);
                  this.heals.Add(heal);
               }
               break;

            case HeaderByte_Timer:
               TimerData timerData = reader.GetTimerData();
               this.timer.ImportTimerData(timerData);
               break;

            case EOF:
               return;           // Written at the end of every Tallowmere structure.
         }
      }
   }


   public void AddBytesToWriter(NetDataWriter writer)
   {
      // When no heals remain only EOF is written, so the timer is sent only together with heals.
      // On import, a missing timer keeps the new Timer's defaults.
      if (this.heals.Count > 0)
      {
         writer.Put(HeaderByte_Heals);
         writer.Put((byte)this.heals.Count);
         foreach (HealthPotionHeal heal in this.heals)
         {
            heal.AddBytesToWriter(writer);
         }

         writer.Put(HeaderByte_Timer);
         writer.Put(this.timer.TimerData);
      }
      // ----------------------------------------

      writer.Put(EOF);     // Written at the end of every Tallowmere structure.
   }
   #endregion

   #region Declarations_SerializeField
   [SerializeField] private List<HealthPotionHeal> heals = new List<HealthPotionHeal>();
   #endregion
   #region Declarations_Public
   public Timer timer = new Timer();
   #endregion
   #region Declarations_Private
   [Header("Assigned @ Runtime")]
   private List<HealthPotionHeal> healsToRemove = new List<HealthPotionHeal>();
   #endregion
} }
