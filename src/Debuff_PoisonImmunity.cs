/*
 * Debuff with no state that only supplies a localized name and description. It overrides no stat
 * flag and does not set the alterant rebuild flag.
 */
namespace Tallowmere2
{
    public class Debuff_PoisonImmunity : Debuff
    {
        public override DebuffID DebuffID => DebuffID.PoisonImmunity;

        public Debuff_PoisonImmunity() : base() { }

        /// <summary>
        /// The weapon ID is unused; a new blank instance is returned.
        /// </summary>
        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_PoisonImmunity();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Debuff_PoisonImmunity");
        public override string Description => GetString("Debuff_PoisonImmunity_Description");
    }
}
