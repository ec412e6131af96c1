/*
 * Owns the full set of controller button bindings for one player slot, builds them with default
 * buttons, and saves or loads them together with a vibration flag as a tagged byte stream.
 * RebuildButtonBindings fills buttonBindings and then the byte-keyed dictionary that lookups and
 * imports go through, so the two must be rebuilt together. Each binding gets a back-reference to
 * its profile. Loading or resetting marks the profile as edited, which, together with
 * canBeSavedToDisk, decides whether it is written to the options file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LiteNetLib.Utils;
using InControl;

namespace Tallowmere2
{
	public class ControllerProfile : TallowBehaviour
	{
		private const byte HeaderByte_ControllerButtonBindings = 0x01;
		private const byte HeaderByte_Vibrate = 0x02;

		[Header("Controller Profile")]
		public ControllerProfileID id;
		public List<ControllerButtonBinding> buttonBindings = new List<ControllerButtonBinding>();
		/// <summary>
		/// Keyed by the action ID cast to byte; filled only by RebuildDictionary from
		/// buttonBindings.
		/// </summary>
		public Dictionary<byte, ControllerButtonBinding> dictionary_inputActionIDs_controllerButtonBindings = new Dictionary<byte, ControllerButtonBinding>();
		public bool vibrate = true;
		public bool canBeSavedToDisk;
		[SerializeField]
		bool hasBeenEdited;
		/// <summary>
		/// Write-only; the flag is read only through ShouldBeSavedToDisk.
		/// </summary>
		public bool HasBeenEdited { set { hasBeenEdited = value; } }

		public Player Player
		{
			get
			{
				List<Player> activeHumanPlayers = game.activeHumanPlayers;
				int count = activeHumanPlayers.Count;
				// Profiles Player1 to Player4 map to active human players 0 to 3 in order; with no
				// active players, or any other ID, the system player is returned.
				if (count > 0)
				{
					switch (id)
					{
						case ControllerProfileID.Player1: return activeHumanPlayers[0];
						case ControllerProfileID.Player2: return activeHumanPlayers[1];
						case ControllerProfileID.Player3: return activeHumanPlayers[2];
						case ControllerProfileID.Player4: return activeHumanPlayers[3];
					}
				}
				return game.systemPlayer;
			}
		}

		public void ResetAndCommitToDisk()
		{
			foreach (ControllerButtonBinding controllerButtonBinding in buttonBindings)
			{
				controllerButtonBinding.ResetToDefaults();
			}

			// Marking the profile edited before the commit lets ShouldBeSavedToDisk hold when
			// canBeSavedToDisk is set, so the restored defaults are written rather than skipped.
			HasBeenEdited = true;
			Options.CommitOptionsFileToDisk();

			canvasMenu.leftPanel.UpdateMenuItemAppearances();



			String alertPanelTitle = GetString("Option_BindingsReset");
			// With more than one human player the message names the player taken from the
			// input-for-specific-player category, not from this profile.
			String alertPanelDescription = game.TotalHumanPlayers > 1 ?
				new StringBuilder(GetString("Option_ControllerBindingsReset_DescriptionPlayerX")).Replace("[player_name]", game.category_inputForSpecificPlayer.player.Name).ToString() :
				GetString("Option_ControllerBindingsReset_Description");

			Alert alert = new Alert(alertPanelTitle, alertPanelDescription, alertBox.action_dismissAlert_ok);
			alert.checkmarkPosition = CheckmarkPosition.Visible_Default;
			alert.ShowAlert();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			// Layout: profile ID byte, 0x01, binding count, each binding's record, 0x02 and the
			// vibrate bool, then 255 as the end marker. The count is one byte, so at most 255
			// bindings fit.
			writer.Put((byte)id);

			writer.Put(HeaderByte_ControllerButtonBindings);
			writer.Put((byte)buttonBindings.Count);
			foreach (ControllerButtonBinding controllerButtonBinding in buttonBindings)
			{
				controllerButtonBinding.AddBytesToWriter(writer);
			}

			writer.Put(HeaderByte_Vibrate);
			writer.Put(vibrate);

			writer.Put((byte)255);
		}
		/// <summary>
		/// Reads from the first header byte on; the profile ID byte that AddBytesToWriter writes
		/// first must already be consumed by the caller. Binding header 0x02 and the profile's
		/// vibrate header 0x02 don't clash, because each binding's own loop consumes its bytes up
		/// to its stop byte before control returns here.
		/// </summary>
		public void ImportDataFromReader(NetDataReader reader)
		{
			// Any import marks the profile edited, even when nothing read differs from the current
			// values.
			HasBeenEdited = true;
			Dictionary<byte, ControllerButtonBinding> dictionary = dictionary_inputActionIDs_controllerButtonBindings;
			while (reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch (headerByte)
				{
					case HeaderByte_ControllerButtonBindings:
					byte count = reader.GetByte();
					// The counter is a byte like count, so up to 255 binding records are read.
					for (byte i = 0; i < count; i++)
					{
						byte inputActionIDByte = reader.GetByte();
						// An action ID with no entry in the dictionary still has its record read
						// and discarded, so later bindings and the vibrate flag still line up.
						bool inputActionIDIsDeprecated = dictionary.ContainsKey(inputActionIDByte) == false;

						if (inputActionIDIsDeprecated == false)
						{
							dictionary[inputActionIDByte].ImportDataFromReader(reader);
						}
						else
						{
							ControllerButtonBinding.ImportDataFromReader_ForDeprecatedInputActionID(reader);
						}
					}
					break;

					case HeaderByte_Vibrate:
					vibrate = reader.GetBool(); break;

					// Unknown header bytes are ignored; reading ends at 255 or when the reader is
					// empty.
					case 255:
					return;
				}
			}
		}

		/// <summary>
		/// True only for a profile allowed on disk that has also been marked edited through
		/// HasBeenEdited.
		/// </summary>
		public bool ShouldBeSavedToDisk
		{
			get { return canBeSavedToDisk && hasBeenEdited; }
		}
		public ControllerButtonBinding GetControllerButtonBinding(InputActionID inputActionID)
		{
			// Throws KeyNotFoundException when the ID has no binding; RebuildButtonBindings adds
			// one for every action in the player prefab's list.
			return dictionary_inputActionIDs_controllerButtonBindings[(byte)inputActionID];
		}

		public static ControllerProfile CreateNewControllerProfile(ControllerProfileID id, bool canBeSavedToDisk)
		{
			Game game = Game.Global;
			// The profile is configured and its bindings built before it is registered; the
			// dictionary Add throws if a profile with the same ID is already registered.
			ControllerProfile controllerProfile = Instantiate(Database.Global.controllerProfilePrefab);
			controllerProfile.id = id;
			controllerProfile.canBeSavedToDisk = canBeSavedToDisk;
			controllerProfile.transform.parent = game.controllerProfileContainer;
			controllerProfile.RebuildButtonBindings();

			game.controllerProfiles.Add(controllerProfile);
			game.dictionary_controllerProfileIDs_controllerProfiles.Add(id, controllerProfile);
			return controllerProfile;
		}

		/// <summary>
		/// Replaces every binding with the defaults listed here, so any edited buttons are lost,
		/// then rebuilds the lookup dictionary.
		/// </summary>
		public void RebuildButtonBindings()
		{
			buttonBindings.Clear();
			InputDeviceButtonID select = InputDeviceButtonID.Select;

			// Each constructor call also records these buttons as that binding's defaults for
			// ResetToDefaults.
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.ToggleControlsPanel, InputDeviceButtonID.Null, InputDeviceButtonID.RightBumper));

			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_MoveWest, InputDeviceButtonID.LeftStickLeft, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_MoveEast, InputDeviceButtonID.LeftStickRight, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_Jump, InputDeviceButtonID.Action1, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_Attack, InputDeviceButtonID.Action3, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_UseSpecial, InputDeviceButtonID.RightBumper, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_RaiseShield, InputDeviceButtonID.RightTrigger, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_Interact, InputDeviceButtonID.Action4, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_ToggleInventoryMenu, select, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.ItemGrid_Show, InputDeviceButtonID.Action2, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_QuickHeal, InputDeviceButtonID.LeftTrigger, InputDeviceButtonID.Null));

			buttonBindings.Add(new ControllerButtonBinding(InputActionID.ItemGrid_Up, InputDeviceButtonID.LeftStickUp, InputDeviceButtonID.DPadUp));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.ItemGrid_Down, InputDeviceButtonID.LeftStickDown, InputDeviceButtonID.DPadDown));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.ItemGrid_Left, InputDeviceButtonID.LeftStickLeft, InputDeviceButtonID.DPadLeft));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.ItemGrid_Right, InputDeviceButtonID.LeftStickRight, InputDeviceButtonID.DPadRight));

			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_EquipPreviousItem, InputDeviceButtonID.DPadUp, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Creature_EquipNextItem, InputDeviceButtonID.DPadDown, InputDeviceButtonID.Null));

			buttonBindings.Add(new ControllerButtonBinding(InputActionID.ToggleMainMenu, InputDeviceButtonID.Start, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_TabNext, InputDeviceButtonID.RightBumper, InputDeviceButtonID.RightTrigger));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_TabPrevious, InputDeviceButtonID.LeftBumper, InputDeviceButtonID.LeftTrigger));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_MoveUp, InputDeviceButtonID.LeftStickUp, InputDeviceButtonID.DPadUp));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_MoveDown, InputDeviceButtonID.LeftStickDown, InputDeviceButtonID.DPadDown));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_NavigateLeft, InputDeviceButtonID.LeftStickLeft, InputDeviceButtonID.DPadLeft));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_NavigateRight, InputDeviceButtonID.LeftStickRight, InputDeviceButtonID.DPadRight));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_GoBack, InputDeviceButtonID.Action2, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_GoForward, InputDeviceButtonID.Action1, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_Confirm_SmallA, InputDeviceButtonID.DPadLeft, InputDeviceButtonID.LeftStickLeft));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_Confirm_SmallB, InputDeviceButtonID.DPadRight, InputDeviceButtonID.LeftStickRight));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_NPC_ConfirmMain, InputDeviceButtonID.Action1, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_NPC_ConfirmSecondary, InputDeviceButtonID.Action4, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.Menus_Refresh, InputDeviceButtonID.Action4, InputDeviceButtonID.Null));

			buttonBindings.Add(new ControllerButtonBinding(InputActionID.ToggleDevConsole, InputDeviceButtonID.Null, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.DungeonRoomEditor_MoveUp, InputDeviceButtonID.LeftStickUp, InputDeviceButtonID.DPadUp));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.DungeonRoomEditor_MoveDown, InputDeviceButtonID.LeftStickDown, InputDeviceButtonID.DPadDown));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.DungeonRoomEditor_MoveLeft, InputDeviceButtonID.LeftStickLeft, InputDeviceButtonID.DPadLeft));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.DungeonRoomEditor_MoveRight, InputDeviceButtonID.LeftStickRight, InputDeviceButtonID.DPadRight));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.DungeonRoomEditor_ZoomIn, InputDeviceButtonID.RightTrigger, InputDeviceButtonID.Null));
			buttonBindings.Add(new ControllerButtonBinding(InputActionID.DugeoonRoomEditor_ZoomOut, InputDeviceButtonID.LeftTrigger, InputDeviceButtonID.Null));


			// Built once here so the loop below can tell which actions from the player prefab
			// still lack a binding; those get a binding with both buttons set to Null, and the
			// dictionary is rebuilt only when one was added.
			RebuildDictionary();
			bool isSettingNewButtonBinding = false;
			foreach (InputAction inputAction in Database.Global.playerPrefab.inputActions)
			{
				if (!dictionary_inputActionIDs_controllerButtonBindings.ContainsKey((byte)inputAction.id))
				{
					ControllerButtonBinding newButtonBinding = new ControllerButtonBinding(inputAction.id, InputDeviceButtonID.Null, InputDeviceButtonID.Null);
					newButtonBinding.controllerProfile = this;
					buttonBindings.Add(newButtonBinding);
					isSettingNewButtonBinding = true;
				}
			}
			if (isSettingNewButtonBinding)
			{
				RebuildDictionary();
			}
		}

		/// <summary>
		/// Sets each binding's profile back-reference and indexes it by action ID. Dictionary.Add
		/// throws on a repeated key, so each action ID may appear only once in buttonBindings.
		/// </summary>
		private void RebuildDictionary()
		{
			Dictionary<byte, ControllerButtonBinding> dictionary = dictionary_inputActionIDs_controllerButtonBindings;
			dictionary.Clear();
			foreach (ControllerButtonBinding controllerButtonBinding in buttonBindings)
			{
				controllerButtonBinding.controllerProfile = this;
				dictionary.Add((byte)controllerButtonBinding.inputActionID, controllerButtonBinding);
			}
		}
	}
}
