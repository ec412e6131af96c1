/*
 * Temporary debuff that raises gold find by a fixed 10 and puts that number into its localized
 * description. It holds no state of its own, so any two instances behave the same.
 */
namespace Tallowmere2
{
    public class Debuff_KingsMarrow_TempGoldFind : Debuff
    {
        public override DebuffID DebuffID => DebuffID.KingsMarrow_TempGoldFind;

        public Debuff_KingsMarrow_TempGoldFind() : base() { }

        /// <summary>
        /// The weapon ID argument is not used; each call returns a fresh instance with nothing to
        /// copy.
        /// </summary>
        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_KingsMarrow_TempGoldFind();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Vessel_KingsMarrow");
        /// <summary>
        /// The "[x]" token in the localized text is replaced with ExtraGoldFind, so the description
        /// shows 10 and follows that property if it changes.
        /// </summary>
        public override string Description => New.StringBuilder(GetString("Vessel_KingsMarrow_Description")).Replace("[x]", ExtraGoldFind.ToString()).ToString();



        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////
        public override byte ExtraGoldFind => 10;
        /// <summary>
        /// Set to true, as in the other stat-changing vessel debuffs in this set.
        /// </summary>
        public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval => true;
        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
    }
}
