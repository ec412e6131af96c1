/*
 * Represents one input device whose buttons live as child objects. LinkButtons gathers those
 * children into the buttons list and an ID-keyed dictionary that GetButton serves, and
 * InstantiateCopy clones a template device, registers it with the game and relinks the copy's
 * buttons. UpdateButtonStates refreshes the named button fields, and the usesKeyboardKeys,
 * usesGlyphs and usesTouchscreen flags choose how Name, AnyMainButtonIsDown and InputAction treat
 * the device. The touch members are virtual defaults returning false or null.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;

namespace Tallowmere2
{
	public class InputDevice : TallowBehaviour
	{
		[Header("Input Device")]
		public InputDeviceID id;
		public string regexCheck;
		public Sprite deviceGlyph;
		public InControl.InputDevice inControlInputDevice;


		////////////////////
		////////////////////
		//Bool

		[Header("Bool")]
		public bool usesKeyboardKeys;
		public bool usesGlyphs;
		public bool usesTouchscreen;


		////////////////////
		////////////////////
		//Special Glyphs

		[Header("Special Glyphs")]
		public Sprite leftStickHorizontalGlyphSprite;


		////////////////////
		////////////////////
		//Input Device Buttons

		[Header("Input Device Buttons")]
		public List<InputDeviceButton> buttons = new List<InputDeviceButton>();

		/// <summary>
		/// Filled only by LinkButtons; the named button fields below are assigned separately and
		/// are not read from it.
		/// </summary>
		public Dictionary<InputDeviceButtonID, InputDeviceButton> dictionary_inputDeviceButtonIDs_inputDeviceButtons = new Dictionary<InputDeviceButtonID, InputDeviceButton>();

		/// <summary>
		/// These are the buttons UpdateButtonStates refreshes; apart from back, each must be
		/// assigned.
		/// </summary>
		public InputDeviceButton action1;
		public InputDeviceButton action2;
		public InputDeviceButton action3;
		public InputDeviceButton action4;
		public InputDeviceButton back;
		public InputDeviceButton forward;
		public InputDeviceButton leftBumper;
		public InputDeviceButton leftTrigger;
		public InputDeviceButton rightBumper;
		public InputDeviceButton rightTrigger;
		public InputDeviceButton dpadUp;
		public InputDeviceButton dpadDown;
		public InputDeviceButton dpadLeft;
		public InputDeviceButton dpadRight;
		public InputDeviceButton leftStickUp;
		public InputDeviceButton leftStickDown;
		public InputDeviceButton leftStickLeft;
		public InputDeviceButton leftStickRight;
		public InputDeviceButton rightStickUp;
		public InputDeviceButton rightStickDown;
		public InputDeviceButton rightStickLeft;
		public InputDeviceButton rightStickRight;


		////////////////////
		////////////////////
		//Main Buttons

		[Header("Main Buttons")]
		public List<InputDeviceButton> mainButtons = new List<InputDeviceButton>();


		////////////////////
		////////////////////
		//Vibrator

		[Header("Vibrator")]
		public InputDeviceVibrator vibrator;


		////////////////////
		////////////////////
		//Properties

		public bool IsController
		{
			// A device with both flags set reports as both a controller and a keyboard.
			get{ return (usesGlyphs == true); }
		}

		public bool IsKeyboard
		{
			get{ return (usesKeyboardKeys == true); }
		}


		////////////////////
		////////////////////
		//Functions

		public virtual Vector2 GetFirstTouchPosition ()
		{
			return Vector2.zero;
		}

		public InputDeviceButton StartButton
		{
			// The start button is the forward button.
			get{ return forward; }
		}

		public virtual void OnBecameActiveDeviceForPlayer (Player player)
		{
			var hud = player.hud;
			if (hud)
			{
				var creature = player.creature;
				if (creature)
				{
					// When the player has both a HUD and a creature, switching to this device sets
					// that creature's HUD interactable state to false.
					hud.SetInteractable(creature, false);
				}
			}
		}

		public virtual void OnStoppedBeingActiveDeviceForPlayer (Player player)
		{

		}

		public InputDevice InstantiateCopy ()
		{
			// The copy is parented under game.inputDeviceContainer and tracked in
			// game.inputDevices; LinkButtons then rebuilds the list and dictionary from the copy's
			// own children.
			var copy = Instantiate(this, game.inputDeviceContainer) as InputDevice;
			game.inputDevices.Add(copy);
			copy.LinkButtons();

			copy.DisableBehaviourIfNeeded();

			return (copy);
		}

		public virtual InputDevice_Touchscreen ThisTouchscreen{ get{return null;} }
		public virtual bool IsTouchscreen{ get{return false;} }
		public virtual bool AnyTouchIsDown{ get{return false;} }
		public virtual bool AnyTouchIsHeld{ get{return false;} }
		public virtual bool AnyTouchIsUp{ get{return false;} }

		public string Name
		{
			get
			{
				// Keyboard takes priority over glyphs, then touchscreen; a device with none of the
				// flags returns a placeholder string.
				if (usesKeyboardKeys == true)
				{
					return GetString("Keyboard_Keyboard");
				}
				else if (usesGlyphs == true)
				{
					return platform.GetControllerName(this);
				}
				else if (usesTouchscreen == true)
				{
					return GetString("COMMON_Touchscreen");
				}
				else
				{
					return "<InputDevice.Name>";
				}
			}
		}

		public void UpdateButtonStates ()
		{
			action1.Update();
			action2.Update();
			action3.Update();
			action4.Update();

			//Some platforms will not have this button.
			if (back)
			{
				back.Update();
			}

			forward.Update();

			leftBumper.Update();
			leftTrigger.Update();
			rightBumper.Update();
			rightTrigger.Update();

			dpadUp.Update();
			dpadDown.Update();
			dpadLeft.Update();
			dpadRight.Update();

			leftStickUp.Update();
			leftStickDown.Update();
			leftStickLeft.Update();
			leftStickRight.Update();

			rightStickUp.Update();
			rightStickDown.Update();
			rightStickLeft.Update();
			rightStickRight.Update();
		}

		public bool AnyMainButtonIsDown
		{
			get
			{
				// Keyboard devices count any key press on the frame it happens; controllers check
				// only mainButtons; touchscreen-only devices answer false.
				if (usesKeyboardKeys == true)
				{
					if (Input.anyKeyDown)
					{
						return true;
					}
				}
				else if (usesGlyphs == true)
				{
					foreach (var mainButton in mainButtons)
					{
						if (mainButton.IsDown == true)
						{
							return true;
						}
					}
				}

				return false;
			}
		}

		public InputDeviceButton GetButton (InputDeviceButtonID buttonID)
		{
			var dictionary = dictionary_inputDeviceButtonIDs_inputDeviceButtons;
			// Missing IDs return db.inputDeviceButton_null instead of null or an exception.
			if (dictionary.ContainsKey(buttonID) == false){ return db.inputDeviceButton_null; }

			return dictionary[buttonID];
		}

		public void LinkButtons ()
		{
			// Clearing first lets the method run again, as InstantiateCopy does on a clone.
			buttons.Clear();
			dictionary_inputDeviceButtonIDs_inputDeviceButtons.Clear();

			foreach (Transform child in transform)
			{
				var inputDeviceButton = child.GetComponent<InputDeviceButton>();
				if (inputDeviceButton)
				{
					inputDeviceButton.inputDevice = this;
					// A child with a Null ID ends the scan, so it and any later children are left
					// out of the list and dictionary.
					if (inputDeviceButton.ID == InputDeviceButtonID.Null)
					{
						Debug.LogError("ERROR: InputDeviceButton.ID is null for button " + inputDeviceButton.gameObject.name, inputDeviceButton);
						return;
					}

					buttons.Add(inputDeviceButton);
					// Dictionary.Add throws if two children share an ID.
					dictionary_inputDeviceButtonIDs_inputDeviceButtons.Add(inputDeviceButton.ID, inputDeviceButton);
				}
			}
		}
	} //InputDevice : TallowBehaviour
} //namespace Tallowmere2
