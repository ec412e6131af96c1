/*
 * Temporary life-steal debuff with a fixed chance of 35 and an amount of 5% of the parent
 * creature's max health, rounded up. The chance also fills the "[x]" in the description.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Debuff_VampireTears_TempLifeLeech : Debuff
    {
        /// <summary>
        /// Public constants, so code outside the class can read the same chance and percentage.
        /// </summary>
        public const byte LIFESTEAL_CHANCE = 35;
        public const float MAX_HEALTH_PERCENTAGE = 0.05f;

        public override DebuffID DebuffID => DebuffID.VampireTears_TempLifeLeech;

        public Debuff_VampireTears_TempLifeLeech() : base() { }

        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_VampireTears_TempLifeLeech();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Vessel_VampireTears");
        public override string Description => New.StringBuilder(GetString("Vessel_VampireTears_Description")).Replace("[x]", LifestealChance.ToString()).ToString();



        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////
        public override byte LifestealChance => LIFESTEAL_CHANCE;
        /// <summary>
        /// Recomputed on each read from the current max health; e.g. 150 × 0.05 = 7.5 rounds up to
        /// 8, and 10 gives 0.5 rounded up to 1.
        /// </summary>
        public override ushort LifestealAmount
        {
            get
            {
                Creature creature = ParentCreature;
                if (creature)
                    return (ushort)Mathf.CeilToInt((float)creature.creatureStruct.MaxHealth * MAX_HEALTH_PERCENTAGE);
                // With no parent creature the amount is 0.
                return 0;
            }
        }
        public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval => true;


        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
    }
}
