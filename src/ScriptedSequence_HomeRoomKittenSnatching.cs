/*
 * Plays a home-room cutscene in which ruskarro walks to the east door, breaks it into gibs, walks
 * in and waits for the player. Seven minions then enter one at a time, each fetches a paired
 * kitten and carries it back to the spawn point. OnStart creates the minions inactive and ruskarro
 * active near the door, recording which kitten each minion is after. Update runs one phase per
 * frame through step, sharing one timer; the final phase never calls step.Finish.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using Tallowmere2;

namespace Tallowmere2 {
	public class ScriptedSequence_HomeRoomKittenSnatching : ScriptedSequence {

		[Header("Snatching Sequence")]
		public float movementSpeedOverride = 5f;
		public Timer timer = new Timer();
		/// <summary>
		/// Passed to the door gibs as their corpse velocity.
		/// </summary>
		public Vector2 extraDoorVelocity;

		[Header("Assigned @ Runtime")]
		public Creature ruskarro;
		public Creature minion01; // Bandit
		public Creature minion02; // CrescentWarrior
		public Creature minion03; // Conductor
		public Creature minion04; // Archer
		public Creature minion05; // FireSpitter
		public Creature minion06; // Leaper
		public Creature minion07; // Bushido

		/// <summary>
		/// Array order is the order minions enter in.
		/// </summary>
		public Creature[] minions;
		Vector2 spawnPosition;
		int minionIndex;

		  // Key is a Minion, Value is a Kitten that is requesting this minion.
		  Dictionary<Creature,Creature> dict_minions_kittens = new Dictionary<Creature,Creature>();

		/// <summary>
		/// Values run 0 to 7 in playing order and are matched against step.phase.
		/// </summary>
		private const ushort Phase_RuskarroWalkingToDoor = 0;
		private const ushort Phase_RuskarroRustlingDoor = 1;
		private const ushort Phase_RuskarroBreakingDoor = 2;
		private const ushort Phase_RuskarroWalkingIn = 3;
		private const ushort Phase_RuskarroTalking01 = 4;
		private const ushort Phase_MinionsEntering = 5;
		private const ushort Phase_MinionsFetchingKittens = 6;
		private const ushort Phase_RuskarroExiting = 7;

		public override void OnStart(Vector2 triggerWorldPoint, BlessingID blessingID, PedestalStruct pedestalStruct) {

			db.gameState_showingCutscene.AddToStack();

			// Drops minion–kitten pairs from a previous run before new minions are added.
			dict_minions_kittens.Clear();

			// Calculate spawn position:
			Vector2 doorPosition = GameObject.FindWithTag("Door_East_2").transform.position;
			// Everyone spawns 6 units east of the door; CreateMinion then drops the spawn point by
			// one unit.
			float spawmPosition_X_Offset = 6.0f; // pixels
			spawnPosition = new Vector2(doorPosition.x + spawmPosition_X_Offset, doorPosition.y);

			// Minions stay hidden until MakeCreatureGoToKitten activates each one in turn.
			bool setActive = false;

			string kittenTag;
			kittenTag = "Kitten09"; minion01 = CreateMinion(CreaturePrefabID.Enemy_Bandit, spawnPosition, setActive, kittenTag);
			kittenTag = "Kitten04"; minion02 = CreateMinion(CreaturePrefabID.Enemy_CrescentWarrior, spawnPosition, setActive, kittenTag);
			kittenTag = "Kitten08"; minion03 = CreateMinion(CreaturePrefabID.Enemy_Conductor, spawnPosition, setActive, kittenTag);
			kittenTag = "Kitten03"; minion04 = CreateMinion(CreaturePrefabID.Enemy_Archer, spawnPosition, setActive, kittenTag);
			kittenTag = "Kitten07"; minion05 = CreateMinion(CreaturePrefabID.Enemy_FireSpitter, spawnPosition, setActive, kittenTag);
			kittenTag = "Kitten02"; minion06 = CreateMinion(CreaturePrefabID.Enemy_Leaper, spawnPosition, setActive, kittenTag);
			kittenTag = "Kitten06"; minion07 = CreateMinion(CreaturePrefabID.Enemy_Bushido, spawnPosition, setActive, kittenTag);
			// A null tag means ruskarro gets no speed override and no dictionary entry.
			ruskarro = CreateMinion(CreaturePrefabID.Boss_Ruskarro, spawnPosition, true ,null);

			minions = new Creature[] { minion01, minion02, minion03, minion04, minion05, minion06, minion07 };

			// INIT:
			step = new ScriptedSequenceStep();
			this.enabled = true;

		}

		private void Update() {
			switch(step.phase) {
				case Phase_RuskarroWalkingToDoor: {
					if(step.ShouldStartNow) {
						
						// 6 − 4 puts ruskarro 2 units east of the door, in front of it.
						Vector2 destination = spawnPosition + new Vector2(-4.0f, 0); // 4 tiles away
						ruskarro.ai.AStar_BeginNavigatingToSpecificWorldPoint(destination);
					} else {
						
						if(ruskarro.ai.HasReachedDestination) {
							step.Finish();
						}

					}
					break;
				}
				case Phase_RuskarroRustlingDoor: {
					if(step.ShouldStartNow) {
						
						timer.SetNewDuration(0.5f);

					} else {

						if(timer.IsDone) {
							step.Finish();
						}
					}

					break;
				}
				case Phase_RuskarroBreakingDoor: {
					if(step.ShouldStartNow) {
						
						GameObject door = GameObject.FindWithTag("Door_East_2");
						GibContainer gibContainer = db.GetGibContainer(GibID.DoorGib01);

						Vector2 doorPosition = door.transform.position;

						// Gibs are written into this blob (assignGibToGibStruct) and imported only
						// if at least one was added.
						NetworkedRoomStructBlob roomStructBlob = new NetworkedRoomStructBlob(game.dungeonRoom.CurrentDungeonRoomStruct);

						gibContainer.InstantiateCorpseGibs(
							worldPosition: doorPosition,
							corpseWasFacingWest: false,
							assignGibToGibStruct: true,
							gibBlob: roomStructBlob,
							makeGibFly: true,
							fromPosition: new Vector2(doorPosition.x + 2, doorPosition.y),
							corpseVelocity: extraDoorVelocity,
							corpsePosition: doorPosition,
							extraYForce: 0,
							corpseWasElite: false,
							parentCreatureBodyCenterPoint: null
						);

						if(roomStructBlob.gibStructs.Count > 0) { // Should be at least 1 gib.
							game.currentGameStruct.netIDDatabase.ImportRoomBlob(roomStructBlob);
						}

						// The door is hidden after its gibs spawn at its position.
						door.SetActive(false);
						db2.doorReceiveDamageSoundProfile.PlaySoundEffect();

						timer.SetNewDuration(1);
					} else {
						if(timer.IsDone) {
							step.Finish();
						}
					}

					break;
				}
				case Phase_RuskarroWalkingIn: {
					if(step.ShouldStartNow) {

						Vector2 destination = spawnPosition + new Vector2(-8f, 0); // 8 tiles away
						ruskarro.ai.AStar_BeginNavigatingToSpecificWorldPoint(destination);
					} else {

						if(ruskarro.ai.HasReachedDestination) {
							step.Finish();
						}
					}	
					break;
				}
				case Phase_RuskarroTalking01: {
					if(step.ShouldStartNow) {
					} else {

						// Needs both an idle speech bubble and any player holding a main button;
						// the break stops after the first such player.
						if(ruskarro.body.voiceBox.speechBubble.IsIdle) {

							foreach(Player player in game.activeHumanPlayers) {
								if(player.AnyMainButtonIsDown) {
									ruskarro.body.voiceBox.speechBubble.FadeOut();
									step.Finish();
									break;
								}
							}


						}
					}

					break;
				}
				case Phase_MinionsEntering: {
					if(step.ShouldStartNow) {
						minionIndex = 0;
						timer.SetNewDuration(0.1f);
					} else {
						// The first minion leaves after 0.1 s and each next one 0.55 s later; the
						// phase ends right after the seventh is sent.
						if(timer.IsDone) {
							MakeCreatureGoToKitten(minions[minionIndex]);

							minionIndex++;
							timer.SetNewDuration(0.55f);
							if(minionIndex >= minions.Length) {
								step.Finish();
							}
						}
					}
					break;
				}
				case Phase_MinionsFetchingKittens: {
					if(step.ShouldStartNow) {
					} else {
						
						// Counted again each frame. A minion's first arrival, at its kitten, finds
						// no item: the kitten object is hidden, the minion is given the Kitten
						// item and sent back to spawnPosition. Its second arrival finds the item
						// and counts as back.
						int numMinionsBackInPosition = 0;
						foreach(Creature minion in minions) {
							if(minion.ai.HasReachedDestination) {

								// Check if it has already welp's thing in its hands:
								bool alreadyLugging = minion.creatureStruct.currentTemporaryItemPrefab;

								if(!alreadyLugging) { // Should AT LEAST enter here!
									ExtensionMethods.SetInactiveIfNeeded(dict_minions_kittens[minion].gameObject);
									TemporaryItem temporaryItem = db.GetTemporaryItem(TemporaryItemID.Kitten);
									minion.creatureStruct.currentTemporaryItemPrefab = temporaryItem;
									minion.HoldTemporaryItemIfNeeded();
									minion.ai.AStar_BeginNavigatingToSpecificWorldPoint(spawnPosition);
								} else {
									numMinionsBackInPosition++;
								}
							}
						}

						// Ends only when all seven have returned carrying their kittens.
						if(numMinionsBackInPosition == minions.Length) {
							step.Finish();
						}
					}
					break;
				}
				case Phase_RuskarroExiting: {
					if(step.ShouldStartNow) {
						// Ruskarro walks back to the spawn point, 6 units east of the door.
						ruskarro.ai.AStar_BeginNavigatingToSpecificWorldPoint(spawnPosition);
					} else {
						if(ruskarro.ai.HasReachedDestination) {
							Debug.LogError("foo fix this");
							// NOTE: Do not reset the step. A final step will forcefully finish the cutscene.
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Activates the minion and sends it after its paired kitten's centre point; a creature
		/// with no entry in the dictionary would make the lookup throw.
		/// </summary>
		void MakeCreatureGoToKitten(Creature minion) {
			minion.SetActiveIfNeeded();
			Creature targetKitten = dict_minions_kittens[minion];
			minion.ai.AStar_BeginNavigatingToSpecificTransform(targetKitten.body.centerPoint);
		}


		/// <summary>
		/// Builds the creature's struct, imports it into the networked ID database through a room
		/// blob, then instantiates it. It sets whether the creature starts active, moves its
		/// collider to layer 12, and pairs it with the tagged kitten. Only creatures given a kitten
		/// tag get movementSpeedOverride.
		/// </summary>
		Creature CreateMinion(CreaturePrefabID creaturePrefabID, Vector2 worldPosition, bool setActive, string kittenTag) {
			NetIDDatabase netIDDatabase = game.currentGameStruct.netIDDatabase;
			NetworkedRoomStructBlob roomStructBlob = new NetworkedRoomStructBlob(game.dungeonRoom.CurrentDungeonRoomStruct);

			CreaturePrefab creaturePrefab = db.GetCreaturePrefabByID(creaturePrefabID);

			// worldPosition is a copy of the Vector2, so the caller's spawnPosition is not
			// lowered.
			worldPosition.y--;

			CreatureStruct creatureStruct = new CreatureStruct(game.currentGameStruct, creaturePrefab, creaturePrefab.CreatureBody, creaturePrefab.characterClass, Vector2.zero, worldPosition, uint.MaxValue,
				newGibIDsToSpawnOnDeath: null,
				newVelocity: Vector2.zero,
				newFacingWest: true,
				0, 0, 0, 1,
				newIsElite: false, NetID.zero, 0, db.faction_dark,
				newIsBoss: false,
				newSpawnType: CreatureSpawnType.Regular
			);

			if(Has.Length(kittenTag)) {
				creatureStruct.movementSpeedOverride = movementSpeedOverride;
			}

			roomStructBlob.creatureStructs.Add(creatureStruct);

			netIDDatabase.ImportRoomBlob(roomStructBlob);

			bool startRollupBehaviour = false;
			Creature creature = Creature.InstantiateCreature(creatureStruct, game.seedFactory_generic, startRollupBehaviour);
			creature.gameObject.SetActive(setActive);

			// Change layer from nonColliding to Enemy 
			creature.body.MainCreatureCollider.gameObject.layer = 12;

			if(Has.Length(kittenTag)) {
				Creature kitten = GameObject.FindWithTag(kittenTag).GetComponent<Creature>();
				// Adding a creature that is already a key would throw, but each call passes a
				// newly made creature.
				dict_minions_kittens.Add(creature, kitten);
			}
			return creature;
		}

		void AssignRecordingToCreature(Creature creature, string assetID) {
			InputActionRecording record = StreamingAssets.GetInputActionRecording(assetID);
			creature.recordPlayer.PlayRecording(record);
		}
	}
}
