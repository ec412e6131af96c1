/*
 * Ranged weapon that hands its attack input, per-frame update, busy state and reset to its
 * StaffModule. Holding attack passes the seed factory to the module and always reports both an
 * attack and a network action state. Being stunned resets the module's position, rotation and
 * states. The creature may use it whenever items are usable, or when its state still allows staff
 * use.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class ElementalStaff : RangedWeapon
    {
        [Header("Ranged Weapon - Staff")]
        public StaffModule staffModule = null;
        public override bool IsElementalStaff => true;

        protected override void _Awake()
        {
            alterantExtension = new AlterantExtension_Firewave(this);
        }

        public override StaffModule StaffModule => staffModule;
        public override void ResetToDefaultState()
        {
            staffModule.ResetPositionAndRotation();
            staffModule.ResetAllStates();
        }
        protected override void OnAttackIsDown(out bool attacked, out bool sendNetworkActionState)
        {
            staffModule.OnCreatureAttackIsDown(seedFactory);
            attacked = true;
            sendNetworkActionState = true;
        }

        protected override bool _CreatureCanUseItem
        {
            get
            {
                CreatureState creatureState = creature.CurrentState;
                return creatureState.canUseItem || creatureState.canStillUseStaff;
            }
        }

        protected override void OnWeaponUpdate()
        {
            staffModule.OnWeaponUpdate();
        }

        public override bool IsBusySwinging => staffModule.IsBusySwinging;

        public override void OnParentCreatureBecameStunned()
        {
            ResetToDefaultState();
        }

    }
}
