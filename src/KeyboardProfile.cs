using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	/// <summary>
	/// One player's keyboard bindings, which can be saved to and loaded from a byte stream. The
	/// keyboard twin of ControllerProfile.
	/// </summary>
	public class KeyboardProfile : TallowBehaviour
	{
		private const byte HeaderByte_KeyCodeBindings = 0x01;

		[Header("Keyboard Profile")]
		public KeyboardProfileID id;
		public List<KeyCodeBinding> keyCodeBindings = new List<KeyCodeBinding>();
		public Dictionary<byte, KeyCodeBinding> dictionary_inputActionIDs_keyCodeBindings = new Dictionary<byte, KeyCodeBinding>();
		public bool canBeSavedToDisk;
		[SerializeField]
		bool hasBeenEdited;
		public bool HasBeenEdited { set { hasBeenEdited = value; } }

		public void ResetAndCommitToDisk()
		{
			foreach (KeyCodeBinding keyCodeBinding in keyCodeBindings)
			{
				keyCodeBinding.ResetToDefaults();
			}

			// Marks the profile edited so that ShouldBeSavedToDisk includes it in the commit just
			// below.
			HasBeenEdited = true;
			Options.CommitOptionsFileToDisk();

			canvasMenu.leftPanel.UpdateMenuItemAppearances();

			String alertPanelTitle = GetString("Option_BindingsReset");
			// The text names a specific player only when more than one human is playing.
			String alertPanelDescription = game.TotalHumanPlayers > 1 ?
				new StringBuilder(GetString("Option_KeyboardBindingsReset_DescriptionPlayerX")).Replace("[player_name]", game.category_inputForSpecificPlayer.player.Name).ToString() :
				GetString("Option_KeyboardBindingsReset_Description");

			Alert alert = new Alert(alertPanelTitle, alertPanelDescription, alertBox.action_dismissAlert_ok);
			alert.checkmarkPosition = CheckmarkPosition.Visible_Default;
			alert.ShowAlert();
		}

		/// <summary>
		/// Writes the profile ID first, then the bindings and the end marker. The ID is read by
		/// Options, which then hands the rest to ImportDataFromReader.
		/// </summary>
		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put((byte)id);

			writer.Put(HeaderByte_KeyCodeBindings);
			// The count is written as one byte, so more than 255 bindings would wrap.
			writer.Put((byte)keyCodeBindings.Count);
			foreach (KeyCodeBinding keyCodeBinding in keyCodeBindings)
			{
				keyCodeBinding.AddBytesToWriter(writer);
			}

			writer.Put((byte)255);
		}

		public void ImportDataFromReader(NetDataReader reader)
		{
			// Any import marks the profile edited, so loaded bindings are saved again.
			HasBeenEdited = true;
			Dictionary<byte, KeyCodeBinding> dictionary = dictionary_inputActionIDs_keyCodeBindings;
			while (reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch (headerByte)
				{
					case HeaderByte_KeyCodeBindings:
					byte count = reader.GetByte();
					for (byte i = 0; i < count; i++)
					{
						byte inputActionIDByte = reader.GetByte();
						// An ID not found in the current bindings is treated as deprecated. Its
						// record is still consumed so the following bindings stay aligned.
						if (dictionary.ContainsKey(inputActionIDByte))
						{
							// Only the combos are overwritten; the defaults stay as built, so a
							// reset still returns to the built-in layout.
							dictionary[inputActionIDByte].ImportDataFromReader(reader);
						}
						else
						{
							KeyCodeBinding.ImportDataFromReader_ForDeprecatedInputActionID(reader);
						}
					}
					break;

					case 255:
					return;
				}
			}
		}

		/// <summary>
		/// Only savable profiles that were edited, reset or loaded are written.
		/// </summary>
		public bool ShouldBeSavedToDisk
		{
			get { return canBeSavedToDisk && hasBeenEdited; }
		}

		/// <summary>
		/// Returns null for an action this profile has no binding for.
		/// </summary>
		public KeyCodeBinding GetKeyCodeBinding(InputActionID inputActionID)
		{
			dictionary_inputActionIDs_keyCodeBindings.TryGetValue((byte)inputActionID, out KeyCodeBinding keyCodeBinding);
			return keyCodeBinding;
		}

		/// <summary>
		/// The ID must be new; the profile is built from the database prefab and added to the
		/// game's keyboard profiles.
		/// </summary>
		public static KeyboardProfile CreateNewKeyboardProfile(KeyboardProfileID id, bool canBeSavedToDisk)
		{
			Game game = Game.Global;
			KeyboardProfile keyboardProfile = Instantiate(Database.Global.keyboardProfilePrefab);
			keyboardProfile.id = id;
			keyboardProfile.canBeSavedToDisk = canBeSavedToDisk;
			keyboardProfile.transform.parent = game.transform;
			// Bindings are built before registering, so the profile is complete when others first
			// see it.
			keyboardProfile.RebuildKeyCodeBindings();

			game.keyboardProfiles.Add(keyboardProfile);
			return keyboardProfile;
		}

		static KeyCodeCombo Key(KeyCode keyCode)
		{
			return new KeyCodeCombo(keyCode);
		}

		public void RebuildKeyCodeBindings()
		{
			keyCodeBindings.Clear();

			// This default list fixes each action's reset keys. No other file gives them: these are
			// stand-in keys. Several keys are shared by actions used in different contexts, as on the
			// controller.
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.ToggleControlsPanel, Key(KeyCode.F1), null));

			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_MoveWest, Key(KeyCode.A), Key(KeyCode.LeftArrow)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_MoveEast, Key(KeyCode.D), Key(KeyCode.RightArrow)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_Jump, Key(KeyCode.Space), Key(KeyCode.W)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_Attack, Key(KeyCode.J), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_UseSpecial, Key(KeyCode.L), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_RaiseShield, Key(KeyCode.K), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_Interact, Key(KeyCode.E), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_ToggleInventoryMenu, Key(KeyCode.I), Key(KeyCode.Tab)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_QuickHeal, Key(KeyCode.H), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_EquipPreviousItem, Key(KeyCode.Z), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Creature_EquipNextItem, Key(KeyCode.X), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Chat_OpenPanel, Key(KeyCode.T), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.QuickSave, Key(KeyCode.F5), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.QuickLoad, Key(KeyCode.F9), null));

			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.ToggleMainMenu, Key(KeyCode.Escape), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_TabNext, Key(KeyCode.E), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_TabPrevious, Key(KeyCode.Q), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_MoveUp, Key(KeyCode.UpArrow), Key(KeyCode.W)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_MoveDown, Key(KeyCode.DownArrow), Key(KeyCode.S)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_NavigateLeft, Key(KeyCode.LeftArrow), Key(KeyCode.A)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_NavigateRight, Key(KeyCode.RightArrow), Key(KeyCode.D)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_GoBack, Key(KeyCode.Escape), Key(KeyCode.Backspace)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_GoForward, Key(KeyCode.Return), Key(KeyCode.Space)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_Confirm_SmallA, Key(KeyCode.LeftArrow), Key(KeyCode.A)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_Confirm_SmallB, Key(KeyCode.RightArrow), Key(KeyCode.D)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_NPC_ConfirmMain, Key(KeyCode.Return), Key(KeyCode.Space)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_NPC_ConfirmSecondary, Key(KeyCode.R), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.Menus_Refresh, Key(KeyCode.R), null));

			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.ToggleDevConsole, Key(KeyCode.BackQuote), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.ToggleDevBar, Key(KeyCode.F2), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.DevBar_MoveUp, Key(KeyCode.UpArrow), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.DevBar_MoveDown, Key(KeyCode.DownArrow), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.DevBar_Execute, Key(KeyCode.Return), null));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.DungeonRoomEditor_MoveUp, Key(KeyCode.W), Key(KeyCode.UpArrow)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.DungeonRoomEditor_MoveDown, Key(KeyCode.S), Key(KeyCode.DownArrow)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.DungeonRoomEditor_MoveLeft, Key(KeyCode.A), Key(KeyCode.LeftArrow)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.DungeonRoomEditor_MoveRight, Key(KeyCode.D), Key(KeyCode.RightArrow)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.DungeonRoomEditor_ZoomIn, Key(KeyCode.Equals), Key(KeyCode.KeypadPlus)));
			keyCodeBindings.Add(new KeyCodeBinding(InputActionID.DugeoonRoomEditor_ZoomOut, Key(KeyCode.Minus), Key(KeyCode.KeypadMinus)));

			// Built first so that player-prefab actions missing from the list above can be found
			// and given bindings with an empty main combo and no alternate.
			RebuildDictionary();
			bool isSettingNewKeyCodeBinding = false;
			foreach (InputAction inputAction in Database.Global.playerPrefab.inputActions)
			{
				if (!dictionary_inputActionIDs_keyCodeBindings.ContainsKey((byte)inputAction.id))
				{
					// The empty combo is also the default, so a reset leaves the action unbound.
					KeyCodeBinding newKeyCodeBinding = new KeyCodeBinding(inputAction.id, new KeyCodeCombo(), null);
					keyCodeBindings.Add(newKeyCodeBinding);
					isSettingNewKeyCodeBinding = true;
				}
			}
			if (isSettingNewKeyCodeBinding)
			{
				RebuildDictionary();
			}
		}

		private void RebuildDictionary()
		{
			Dictionary<byte, KeyCodeBinding> dictionary = dictionary_inputActionIDs_keyCodeBindings;
			dictionary.Clear();
			foreach (KeyCodeBinding keyCodeBinding in keyCodeBindings)
			{
				keyCodeBinding.keyboardProfile = this;
				// Add throws if two bindings share an action ID, so each action may appear only
				// once in the list.
				dictionary.Add((byte)keyCodeBinding.inputActionID, keyCodeBinding);
			}
		}
	}
}
