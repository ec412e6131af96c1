/*
 * Runs a three-second hold-to-revive on a downed creature. The reviver hops at shrinking
 * intervals, the target shakes, a blip rises in pitch and a bar fills. A player letting go of
 * interact cancels the revive and re-enables the trigger. Finishing asks the server to revive when
 * online, or revives locally otherwise. Start and cancel go to other peers on
 * message_startRevivingCreature, with byte 0 for start and 1 for cancel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class CreatureReviveTrigger : InteractableObject {
		[Header("Creature Revive Trigger")]
		public Canvas canvas;
		public RectTransform mainRectTransform;
		public Text text_visible;
		public RectTransform rectTransform_frontBar;
		public Scaler scaler;
		public SoundEffectProfile blipSound;
		public SoundEffectProfile doneSound;
		[Header("Assigned @ Runtime")]
		public Creature creatureToRevive;
		public Creature creaturePerformingRevive;

		public Timer timer = new Timer();
		public Timer hopTimer = new Timer();
		private const float TimerDuration = 3f;
		private const float HopTimerDuration = 0.425f;
		private const float ShakeDuration = 0.2f;
		private const float BlipPitchMin = 0.5f;
		private const float BlipPitchMax = 1.5f;

		/// <summary>
		/// Returns null, so no prompt is shown, when either creature, the target's struct or its
		/// owning player struct is missing. Otherwise it puts the player's name into the [name]
		/// token of the localized text.
		/// </summary>
		public override string GetInteractableActionStringForCreature(Creature creature) {
			if (!creatureToRevive || !creature) {
				return null;
			}
			CreatureStruct creatureToReviveStruct = creatureToRevive.creatureStruct;
			if (creatureToReviveStruct == null) {
				return null;
			}
			PlayerStruct playerStruct = creatureToReviveStruct.ParentPlayerStruct;
			if (playerStruct == null) {
				return null;
			}
			return New.StringBuilder(GetString("COMMON_HoldToReviveName")).Replace("[name]", playerStruct.Name).ToString();
		}

		public override void OnCreaturePressedActionToInteract(Creature otherCreature) {
			StartReceivingRevival(otherCreature, true);
		}

		public void StartReceivingRevival(Creature fromOtherCreature, bool sendNetworkMessage) {
			// Only one reviver at a time: an interact while a revive is running is ignored.
			if (creaturePerformingRevive || !fromOtherCreature) {
				return;
			}
			text_visible.text = GetString("COMMON_Reviving").ToUpper();
			transform.rotation = Quaternion.identity;
			creaturePerformingRevive = fromOtherCreature;
			CreatureState.AffectCreature(db2.creatureState_revivingCreature, creaturePerformingRevive, -1f);
			// With sendNetworkMessage false nothing is broadcast; the local interact path passes
			// true.
			if (sendNetworkMessage && device.IsOnline) {
				NetworkStruct_NetID_NetID_Byte message = new NetworkStruct_NetID_NetID_Byte(creaturePerformingRevive.creatureStruct.netID, creatureToRevive.creatureStruct.netID, 0);
				network.message_startRevivingCreature.SendToOthers(message);
			}
			CreatureBody body = creaturePerformingRevive.body;
			CreatureBody otherBody = creatureToRevive.body;
			// Both labels get a Revival hide reason, and DisableAllTheThings removes these two
			// again.
			otherBody.currentNameLabel.AddThingToHideLabel(ThingHidingLabel.Revival);
			body.currentNameLabel.AddThingToHideLabel(ThingHidingLabel.Revival);
			scaler.BeginScaling();
			timer.SetNewDuration(TimerDuration);
			hopTimer.SetNewDuration(HopTimerDuration);
			body.hopper.Hop();
			otherBody.shaker.Shake(ShakeDuration);
			blipSound.PlaySoundEffect(BlipPitchMin);
			enabled = true;
			canvas.SetActiveIfNeeded();
			// Running Update immediately draws the empty bar and applies the hold check on the
			// first frame.
			Update();
			VibratePlayers();
		}

		void DisableBehaviourAndCanvas() {
			enabled = false;
			canvas.SetInactiveIfNeeded();
		}

		void Update() {
			if (!creaturePerformingRevive) {
				DisableBehaviourAndCanvas();
				return;
			}
			Player playerPerformingRevive = creaturePerformingRevive.player;
			// A reviver that is not controlled by a player has no hold to check, so it continues
			// until the timer ends.
			if (playerPerformingRevive && !playerPerformingRevive.interact.isHeld) {
				DisableBehaviourAndCanvas();
				bool tellServerAboutPrematureExit = true;
				DisableAllTheThings(tellServerAboutPrematureExit);
				EnableTrigger();
				return;
			}
			float percentage = timer.PercentageDone;
			rectTransform_frontBar.anchorMax = new Vector2(percentage, 1f);
			bool haveShaken = false;
			if (hopTimer.IsDone) {
				creaturePerformingRevive.body.hopper.Hop();
				// The gap between hops shrinks from 0.425 to 0.2 seconds as progress rises. At
				// 50%, the next hop comes after Lerp(0.425, 0.2, 0.5) = 0.3125 seconds.
				float durationLerp = Mathf.Lerp(HopTimerDuration, ShakeDuration, percentage);
				hopTimer.SetNewDuration(durationLerp);
				creatureToRevive.body.shaker.Shake(ShakeDuration);
				haveShaken = true;
				VibratePlayers();
			}
			bool staySubmissive;
			if (timer.IsDone) {
				staySubmissive = true;
				NetID revivingPlayerNetID;
				// A reviver without a player reports NetID.zero and earns no account credit.
				if (creaturePerformingRevive.player) {
					revivingPlayerNetID = creaturePerformingRevive.player.playerStruct.netID;
					game.account.OnRevivedTeammate();
				} else {
					revivingPlayerNetID = NetID.zero;
				}
				// Online, the server performs the revive. Offline, the target is revived here,
				// using the reviving player's struct looked up by NetID.
				if (device.IsOnline) {
					NetworkStruct_NetID_NetID message = new NetworkStruct_NetID_NetID(creatureToRevive.creatureStruct.netID, revivingPlayerNetID);
					network.message_reviveCreature.SendToServer(message);
				} else {
					PlayerStruct playerStruct = game.currentGameStruct.netIDDatabase.GetPlayerStruct(revivingPlayerNetID);
					creatureToRevive.OnRevived(playerStruct);
				}
				bool tellServerAboutPrematureExit = false;
				DisableAllTheThings(tellServerAboutPrematureExit);
				// Clearing haveShaken stops the blip on the completion frame.
				haveShaken = false;
			} else {
				staySubmissive = false;
			}
			if (haveShaken) {
				// Pitch follows progress from 0.5 at the start to 1.5 at the end; at 50% it is
				// 1.0.
				float blipPitch = Mathf.Lerp(BlipPitchMin, BlipPitchMax, percentage);
				blipSound.PlaySoundEffect(blipPitch);
			}
			// Once the target has health, the revive state is torn down. On the completion frame
			// the reviver reference is already null, so no cancel message goes out.
			if (creatureToRevive != null && creatureToRevive.creatureStruct.currentHealth > 0u) {
				DisableAllTheThings(staySubmissive);
			}
		}

		/// <summary>
		/// Only player-controlled creatures receive the vibration.
		/// </summary>
		void VibratePlayers() {
			if (creaturePerformingRevive) {
				Player playerA = creaturePerformingRevive.player;
				if (playerA) {
					playerA.AddVibration_RevivalHump();
				}
			}
			if (creatureToRevive) {
				Player playerB = creatureToRevive.player;
				if (playerB) {
					playerB.AddVibration_RevivalHump();
				}
			}
		}

		/// <summary>
		/// Removes both Revival hide reasons and the reviver's RevivingCreature state, then clears
		/// the reviver and deactivates the trigger. The cancel message needs both NetIDs, so it is
		/// dropped if either creature is missing.
		/// </summary>
		void DisableAllTheThings(bool tellServerAboutPrematureExit) {
			if (creatureToRevive) {
				creatureToRevive.body.currentNameLabel.RemoveThingToShowLabel(ThingHidingLabel.Revival);
			} else {
				tellServerAboutPrematureExit = false;
			}
			if (creaturePerformingRevive) {
				creaturePerformingRevive.body.currentNameLabel.RemoveThingToShowLabel(ThingHidingLabel.Revival);
				creaturePerformingRevive.RemoveCreatureState(CreatureStateID.RevivingCreature);
			} else {
				tellServerAboutPrematureExit = false;
			}
			if (tellServerAboutPrematureExit && device.IsOnline) {
				NetworkStruct_NetID_NetID_Byte message = new NetworkStruct_NetID_NetID_Byte(creaturePerformingRevive.creatureStruct.netID, creatureToRevive.creatureStruct.netID, 1);
				network.message_startRevivingCreature.SendToOthers(message);
			}
			creaturePerformingRevive = null;
			// Cancel paths call EnableTrigger right after this, while a finished revive leaves the
			// trigger off.
			DisableTrigger();
		}

		/// <summary>
		/// Cancels a revive reported by another peer without sending a message back, and makes the
		/// trigger usable again.
		/// </summary>
		public void StopPrematurelyFromNetworkMessage() {
			DisableBehaviourAndCanvas();
			bool tellServerAboutPrematureExit = false;
			DisableAllTheThings(tellServerAboutPrematureExit);
			EnableTrigger();
		}

		/// <summary>
		/// The trigger starts hidden until EnableTrigger is called.
		/// </summary>
		public void OnInstantiated() {
			gameObject.SetInactiveIfNeeded();
			canvas.SetInactiveIfNeeded();
		}

		public void EnableTrigger() {
			gameObject.SetActiveIfNeeded();
		}

		public void DisableTrigger() {
			SetInactiveIfNeeded();
		}
	}
}
