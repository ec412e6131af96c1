/*
 * Stun debuff that, when applied, puts the creature into the stunned creature state, adds a stun
 * vibration for a player and tells the current weapon, all sized to the time left on this debuff's
 * timer.
 */
namespace Tallowmere2
{
    public class Debuff_Stunned : Debuff
    {
        public override DebuffID DebuffID => DebuffID.Stunned;

        public Debuff_Stunned() : base() { }

        public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
        {
            return new Debuff_Stunned();
        }


        ////////////////////////////////////////////////// Private Variables /////////////////////////////////////////////


        ////////////////////////////////////////////////// Generic ///////////////////////////////////////////////////
        public override string Name => GetString("COMMON_Stunned");


        ////////////////////////////////////////////////// Debuff-Specific ///////////////////////////////////////////
        public override bool Stuns => true;


        ////////////////////////////////////////////////// Major Function Overrides //////////////////////////////////
        protected override void _OnAppliedToCreatureStruct(CreatureStruct creatureStruct)
        {
            // Read once so the creature state and the vibration both last exactly what remains of
            // this debuff rather than a fixed length.
            float secondsRemaining = timer.SecondsRemaining;
            Creature creature = creatureStruct.creature;
            CreatureState.AffectCreature(db.creatureState_stunned, creature, secondsRemaining);
            Player player = creature.player;
            // Only creatures with a player get the vibration.
            if (player)
                player.AddVibration_Stunned(secondsRemaining);

            Weapon weapon = creature.CurrentWeapon;
            // A creature without a current weapon skips the weapon notice.
            if (weapon)
                weapon.OnParentCreatureBecameStunned();
        }
    }
}
