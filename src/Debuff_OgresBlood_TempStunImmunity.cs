/*
 * Temporary debuff with no state that sets the base class's StunImmunity flag; everything else is
 * localized text keyed by the vessel name.
 */
namespace Tallowmere2
{
    public class Debuff_OgresBlood_TempStunImmunity : Debuff
    {
        public override DebuffID DebuffID => DebuffID.OgresBlood_TempStunImmunity;

        public Debuff_OgresBlood_TempStunImmunity() : base() { }

        /// <summary>
        /// Returns a new instance and discards the weapon ID, since nothing in this class depends
        /// on it.
        /// </summary>
        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_OgresBlood_TempStunImmunity();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Vessel_OgresBlood");
        public override string Description => GetString("Vessel_OgresBlood_Description");



        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////
        public override bool StunImmunity => true;
        /// <summary>
        /// Set to true alongside StunImmunity, like the other flag-setting vessel debuffs in this
        /// set.
        /// </summary>
        public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval => true;
        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
    }
}
