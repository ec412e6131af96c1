/*
 * Invincibility debuff with no state: it grants invincibility, reports a deathstrike chance of
 * 100, cannot have its duration extended and is removed on room transition. It declares no
 * constructor and uses the default one.
 */
namespace Tallowmere2
{
    public class Debuff_PowerStar : Debuff
    {
        public override DebuffID DebuffID => DebuffID.PowerStar;

        /// <summary>
        /// The weapon ID is unused; a new instance is returned.
        /// </summary>
        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_PowerStar();
        }

        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("Debuff_Invincibility");


        ////////////////////////////////////////////////// Buff-Specific /////////////////////////////////////////////
        public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval => true;
        public override bool CanHaveDurationExtended => false;
        /// <summary>
        /// Removed on room transition, so the effect does not carry into the next room.
        /// </summary>
        public override bool ShouldBeRemovedOnRoomTransition => true;


        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////
        public override bool GrantsInvincibility => true;
        public override byte DeathstrikeChance => 100;

        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
    }
}
