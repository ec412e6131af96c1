/*
 * Turns one player's bound inputs into per-frame flags for a single action ID. Each Update first
 * runs Update_PhaseA_Init, which drops the frame when the game state changed or no player is set.
 * If the current state is allowed, Update_PhaseB_Allowed then either ages an existing press or
 * calls Update_PhaseC_NotDownNorHeld to look for a new one. Sources are checked in order: keyboard
 * combos or controller buttons, then a left- or right-click option, then touch areas and mouse
 * scrolling. isDown and isUp last one frame, isHeld lasts until release, and repeatTimer spaces
 * the repeat ticks; SetBoolsToFalse is the shared reset that also releases canvas buttons.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class InputAction : TallowBehaviour
	{


		//Constants
		const float LongRepeatDelay = 0.3f;
		/// <summary>
		/// Held actions repeat after LongRepeatDelay on the press, then every ShortRepeatDelay: a
		/// press at 0 s ticks at 0, about 0.3, 0.405 and 0.51 s, and so on.
		/// </summary>
		const float ShortRepeatDelay = 0.105f;

		////////////////////
		////////////////////
		//Bools

		[Header("Bools")]
		public bool keyCodeCanBeRemapped = true;
		public bool controllerButtonCanBeRemapped = true;


		////////////////////
		////////////////////
		//Rules

		[Header("Allowed States")]
		public bool allowedInAnyGameState;
		/// <summary>
		/// Consulted only when allowedInAnyGameState is false; an empty list then disallows the
		/// action in every state, and Update clears the flags each frame.
		/// </summary>
		public List<GameState> allowedGameStates = new List<GameState>();


		////////////////////
		////////////////////
		//Header: Input Action

		[Header("Input Action")]
		public InputActionID id;
		/// <summary>
		/// With no player set, Update_PhaseA_Init resets the flags every frame, so the action never
		/// fires.
		/// </summary>
		public Player player;
		public LanguageString languageString_name;
		public LanguageString languageString_description;
		public LanguageString languageString_description_extra;
		public CategoryItemGroup categoryItemGroup;
		public CategoryItemGroup categoryItemGroup_controllerOverride;


		////////////////////
		////////////////////
		//Clicking

		[Header("Clicking")]
		public Option leftClickOption;
		/// <summary>
		/// Only one click option is consulted: when leftClickOption is set, rightClickOption is
		/// ignored.
		/// </summary>
		public Option rightClickOption;


		////////////////////
		////////////////////
		//Restrictions

		[Header("Restrictions")]
		public bool preventArrowKeysFromBeingAssigned;


		////////////////////
		////////////////////
		//Scrolling

		[Header("Scrolling")]
		public Option optionForMouseScrollingUp;
		public Option optionForMouseScrollingDown;


		////////////////////
		////////////////////
		//Touch Area

		[Header("Touch Area")]
		public TouchArea touchArea;
		/// <summary>
		/// Must hold an array, possibly empty, because SomethingIsHeldFromTouchArea,
		/// SetBoolsToFalse and the release branch iterate it without a null check.
		/// </summary>
		public TouchArea[] touchAreas;
		public bool needsWestDraggingFromTouchArea;
		/// <summary>
		/// West dragging takes precedence when both flags are set.
		/// </summary>
		public bool needsEastDraggingFromTouchArea;


		////////////////////
		////////////////////
		//Persist

		[Header("Persist")]
		public bool persistBoolsThroughGameStateChange;


		////////////////////
		////////////////////
		//Repeat Timer

		[Header("Repeat Timer")]
		public Timer repeatTimer = new Timer();


		////////////////////
		////////////////////
		//State

		[Header("State")]
		public bool isDown;
		/// <summary>
		/// Stays true from the press until a frame finds no source still holding the action.
		/// </summary>
		public bool isHeld;
		///<summary>isHeld_repeatTickThisFrame should not be used in conjunction with isDown or isHeld.</summary>
		public bool isHeld_repeatTickThisFrame;
		/// <summary>
		/// True only for the single frame on which isHeld turns false.
		/// </summary>
		public bool isUp;
		public GameState lastGameState;


		////////////////////
		////////////////////
		//Functions

		void Awake ()
		{
			repeatTimer.useUnscaledTime = true;
		}

		public bool IsDownOrHeldRepeatThisFrame
		{
			// True on the press frame, since Update_PhaseC_NotDownNorHeld sets both flags
			// together, and on each later repeat tick while held.
			get{ return (isDown || isHeld_repeatTickThisFrame); }
		}

		public string Name
		{
			get{ return languageString_name.LocalisedString;
			}
		}

		public string Description
		{
			get
			{
				// The extra text is optional; when present it follows the main description after a
				// blank line, wrapped by WrapAsTealDescription.
				if (languageString_description_extra)
				{
					return New.StringBuilder(languageString_description.LocalisedString).AddDoubleNewLine().Add( languageString_description_extra.LocalisedString.WrapAsTealDescription() ).ToString();
				}
				else
				{
					return languageString_description.LocalisedString;
				}
			}
		}

		/// <summary>
		/// Falls back to game.emptyKeyCodeCombo when the keyboard profile has no binding for id, so
		/// callers can read IsHeld without handling a missing binding.
		/// </summary>
		public KeyCodeCombo MainKeyCodeCombo{ get{return player.keyboardProfile.GetKeyCodeBinding(id)?.mainKeyCodeCombo ?? game.emptyKeyCodeCombo;} }
		public KeyCodeCombo AltKeyCodeCombo{ get{return player.keyboardProfile.GetKeyCodeBinding(id)?.altKeyCodeCombo ?? game.emptyKeyCodeCombo;} }

		ControllerButtonBinding ButtonBinding
		{
			get
			{
				return player.controllerProfile.GetControllerButtonBinding(id);
			}
		}

		public InputDeviceButton MainControllerButton
		{
			get
			{
				var buttonID = ButtonBinding.mainButtonID;
				// GetButton returns db.inputDeviceButton_null for an ID the device does not have,
				// rather than null.
				return player.InputDevice.GetButton( buttonID );
			}
		}
		public InputDeviceButton AltControllerButton
		{
			get
			{
				var buttonID = ButtonBinding.altButtonID;
				return player.InputDevice.GetButton( buttonID );
			}
		}

		/// <summary>
		/// Uses only the main controller button's glyph.
		/// </summary>
		public Sprite ControllerButtonGlyph{ get{return MainControllerButton.glyphProfile.sprite;} }


		void Update () //No need for LateUpdate, not movement critical.
		{
			var currentGameState = game.GameState;
			// A false result skips the rest of this frame, leaving the flags as Update_PhaseA_Init
			// set them.
			if (Update_PhaseA_Init(currentGameState) == false)
			{
				return;
			}

			if (allowedInAnyGameState == true || allowedGameStates.Contains(currentGameState) == true)
			{
				Update_PhaseB_Allowed(currentGameState);
			}
			else
			{
				// Outside the allowed states every flag is cleared each frame.
				SetBoolsToFalse();
			}
		} //Update ()

		bool Update_PhaseA_Init (GameState newGameState)
		{
			//Check GameState.
			var gameStateHasChanged = (newGameState != lastGameState);
			if (gameStateHasChanged == true)
			{
				lastGameState = newGameState;
			}

			//Always return immediately if the GameState has changed.
			if (gameStateHasChanged == true)
			{
				//If bools don't persist through GameState changes, SetBoolsToFalse().
				if (persistBoolsThroughGameStateChange == false)
				{
					SetBoolsToFalse();
				}
				return false;
			}

			//If this InputAction has no Player, SetBoolsToFalse() and return immediately.
			if (player == false)
			{
				SetBoolsToFalse();
				return false;
			}

			//Else return true.
			return true;
		}

		void Update_PhaseB_Allowed (GameState newGameState)
		{
			// isUp and the repeat tick are one-frame signals, so they are cleared first; a new
			// press sets the tick again on its own frame.
			isUp = false;
			isHeld_repeatTickThisFrame = false;

			//Check isDown and isHeld.
			if (isDown == false && isHeld == false)
			{
				// Nothing is active, so look for a new press; one found there takes effect on this
				// same frame.
				Update_PhaseC_NotDownNorHeld(newGameState);
				return;
			}

			if (isDown == true)
			{
				// isDown is cleared on the frame after the press, while isHeld carries on.
				isDown = false;
			}

			if (isHeld == true)
			{
				if (player == false){ return; } //Should never happen.

				// Set when any source still holds the action: key combos, click options,
				// controller buttons, touch areas or scrolling.
				var hasBeenHeldByMouse = false;
				var inputDevice = player.InputDevice;
				if (inputDevice)
				{
					if (inputDevice.usesKeyboardKeys == true)
					{
						hasBeenHeldByMouse = (MainKeyCodeCombo.IsHeld == true || AltKeyCodeCombo.IsHeld == true);

						if (hasBeenHeldByMouse == false)
						{
							if (leftClickOption)
							{
								hasBeenHeldByMouse = (leftClickOption.IsEnabled && device.mouse.leftButton.isHeld);
							}
							else if (rightClickOption)
							{
								hasBeenHeldByMouse = (rightClickOption.IsEnabled && device.mouse.rightButton.isHeld);
							}
						}
					}
					else if (inputDevice.usesGlyphs == true)
					{
						hasBeenHeldByMouse = (MainControllerButton.IsHeld == true || AltControllerButton.IsHeld == true);
					}

					if (hasBeenHeldByMouse == false)
					{
						// Touch areas and scrolling are checked for keyboard and controller
						// devices alike.
						hasBeenHeldByMouse = (SomethingIsHeldFromTouchArea || SomethingIsScrollingFromMouse);
					}
				}


				if (hasBeenHeldByMouse == false)
				{
					// On release isUp fires for this frame and every touch area's canvas button
					// loses its cursor-over state.
					isHeld = false;
					isUp = true;
					foreach (var touchArea in touchAreas)
					{
						var canvasButton = touchArea.canvasButton;
						if (canvasButton)
						{
							canvasButton.SetCursorIsOverButton(false);
						}
					}
				}
				else
				{
					// Each repeat tick after the first waits ShortRepeatDelay, versus
					// LongRepeatDelay after the press.
					if (repeatTimer.IsDone == true)
					{
						isHeld_repeatTickThisFrame = true;
						repeatTimer.SetNewDuration(ShortRepeatDelay);
					}
				}
			} //if (isHeld == true)
		} //Update_PhaseB_Allowed ()

		bool Update_PhaseC_NotDownNorHeld (GameState newGameState)
		{
			// The bool result is not read by Update_PhaseB_Allowed.
			if (player == false){ return false; } //Should never happen.

			var hasBeenPerformedByMouse = false;
			var inputDevice = player.InputDevice;
			if (inputDevice)
			{
				// Persisting actions match on IsHeld rather than IsDown, so a key already held
				// across a state change registers as a new press on the next processed frame.
				var buttonIsPersisting = persistBoolsThroughGameStateChange;

				if (inputDevice.usesKeyboardKeys == true)
				{
					var keyCodeCombo = MainKeyCodeCombo;
					var keyCodeCombo2 = AltKeyCodeCombo;

					if (buttonIsPersisting == true)
					{
						hasBeenPerformedByMouse = ( (keyCodeCombo != null && keyCodeCombo.IsHeld == true) || (keyCodeCombo2 != null && keyCodeCombo2.IsHeld == true) );
						if (hasBeenPerformedByMouse == false)
						{
							if (leftClickOption)
							{
								hasBeenPerformedByMouse = (leftClickOption.IsEnabled && device && device.MouseLeftButtonIsHeld);
							}
							else if (rightClickOption)
							{
								hasBeenPerformedByMouse = (rightClickOption.IsEnabled && device && device.MouseRightButtonIsHeld);
							}
						}
					}
					else
					{
						hasBeenPerformedByMouse = ( (keyCodeCombo != null && keyCodeCombo.IsDown == true) || (keyCodeCombo2 != null && keyCodeCombo2.IsDown == true) );
						// This prohibited-ID check runs only for keyboard combos on the
						// non-persisting path; click options, controller buttons and touch areas
						// are not filtered by it.
						if  (hasBeenPerformedByMouse == true && newGameState)
						{
							//If new GameState prohibits an InputAction, reset the bool and return immediately.
							var prohibited = newGameState.prohibitedKeyboardInputActionIDs;
							if (prohibited != null && prohibited.Contains(id) == true)
							{
								SetBoolsToFalse();
								return false;
							}
						}

						if (hasBeenPerformedByMouse == false)
						{
							if (leftClickOption)
							{
								hasBeenPerformedByMouse = (leftClickOption.IsEnabled && device && device.MouseLeftButtonIsDown);
							}
							else if (rightClickOption)
							{
								hasBeenPerformedByMouse = (rightClickOption.IsEnabled && device && device.MouseRightButtonIsDown);
							}
						}
					}
				}
				else if (inputDevice.usesGlyphs == true)
				{
					var controllerButton = MainControllerButton;
					var controllerButton2 = AltControllerButton;

					if (buttonIsPersisting == true)
					{
						hasBeenPerformedByMouse = ( (controllerButton != null && controllerButton.IsHeld == true) || (controllerButton2 != null && controllerButton2.IsHeld == true) );
					}
					else
					{
						hasBeenPerformedByMouse = ( (controllerButton != null && controllerButton.IsDown == true) || (controllerButton2 != null && controllerButton2.IsDown == true) );
					}
				}


				if (hasBeenPerformedByMouse == false)
				{
					hasBeenPerformedByMouse = (SomethingIsHeldFromTouchArea || SomethingIsScrollingFromMouse);
				}
			}

			//Perform the input!
			if (hasBeenPerformedByMouse == true)
			{
				// All three flags go true together, so readers of isDown, isHeld or the repeat
				// tick all see the press this frame, and the timer starts the long delay before
				// the first repeat.
				isDown = true;
				isHeld = true;
				isHeld_repeatTickThisFrame = true;
				repeatTimer.SetNewDuration(LongRepeatDelay);

				if (touchAreas != null)
				{
					// Only the first eligible canvas button is marked as under the cursor; later
					// eligible ones are explicitly set false.
					var isFirstTouchAreaWithCanvasButton = true;
					foreach (var touchArea in touchAreas)
					{
						if (touchArea)
						{
							var canvasButton = touchArea.canvasButton;
							if (canvasButton && canvasButton.gameObject.activeInHierarchy == true)
							{
								if (canvasButton.isOnlyForHumanPlayers == true && player.IsSystemPlayer == true)
								{
									//CanvasButton only works for human players, and this Player is a system player: skip.
								}
								else
								{
									var requiredGameState = game.GameState;
									// When the current state limits input to the canvas menu's
									// current player or to a quasi-modal canvas, only a player
									// passing those checks touches the buttons; with no state both
									// checks pass.
									if (requiredGameState == false || requiredGameState.onlyAllowInputFromCanvasMenuPlayer == false || canvasMenu.CurrentPlayer == player)
									{
										if (requiredGameState == false || requiredGameState.OnlyAllowInputFromQuasiModalCanvas == false || requiredGameState.InputIsAllowedFromPlayer(player) == true)
										{
											canvasButton.SetCursorIsOverButton(isFirstTouchAreaWithCanvasButton);
											isFirstTouchAreaWithCanvasButton = false;
										}
									}
								}
							}
						}
					} //foreach touchArea
				} //set CanvasButton.mouseIsAlreadyOverRect.
			}

			return true;
		} //Update_PhaseC_NotDownNorHeld ()

		/// <summary>
		/// Up is tested before down; each direction counts only while its option exists and is
		/// enabled.
		/// </summary>
		public bool SomethingIsScrollingFromMouse
		{
			get
			{
				var mouse = device.mouse;

				if (optionForMouseScrollingUp && optionForMouseScrollingUp.IsEnabled == true)
				{
					if (mouse.isScrollingUp == true)
					{
						return true;
					}
				}

				if (optionForMouseScrollingDown && optionForMouseScrollingDown.IsEnabled == true)
				{
					if (mouse.isScrollingDown == true)
					{
						return true;
					}
				}

				return false;
			}
		} //SomethingIsScrollingFromMouse ()

		bool SomethingIsHeldFromTouchArea
		{
			get
			{
				var currentGameState = game.GameState;
				// Only the first active touch area whose requiredGameState is unset or equal to
				// the current state is consulted; its answer is returned even if false, so later
				// areas are not checked.
				foreach (var touchArea in touchAreas)
				{
					if (touchArea.gameObject.activeInHierarchy == false){ continue; }

					var requiredGameState = touchArea.requiredGameState;
					if (requiredGameState == false || currentGameState == requiredGameState)
					{
						if (needsWestDraggingFromTouchArea == true)
						{
							return touchArea.IsDraggingWest;
						}
						else if (needsEastDraggingFromTouchArea == true)
						{
							return touchArea.IsDraggingEast;
						}
						else
						{
							return touchArea.IsHeld;
						}
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Besides clearing all four flags, releases the canvas button of each touch area whose
		/// allowedGameStates excludes the current state; areas still allowed keep their cursor
		/// state.
		/// </summary>
		public void SetBoolsToFalse ()
		{
			isDown = false;
			isHeld = false;
			isHeld_repeatTickThisFrame = false;
			isUp = false;

			var currentGameState = game.GameState;
			foreach (var touchArea in touchAreas)
			{
				if (!touchArea.allowedGameStates.Contains(currentGameState))
				{
					var canvasButton = touchArea.canvasButton;
					if (canvasButton)
					{
						canvasButton.SetCursorIsOverButton(false);
					}
				}
			}
		} //SetBoolsToFalse ()
	} //class InputAction
} //namespace Tallowmere2
