/*
 * Runs a creature's bloat sequence. Becoming affected starts the body's tell and a 0.5 second
 * tapping phase on the creature struct's bloat timer. Update then switches to a 1.4 second
 * chirping phase with particles, a sound and a neck rotation, and afterwards slays the creature,
 * messaging the server first when online. The sound is stopped when the creature dies this way or
 * when the state returns to the pool.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CreatureState_DoingBloatSequence : CreatureState
	{
		private const float ChirpingDuration = 1.4f;

		[Header("Doing Bloat Sequence - Assigned @ Runtime")]
		public SoundEffectInstance chirpingSoundInstance;

		public override bool AffectsNeckRotator => true;
		public override void OnCreatureBecameAffected()
		{
			CreatureBody body = creature.body;
			body.tell.StartTell( body.tellProfile );

			CreatureStruct _struct = creature.creatureStruct;
			_struct.bloatState = BloatState.Tapping;
			_struct.bloatTimer.SetNewDuration( 0.5f );
			enabled = true;
		}
		void Update()
		{
			CreatureStruct _struct = creature.creatureStruct;
			Timer t = _struct.bloatTimer;
			CreatureBody body = creature.body;

			switch (_struct.bloatState)
			{
			case BloatState.Tapping:

				if (t.IsDone)
				{
					_struct.bloatState = BloatState.Chirping;
					t.SetNewDuration(ChirpingDuration);
					body.bloatModule.StartEmittingParticles();
					chirpingSoundInstance = db2.bloatSound_chirping.PlaySoundEffect();
					body.neckRotator.DoRotation(NeckRotationMode.BloatChirping, 0.4f);
				}
				break;
			case BloatState.Chirping:

				// With bullshot mode set in local settings, the creature stays in the chirping
				// phase and is never slain here.
				if (t.IsDone && !app.localSettings.bullshotMode)
				{
					StopChirping();

					if (device.IsOnline)
					{
						uint hitbox = uint.MaxValue;
						Vector2 attackerPos = body.transform.position;
						NetworkStruct_NetID_UInt_Float_Vector2 netStruct = new NetworkStruct_NetID_UInt_Float_Vector2(_struct.netID, hitbox, attackerPos.x, attackerPos);
						network.message_dealDamageToCreature.SendToServer(netStruct);
					}

					creature.Slay( body.centerPoint.position, false );
				}
				break;
			}
		}
		private void StopChirping()
		{
			if( chirpingSoundInstance )
			{
				chirpingSoundInstance.StopPlaying();
				chirpingSoundInstance = null;
			}
		}
		protected override void OnReturnedToPool()
		{
			StopChirping();
		}
	}
}
