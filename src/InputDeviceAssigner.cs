using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using InControl;

namespace Tallowmere2
{
	/// <summary>
	/// Walks each local player in turn through claiming a gamepad (both bumpers) or the keyboard
	/// (space), then runs the step chosen by intention.
	/// </summary>
	public class InputDeviceAssigner : TallowBehaviour
	{
		[Header("Input Device Assigner")]
		public CanvasGroup canvasGroup;
		public Text text_title_hidden, text_title_visible;// InControlInputModule_Legacy needs title text to be wide enough for gamepad icons to be shown
		public Text text_playerName;
		public Text text_assignController, text_assignKeyboard;
		public InputDeviceAssignerPlayerIcon[] playerIcons;
		public SoundEffectProfile confirmSound, cancelSound;
		public Button button_cancel;


		[Header("LB / RB Glyphs")]
		public Image
		image_leftBumper;
		public Image image_rightBumper;
		public RectTransform rt_leftBumper;
		public RectTransform rt_rightBumper;

		[Header("UI Scaling for Visibility")]
		public Transform
		uiScaling_panel;
		public Transform uiScaling_topPoint;
		public Transform uiScaling_bottomPoint;


		[Header("Assigned @ Runtime")]
		public InputDeviceAssignerState state;
		public Timer timer = new Timer();
		public Timer canvasGroupTimer = new Timer();// 0.25 second fade in
		public int totalPlayers;
		public int currentPlayerIndex;
		public Player currentPlayer;
		public InputDeviceAssignerIntention intention;
		public Action actionToExecute;
		private LastUsedPlayerInfo[] playerInfos;



		public void HardReset()
		{
			gameObject.SetInactiveIfNeeded();
		}


		void OnDisable()
		{
			db2.gameState_usingInputDeviceAssigner.RemoveFromStack();
		}


