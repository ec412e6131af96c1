/*
 * A melee katana with a teleport alterant extension and a primitive swing between 16.655 and
 * -81.826 degrees. It counts as in range while standing on an enemy. Each swing start flips an
 * enabled AI's teleport-behind-player flag, so such an AI alternates between swings. Hitting a
 * shield clears that flag and applies the shield knockback.
 */
using UnityEngine;


namespace Tallowmere2 {


	public class Katana : MeleeWeapon {

		public const float Radius = 5.5f;


		protected override void _Awake()
		{
			alterantExtension = new AlterantExtension_KatanaTeleport( this );
		}
		
		
		public override bool StandingOnEnemyIsConsideredInRangeForAttacking {
			get { return true; }
		}


        protected override bool SwingsPrimitively {
			get { return true; }
		}


		protected override float UpRotation {
			get { return 16.655f; }
		}


        protected override float DownRotation {
			get { return -81.826f; }
		}


        protected override void OnMeleeWeaponStartedSwinging()
        {
            CreatureAI ai = creature.ai;
			if ( ai.enabled ) {
				ai.teleportBehindPlayerWithKatana = !ai.teleportBehindPlayerWithKatana;
			}
        }


        protected override void OnHitShield( Vector2 hitPoint, Creature creatureHoldingShield )
		{
			CreatureAI ai = creature.ai;
			if ( ai.enabled ) {
				ai.teleportBehindPlayerWithKatana = false;
			}
			DoOnHitShieldKnockback( hitPoint.x, creatureHoldingShield );
		}
	}


}
