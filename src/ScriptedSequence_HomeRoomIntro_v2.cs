/*
 * Plays a home-room ritual cutscene as a phase-by-phase state machine. OnStart records the ritual
 * world event, finds the lady, the waypoint, nine kittens and every chain by tag, resets per-run
 * state, then enables the component. Each Update frame runs the current phase: the ShouldStartNow
 * branch sets things up once, and later frames poll the two shared timers, dialogue input or
 * spinner progress before calling step.Finish. Sound instances, shaking, projectiles and spinners
 * started along the way are torn down in _OnCutsceneFinishedFadingToBlack, whether the cutscene
 * ended naturally or was skipped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using Tallowmere2;

namespace Tallowmere2 {
	public class ScriptedSequence_HomeRoomIntro_v2 : ScriptedSequence {

		[Header("Snatching Sequence")]
		public float movementSpeedOverride = 5f;

		[Header("Sound Effects")]
		public SoundEffectProfile sound_01_blackSmokeAppearing;
		public SoundEffectProfile sound_01_blackSmokeAppearing_moan;
		public SoundEffectProfile sound_02_roomShaking;
		public SoundEffectProfile sound_03_sparksStartingBuildup;
		public SoundEffectProfile sound_05_wandCast;
		public SoundEffectProfile sound_06_ladyTCastingSpells_background;
		/// <summary>
		/// One entry is picked at random on each call, using the array length as the upper bound,
		/// so an empty array leaves no index to play.
		/// </summary>
		public SoundEffectProfile[] sounds_07_kittenReceivedCurse;
		public SoundEffectProfile sound_08_kittensSpiralling_background;
		public SoundEffectProfile sound_09_singleKittenSpirallingStart;
		public SoundEffectProfile[] sounds_10_kittenLaunchWhoosh;
		public SoundEffectProfile sound_11_cutsceneFinish;

		public ParticleSystem evilPurpleGlowParticle1;
		public ParticleSystem evilPurpleCircleParticle1;
		public ParticleSystem evilPurpleSparkParticle1;

		[Header("Assigned @ Runtime - SoundEffectInstances")]
		  // Useful references:
		  private SoundEffectInstance soundInstance_roomShaking;
		/// <summary>
		/// Kept from the shaking phase until teardown, so the casting background keeps playing
		/// through the kitten phases.
		/// </summary>
		private SoundEffectInstance soundInstance_castingSpellsBackground;
		/// <summary>
		/// Stays null until the spin phase's timer2 passes 70%; the null check there is what makes
		/// it start only once.
		/// </summary>
		private SoundEffectInstance soundInstance_kittensSpiralling;

		[Header("Assigned @ Runtime")]
		public Creature tallowmere;
		public DungeonRoomObject_Waypoint waypoint;
		/// <summary>
		/// The list order is the order of the SetKittenSpinnerReference calls in OnStart, and both
		/// casting and spinning walk it by index.
		/// </summary>
		public List<HomeRoomKittenSpinner> kittenSpinners = new List<HomeRoomKittenSpinner>();

		  // Internal:
		  int kittenSpinnerIndex;
		/// <summary>
		/// Filled by tag in OnStart; every chain is started and stopped together with the camera
		/// shake.
		/// </summary>
		DungeonRoomObject_HomeRoomChain_Single[] chains;

		/// <summary>
		/// Main phase timer, reset by most phases; a phase that doesn't reset it sees the previous
		/// duration still done.
		/// </summary>
		public Timer timer = new Timer();
		/// <summary>
		/// Interval timer for repeated actions: spark bursts, wand casts, and the 2 s lead-in
		/// before the lady turns.
		/// </summary>
		public Timer timer2 = new Timer();

		/// <summary>
		/// The casting phase waits on the last entry here, so by then at least one projectile must
		/// have been added, or Last() throws.
		/// </summary>
		public List <CutsceneProjectile> cutsceneProjectiles = new List<CutsceneProjectile>();

		/// <summary>
		/// Set once the ritual line is dismissed, so that phase only finishes on the timer
		/// restarted at that moment.
		/// </summary>
		bool doingMiniDelay;
		/// <summary>
		/// True during the spin phase's first 2 s; when timer2 runs out, the lady turns toward the
		/// waypoint once.
		/// </summary>
		bool tallowmereNeedsToFaceWest;
		/// <summary>
		/// Lets the camera lerp in the spin phase fire only once, when the second spinner finishes.
		/// </summary>
		bool needToMoveCameraDown;
		Vector2 spawnPosition;

		/// <summary>
		/// The three closing lines, shown one after another in the last phase; the index counts how
		/// many have been shown.
		/// </summary>
		string[] finalSentences;
		int     finalSentenceIndex;

		/// <summary>
		/// Values run 0 to 9 in playing order and are matched against step.phase in Update.
		/// </summary>
		private const ushort Phase_ZoomingIntoDoor = 0;
		private const ushort Phase_TallowmereSayingItBegins = 1;
		private const ushort Phase_BeginShaking = 2;
		private const ushort Phase_TallowmereSayingLetRitualCommence = 3;
		private const ushort Phase_EmittingPurpleSparks = 4;
		private const ushort Phase_WaypointFlamesChange = 5;
		private const ushort Phase_TallowmereCastingSpells = 6;
		private const ushort Phase_SpinKittensToWaypoint = 7;
		private const ushort Phase_PauseAfterKittensAreGone = 8;
		private const ushort Phase_CameraMovesBackToTallowmere = 9;
		/// <summary>
		/// In seconds: the spin phase starts one spinner every 0.2 s, and the casting phase's first
		/// cast waits 0.15 s (0.2 × 0.75).
		/// </summary>
		const float delayBetweenKittenSpins = 0.2f;
		/// <summary>
		/// The first two phases each wait 3.0 − 1.65 = 1.35 s, while the spark phase uses the full
		/// 3 s.
		/// </summary>
		const float zoomDuration = 3.0f; // 3000 milliseconds

		/// <summary>
		/// Each instance still alive is returned to the pool and its field set to null, so calling
		/// this again, or after StopShakingThings, finds nothing left to return.
		/// </summary>
		void StopSoundInstances(bool stopCutsceneFinishSound) {
			if (soundInstance_roomShaking) {
				// If we call this twice on the same instance, we get errors about a "sound already having a parent". We need to verify the sound still exists, first.
				soundInstance_roomShaking.ReturnToPool();
				soundInstance_roomShaking = null;
			}
			if (soundInstance_castingSpellsBackground) {
				soundInstance_castingSpellsBackground.ReturnToPool();
				soundInstance_castingSpellsBackground = null;
			}
			if (soundInstance_kittensSpiralling) {
				soundInstance_kittensSpiralling.ReturnToPool();
				soundInstance_kittensSpiralling = null;
			}
		}

		public void PlayRandomKittenReceivedCurseSound() {
			int randomIndex = game.seedFactory_generic.GetRandomInt(0, sounds_07_kittenReceivedCurse.Length);
			sounds_07_kittenReceivedCurse[randomIndex].PlaySoundEffect();
		}

		public void PlayRandomKittenLaunchWhooshSound() {
			int randomIndex = game.seedFactory_generic.GetRandomInt(0, sounds_10_kittenLaunchWhoosh.Length);
			sounds_10_kittenLaunchWhoosh[randomIndex].PlaySoundEffect();
		}

		/// <summary>
		/// Read through each time, so it always gives the cutscene's current shared dialogue box.
		/// </summary>
		private DialogueBox dialogueBox { get { return game.cutscene.dialogueBox; } }

		/// <summary>
		/// Finds the tagged kitten creature and adds a new, disabled spinner component to its body,
		/// with links both ways between spinner and kitten. FindWithTag returning nothing would
		/// throw here, so every listed tag must exist in the scene.
		/// </summary>
		void SetKittenSpinnerReference(string tag) {
			CreatureBody body = GameObject.FindWithTag(tag).GetComponent<Creature>().body;
			HomeRoomKittenSpinner spinner = body.gameObject.AddComponent<HomeRoomKittenSpinner>();
			spinner.creatureBody = body;
			spinner.Kitten.parentSpinner = spinner;
			spinner.enabled = false;

			kittenSpinners.Add(spinner);
		}

		/// <summary>
		/// Sets the ritual world event first, then resets all per-run state so the sequence can
		/// start clean on a later run.
		/// </summary>
		public override void OnStart(Vector2 triggerWorldPoint, BlessingID blessingID, PedestalStruct pedestalStruct) {
			WorldEvent worldEvent = new WorldEvent(WorldEventID.HomeRoomRitual, alreadyHappened: true, 0);
			game.currentGameStruct.SetWorldEvent(worldEvent);

			// Strings are looked up on each start.
			finalSentences = new string[] { GetString("Convo_HomeRoomIntro_C1"), GetString("Convo_HomeRoomIntro_C2"), GetString("Convo_HomeRoomIntro_C3") };
			finalSentenceIndex = 0;

			// Pushes the cutscene game state onto its stack.
			db.gameState_showingCutscene.AddToStack();
			game.cutscene.ShowBlackBars();

			Vector2 doorPosition = GameObject.FindWithTag("Door_East_2").transform.position;
			float spawmPosition_X_Offset = 6.0f; // pixels
			spawnPosition = new Vector2(doorPosition.x + spawmPosition_X_Offset, doorPosition.y);

			tallowmere = GameObject.FindWithTag("LadyTallowmere").GetComponent<Creature>();
			waypoint = GameObject.FindWithTag("Waypoint").GetComponent<DungeonRoomObject_Waypoint>();

			// Black Smoke:
			ParticleSystem blackSmokePS = game.waypointBlackSmokeParticles;
			// Setup it's position:
			blackSmokePS.Clear();
			// Clearing first removes smoke left over from an earlier run; the smoke sits half a
			// unit below the waypoint and starts emitting in the shaking phase.
			Vector2 waypointPosition = waypoint.transform.position;
			blackSmokePS.transform.position = waypointPosition.Plus(0, -0.5f);

			// Reset this:
			doingMiniDelay = false;

			// Removes projectiles left from an earlier run before new ones are added.
			DestroyProjectiles();

			kittenSpinnerIndex = 0;
			kittenSpinners.Clear();
			// This order, not the tag numbers, sets which kitten is cast on and spun first.
			SetKittenSpinnerReference("Kitten05");
			SetKittenSpinnerReference("Kitten01");
			SetKittenSpinnerReference("Kitten06");
			SetKittenSpinnerReference("Kitten02");
			SetKittenSpinnerReference("Kitten07");
			SetKittenSpinnerReference("Kitten03");
			SetKittenSpinnerReference("Kitten08");
			SetKittenSpinnerReference("Kitten04");
			SetKittenSpinnerReference("Kitten09");

			GameObject[] goArray = GameObject.FindGameObjectsWithTag("HomeRoomChain_Single");
			chains = new DungeonRoomObject_HomeRoomChain_Single[goArray.Length];
			for(int i = 0; i < goArray.Length; i++) {
				chains[i] = goArray[i].GetComponent<DungeonRoomObject_HomeRoomChain_Single>();
			}

			// INIT:
			step = new ScriptedSequenceStep();
			// Unity only calls Update while the component is enabled, so this is what starts phase
			// 0.
			this.enabled = true;
		}

		/// <summary>
		/// Each call bursts 1 glow, 1 circle and 15 spark particles at the same point.
		/// </summary>
		public void EmitEvilParticles(Vector2 position) {
			evilPurpleGlowParticle1.EmitAtPosition(count: 1, position);
			evilPurpleCircleParticle1.EmitAtPosition(count: 1, position);
			evilPurpleSparkParticle1.EmitAtPosition(count: 15, position);
		}

		/// <summary>
		/// The flare appears 0.25 units below the waypoint, tinted purple, with the shared waypoint
		/// blip sound.
		/// </summary>
		public void CreatePurpleWaypointFlare() {
			// Create WaypointFlare:
			Vector2 instantiateOffset = waypoint.transform.position;
			instantiateOffset.y -= 0.25f;
			WaypointFlare waypointFlare = Instantiate(db2.prefab_waypointFlare, instantiateOffset, Quaternion.identity);
			waypointFlare.SetColor_PurpleEvil();
			waypointFlare.OnInstantiated();

			// Sound:
			db2.waypointBlipSoundProfile.PlaySoundEffect();
		}

		private void Update() {
			switch(step.phase) {
				case Phase_ZoomingIntoDoor: {
					if(step.ShouldStartNow) {
						// 3.0 − 1.65 = 1.35 s of waiting on the zoom.
						float waitTime = zoomDuration - 1.65f;
						timer.SetNewDuration(waitTime);
					} else {
						if(timer.IsDone) {
							step.Finish();
						}
					}
					break;
				}
				case Phase_TallowmereSayingItBegins: {
					if(step.ShouldStartNow) {
						float duration = zoomDuration - 1.65f;
						// Timer is set to the 1.35 s camera move, but this phase ends only when
						// the player dismisses the line.
						game.cutscene.LerpCamera(tallowmere.body.centerPoint.position, duration, SmoothStepType.Double);

						dialogueBox.ShowDialogue(tallowmere, GetString("Convo_HomeRoomIntro_A1"));

						timer.SetNewDuration(duration);

						// Turns the players toward the lady's x position.
						MakePlayersLookAtX(tallowmere.body.centerPoint.position.x);

					} else {
						if(dialogueBox.IsDoneAndUserWantsToProceed) {
							dialogueBox.FadeOutDialogueBox();
							step.Finish();
						}
					}

					break;
				}
				case Phase_BeginShaking: {
					if(step.ShouldStartNow) {

						// Camera Shake:
						game.gameCamera.StartShakingConstantly();
						// Chains keep shaking until StopShakingThings runs at the end of the spin
						// phase or in teardown.
						foreach(DungeonRoomObject_HomeRoomChain_Single chain in chains) {
							chain.StartShaking();
						}

						// Black Smoke ParticleSystem:
						ParticleSystem blackSmokePS = game.waypointBlackSmokeParticles;
						// Teardown deactivates the smoke object, so it is re-activated here before
						// playing.
						blackSmokePS.SetActiveIfNeeded();
						blackSmokePS.Play();
						blackSmokePS.Emit(25);

						// Only these two instances are kept, so they can be returned to the pool
						// later; the moan is fire-and-forget.
						soundInstance_castingSpellsBackground = sound_06_ladyTCastingSpells_background.PlaySoundEffect();

						soundInstance_roomShaking = sound_02_roomShaking.PlaySoundEffect();
						sound_01_blackSmokeAppearing_moan.PlaySoundEffect();

						timer.SetNewDuration(0.8f);
					} else {
						if(timer.IsDone) {
							step.Finish();
						}
					}

					break;
				}
				case Phase_TallowmereSayingLetRitualCommence: {
					
					if(step.ShouldStartNow) {
						dialogueBox.ShowDialogue(tallowmere, GetString("Convo_HomeRoomIntro_B1"));
					} else {
						// After the shaking phase, timer is already done from its 0.8 s run, so
						// testing IsDone alone would end this phase at once. Restarting the 1 s
						// timer and raising doingMiniDelay makes the phase wait out the camera
						// move back to the waypoint.
						if(dialogueBox.IsDoneAndUserWantsToProceed) {
							
							dialogueBox.FadeOutDialogueBox();

							float duration = 1.0f;
							timer.SetNewDuration(duration);

							// Move camera back to waypoint:
							game.cutscene.LerpCamera(waypoint.transform.position, duration, SmoothStepType.Double);
							doingMiniDelay = true;
						}

						if(doingMiniDelay && timer.IsDone) { // This is a little hacky, but works.
							step.Finish();
						}
					}

					break;
				}
				case Phase_EmittingPurpleSparks: {
					if(step.ShouldStartNow) {

						// Sound
						sound_03_sparksStartingBuildup.PlaySoundEffect();

						// timer bounds the phase at 3 s; timer2 at 0.01 s makes the first burst
						// fire on almost the next frame.
						timer.SetNewDuration(zoomDuration);
						timer2.SetNewDuration(0.01f);

						// Tallowmere faces waypoint:
						tallowmere.body.FlipTowardsPositionX(waypoint.transform.position.x);

						// Zoom Into Waypoint:
						game.gameCamera.ZoomInCameraForCutscene_Closer(2.35f);

					} else {

						if(timer2.IsDone) {
							
							float randomness = 1.0f;
							var seed = game.seedFactory_generic;

							// Each burst lands within ±1 unit of the waypoint on both axes.
							float x = seed.GetRandomFloat(-randomness, randomness);
							float y = seed.GetRandomFloat(-randomness, randomness);
							
							Vector2 position = waypoint.transform.position;
							position = position.Plus(x, y);

							EmitEvilParticles(position);

							// Smooth lerp between 0.3f -> 0.01f:
							float newDuration = Mathf.Lerp(0.3f, 0.01f, timer.PercentageDone * 1.5f);
							timer2.SetNewDuration(newDuration); // la interval para que tire particulas
						}

						if(timer.IsDone) {
							step.Finish();
						}
					}
					break;
				}
				case Phase_WaypointFlamesChange: {
					if(step.ShouldStartNow) {

						// Temporary style; teardown sets it back to Default.
						waypoint.SetStyle(WaypointStyle.PurpleEvilTemp);

						// Mystery particles burst at the waypoint centre and at both flame points.
						game.EmitHomeRoomMysteryParticlesOneOff(waypoint.transform.position);
						game.EmitHomeRoomMysteryParticlesOneOff(waypoint.leftFlamePoint.position);
						game.EmitHomeRoomMysteryParticlesOneOff(waypoint.rightFlamePoint.position);
						CreatePurpleWaypointFlare();

						timer.SetNewDuration(1.5f);
					} else {
						if(timer.IsDone) {
							// Camera:
							Vector2 dst = waypoint.transform.position;
							dst = dst.Plus(0, 1.5f);
							// The phase finishes in the same frame, so the 3 s camera rise runs on
							// into casting.
							game.cutscene.LerpCamera(dst, 3.0f, SmoothStepType.Double);

							step.Finish();
						}
					}
					break;
				}
				case Phase_TallowmereCastingSpells: {
					if(step.ShouldStartNow) {

						kittenSpinnerIndex = 0;
						timer2.SetNewDuration(delayBetweenKittenSpins * 0.75f);
					} else {
						if(timer2.IsDone) {
							// One kitten per timer2 tick: the lady turns to it, the attack input
							// is held, and the staff module's nearestCreature is pointed at it.
							int totalCount = kittenSpinners.Count;

							// Wand Casting:
							if(kittenSpinnerIndex < totalCount) {
								HomeRoomKittenSpinner kittenSpinner = kittenSpinners[kittenSpinnerIndex];
								tallowmere.body.FlipTowardsPositionX(kittenSpinner.creatureBody.centerPoint.position.x);
								tallowmere.body.attackIsDown = true;
								tallowmere.instantiatedMainInventoryItem.StaffModule.nearestCreature = kittenSpinner.creatureBody.creature;

								// Sound:
								float percentageDone = (float)kittenSpinnerIndex / (totalCount - 1);
								float pitch = Mathf.Lerp(0.8f, 1.3f, percentageDone);// from 0.8 to 1.3 gets higher pitch
								sound_05_wandCast.PlaySoundEffect(pitch);

								// Casts are 0.575 s apart.
								timer2.SetNewDuration(0.575f);
								kittenSpinnerIndex++;
							} else {
								// timer2 stays done after the last cast, so this check runs every
								// frame until the final projectile has finished moving.
								CutsceneProjectile lastestToBeLaunched = cutsceneProjectiles.Last();
								if(lastestToBeLaunched.HasFinishedLerping) {
									step.Finish();
								}
							}

						}
					}

					break;
				}
				case Phase_SpinKittensToWaypoint: {
					if(step.ShouldStartNow) {
						kittenSpinnerIndex = 0;
						timer.SetNewDuration(delayBetweenKittenSpins);

						tallowmereNeedsToFaceWest = true;
						// 2 s until the lady turns.
						timer2.SetNewDuration(2); // the delays before we man the crank, it somewhat looks merry go round-ish?
						needToMoveCameraDown = true;

					} else {
						
						if(tallowmereNeedsToFaceWest) {
							if(!soundInstance_kittensSpiralling) {
								// Starts at 1.4 s of the 2 s lead-in (70%).
								if(timer2.PercentageDone >= 0.7f) {
									soundInstance_kittensSpiralling = sound_08_kittensSpiralling_background.PlaySoundEffect();
								}
							}

							if(timer2.IsDone) {
								tallowmereNeedsToFaceWest = false;
								tallowmere.body.FlipTowardsPositionX(waypoint.transform.position.x);
							}
						}

						int maxIndex = kittenSpinners.Count - 1;
						// Spinners start 0.2 s apart. With nine of them, the first starts at 0.2 s
						// and the last at 1.8 s.
						if(timer.IsDone && kittenSpinnerIndex <= maxIndex) { // Add 1 extra delay after last Kitten is spinning
							kittenSpinners[kittenSpinnerIndex].BeginSpinning(this, waypoint.transform.position);
							kittenSpinnerIndex++;

							timer.SetNewDuration(delayBetweenKittenSpins);
						}

						// Checks the second spinner in list order, so the camera heads down to the
						// waypoint over 2.5 s while the rest are still spinning.
						if(needToMoveCameraDown && kittenSpinners[1].IsDone) {
							needToMoveCameraDown = false;

							float duration = 2.5f;
							game.cutscene.LerpCamera(waypoint.transform.position, duration, SmoothStepType.Double);
						}

						// The phase ends when the last spinner in list order reports done. Shaking
						// and the spiralling sound stop here, while the casting background runs on
						// until teardown.
						if(kittenSpinners[maxIndex].IsDone) {
							StopShakingThings();

							// Stop Sound:
							if(soundInstance_kittensSpiralling) {
								// If we call this twice on the same instance, we get errors about a "sound already having a parent". We need to verify the sound still exists, first.
								soundInstance_kittensSpiralling.ReturnToPool();
								soundInstance_kittensSpiralling = null;
							}
							step.Finish();
						}
					}
					break;
				}
				case Phase_PauseAfterKittensAreGone: {
					if(step.ShouldStartNow) {
						// 1.55 s of stillness before the camera returns.
						timer.SetNewDuration(1.55f);
					} else {
						if(timer.IsDone) {
							step.Finish();
						}
					}
					break;
				}
				case Phase_CameraMovesBackToTallowmere: {
					if(step.ShouldStartNow) {
						float duration = 1.35f;
						game.cutscene.LerpCamera(tallowmere.body.centerPoint.position, duration, SmoothStepType.Double);

						// The first closing line shows as the camera starts back, and the index
						// moves past it.
						dialogueBox.ShowDialogue(tallowmere, finalSentences[finalSentenceIndex]);
						finalSentenceIndex++;
						tallowmere.body.FlipTowardsPositionX(1000);

						timer.SetNewDuration(duration);
					} else {
						// Input only counts after the 1.35 s camera move, so a press during the
						// move doesn't skip a line.
						if(timer.IsDone) {
							if(dialogueBox.IsDoneAndUserWantsToProceed) {
								if(finalSentenceIndex < finalSentences.Length) {
									// Show next sentence:
									dialogueBox.ShowDialogue(tallowmere, finalSentences[finalSentenceIndex]);
									finalSentenceIndex++;
								} else {	
									sound_11_cutsceneFinish.PlaySoundEffect();
									dialogueBox.FadeOutDialogueBox();
									game.cutscene.BeginFadingToBlack(CutsceneFinishType.Natural);
									// Stops Update so this phase isn't run again; the rest of the
									// teardown is left to _OnCutsceneFinishedFadingToBlack.
									this.enabled = false;
								}
							}
						}
					}

					break;

				}
			}
		}

		/// <summary>
		/// Runs both at the end of the spin phase and in teardown. The null check makes the second
		/// sound return harmless, while camera and chain stop calls simply repeat.
		/// </summary>
		void StopShakingThings() {
			// Room Sound and Shaking:
			if(soundInstance_roomShaking) {
				// If we call this twice on the same instance, we get errors about a "sound already having a parent". We need to verify the sound still exists, first.
				soundInstance_roomShaking.ReturnToPool();
				soundInstance_roomShaking = null;
			}

			game.gameCamera.StopShakingConstantly();
			foreach(DungeonRoomObject_HomeRoomChain_Single chain in chains) {
				chain.StopShaking();
			}
		}

		/// <summary>
		/// Shared teardown for natural and skipped endings, so it must undo whatever any phase may
		/// have started.
		/// </summary>
		protected override void _OnCutsceneFinishedFadingToBlack(CutsceneFinishType finishType) {
			StopShakingThings();

			bool stopCutsceneFinishSound = finishType == CutsceneFinishType.Skip;
			StopSoundInstances(stopCutsceneFinishSound);

			// Tallowmere face back
			tallowmere.body.FacePositionXImmediately(1000);

			// Waypoint
			waypoint.SetStyle(WaypointStyle.Default);

			DestroyProjectiles();

			// Important: Must deactivate each kitten spinner.
			foreach(HomeRoomKittenSpinner kittenSpinner in kittenSpinners) {
				// Spinners are disabled components added in OnStart; each is deactivated so none
				// keeps moving its kitten after the cutscene.
				kittenSpinner.SetInactiveIfNeeded();
			}

			// Black Smoke:
			game.waypointBlackSmokeParticles.gameObject.SetActive(false);

			// Worldevent to close the door
			WorldEvent.EnsureHomeRoomDoorIsUp(game.currentGameStruct);
		}

		/// <summary>
		/// Destroys each projectile's GameObject, then empties the list, so a later run never reads
		/// destroyed entries.
		/// </summary>
		void DestroyProjectiles() {
			foreach(CutsceneProjectile proj in cutsceneProjectiles) {
				Destroy(proj.gameObject);
			}
			cutsceneProjectiles.Clear();
		}
	}
}
