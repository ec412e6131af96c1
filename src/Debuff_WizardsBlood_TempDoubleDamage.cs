/*
 * Temporary debuff with no state that sets the base damage multiplier to 2.0 and sets the alterant
 * rebuild flag.
 */
namespace Tallowmere2
{
    public class Debuff_WizardsBlood_TempDoubleDamage : Debuff
    {
        public override DebuffID DebuffID => DebuffID.WizardsBlood_TempDoubleDamage;

        public Debuff_WizardsBlood_TempDoubleDamage() : base() { }

        /// <summary>
        /// The weapon ID is unused; a fresh instance is returned.
        /// </summary>
        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_WizardsBlood_TempDoubleDamage();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Vessel_WizardsBlood");
        public override string Description => GetString("Vessel_WizardsBlood_Description");



        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////
        public override float BaseDamageMultiplier => 2.0f;
        /// <summary>
        /// Set to true alongside the multiplier, like the other stat-changing vessel debuffs.
        /// </summary>
        public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval => true;


        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
    }
}
