/*
 * A melee weapon that hands all swing behaviour to its ScytheModule. Attack presses and per-update
 * ticks are forwarded to the module, busy status is read from the module's state, and a demo reset
 * snaps the module back to its idle pose. Item use is widened so that a creature state allowing
 * the scythe in particular still permits attacking. Shield hits cause knockback based only on the
 * horizontal hit position.
 */
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// scytheModule must be assigned; every override here uses it without a null check.
    /// </summary>
    public class ScytheWeapon : MeleeWeapon
    {
        // ==============================================================================================================
        // ==============================================================================================================
        // VARIABLES
        // ==============================================================================================================
        // ==============================================================================================================

        #region Variables

        // ============================================================== SERIALIZED FIELDS

        #region Variables - Editor Fields

        // ==================== OTHER ASSIGNED

        #region Variables - Editor Fields - Other: Assigned

        [Header("Melee Weapon - Scythe")]
        public ScytheModule scytheModule;
        /// <summary>
        /// Exposes the assigned module through the base class's ScytheModule property.
        /// </summary>
        public override ScytheModule ScytheModule => scytheModule;

        #endregion

        #endregion


        // ============================================================== NON-SERIALIZED FIELDS

        #region Variables - Non-Serialized Fields

        #region Variables - Non-Serialized Fields - Privateish

        protected override float AttackDelay => profile.weapon_delayBetweenAttacks;

        /// <summary>
        /// True when the creature's current state allows items in general or the scythe in
        /// particular. A state can therefore block other items while still letting this weapon
        /// attack.
        /// </summary>
        protected override bool _CreatureCanUseItem
        {
            get
            {
                var state = creature.CurrentState;
                return state.canUseItem || state.canStillUseScythe;
            }
        }

        #endregion

        #endregion

        #endregion


        // ============================================================== PUBLIC PROPERTIES

        #region Public Properties

        public override bool IsCloseEnoughToStartTellFromFarAway(CreatureAI creatureAI, Vector2 lastKnownPositionOfTarget) => true;
        public override bool IsBusySwinging => scytheModule.IsBusySwinging;

        #endregion


        // ==============================================================================================================
        // ==============================================================================================================
        // PUBLIC METHODS
        // ==============================================================================================================
        // ==============================================================================================================

        #region Public Methods

        protected override void OnAttackIsDown(out bool attacked, out bool sendNetworkActionState)
        {
            // Forwarded on every press. The module decides whether this starts a swing, buffers a
            // follow-up, or does nothing.
            scytheModule.OnCreatureAttackIsDown(seedFactory);
            // Reported as an attack even when the module only buffered or ignored the press.
            attacked = true;
            // The network action state is requested on every press, whatever the module did with
            // it.
            sendNetworkActionState = true;
        }

        /// <summary>Cutscene method.</summary>
        public override Vector2 MeleeOffsetUp => new Vector2(0.0f, -0.2f);

        /// <summary>
        /// Fixes this weapon's derpy animation for demoing purposes. Cool.
        /// </summary>
        public override void ResetToDefaultState()
        {
            // Only the pose is reset; the module's state and timers carry on.
            scytheModule.ResetPositionAndRotation();
        }

        #endregion


        // ==============================================================================================================
        // ==============================================================================================================
        // PRIVATE METHODS
        // ==============================================================================================================
        // ==============================================================================================================

        #region Private Methods

        protected override void OnHitShield(Vector2 hitPoint, Creature creatureHoldingShield)
        {
            // Knockback receives only the x of the hit point, so the push depends on which side
            // the shield was struck from.
            DoOnHitShieldKnockback(hitPoint.x, creatureHoldingShield);
        }

        protected override void OnWeaponUpdate()
        {
            // Each weapon update advances the module's state machine by one step.
            scytheModule.OnWeaponUpdate();
        }

        #endregion
    }
}
