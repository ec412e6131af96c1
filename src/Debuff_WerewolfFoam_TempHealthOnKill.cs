/*
 * Temporary debuff that gives health on kill equal to 15% of the parent creature's max health,
 * rounded up.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Debuff_WerewolfFoam_TempHealthOnKill : Debuff
    {
        public override DebuffID DebuffID => DebuffID.WerewolfFoam_TempHealthOnKill;

        public Debuff_WerewolfFoam_TempHealthOnKill() : base() { }

        /// <summary>
        /// The weapon ID is unused; a new stateless instance is returned.
        /// </summary>
        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_WerewolfFoam_TempHealthOnKill();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Vessel_WerewolfFoam");
        public override string Description => GetString("Vessel_WerewolfFoam_Description");



        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////
        public override uint HealthOnKill
        {
            get
            {
                Creature creature = ParentCreature;
                // E.g. 100 max health gives 15, and 101 gives 15.15 rounded up to 16; the value
                // follows max health on every read.
                if (creature)
                    return (uint)Mathf.CeilToInt((float)creature.creatureStruct.MaxHealth * 0.15f);
                // No parent creature means no health on kill.
                return 0;
            }
        }
        public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval => true;
        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
    }
}
