/*
 * Healing potion that restores a configured fraction of the drinker's maximum health over
 * potionDuration. It refuses dead or fully healthy creatures, refreshes the potion count on the
 * owner's HUD, and exposes the fraction to AI healing logic.
 */
using System;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public class PotionBehaviour_Health : PotionBehaviour
    {
        [Header ("Health")]

        public float healthPotionPercentageToRecover;

        public override SkillDetail[] SkillDetails
        {
            get
            {
                // The fraction is shown as a percentage, so 0.25 becomes "25%".
                StringBuilder recoveryAmount = New.StringBuilder((healthPotionPercentageToRecover * 100).ToString()).Add("%");
                StringBuilder duration = New.StringBuilder(GetString("COMMON_XSeconds")).Replace("[number]", potionDuration);

                return new SkillDetail[]
                {
                    new SkillDetail(db.GetLanguageString("COMMON_RecoveryAmount"), new string[] { recoveryAmount.ToString() }),
                    new SkillDetail(db.GetLanguageString("COMMON_Duration"), new string[] { duration.ToString() })
                };
            }
        }

        public override bool PotionCanBeConsumedByCreatureStruct(CreatureStruct creatureStruct, out ConsumptionAvailability consumptionAvailability)
        {
            if (!creatureStruct.IsAlive)
            {
                consumptionAvailability = ConsumptionAvailability.CreatureNotAlive;
                return false;
            }

            // The alive check comes first, so a dead creature is reported as CreatureNotAlive,
            // never as having full health.
            if (!creatureStruct.IsMissingHealth)
            {
                consumptionAvailability = ConsumptionAvailability.CreatureHasFullHealth;
                return false;
            }

            consumptionAvailability = ConsumptionAvailability.AbleToConsume;
            return true;
        }

        protected override void _OnConsumePotion(SimpleItemStruct itemStruct, CreatureStruct parentCreatureStruct)
        {
            // A creature that is not alive gets no heal, even though consumption still goes ahead
            // in the base flow.
            if (parentCreatureStruct.IsAlive)
            {
                // The heal is queued on the creature's potion ticker, not applied at once. For
                // example, max health 200 at 0.25 adds 50 over potionDuration seconds.
                float healthToRestore = parentCreatureStruct.MaxHealth * healthPotionPercentageToRecover;
                HealthPotionHeal newHealthPotionHeal = new HealthPotionHeal(potionDuration, healthToRestore);
                parentCreatureStruct.healthPotionTicker.AddHeal(newHealthPotionHeal, parentCreatureStruct);
            }
        }

        protected override void _UpdatePlayerHud(CreatureStruct parentCreatureStruct)
        {
            Creature parentCreature = parentCreatureStruct.creature;

            Player parentPlayer = parentCreature.player;
            if (parentPlayer)
            {
                // Only creatures with a player get the HUD potion count refreshed.
                parentPlayer.hud.SetHealthPotions(parentCreature, true);
            }
        }

        public override float HealthPotionPercentageToRecover
        {
            get { return healthPotionPercentageToRecover; }
        }
    }
}