		/// <summary>
		/// newTotalPlayers sets how many icons show and how many players are walked through. The
		/// icon loop always reads four entries from playerIcons.
		/// </summary>
		public void BeginFlow(int newTotalPlayers, InputDeviceAssignerIntention newIntention, Action newActionToExecute)
		{
			// Setup according to intention
			intention = newIntention;
			actionToExecute = newActionToExecute;
			playerInfos = null;
			// Mid-romp the names and portraits come from the live human players, so playerInfos
			// has TotalHumanPlayers entries, read by index.
			if (intention == InputDeviceAssignerIntention.ReassignDevicesMidRomp)
			{
				playerInfos = new LastUsedPlayerInfo[game.TotalHumanPlayers];

				for (byte i = 0; i < playerInfos.Length; i++)
				{
					Player p = game.activeHumanPlayers[i];
					playerInfos[i] = new LastUsedPlayerInfo(p.creature, p.Name);
				}
			}
			else if (actionToExecute != null  &&  !actionToExecute.IsForNewGame)
			{
				GameStruct gameStruct = actionToExecute.GameStruct;
				if (gameStruct != null)
				{
					Dictionary<NetID, PlayerStruct> dictNetIDToPlayerStructs = gameStruct.netIDDatabase.playerStructs;
					playerInfos = new LastUsedPlayerInfo[dictNetIDToPlayerStructs.Count];

					byte i = 0;
					foreach (KeyValuePair<NetID, PlayerStruct> kvp in dictNetIDToPlayerStructs)
					{
						PlayerStruct ps = kvp.Value;
						playerInfos[i] = new LastUsedPlayerInfo(ps);
						i++;
					}
				}
			}
			// END setup according to intention


			db2.gameState_usingInputDeviceAssigner.AddToStack();
			totalPlayers = newTotalPlayers;


			// Cancel button
			Player pSystem = game.systemPlayer;
			button_cancel.UpdateButton(pSystem, pSystem.menusGoBack, GetString("Menus_Cancel"), null);// don't invokeOnAccept -- this was causing an infinite loop and stack overflow in CanvasMenu.OnAccept(); see comment in CanvasMenu.UnpauseGame() for more

			// Main Text
			string assignDevicesTitleText = GetString("InputDeviceAssigner_AssignDevices");
			text_title_hidden.text = assignDevicesTitleText;
			text_title_visible.text = assignDevicesTitleText;
			text_assignController.text = new StringBuilder(GetString("InputDeviceAssigner_ToUseAController")).Add("            +            ").ToString();
			StringBuilder keyboardTextSB = new StringBuilder().Add(GetString("InputDeviceAssigner_ToUseTheKeyboard")).Add(" ")
			.Add(CanvasMenu.WrapStringWithKeyboardBrackets(KeyCode.Space.GetLocalisedName(false)));
			text_assignKeyboard.text = keyboardTextSB.ToString();

			// Player Index Setup
			currentPlayerIndex = 0;
			// Pointing at player 0 here gives BeginListeningForPlayer a valid old icon index to
			// unglow.
			currentPlayer = game._humanPlayers_internal[currentPlayerIndex];

			// Input Device goes to null, gets assigned on touch
			foreach (Player p in game._humanPlayers_internal)
			{
				// The original device is kept so that cancelling mid-romp can restore it.
				p._origInputDevice = p.InputDevice;
				p.InputDevice = null;// null so that players can share an input device -- this gets checked when assigning a keyboard or gamepad
			}


			// Player Icons
			for (byte i = 0; i < 4; i++)
			{
				// Enable icon for player
				InputDeviceAssignerPlayerIcon icon = playerIcons[i];
				icon.EnableGlow(false, false);
				// Only the first totalPlayers icons show, e.g. 2 players shows icons 0 and 1 and
				// hides 2 and 3.
				bool iconShouldBeActive = i < totalPlayers;
				icon.SetActiveAsNeeded(iconShouldBeActive);

				// Device
				icon.deviceImage.SetInactiveIfNeeded();// will be enabled and show when device is detected

				// Portrait
				if (iconShouldBeActive  &&  playerInfos != null)
				{
					// playerInfos must have at least totalPlayers entries, or this index goes out
					// of range.
					LastUsedPlayerInfo lupi = playerInfos[i];
					icon.portrait.sprite = db.GetCreatureBodyByID(lupi.creatureBodyID).profile.squarePortrait;
					icon.portraitContainer.SetActiveIfNeeded();// Initially disabled and shows if controller is moved
				}
				else
					icon.portraitContainer.SetInactiveIfNeeded();
			}


			// Final Setup
			canvasGroupTimer.SetNewDuration(0.25f);// begin with a fade in effect
			// Sets alpha straight away so the first frame starts transparent and doesn't flash at
			// full opacity.
			UpdateCanvasGroup();

			BeginListeningForPlayer(0);
			enabled = true;
			gameObject.SetActiveIfNeeded();// activate manually, since this is called from a ui action; actions prevent you from directly enabling/disabling components with them themselves


			// UI Sizing
			bool makeVisible = true;
			uiScaling_panel.EnsurePanelIsVisible(uiScaling_topPoint, uiScaling_bottomPoint, makeVisible);


			// Glyph positioning
			float newLeftBumperX, newRightBumperX;

			// Each UI scale needs its own bumper glyph offsets. Any value not listed falls back to
			// the 100 layout.
			byte uiScale = game.option_uiScale.ByteAmount;
			switch (uiScale)
			{
				case 110:
					newLeftBumperX = 3f;
					newRightBumperX = 68f;
					break;

				case 120:
					newLeftBumperX = -0.5f;
					newRightBumperX = 60f;
					break;

				case 130:
					newLeftBumperX = 4f;
					newRightBumperX = 68f;
					break;

				case 140:
					newLeftBumperX = 2f;
					newRightBumperX = 63f;
					break;

				case 150:
					newLeftBumperX = 4f;
					newRightBumperX = 69f;
					break;

				default:// 100
					newLeftBumperX = 6f;
					newRightBumperX = 75f;
					break;
			}

			rt_leftBumper.anchoredPosition = new Vector2(newLeftBumperX, 0f);
			rt_rightBumper.anchoredPosition = new Vector2(newRightBumperX, 0f);
		}


		/// <summary>
		/// Alpha follows the smoothed progress of the 0.25 second fade.
		/// </summary>
		void UpdateCanvasGroup()
		{
			canvasGroup.alpha = canvasGroupTimer.PercentageDoneSmoothStep;
		}


