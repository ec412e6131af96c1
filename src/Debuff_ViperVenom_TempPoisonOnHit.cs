/*
 * Temporary debuff that poisons whatever its holder damages: every hit applies a fresh poison
 * debuff sized from that hit.
 */
namespace Tallowmere2
{
    public class Debuff_ViperVenom_TempPoisonOnHit : Debuff
    {
        public override DebuffID DebuffID => DebuffID.ViperVenom_TempPoisonOnHit;

        public Debuff_ViperVenom_TempPoisonOnHit() : base() { }

        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_ViperVenom_TempPoisonOnHit();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Vessel_ViperVenom");
        public override string Description => GetString("Vessel_ViperVenom_Description");



        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////


        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
        public override void OnDealtDamage(Creature creatureReceivingDamage, SeedFactory seedFactory, uint amountDealt, DamageBlob damageBlob)
        {
            // Sized from the blob's amount, not amountDealt, so the poison follows the blob's
            // amount even when the two differ.
            DamageProfile_Debuff poisonDamageProfile = DamageProfile_Debuff.CreateDamageProfileForPoison(damageBlob.amount);
            // Named constants only label the two boolean arguments of ApplyDebuff.
            const bool ExtendDurationDueToOwnDebuff = true;
            const bool DefaultFactoring = true;
            // Passes the blob's weapon ID along with the profile to the creature that was hit.
            creatureReceivingDamage.creatureStruct.ApplyDebuff(poisonDamageProfile, ExtendDurationDueToOwnDebuff, damageBlob.parentWeaponItemID, DefaultFactoring);
        }
    }
}
