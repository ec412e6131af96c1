/*
 * Heals a hurt creature by its regen-per-tick amount each time its one-second cooldown finishes,
 * and switches itself off as soon as there is nothing left to do. EnableHealthRegenTickerIfNeeded
 * turns the component on only for a hurt, living creature with positive regen. Update waits on the
 * creature's own healthRegenCooldownTimer, applies the healing along with particles and a
 * callback, and then either sets the cooldown again or disables itself.
 */
using UnityEngine;

namespace Tallowmere2
{
public class HealthRegenTicker : TallowBehaviour
{
   #region Methods
   public void EnableHealthRegenTickerIfNeeded()
   {
      if (this.creature.IsHurtAndAlive && this.creature.creatureStruct.AlterantTracker.healthRegenPerTick > 0)
      {
         this.enabled = true;
      }
   }


   void Update()
   {
      bool isOnline = device.IsOnline;
      // Online, only the device that controls the creature applies regen. Offline, every creature
      // is handled locally.
      if (isOnline && !this.creature.IsControlledByDevice)
      {
         return;
      }
      // ----------------------------------------

      Timer healthRegenCooldownTimer = this.creature.creatureStruct.healthRegenCooldownTimer;
      if (healthRegenCooldownTimer.IsDone)
      {
         // In a room that does not allow healing, regen switches off and stays off until something
         // enables it again, for example EnableHealthRegenTickerIfNeeded.
         if (!this.game.currentGameStruct.CurrentDungeonRoomStruct.HealingIsAllowed)
         {
            this.enabled = false;
            return;
         }
         // ----------------------------------------

         if (this.creature.IsHurtAndAlive)
         {
            uint healthRegenPerTick = this.creature.creatureStruct.AlterantTracker.healthRegenPerTick;

            if (healthRegenPerTick > 0)
            {
               // When online, any healing is marked predicted, because only the controlling device
               // reaches this point.
               bool thisCreatureIsPredicted = isOnline;
               this.creature.creatureStruct.ReceiveHealing(healthRegenPerTick, true, thisCreatureIsPredicted, HealingType.Default);


               this.creature.OnHealedByHealthRegenTicker();


               game.healthRegenParticles.EmitAtPosition(16, this.creature.body.centerPoint.position);

               // This is checked again after healing. If this tick filled the creature up, the
               // component stops instead of starting another one-second wait.
               if (this.creature.IsHurtAndAlive)
               {
                  healthRegenCooldownTimer.SetNewDuration(1f);
               }
               else
               {
                  this.enabled = false;
               }
            }
            else
            {
               this.enabled = false;
            }
         }
         else
         {
            this.enabled = false;
         }
      }
   }
   #endregion

   #region Declarations_Public
   public Creature creature;
   #endregion
} }