		public void ProcessInput(Player player)// canvasManager calls this -- CanvasManager.ProcessInput() determines whether or not to process input, so we don't have to worry about that here
		{
			// Cancel works only while listening, not during the confirm animation.
			if (player.menusGoBack.isUp  &&  state == InputDeviceAssignerState.ListeningForInput)// cancel (and possibly revert input device assignment changes)
			{
				// Revert input device assignment changes, if needed
				if (intention == InputDeviceAssignerIntention.ReassignDevicesMidRomp  &&  game.PlayerIsRompingThroughDungeon)// does not get called from start menu
				{
					foreach (Player p in game._humanPlayers_internal)
					{
						p.InputDevice = p._origInputDevice;
						p._origInputDevice = null;
					}
				}

				// The state is popped before HardReset so the stack is settled before the object
				// deactivates. OnDisable pops it again.
				db2.gameState_usingInputDeviceAssigner.RemoveFromStack();
				HardReset();
				game.inputPreventer.PreventInput();//so Player's subsystem PauseSystem doesn't immediately unpause
				canvasMenu.backSoundProfile.PlaySoundEffect();
			}
		}


		/// <summary>
		/// Moves the glow to the new player, builds their label and decides whether the keyboard
		/// hint still shows.
		/// </summary>
		void BeginListeningForPlayer(int playerIndex)
		{
			playerIcons[currentPlayerIndex].EnableGlow(false, false);// old one

			// Player
			currentPlayerIndex = playerIndex;
			currentPlayer = game._humanPlayers_internal[currentPlayerIndex];

			// Name
			string defaultCouchCoopName = currentPlayer.DefaultNameForCouchCoop;
			StringBuilder playerNameSB = new StringBuilder(defaultCouchCoopName);
			if (playerInfos != null)
			{
				string newCouchCoopPlayerName = playerInfos[playerIndex].couchCoopPlayerName;
				// The saved name is appended only if it differs from the default, e.g. "Player 2:
				// Ann".
				if (Has.Length(newCouchCoopPlayerName)  &&  newCouchCoopPlayerName != defaultCouchCoopName)
				{
					playerNameSB.AddColonAndSpace().Add(newCouchCoopPlayerName);
				}
			}
			text_playerName.text = playerNameSB.ToString();

			InputDeviceAssignerPlayerIcon icon = playerIcons[currentPlayerIndex];
			text_playerName.color = icon.selectedBorder.color;

			// New selection icon
			icon.EnableGlow(true, true, true);


			// Check if we should reveal info on keyboard use
			bool showKeyboardText = true;
			// Once any player holds the keyboard, the space hint is hidden, because the keyboard
			// can't be claimed twice.
			foreach (Player player in game._humanPlayers_internal)
			{
				InputDevice playerID = player.InputDevice;
				if (playerID  &&  playerID.usesKeyboardKeys)// don't need to renable text if player has unassigned their device
				{
					showKeyboardText = false;
					break;
				}
			}
			text_assignKeyboard.SetActiveAsNeeded(showKeyboardText);


			// State
			state = InputDeviceAssignerState.ListeningForInput;
		}


