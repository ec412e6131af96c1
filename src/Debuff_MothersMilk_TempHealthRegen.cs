/*
 * Temporary debuff with no state that turns on the base class's GenericHealthRegen flag and
 * supplies a localized name and description keyed by the vessel.
 */
namespace Tallowmere2
{
    public class Debuff_MothersMilk_TempHealthRegen : Debuff
    {
        public override DebuffID DebuffID => DebuffID.MothersMilk_TempHealthRegen;

        public Debuff_MothersMilk_TempHealthRegen() : base() { }

        /// <summary>
        /// Ignores the weapon ID and returns a new instance; there are no values to carry over
        /// because the class holds none.
        /// </summary>
        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_MothersMilk_TempHealthRegen();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Vessel_MothersMilk");
        public override string Description => GetString("Vessel_MothersMilk_Description");



        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////
        public override bool GenericHealthRegen => true;
        /// <summary>
        /// Set to true together with GenericHealthRegen, matching the other debuffs here that
        /// switch on a creature property.
        /// </summary>
        public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval => true;
        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
    }
}
