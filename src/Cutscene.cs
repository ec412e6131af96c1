/*
 * Runs cutscene presentation as a state machine advanced in Update. ShowBlackBars grows letterbox
 * bars over 0.9 seconds and zooms the camera in. The scripted sequence then plays while skip input
 * is watched. BeginFadingToBlack fades an overlay to black and holds it for half the ending
 * duration. It then restores the normal camera and HUD, fades the overlay out and pops the
 * showing-cutscene game state. blackBarTimer is reused for each of these stages. Online, the host
 * or captain tells the server when the cutscene starts and when it ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class Cutscene : TallowBehaviour
	{
		[Header("Cutscene")]
		public Canvas canvas;
		public DialogueBox dialogueBox;
		public Image blackOverlay;
		public Color blackOverlay_fullColor;
		public Color blackOverlay_nullColor;

		[Header("Online Stuff")]
		public Text text_playersWantToSkip;
		public ColorLerper colorLerper_playersWantToSkip;

		[Header("Black Bars")]
		public RectTransform rectTransform_blackBarTop;
		public RectTransform rectTransform_blackBarBottom;
		public const float BlackBarDuration = 0.9f;
		const float EndingDuration_Normal = 0.6f;
		const float BarHeight = 125.0f;

		[Header("Assigned @ Runtime")]
		public CutsceneState state;
		public Timer cameraTimer = new Timer();
		public Timer blackBarTimer = new Timer();
		[SerializeField] bool movingCamera;
		/// <summary>
		/// Start and end points of a camera lerp. cameraPositionB is overwritten every frame while
		/// transformToFollow is set.
		/// </summary>
		Vector2 cameraPositionA, cameraPositionB;
		SmoothStepType smoothStepType;
		public Transform transformToFollow;
		public bool hasVotedToSkip;
		public CutsceneFinishType currentFinishType;



		/// <summary>
		/// A Natural finish takes 0.6 seconds per fade and every other finish type takes 0.3
		/// seconds.
		/// </summary>
		public float EndingDuration
		{
			get
			{
				switch (currentFinishType)
				{
					case CutsceneFinishType.Natural: return EndingDuration_Normal;
				}
				return 0.30f;
			}
		}

		public bool IsMovingCamera
		{
			get
			{
				return movingCamera;
			}
		}

		public bool IsFadingToBlack
		{
			get
			{
				return (state == CutsceneState.Ending || state == CutsceneState.BlackPause);
			}
		}

		/// <summary>
		/// Hides the canvas and stops Update without changing state.
		/// </summary>
		public void HardResetCutscene()
		{
			canvas.SetInactiveIfNeeded();
			transformToFollow = null;
			enabled = false;
		}

		public void ShowBlackBars()
		{
			currentFinishType = CutsceneFinishType.Natural;

			game.currentGameStruct.ResetOnlineCutsceneInfo();
			foreach (var player in game.activeHumanPlayers)
			{
				var creature = player.creature;
				if (creature)
				{
					creature.CurrentWeapon?.OnCutsceneStarted();
				}
			}
			network.waitingToHurryDialogue = false;
			hasVotedToSkip = false;

			// Online stuff
			if (device.IsOnline)
			{
				network.stoneOfDiashan_cutsceneData = NetworkStruct_StoneOfDiashan_CutsceneData.Empty;
				if (device.IsHostOrCaptain)
				{
					// The message carries four values: the first active human player's netID, the
					// action as a byte, the current scripted sequence id as a ushort (Null when
					// there is none) and NetID.zero as the dialogue to hurry.
					var netID = game.activeHumanPlayers[0].playerStruct.netID;
					var action = NetworkCutsceneAction.StartCutscene;
					var scriptedSequence = game.CurrentScriptedSequence;
					var idOfScriptedSequence = scriptedSequence ? scriptedSequence.id : ScriptedSequenceID.Null;
					var netIDOfDialogueToHurry = NetID.zero;
					var structToSend = new NetworkStruct_NetID_Byte_UShort_NetID(netID, (byte)action, (ushort)idOfScriptedSequence, netIDOfDialogueToHurry);
					network.message_manageCutscene.SendToServer(structToSend);
				}
			}

			UpdatePlayersWantToSkipText();
			blackOverlay.SetInactiveIfNeeded();
			game.bigRoomName.HideImmediately();
			dialogueBox.SetInactiveIfNeeded();
			canvas.gameObject.SetActive(true);
			game.hudCanvas.SetInactiveIfNeeded();
			enabled = true;
			state = CutsceneState.RevealingBlackBars;
			// Set back to scaled time here, because BeginFadingToBlack may have switched the timer
			// to unscaled time.
			blackBarTimer.useUnscaledTime = false;
			blackBarTimer.SetNewDuration(BlackBarDuration);

			var gameCamera = game.gameCamera;
			gameCamera.mode = GameCameraMode.Cutscene;
			gameCamera.ZoomInCameraForCutscene(BlackBarDuration);
			// Applies the first bar height and the skip check now rather than on the next frame.
			Update();
		}

		public void UpdatePlayersWantToSkipText()
		{
			if (device.IsOnline)
			{
				var gameStruct = game.currentGameStruct;
				int n = gameStruct.playerNetIDsThatWantToSkipCutscene.Count;
				if (n > 0)
				{
					string str = GetString("Network_XYPlayersWantToSkip");
					// Example: when 2 of 4 players have voted, the [x] and [y] placeholders become
					// 2 and 4.
					str = str.Replace("[x]", n.ToString());
					str = str.Replace("[y]", gameStruct.TotalPlayers.ToString());
					text_playersWantToSkip.text = str;
					text_playersWantToSkip.gameObject.SetActiveIfNeeded();
					colorLerper_playersWantToSkip.BeginLerping();
					return;
				}
			}
			// Offline, or online with no votes, the counter stays hidden.
			text_playersWantToSkip.gameObject.SetInactiveIfNeeded();
		}

		void SetBlackBarHeight(float newHeight)
		{
			// An x of 0 keeps each bar's width at the span of its anchors, so only the height
			// changes.
			Vector2 barSize = new Vector2(0.0f, newHeight);
			rectTransform_blackBarTop.sizeDelta = barSize;
			rectTransform_blackBarBottom.sizeDelta = barSize;
		}

		/// <summary>
		/// Returns true when a skip prompt opened this frame, which makes Update return before
		/// advancing. No prompt opens while input is already prevented or the dialogue box is
		/// active. Escape, or any player's start or main button, opens one.
		/// </summary>
		bool ShowPromptToSkipIfNeeded()
		{
			if (game.inputPreventer.enabled || dialogueBox.IsActive) return false;
			if (KeyCode.Escape.IsDown()) 
			{
				ShowPromptToSkip();
				return true;
			}
			else
			{
				foreach (var player in game.activeHumanPlayers)
				{
					var inputDevice = player.InputDevice;
					if (!inputDevice)
						continue;

					InputDeviceButton startButton = inputDevice.StartButton;
					if ((startButton && startButton.IsDown) || inputDevice.AnyMainButtonIsDown)
					{
						ShowPromptToSkip();
						return true;
					}
				}
			}
			return false;
		}

		void ShowPromptToSkip()
		{
			// Stop the game camera from responding to input while the prompt is showing.
			game.inputPreventer.PreventInput();

			// Don't show alert if we've already voted to skip during an online game
			if (device.IsOnline && hasVotedToSkip) { return; }

			// Show alert
			string questionLabel;
			Action action;
			// Pushing this game state does two things: BeginFadingToBlack then runs its fade on
			// unscaled time, and the Ending stage pops the state when the fade completes.
			db.gameState_promptingToSkipCutscene.AddToStack();
			if (device.IsOnline)
			{
				action = new Action_VoteToSkipCutscene();
				questionLabel = GetString("Cutscene_VoteToSkip_Question");
			}
			else
			{
				action = new Action_SkipCutscene();
				questionLabel = GetString("Cutscene_SkipCutscene_Question");
			}
			// Declining resumes the cutscene, and accepting votes online or skips offline. The id
			// lets the Ending stage clear this alert if the fade finishes while it is still open.
			new Alert(null, questionLabel, new Action_ResumeCutscene(), action) { id = AlertID.PromptToSkipCutscene }.ShowAlert();
		}



		void Update()
		{
			switch (state)
			{
				case CutsceneState.RevealingBlackBars:
				{
					// Paused frames, and frames that open a skip prompt, leave the bars where they
					// are.
					if (Time.timeScale <= 0.0f || ShowPromptToSkipIfNeeded())
						return;

					// Example: with BarHeight 125 and smoothed progress of 0.5, each bar is 62.5
					// units tall.
					var height = Mathf.Lerp(0.0f, BarHeight, blackBarTimer.PercentageDoneSmoothStep);
					SetBlackBarHeight(height);
					if (blackBarTimer.IsDone)
					{
						state = CutsceneState.PlayingScriptedSequence;
					}
					break;
				}

				case CutsceneState.PlayingScriptedSequence:
				{
					// The scripted sequence drives things from here; this stage only watches for
					// skips and falls through to the camera lerp.
					if (Time.timeScale <= 0.0f || ShowPromptToSkipIfNeeded())
						return;
					break;
				}

				// Ending, BlackPause and RevealingBeforeEnding all return early, so the camera
				// lerp below never runs during the fade.
				case CutsceneState.Ending:
				{
					blackOverlay.color = Color.Lerp(blackOverlay_nullColor, blackOverlay_fullColor, blackBarTimer.PercentageDoneSmoothStep);
					if (blackBarTimer.IsDone)
					{
						List<ScriptedSequence> scriptedSequences = game.currentScriptedSequences;
						// The loop ends only when the list is empty, so each
						// OnCutsceneFinishedFadingToBlack call has to remove its sequence from
						// game.currentScriptedSequences.
						while(scriptedSequences.Count > 0)
						{
							ScriptedSequence scriptedSequence = scriptedSequences[scriptedSequences.Count - 1];
							scriptedSequence.OnCutsceneFinishedFadingToBlack(currentFinishType);
						}
						movingCamera = false;
						state = CutsceneState.BlackPause;
						GameState gameState = db.gameState_promptingToSkipCutscene;
						// A skip prompt still open when the fade completes is dismissed together
						// with its game state.
						if (gameState.IsOnStack)
						{
							gameState.RemoveFromStack();
							alertBox.ClearAlertsWithID(AlertID.PromptToSkipCutscene);
						}
						game.currentGameStruct.ResetOnlineCutsceneInfo();
						text_playersWantToSkip.gameObject.SetInactiveIfNeeded();

						// Start timer for black pause transition.
						blackBarTimer.SetNewDuration(EndingDuration * 0.5f);
					}
					return;
				}

				case CutsceneState.BlackPause:
				{
					if (blackBarTimer.IsDone)
					{
						SetBlackBarHeight(0.0f);
						dialogueBox.SetInactiveIfNeeded();
						state = CutsceneState.RevealingBeforeEnding;
						blackBarTimer.useUnscaledTime = false;
						// The reveal uses the full EndingDuration. For a Natural finish that gives
						// 0.3 seconds of black, then a 0.6-second fade back in.
						blackBarTimer.SetNewDuration(EndingDuration);
						game.gameCamera.ResetSizeAndMode();
						game.SetAndWarpCameraToPlayer1CreatureOrCouchCoopCameraTarget(applyCameraOffset: true);
						game.UpdatePlayerHuds();
					}
					return;
				}

				case CutsceneState.RevealingBeforeEnding:
				{
					blackOverlay.color = Color.Lerp(blackOverlay_fullColor, blackOverlay_nullColor, blackBarTimer.PercentageDoneSmoothStep);
					if (blackBarTimer.IsDone)
					{
						// Popping the showing-cutscene state and setting Null ends the cutscene,
						// so IsActive reports false.
						db.gameState_showingCutscene.RemoveFromStack();
						canvas.SetInactiveIfNeeded();
						state = CutsceneState.Null;
					}
					return;
				}
			}

			// Reached only from states that break out of the switch. Paused time freezes the lerp.
			if (movingCamera && Time.timeScale > 0.0f)
			{
				if (transformToFollow)
				{
					// A followed transform moves the lerp's end point every frame, so the camera
					// keeps up with a moving target.
					cameraPositionB = transformToFollow.position;
				}
				game.gameCamera.LerpCameraPosition(cameraPositionA, cameraPositionB, cameraTimer.GetPercentageDone(smoothStepType));
				if (cameraTimer.IsDone)
				{
					movingCamera = false;
				}
			}
		}

		public bool IsActive
		{
			get { return state != CutsceneState.Null; }
		}

		public void WarpCamera(Vector2 position)
		{
			game.gameCamera.WarpToPosition(position);
		}

		/// <summary>
		/// Starts the lerp from the camera's current position. Clearing transformToFollow stops an
		/// earlier follow from overwriting the fixed end point.
		/// </summary>
		public void LerpCamera(Vector2 newPosition, float duration, SmoothStepType newSmoothStepType)
		{
			movingCamera = true;
			transformToFollow = null;
			smoothStepType = newSmoothStepType;
			cameraPositionA = game.gameCamera.transform.position;
			cameraPositionB = newPosition;
			cameraTimer.SetNewDuration(duration);
		}

		/// <summary>
		/// cameraPositionB is not set here; Update fills it from the transform before each lerp
		/// step.
		/// </summary>
		public void LerpCamera(Transform newTargetTransform, float duration, SmoothStepType newSmoothStepType)
		{
			movingCamera = true;
			transformToFollow = newTargetTransform;
			smoothStepType = newSmoothStepType;
			cameraPositionA = game.gameCamera.transform.position;
			cameraTimer.SetNewDuration(duration);
		}

		/// <summary>
		/// If this is called while the skip prompt is open, the fade runs on unscaled time.
		/// </summary>
		public void BeginFadingToBlack(CutsceneFinishType newFinishType)
		{
			currentFinishType = newFinishType;

			blackOverlay.SetActiveIfNeeded();
			state = CutsceneState.Ending;
			if (device.IsOnline && device.IsHostOrCaptain)
			{
				var netID = game.activeHumanPlayers[0].playerStruct.netID;
				var action = NetworkCutsceneAction.EndCutscene;
				var scriptedSequence = game.CurrentScriptedSequence;
				var idOfScriptedSequence = scriptedSequence ? scriptedSequence.id : ScriptedSequenceID.Null;
				var netIDOfDialogueToHurry = NetID.zero;
				var structToSend = new NetworkStruct_NetID_Byte_UShort_NetID(netID, (byte)action, (ushort)idOfScriptedSequence, netIDOfDialogueToHurry);
				network.message_manageCutscene.SendToServer(structToSend);
			}

			blackBarTimer.useUnscaledTime = db.gameState_promptingToSkipCutscene.IsOnStack;
			blackBarTimer.SetNewDuration(EndingDuration);
			// Applies the first overlay colour immediately.
			Update();
		}
	}
}
