/*
 * Debuff with no state that turns on generic health regeneration and sets the alterant rebuild
 * flag; it overrides only its name, not the description.
 */
namespace Tallowmere2
{
    public class Debuff_WispHealing : Debuff
    {
        public override DebuffID DebuffID => DebuffID.WispHealing;

        public Debuff_WispHealing() : base() { }

        /// <summary>
        /// The weapon ID is unused; each call returns a new instance.
        /// </summary>
        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_WispHealing();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Debuff_WispHealing");
        public override bool GenericHealthRegen => true;
        /// <summary>
        /// Set to true together with GenericHealthRegen, as in the other regen debuff.
        /// </summary>
        public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval => true;


        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////


        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
    }
}
