/*
 * Potion whose heal amount and duration come from the consumed item's vessel data, not from fields
 * on the component. It uses the same alive and missing-health checks as the health potion, plus a
 * null guard.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class PotionBehaviour_Vessel : PotionBehaviour
    {
        public override bool PotionCanBeConsumedByCreatureStruct(CreatureStruct creatureStruct, out ConsumptionAvailability consumptionAvailability)
        {
            // A null creature is logged as a warning and reported as CreatureIsNull, before any
            // member is read.
            if (creatureStruct == null)
            {
                Debug.LogWarning("WARNING: PotionBehaviour_Vessel.PotionCanBeConsumedByCreatureStruct -- creatureStruct is null");
                consumptionAvailability = ConsumptionAvailability.CreatureIsNull;
                return false;
            }

            if (!creatureStruct.IsAlive)
            {
                consumptionAvailability = ConsumptionAvailability.CreatureNotAlive;
                return false;
            }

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
            VesselStruct vesselStruct = itemStruct.vesselStruct;

            // The value and duration are read per item, so two vessels can heal by different
            // amounts over different times.
            HealthPotionHeal newHealthPotionHeal = new HealthPotionHeal(vesselStruct.HealingDuration, vesselStruct.HealingValue);
            parentCreatureStruct.healthPotionTicker.AddHeal(newHealthPotionHeal, parentCreatureStruct);
        }

        protected override void _UpdatePlayerHud(CreatureStruct parentCreatureStruct)
        {
            Player parentPlayer = parentCreatureStruct.creature.player;

            // Only creatures with a player get the HUD potion count refreshed.
            if (parentPlayer)
            {
                parentPlayer.hud.SetHealthPotions(parentCreatureStruct.creature, true);
            }
        }
    }
}
