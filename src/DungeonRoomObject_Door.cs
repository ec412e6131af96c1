/*
 * Door component that handles a creature's attempt to open it and animates the opening from the
 * state held in its DungeonRoomObjectStruct_Door. With a usable key, a press sends a request to
 * the server when online or runs the opening sequence directly when offline. Without one, it plays
 * shake, sound and warning feedback. SetDoorState moves through Closed, Unlocking, Opening and
 * Open, and Update advances the timed states, sliding the door top from positionA to positionB.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomObject_Door : DungeonRoomObject
	{
		[Header("DungeonRoomObject: Door")]
		public SpriteRenderer mainSpriteRenderer;
		public Interactable interactable;
		public Transform topContainer;
		public float unlockingDuration;
		public float openingDuration;
		public SoundEffectProfile soundProfile_doorUnlock;
		public Transform keyHolePoint;
		public ParticleSystem grindParticles;
		public ParticleSystem grindParticles_white;
		public AnimationCurve grindParticleCurve;
		public SoundEffectProfile doorOpeningSoundProfile;
		public ParticleSystem circleParticleSystem;
		public ParticleSystem circleParticleSystem_white;
		public SoundEffectProfile errorSoundProfile;

		[Header("Shaker")]
		public Shaker rattleShaker;

		[Header("Positions")]
		public Vector3 positionA;
		public Vector3 positionB;


		[Header("Assigned @ Runtime")]
		public DungeonRoomObjectStruct_Door doorStruct;

		public override DungeonRoomObjectStruct CreateObjectStructFromReader(NetDataReader reader) { return new DungeonRoomObjectStruct_Door(reader); }
		public override DungeonRoomObject_Door ThisDoor { get { return this; } }
		public bool IsClosed { get { return doorStruct.doorState == DoorState.Closed; } }

		public override string Name { get { return GetString("Interactable_RustyDoor"); } }
		public override string GetInteractableActionStringForCreature(Creature creature) { return GetString(creature.IsHoldingKey ? "COMMON_Open" : "DungeonRoomObject_KeyRequired"); }
		public override void OnCreaturePressedActionToInteract(Creature creature)
		{
			if(doorStruct.doorState == DoorState.Closed)
			{
				Player player = creature.player;

				if(player) { player.AddVibration_GenericInteraction(); }

				if(creature.IsHoldingKey && Key.CanOpenDoor(creature, this))
				{
					if(device.IsOnline)
					{
						// The door's NetID goes into the waiting set, so further presses are
						// ignored while it stays there. With fewer than two player structs the
						// request is refused with a wait message.
						if(device.objectStructNetIDsWeAreWaitingFor.Contains(doorStruct.netID)) { return; }

						if(game.currentGameStruct.netIDDatabase.playerStructs.Count < 2)
						{
							game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("HUD_PleaseWaitForAnotherPlayer"));
							return;
						}

						device.objectStructNetIDsWeAreWaitingFor.Add(doorStruct.netID);
						var message = new NetworkStruct_NetID_NetID(creature.creatureStruct.netID, doorStruct.netID);
						network.message_interactWithDungeonRoomObject.SendToServer(message);
					}
					else
					{
						// Offline, the key is used up as the door opens.
						bool consumeTemporaryItem = true;
						doorStruct.DoOpeningSequence(creature.creatureStruct, consumeTemporaryItem);
					}
				}
				else
				{
					creature.body.shaker.Shake(0.25f);
					ShakeDoor();

					if(player)
					{
						// Camera shake needs the option on and exactly one human player; UI shake
						// needs the option on and a HUD.
						if(game.option_shakeCameraOnHit.IsEnabled && game.TotalHumanPlayers == 1)
							game.gameCamera.Shake(false, false, ShakeAmount.Regular, false);

						HUD hud = player.hud;
						if(hud && game.option_shakeUIOnHit.IsEnabled)
							hud.ShakeAllPanels(player);

						errorSoundProfile.PlaySoundEffect();

						game.canvas_miniWarnings.ShowWarning(db.GetLanguageString(FindTheKey_StringID));
					}
				}
			}
		}

		string FindTheKey_StringID
		{
			get
			{
				// Inside a kitten chamber the message names the key this door needs: golden for a
				// regular door, white for a special one.
				if(game.currentGameStruct.CurrentDungeonRoomStruct.isKittenChamber)
				{
					if(!doorStruct.IsSpecialDoor) { return "HUD_FindTheGoldenKey"; }
					else { return "HUD_FindTheWhiteKey"; }
				}

				return "HUD_FindTheKey";
			}
		}

		public void ShakeDoor() { rattleShaker.Shake(0.3f); }

		public override void DoOpeningSequence(Creature creature)
		{
			// Entering Unlocking starts the unlock timer and enables Update. The keyhole then
			// emits 14 burst particles and one circle, using the white systems for a special door.
			SetDoorState(DoorState.Unlocking);

			soundProfile_doorUnlock.PlaySoundEffect();


			var keyHolePosition = (Vector2)keyHolePoint.position;

			if(doorStruct.IsSpecialDoor)
			{
				game.keyDoorUnlockParticles_white.EmitAtPosition(14, keyHolePosition);
				circleParticleSystem_white.EmitAtPosition(1, keyHolePosition);
			}
			else
			{
				game.keyDoorUnlockParticles.EmitAtPosition(14, keyHolePosition);
				circleParticleSystem.EmitAtPosition(1, keyHolePosition);
			}

			creature.body.currentInteractable = null;

			// A set sequence id starts its scripted sequence as soon as unlocking begins.
			var sequenceID = doorStruct.scriptedSequenceIDToExecuteOnOpen;
			if(sequenceID != ScriptedSequenceID.Null)
				ScriptedSequence.StartScriptedSequence(sequenceID, BlessingID.Null, null);
		}

		public override bool MustBeGrounded { get { return true; } }
		ParticleSystem GrindParticles { get { return doorStruct.IsSpecialDoor ? grindParticles_white : grindParticles; } }

		void Update()
		{
			// Runs only while the component is enabled, which SetDoorState turns on for Unlocking
			// and Opening. A finished unlock timer moves straight to Opening and starts the grind
			// effects.
			switch(doorStruct.doorState)
			{
				case DoorState.Unlocking:
					if(doorStruct.timer.IsDone)
					{
						SetDoorState(DoorState.Opening);
						GrindParticles.Play();
						doorOpeningSoundProfile.PlaySoundEffect();
					}
					break;

				case DoorState.Opening:
				{
					var timer = doorStruct.timer;
					float percent = timer.PercentageDoneSmoothStep;
					topContainer.localPosition = Vector3.Lerp(positionA, positionB, percent);

					// Position uses the smoothed percentage, while emission uses the linear one.
					// For example, a curve value of 0.4 sets an emission rate of 40.
					float grindParticlePercent = grindParticleCurve.Evaluate(timer.PercentageDone) * 100f;
					GrindParticles.SetEmissionRate(grindParticlePercent);

					if(timer.IsDone)
					{
						SetDoorState(DoorState.Open);
						StopParticles();
					}

					break;
				}
			}
		}

		private void StopParticles() { GrindParticles.Stop(false, ParticleSystemStopBehavior.StopEmitting); }

		public void SetDoorState(DoorState newDoorState, TimerData newTimerData = null)
		{
			// The new state is stored first so the Update call below reads it. A Null state is
			// treated as Closed.
			doorStruct.doorState = newDoorState;

			if(newDoorState == DoorState.Null) { doorStruct.doorState = DoorState.Closed; }

			switch(doorStruct.doorState)
			{
				case DoorState.Closed:
					interactable.SetActiveIfNeeded();
					topContainer.localPosition = positionA;
					enabled = false;
					break;

				case DoorState.Unlocking:
					interactable.SetInactiveIfNeeded();
					doorStruct.timer.SetNewDuration(unlockingDuration);
					enabled = true;
					// The immediate Update applies the first step of the new state in this frame
					// rather than waiting for the next one.
					Update();
					break;

				case DoorState.Opening:
					interactable.SetInactiveIfNeeded();
					doorStruct.timer.SetNewDuration(openingDuration);
					foreach(var player in game.activeHumanPlayers) { player.AddVibration_DoorOpeningGradual(openingDuration); }
					enabled = true;
					Update();
					break;

				case DoorState.Open:
					StopParticles();
					interactable.SetInactiveIfNeeded();
					topContainer.localPosition = positionB;
					enabled = false;
					break;
			}

			// Imported timer data is applied after the switch so it replaces the full duration
			// just set, letting a door synced mid-animation resume from the received progress.
			if(newTimerData != null) { doorStruct.timer.ImportTimerData(newTimerData); }
		}
	}
}