		void Update()
		{
			UpdateCanvasGroup();

			switch (state)
			{
				case InputDeviceAssignerState.ListeningForInput:
					// 1. Gamepad
					InControl.InputDevice activeDevice = InControl.InputManager.ActiveDevice;
					if (activeDevice != null)
					{
						InputControlType leftBumperICT = InputControlType.LeftBumper;
						InputControlType rightBumperICT = InputControlType.RightBumper;
						// A gamepad is claimed only by holding both bumpers at once. Devices
						// without both bumpers can't claim.
						if (activeDevice.HasControl(leftBumperICT)  &&  activeDevice.HasControl(rightBumperICT))
						{
							InputControl leftBumperControl = activeDevice.GetControl(leftBumperICT);
							InputControl rightBumperControl = activeDevice.GetControl(rightBumperICT);
							if (leftBumperControl.IsPressed  &&  rightBumperControl.IsPressed)// show menu via L/R bumpers.
							{
								// 4. Make sure device is not already assigned to a player
								InputDevice newInputDevice = platform.dict_inControlInputDevices_t2InputDevices[activeDevice];
								if ( ! InputDeviceIsAlreadyAssigned(newInputDevice))
								{
									// Success
									currentPlayer.InputDevice = newInputDevice;
									OnInputDeviceAssigned(currentPlayer.InputDevice);
								}
								// Returns even when the device is already taken, so a held bumper
								// pair never falls through to the keyboard check in the same
								// frame.
								return;
							}
						}
					}


					// 2. Keyboard
					if (KeyCode.Space.IsDown()  &&  ! InputDeviceIsAlreadyAssigned(game.inputDevice_keyboard))
					{
						currentPlayer.InputDevice = game.inputDevice_keyboard;
						OnInputDeviceAssigned(currentPlayer.InputDevice);
						return;
					}
				break;


				case InputDeviceAssignerState.ShowingConfirmAnimation:
					// Confirm icon animation
					float percentageComplete = timer.PercentageRemainingSmoothStep;
					Vector3 particlePathScale = new Vector3(percentageComplete, percentageComplete, percentageComplete);
					playerIcons[currentPlayerIndex].particlePath.objectToMove.localScale = particlePathScale;

					if (timer.IsDone)
					{
						// 5(6). Next player or finish up
						if (currentPlayerIndex + 1 >= totalPlayers)// finished device assignment; move on to next game from here
						{
							GameState_PausingDueToDisconnectedController gsPausingDueToDisconnectedController = db.gameState_pausingDueToDisconnectedController;
							// This is read before removal so the "reassigned" alert can be skipped
							// when the flow was opened by a disconnect.
							bool wasPausingDueToDisconnectedController = gsPausingDueToDisconnectedController.IsOnStack;
							gsPausingDueToDisconnectedController.RemoveFromStack();


							// Disabled before the intention runs so Update stops repeating this
							// branch on later frames.
							enabled = false;
							switch (intention)
							{
								case InputDeviceAssignerIntention.EnterGameSetup:
									game.gameSetup.EnterDungeonAsNewGame(GameSetupMode.CouchCoop, totalPlayers);
								break;


								case InputDeviceAssignerIntention.ReassignDevicesMidRomp:
									if ( ! wasPausingDueToDisconnectedController)
									{
										string doneText = GetString("COMMON_Done");
										string deviceReassignmentText = GetString("InputDeviceAssigner_InputDevicesHaveBeenReassigned");
										new Alert(doneText, deviceReassignmentText, alertBox.action_dismissAlert_ok) {checkmarkPosition = CheckmarkPosition.Visible_Default}.ShowAlert();
									}
									HardReset();
								break;


								case InputDeviceAssignerIntention.ExecuteAction:
									actionToExecute?.ExecuteAction();// check for null because resumeAction_onController will only ever have to be called once -- connected controllers only matter when the game first loads, which this won't be set for (Action.exeuteOnConnectedController will be set to null instead of "resumeAction_onController" after it's executed (see its MyOnAction())
								break;


								default:
									Debug.LogError("ERROR: InputDeviceAssigner does not have a case for intention " + intention);
								break;
							}
						}
						else// Begin listening on next player
							BeginListeningForPlayer(currentPlayerIndex + 1);
					}
				break;
			}
		}


		/// <summary>
		/// Reference comparison against every human player. Null devices set at BeginFlow never
		/// match a real device.
		/// </summary>
		bool InputDeviceIsAlreadyAssigned(InputDevice possibleInputDevice)
		{
			foreach (Player p in game._humanPlayers_internal)
			{
				if (p.InputDevice == possibleInputDevice)
				{
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Shows the device glyph and sparkles, then starts the 0.95 second confirm state.
		/// </summary>
		void OnInputDeviceAssigned(InputDevice newInputDevice)
		{
			// Update icon
			InputDeviceAssignerPlayerIcon icon = playerIcons[currentPlayerIndex];
			Image deviceImage = icon.deviceImage;
			deviceImage.sprite = newInputDevice.deviceGlyph;
			deviceImage.SetActiveIfNeeded();
			icon.deviceImageScaler.BeginScaling();

			// Pop/sparkle and sound effect
			icon.EmitSparkles();
			confirmSound.PlaySoundEffect();
			state = InputDeviceAssignerState.ShowingConfirmAnimation;
			timer.SetNewDuration(0.95f);
			Update();// call Update() to avoid 1 frame delay in starting icon's scaling
		}
	}
}
