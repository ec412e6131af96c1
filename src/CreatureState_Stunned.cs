/*
 * Stun state for a creature. When it takes effect, it clears the pending attack and movement,
 * shows the player overlay and a purple portrait sized to the state timer, plays a sound and
 * lowers any shield. While it runs, Update emits purple and green particles, each on its own
 * repeating timer, until the main timer ends and the state returns to the pool. Floating text
 * waits for LateUpdate through a flag. The creature's creatureStateIDs list counts overlapping
 * stuns by id, so the text and indicator show only for the first stun and hide only when the last
 * one ends.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2 {

	public class CreatureState_Stunned : CreatureState {

		//= classes ===================================================================================

		[Header("CreatureState: Stunned")] 

		public SoundEffectProfile onStunnedSound;
		public Timer particleTimer_purple = new Timer();
		public Timer particleTimer_green = new Timer();

		//= hides additive ============================================================================

		public bool needToShowFloatingText;

		//= properties ================================================================================

		public override bool AffectsNeckRotator { get { return true; } }

		//= methods ===================================================================================

		#region Affect and End Creature Movement

		public override void OnCreatureBecameAffected () {
			// Read once in LateUpdate, and also cleared in OnReturnedToPool so a pooled instance
			// never carries it into its next use.
			needToShowFloatingText = true;
			ResetPurpleParticleTimer ();
			ResetGreenParticleTimer ();
			{
				CreatureBody body = creature.body; {
					body.attackAgain = false;
					body.pendingMovementDirection = Direction.None;
				}
			}

			// stun player
			Player player = creature.player;
			if (player) {
				// The stun's own timer length drives both the overlay and the purple portrait, so
				// both visuals are sized to this state.
				float duration = timer.Duration;
				player.StunnedOverlay.BeginShowingOverlay (duration);
				player.hud.MakePortraitTurnPurple (duration);
				onStunnedSound.PlaySoundEffect ();
			}

			// lower shield
			{
				Shield shield = creature.instantiatedShield;
				if (shield) {
					// The out value is discarded; only the lowering matters here.
					shield.Lower(out _);
				}
			}


		}
		
		#endregion

		#region Spawning purple particles and flash effect

		private void ResetPurpleParticleTimer () {
			// 60 * 1 = 60 emissions per second, so 1/60 ≈ 0.0167 s between purple bursts.
			float movementRate = 60f * 1f;
			float secondsPerIteration = 1f / movementRate;
			particleTimer_purple.SetNewDuration (secondsPerIteration);
		}

		#endregion

		#region Spawning green particles and flash effect

		private void ResetGreenParticleTimer () {
			// 60 * (17/60) = 17 per second, so one green particle about every 1/17 ≈ 0.059 s.
			float movementRate = 60f * (17f/60f);
			float secondsPerIteration = 1f / movementRate;
			particleTimer_green.SetNewDuration (secondsPerIteration);
		}

		#endregion

		private void Update () {
			// At a time scale of zero or below, both particle emission and the expiry check stop.
			if (Time.timeScale <= 0f) { return; }

			if (timer.IsDone) {
				// When the stun timer finishes, the state ends itself by going back to the pool.
				ReturnCreatureStateToPool ();
			} else {
				// Each timer is reset only after it fires, so a frame emits at most one batch.
				// Frame rates below 60 therefore give fewer than 60 purple bursts per second.
				if (particleTimer_purple.IsDone) {
					CreatureBody body = creature.body;
					{
						// Each burst places one particle from each of the two purple systems at
						// separate random points on the body.
						game.creatureIsStunnedParticles .EmitAtPosition (1, body.RandomPositionWithinFakeCircles);

						game.creatureIsStunnedParticles_purpleNew .EmitAtPosition (1, body.RandomPositionWithinFakeCircles);
					}

					// timer again
					ResetPurpleParticleTimer ();
				}

				if (particleTimer_green.IsDone) {
					game.creatureIsStunnedParticles_green .EmitAtPosition (1, creature.body.RandomPositionWithinFakeCircles);
					ResetGreenParticleTimer ();
				}
			}
		}

		#region LateUpdate

		private void LateUpdate () {
			if (Time.timeScale <= 0f) { return; }
			
			// show floating text, no sooner than LateUpdate
			if (needToShowFloatingText) {
				needToShowFloatingText = false;

				// exists? alive?
				if (creature && creature.IsAlive) {
					// This list works as a count of active stuns by id. Every stun adds one entry,
					// even when an entry for the same id is already there.
					List<CreatureStateID> stateIDs = creature.creatureStateIDs;
					{	// check to avoid duplicates
						if (!stateIDs.Contains(id)) {
							CreatureBody body = creature.body;

							// floating text
							game.floatingTextFactory.CreateFloatingText (
								worldPoint: body.exclamationPoint.position, 
								profile: db.floatingTextProfile_stunned, 
								newString: GetString ("COMMON_Stunned_Exclaim")
							);

							// status indicator
							StatusIndicator.ShowStatusIndicatorForCreature (db.statusIndicator_stunned, body);
						}
						
						// add state ID to list so that flickering does not occur and cause floating text to be spammed
						stateIDs.Add(id);
					}
				}
			}
		}
		
		#endregion

		protected override void OnReturnedToPool () {
			needToShowFloatingText = false;

			{	// remove from stateIDs
				// List.Remove drops only the first match. With two overlapping stuns, the
				// following Contains check still finds one entry, so the indicator and overlay
				// stay up.
				List<CreatureStateID> stateIDs = creature.creatureStateIDs;
				if (stateIDs.Contains(id)) {
					stateIDs.Remove(id);

					if (!stateIDs.Contains(id)) { 	// if no other version of this stun is going on
						// remove status indicators
						CreatureBody body = creature.body;
						{
							// status indicator: "back to normal"
							{
								StatusIndicatorID stunned = db.statusIndicator_stunned.id;
								Dictionary<StatusIndicatorID, StatusIndicator> dict = body.statusIndicators;
								// The indicator is looked up, not assumed, because the body's
								// dictionary may not hold it.
								if (dict.ContainsKey(stunned)) {
									StatusIndicator indicator = dict[stunned];
									indicator.BeginHiding ();
								}
							}

							// player effects
							{
								Player player = creature.player;
								if (player) {
									player.StunnedOverlay.BeginHidingOverlay();
								}
							}
						}

						// neck reset effect
						body.neckRotator.DoRotation (NeckRotationMode.ReturningToNormalPostStun, 0.19f);
					}
				}
			}
		}
		
	}
}
