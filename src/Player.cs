/*
 * Holds one player's input actions, input device, HUD links and PlayerStruct, and turns each
 * frame's input into menu requests or creature commands. Update checks handlers in a fixed
 * priority order: dev bar, dev console, feedback window, alert box, input prompt, chat, title
 * screen, quasi-modal canvas, game over, high score, device assigner, mini pause menu, canvas
 * menu, then gameplay. Most of these return as soon as they claim the frame. Several per-player
 * resources come from this player's position in game._humanPlayers_internal or
 * game.activeHumanPlayers, so the order of those lists matters.
 * InitHumanPlayerAndPlayerStructForBrandNewGameStruct links a fresh PlayerStruct and creature
 * struct to a pooled Player, and HardResetPlayer undoes that link. The vibration presets all pass
 * through one gate that checks the device, its vibrator and the controller profile setting.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Each instance is either a human player or the system player, based on type, and many members
	/// branch on that difference.
	/// </summary>
	public class Player : TallowBehaviour
	{
		[Header("Player Number")]
		public LanguageString languageString;
		
		/// <summary>
		/// This field and PlayerStruct.player point at each other once
		/// InitHumanPlayerAndPlayerStructForBrandNewGameStruct runs. HardResetPlayer sets it back
		/// to null, and from then on creature reads as null.
		/// </summary>
		public PlayerStruct playerStruct;
		
		[Header("Player Type")]
		public PlayerType type;
		
		[Header("Gold Syncer")]
		public PlayerGoldSyncer goldSyncer;
		
		[Header("HUD")]
		public HUD hud;


		[Header("Input Profiles")]
		public KeyboardProfile keyboardProfile;
		public ControllerProfile controllerProfile;

		[Header("Input Device")]
		[SerializeField]
		private InputDevice inputDevice;
		/// <summary>
		/// Assigning the device that is already set does nothing. Otherwise the old device is told
		/// it stopped being active before the field changes, and the new device is told after. If a
		/// human player drops a device that the system player also holds, the system player is
		/// moved to the new value first. That nested set runs with asSystemPlayer true, so it
		/// cannot recurse again.
		/// </summary>
		public InputDevice InputDevice
		{
			get { return inputDevice; }
			set
			{
				if (value != inputDevice)
				{
					bool asSystemPlayer = IsSystemPlayer;
					if (!asSystemPlayer)
					{
						Player systemPlayer = game.systemPlayer;
						// The field still holds the old device here, because it is reassigned only
						// further down.
						bool inputDeviceWillBecomeUnitializedForSystemPlayer = (systemPlayer.InputDevice == inputDevice);
						if (inputDeviceWillBecomeUnitializedForSystemPlayer)
						{
							systemPlayer.InputDevice = value;
						}
					}
					
					if (inputDevice)
					{
						inputDevice.OnStoppedBeingActiveDeviceForPlayer(this);
					}
					
					inputDevice = value;

					if (inputDevice)
					{
						inputDevice.OnBecameActiveDeviceForPlayer(this);
						// Only the system player refreshes the mini pause menu's glyph panel, and
						// only while that menu is active.
						if (asSystemPlayer)
						{
							MiniPauseMenu mini = game.miniPauseMenu;
							if (mini.IsActive)
							{
								mini.UpdateGlyphPanel();
							}
						}
					}
					
					// This runs even when the new value is null, so the game is also told when a
					// device is removed.
					game.OnInputDeviceChangedForPlayer(this);
				}
			}
		}


		[Header("Input Device Mid-romp with InputDeviceAssigner")]
		public InputDevice _origInputDevice;


		private HealthbarRenderTextureContainer _healthbarRenderTextureContainer;
		/// <summary>
		/// The container is fetched lazily on first read, using this player's index in
		/// _humanPlayers_internal, and the HUD damage bar's texture is pointed at its render
		/// texture at the same moment. Later reads return the cached container even if the player's
		/// index changes.
		/// </summary>
		public HealthbarRenderTextureContainer HealthbarRenderTextureContainer
		{
			get
			{
				if (_healthbarRenderTextureContainer == null)
				{
					int humanPlayerIndex = game._humanPlayers_internal.IndexOf(this);
					_healthbarRenderTextureContainer = game.GetHealthbarRenderTextureContainer(humanPlayerIndex);
					hud.damageBar.rawImage.texture = _healthbarRenderTextureContainer.renderTextureCamera.renderTexture;
				}
				return _healthbarRenderTextureContainer;
			}
		}
		
		[Header("Input Actions")]
		public Transform inputActionContainer;
		
		[Header("Input Actions - CreatureBody")]
		public InputAction jump;
		public InputAction moveWest;
		public InputAction moveEast;
		public InputAction attack;
		public InputAction useSpecial;
		public InputAction raiseShield;
		public InputAction interact;
		public InputAction equipPreviousItem;
		public InputAction equipNextItem;
		public InputAction quickHeal;


		[Header("Input Actions - Item Grid")]
		public InputAction showItemGrid;
		public InputAction itemGridUp;
		public InputAction itemGridDown;
		public InputAction itemGridLeft;
		public InputAction itemGridRight;


		[Header("Input Actions - Menus")]
		public InputAction toggleMainMenu;
		public InputAction toggleInventoryMenu;
		public InputAction tabNext;
		public InputAction tabPrevious;
		public InputAction menusMoveUp;
		public InputAction menusMoveDown;
		public InputAction menusNavigateLeft;
		public InputAction menusNavigateRight;
		public InputAction menusGoBack;
		public InputAction menusGoForward;
		public InputAction menusConfirm_smallA;
		public InputAction menusConfirm_smallB;
		public InputAction menus_refresh;
		public InputAction toggleDevConsole;
		public InputAction toggleDevBar;
		public InputAction devBar_moveUp;
		public InputAction devBar_moveDown;
		public InputAction devBar_execute;
		public InputAction menus_npc_confirmMain;
		public InputAction menus_npc_confirmSecondary;
		public InputAction toggleControlsPanel;

		[Header("Input Actions - Chat")]
		public InputAction chatPanel_open;


		[Header("Saving / Loading")]
		public InputAction quickSave;
		public InputAction quickLoad;


		[Header("Input Actions - Dungeon Room Editor")]
		public InputAction dungeonRoomEditor_moveUp;
		public InputAction dungeonRoomEditor_moveDown;
		public InputAction dungeonRoomEditor_moveLeft;
		public InputAction dungeonRoomEditor_moveRight;
		public InputAction dungeonRoomEditor_zoomIn;
		public InputAction dungeonRoomEditor_zoomOut;

		/// <summary>
		/// The list and the dictionary start empty and are filled only by
		/// RebuildInputActionListAndDictionary. SetTouchAreasEnabled walks the list and
		/// GetInputAction reads the dictionary. The named fields above are assigned separately.
		/// </summary>
		public List<InputAction> inputActions = new List<InputAction>();
		public Dictionary<InputActionID, InputAction> dict_inputActions = new Dictionary<InputActionID, InputAction>();
		
		[Header("Creature")]
		public CreaturePrefab customCreaturePrefab;
		public LevelUpCreatureLines levelUpCreatureLines;
		
		[Header("Assigned @ Runtime")]
		public Category lastInventoryCategoryOpened;
		public CorpsePositionSyncer corpsePositionSyncer;
		
		/// <summary>
		/// Returns null when there is no creature.
		/// </summary>
		public CreatureBody CreatureBody
		{
			get
			{
				if (!creature)
				{
					return null;
				}
				return creature.body;
			}
		}
		
		/// <summary>
		/// With zero or one human player, the game-wide overlay is returned. With two or more, each
		/// player's HUD supplies its own couch co-op overlay.
		/// </summary>
		public Overlay StunnedOverlay
		{
			get
			{
				bool singlePlayer = game.TotalHumanPlayers <= 1;
				if (singlePlayer)
				{
					return game.overlay_stunned;
				}
				return hud.CouchCoopStunOverlay;
			}
		}
		
		/// <summary>
		/// Picks between the two overlays the same way StunnedOverlay does.
		/// </summary>
		public Overlay PoisonOverlay
		{
			get
			{
				bool singlePlayer = game.TotalHumanPlayers <= 1;
				if (singlePlayer)
				{
					return game.overlay_poisoned;
				}
				return hud.CouchCoopPoisonOverlay;
			}
		}
		
		/// <summary>
		/// Indexes 0 to 3 map to the per-player groups. Any other index falls back to the shared
		/// group, including -1 when this player is missing from _humanPlayers_internal.
		/// </summary>
		public CategoryItemGroup CategoryItemGroupForSpecificInputCategory
		{
			get
			{
				switch (HumanPlayerIndex)
				{
					case 0:
						return db.categoryItemGroup_player1;
					case 1:
						return db.categoryItemGroup_player2;
					case 2:
						return db.categoryItemGroup_player3;
					case 3:
						return db.categoryItemGroup_player4;
				}
				return db.categoryItemGroup_players;
			}
		}
		/// <summary>
		/// The [x] token becomes the 1-based player number, so index 2 gives 3.
		/// </summary>
		public string DefaultNameForCouchCoop
		{
			get
			{
				int playerIndex = HumanPlayerIndex;
				int playerNumber = playerIndex + 1;
				return New.StringBuilder(GetString("COMMON_PlayerX")).Replace("[x]", playerNumber).ToString();
			}
		}
		
		/// <summary>
		/// This is the position in _humanPlayers_internal, or -1 if absent. CouchCoopProfile uses
		/// activeHumanPlayers instead, and the two can differ.
		/// </summary>
		private int HumanPlayerIndex
		{
			get
			{
				return game._humanPlayers_internal.IndexOf(this);
			}
		}

		
		/// <summary>
		/// corpsePositionSyncer is assigned at runtime and may be missing, so it is checked;
		/// goldSyncer is not.
		/// </summary>
		public void OnDeviceBecameOnline()
		{
			goldSyncer.OnDeviceBecameOnline();
			if (corpsePositionSyncer)
			{
				corpsePositionSyncer.EnableBehaviourIfNeeded();
			}
		}
		
		public void OnDeviceBecameOffline()
		{
			goldSyncer.OnDeviceBecameOffline();
			if (corpsePositionSyncer)
			{
				corpsePositionSyncer.DisableBehaviourIfNeeded();
			}
		}

		public string Name
		{
			get { return playerStruct.Name; }
		}
		
		/// <summary>
		/// Same result as the implicit bool check on InputDevice.
		/// </summary>
		public bool HasInputDevice
		{
			get
			{
				if (!InputDevice)
				{
					return false;
				}
				return true;
			}
		}
		
		/// <summary>
		/// Reuses the pooled Player at playerIndex and enables it, which also adds it to
		/// activeHumanPlayers. It then builds a new PlayerStruct from the account's last-used info
		/// for that slot. The struct gets a master NetID and goes into gameStruct's NetID database
		/// before the naked creature struct is created and linked to it.
		/// </summary>
		public static Player InitHumanPlayerAndPlayerStructForBrandNewGameStruct(int playerIndex, GameStruct gameStruct, int totalHumanPlayers)
		{
			Game game = Game.Global;
			Database db = Database.Global;

			Player player = game._humanPlayers_internal[playerIndex];
			player.SetPlayerEnabled(true);
			
			LastUsedPlayerInfo lastUsedHumanPlayerInfo = game.account.lastUsedHumanPlayerInfos[playerIndex];
			
			string name;
			// A name is set only in couch co-op. The saved name is used if it has length;
			// otherwise COMMON_PlayerX is used with [x] replaced, so playerIndex 1 gives 2. In
			// single player the name stays null.
			if (totalHumanPlayers > 1)
			{
				string couchCoopPlayerName = lastUsedHumanPlayerInfo.couchCoopPlayerName;
				if (Has.Length(couchCoopPlayerName))
				{
					name = couchCoopPlayerName;
				}
				else
				{
					int playerNumber = playerIndex + 1;
					name = db._GetString("COMMON_PlayerX").Replace("[x]", playerNumber.ToString()).ToString();
				}
			}
			else
			{
				name = null;
			}

			PlayerStruct playerStruct = new PlayerStruct(NetID.zero, name, lastUsedHumanPlayerInfo, 0ul, null);

			NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
			playerStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
			netIDDatabase.InsertPlayerStruct(playerStruct);

			CreatureBody body;
			// A saved body ID of 0 means no body was saved, so the slot's default entry
			// db.creatureBodies[playerIndex] is used. A saved body that is not unlocked for
			// character selection falls back to that same default.
			if (lastUsedHumanPlayerInfo.creatureBodyID == 0)
			{
				body = db.creatureBodies[playerIndex];
			}
			else
			{
				body = db.GetCreatureBodyByID(lastUsedHumanPlayerInfo.creatureBodyID);
				bool playerDidNotPreviouslyUnlockCreatureBody = !body.profile.IsUnlockedForCharacterSelection;
				if (playerDidNotPreviouslyUnlockCreatureBody)
				{
					body = db.creatureBodies[playerIndex];
				}
			}

			CharacterClassID characterClassID;
			// AxeMaster is used when no class was saved or when the saved class is not unlocked
			// for weapon selection.
			if (lastUsedHumanPlayerInfo._characterClassID == CharacterClassID.Null)
			{
				characterClassID = CharacterClassID.AxeMaster;
			}
			else if (db.GetCharacterClassByID(lastUsedHumanPlayerInfo._characterClassID).IsUnlockedForWeaponSelection)
			{
				characterClassID = lastUsedHumanPlayerInfo._characterClassID;
			}
			else
			{
				characterClassID = CharacterClassID.AxeMaster;
			}
			CreatureStruct.CreateAndLinkNakedCreatureStructForPlayer(playerStruct, body, characterClassID, gameStruct);
			
			// Both directions of the link are set last, after the creature struct exists.
			playerStruct.player = player;
			player.playerStruct = playerStruct;
			
			return player;
		}
		
		/// <summary>
		/// Returns null when there is no player struct, when its NetID's ushortValue is 0, or when
		/// no creature struct is linked. The setter has no such checks: it requires playerStruct
		/// and its CreatureStruct to exist.
		/// </summary>
		public Creature creature
		{
			get
			{
				if (playerStruct == null)
				{
					return null;
				}
				if (playerStruct.netID.ushortValue == 0)
				{
					return null;
				}
				CreatureStruct creatureStruct = playerStruct.CreatureStruct;
				if (creatureStruct == null)
				{
					return null;
				}
				return creatureStruct.creature;
			}
			set
			{
				playerStruct.CreatureStruct.creature = value;
			}
		}
		
		/// <summary>
		/// Clears the link after pooling, so creature reads null until a new one is assigned.
		/// </summary>
		public void OnQuickLoadStarted()
		{
			if (creature)
			{
				creature.ReturnCreatureToPool(reloadingScene: true);
				creature = null;
			}
		}

		
		public bool IsHumanPlayer
		{
			get
			{
				return type == PlayerType.HumanPlayer;
			}
		}
		
		/// <summary>
		/// Only touch areas that do not support clicking have their behaviour toggled. The
		/// toggleable objects of touchscreen-only areas are shown or hidden to match. Disabling
		/// also turns off all creature touch areas, but enabling does not turn them back on here.
		/// </summary>
		public void SetTouchAreasEnabled(bool enable)
		{
			foreach (InputAction inputAction in inputActions)
			{
				TouchArea touchArea = inputAction.touchArea;
				if (touchArea)
				{
					if (!touchArea.supportsClicking)
					{
						touchArea.EnableBehaviourAsNeeded(enable);
					}
					if (touchArea.onlyShowForTouchscreen)
					{
						foreach (GameObject toggleable in touchArea.toggleableGameObjects)
						{
							toggleable.SetActiveAsNeeded(enable);
						}
					}
				}
			}
			
			if (game)
			{
				if (!enable)
				{
					game.creatureTouchAreas.DisableAllAreas();
				}
				
				canvasMenu.rightPanelScrollbar.viewportTouchArea.SetActiveAsNeeded(enable);
			}
		}

		public void SnapTouchAreasToPivots()
		{
		}
		
		/// <summary>
		/// When there is no device or it does not use glyphs, the platform's default gamepad prefab
		/// is returned instead.
		/// </summary>
		public InputDevice GetControllerForDisplayPurposes()
		{
			bool couldBeMobileDevice = !inputDevice || !inputDevice.usesGlyphs;
			if (couldBeMobileDevice)
			{
				return platform.defaultInputDevicePrefab_gamepad;
			}
			else
			{
				return inputDevice;
			}
		}

		/// <summary>
		/// Both collections are cleared first, so calling this again does not duplicate entries.
		/// Entries follow the order of the container's children. If two children share an id,
		/// Dictionary.Add throws an ArgumentException. A child without an InputAction adds null to
		/// the list and then throws when its id is read.
		/// </summary>
		public void RebuildInputActionListAndDictionary()
		{
			inputActions.Clear();
			dict_inputActions.Clear();
			foreach (Transform child in inputActionContainer)
			{
				InputAction inputAction = child.GetComponent<InputAction>();
				inputActions.Add(inputAction);
				dict_inputActions.Add(inputAction.id, inputAction);
			}
		}
		
		/// <summary>
		/// The creature is pooled before playerStruct is cleared, because creature is reached
		/// through playerStruct. The player is then disabled, removing a human from
		/// activeHumanPlayers, and the remembered inventory category resets to weapons. Clearing
		/// the device goes through the property, so the device and game notifications still run.
		/// </summary>
		public void HardResetPlayer(bool nullifyInputDevice)
		{
			if (creature)
			{
				creature.ReturnCreatureToPool(reloadingScene: true);
			}
			playerStruct = null;
			SetPlayerEnabled(makeEnabled: false);
			lastInventoryCategoryOpened = game.category_inventoryWeapons;
			
			if (nullifyInputDevice)
			{
				InputDevice = null;
			}
			
			if (hud)
			{
				hud.SetInactiveIfNeeded();
			}
		}
		
		/// <summary>
		/// A missing id is logged and returns null, so callers have to handle null.
		/// </summary>
		public InputAction GetInputAction(InputActionID inputActionID)
		{
			if (dict_inputActions.ContainsKey(inputActionID))
			{
				return dict_inputActions[inputActionID];
			}

			Debug.LogError("ERROR: Player.GetInputAction does not have a dictionary key for inputActionID " + inputActionID, gameObject);
			return null;
		}

		/// <summary>
		/// Enabling adds a human player only if it is not already listed, so repeated calls never
		/// duplicate it. Disabling removes it; List.Remove does nothing when the player is absent.
		/// Non-human players never touch activeHumanPlayers.
		/// </summary>
		public void SetPlayerEnabled(bool makeEnabled)
		{
			if (makeEnabled)
			{
				SetActiveIfNeeded();
				if (IsHumanPlayer)
				{
					List<Player> activeHumanPlayers = game.activeHumanPlayers;
					bool dontYetContainPlayer = !activeHumanPlayers.Contains(this);
					if (dontYetContainPlayer)
					{
						activeHumanPlayers.Add(this);
					}
				}
			}
			else
			{
				SetInactiveIfNeeded();
				if (type == PlayerType.HumanPlayer)
				{
					game.activeHumanPlayers.Remove(this);
				}
			}
		}
		
		/// <summary>
		/// Only applies in couch co-op. It returns early if the creature, body or name label is
		/// missing; otherwise it tints the label with this player's couch co-op profile colour.
		/// </summary>
		public void ApplyCreatureLabelColors()
		{
			bool singlePlayer = game.TotalHumanPlayers <= 1;
			if (singlePlayer)
			{
				return;
			}
			
			bool dontHaveCreature = !creature;
			if (dontHaveCreature)
			{
				return;
			}
			
			CreatureBody creatureBody = creature.body;
			if (!creatureBody)
			{
				return;
			}

			CreatureNameLabel nameLabel = creatureBody.currentNameLabel;
			if (!nameLabel)
			{
				return;
			}
			
			nameLabel.SetBackgroundColor(CouchCoopProfile.creatureLabelBackgroundColor);
		}


		/// <summary>
		/// The profile follows this player's position in activeHumanPlayers, not its slot in
		/// _humanPlayers_internal.
		/// </summary>
		public CouchCoopPlayerProfile CouchCoopProfile
		{
			get
			{
				int index = game.activeHumanPlayers.IndexOf(this);
				return db2.GetCouchCoopPlayerProfile(index);
			}
		}

		
		public bool AnyMainButtonIsDown
		{
			get
			{
				if (!inputDevice)
				{
					return false;
				}
				return inputDevice.AnyMainButtonIsDown;
			}
		}
		
		public string LocalisedPlayerX
		{
			get
			{
				return languageString.LocalisedString;
			}
		}
		
		public bool IsSystemPlayer
		{
			get
			{
				return type == PlayerType.SystemPlayer;
			}
		}
		
		/// <summary>
		/// This is 1-based; a player missing from _humanPlayers_internal gets 0.
		/// </summary>
		public int HumanPlayerNumber_1234
		{
			get
			{
				return game._humanPlayers_internal.IndexOf(this) + 1;
			}
		}

		
		/// <summary>
		/// Every Player instance runs this each frame, so sections decide who acts by checking
		/// asSystemPlayer or by matching a current player. Once a section claims the frame it
		/// returns, so later sections never see the same press.
		/// </summary>
		public void Update()
		{
			InputPreventer inputPreventer = game.inputPreventer;
			// While the input preventer is enabled, no input is read for this player at all.
			if (inputPreventer.enabled)
			{
				return;
			}

			bool asSystemPlayer = IsSystemPlayer;

			#region dev bar
			DevBar devBar = game.devBar;
			// Only the system player processes or opens the dev bar. While it is showing, every
			// other player returns here.
			if (asSystemPlayer)
			{
				bool devBarIsShowing = devBar.IsShowing;
				if (devBarIsShowing)
				{
					devBar.ProcessInput();
					inputPreventer.PreventInput();
					return;
				}
				else
				{
					if (toggleDevBar.isDown)
					{
						inputPreventer.PreventInput();
						devBar.ShowDevBar();
						return;
					}
				}
			}
			else
			{
				if (devBar.IsShowing)
				{
					// stop other players demanding input
					return;
				}
			}
			#endregion


			#region dev console
			bool platformSupportsDevConsole = platform.supportsDevConsole;
			if (platformSupportsDevConsole)
			{
				DevConsole devConsole = game.devConsole;
				bool devConsoleIsShowing = devConsole.IsShowing;
				// Any player can open or close the console. While it is showing, every player
				// returns here, whether or not it closes this frame. It closes on the toggle
				// action, the go-back action or Escape.
				if (devConsoleIsShowing)
				{
					bool closing = toggleDevConsole.isDown ||
					               menusGoBack.isDown ||
					               KeyCode.Escape.IsDown();
					if (closing)
					{
						devConsole.Toggle();
						inputPreventer.PreventInput();
					}
					return;
				}
				else
				{
					if (toggleDevConsole.isDown)
					{
						devConsole.Toggle();
						inputPreventer.PreventInput();
						return;
					}
				}
			}
			#endregion

			GameState gameState = game.GameState;

			#region feedbackWindow
			FeedbackWindow feedbackWindow = game.feedbackWindow;
			// Both conditions must hold. Only the system player feeds the window, but every player
			// returns.
			if (feedbackWindow.IsShowing && gameState is GameState_UsingFeedbackWindow)
			{
				if (asSystemPlayer)
				{
					feedbackWindow.ProcessInputForPlayer(this);
				}
				return;
			}
			#endregion


			#region alertBox
			// Every player feeds the alert box while it fades in or shows.
			if (alertBox.IsFadingInOrShowing)
			{
				alertBox.ProcessInputForPlayer(this);
				return;
			}
			#endregion
			
			
			#region input prompt
			InputPrompt inputPrompt = game.inputPrompt;
			// Go-back is checked first, so it cancels even if Return is also pressed; Return is
			// read directly from Unity's Input. Only the system player adds typed text, and all
			// players return while the prompt shows.
			if (inputPrompt.IsShowing)
			{
				if (menusGoBack.isDown)
				{
					inputPrompt.FadeOutInputPrompt();
				}
				else if (Input.GetKeyDown(KeyCode.Return))
				{
					inputPrompt.ApplyInputToCustomStringAndFadeOut();
				}
				else if (asSystemPlayer)
				{
					inputPrompt.AmendRealtimeInputWithInputThisFrame();
				}
				return;
			}
			#endregion

			#region chat panel
			// Applies only to non-system players online. The open press is ignored while the chat
			// prompt already shows; while it shows, input goes to the chat panel.
			if (device.IsOnline && !asSystemPlayer)
			{
				ChatPanel chatPanel = game.chatPanel;
				
				bool openChatPanel = chatPanel_open.isDown && !chatPanel.inputPrompt.IsShowing;
				if (openChatPanel)
				{
					chatPanel.OnUserPressedToOpenChatPanel();
					return;
				}
				else if (chatPanel.inputPrompt.IsShowing)
				{
					chatPanel.ProcessInput();
					return;
				}
			}
			#endregion
			

			#region titlescreen state
			// Before the buttons appear, the main-menu action or any main button asks to skip, but
			// only while the menu is not ready. Once it is ready, a frame with such a press is
			// dropped, and frames without one are processed normally.
			if (gameState == db.gameState_showingTitleScreen)
			{
				TitleScreen titleScreen = game.titleScreen;
				if (titleScreen.IsShowingButtons)
				{
					titleScreen.ProcessInputForPlayer(this);
				}
				else
				{
					bool pressingMainMenu = toggleMainMenu.isDown || AnyMainButtonIsDown;

					bool mainMenuVisible = titleScreen.OkayToShowMainMenuIfNeeded;
					if (pressingMainMenu)
					{
						if (!mainMenuVisible)
						{
							titleScreen.PlayerWantsToSkip();
						}
					}
					else
					{
						bool actuallyProcessingTitlescreenState = mainMenuVisible;
						if (actuallyProcessingTitlescreenState)
						{
							titleScreen.ProcessInputForPlayer(this);
						}
					}
				}

				return;
			}
			#endregion


			#region quasi-modal canvas state
			GameState_UsingQuasiModalCanvas quasiModalCanvas_state = db2.gameState_usingQuasiModalCanvas;
			// Only the player owning the canvas feeds it, but all players return.
			if (gameState == quasiModalCanvas_state)
			{
				bool thisPlayerIsTheQuasiModalCanvasPlayer = quasiModalCanvas_state.Player == this;
				if (thisPlayerIsTheQuasiModalCanvasPlayer)
				{
					game.quasiModalCanvas.ProcessInputForPlayer(this);
				}
				return;
			}
			#endregion


			#region youHaveDied
			if (gameState == db2.gameState_gameOverScreen)
			{
				game.youHaveDied.ProcessInputForYouHaveDied(this);
				return;
			}
			#endregion


			#region highScoreCanvas
			bool interruptibleGameStateIsViewingHighScoreCanvas = gameState == db2.gameState_viewingHighScoreCanvas;
			if (interruptibleGameStateIsViewingHighScoreCanvas)
			{
				game.highScoreCanvas.ProcessInput(this);
				return;
			}
			#endregion


			#region inputDeviceAssigner
			InputDeviceAssigner inputDeviceAssigner = game.inputDeviceAssigner;
			bool usingInputDeviceAssigner = gameState == db2.gameState_usingInputDeviceAssigner;
			// Only the system player drives the assigner. Human players fall through to the
			// sections below.
			if (asSystemPlayer && usingInputDeviceAssigner)
			{
				inputDeviceAssigner.ProcessInput(this);
				return;
			}
			#endregion

			#region mini pause menu
			MiniPauseMenu miniPauseMenu = game.miniPauseMenu;
			bool usingMiniPauseMenu_miniPauseMenu = gameState == db2.gameState_usingMiniPauseMenu;
			bool miniPauseMenuIsActive = miniPauseMenu.IsActive;
			// The mini pause menu takes input only when it is active and its game state is
			// current.
			if (miniPauseMenuIsActive && usingMiniPauseMenu_miniPauseMenu)
			{
				if (inputPreventer.enabled)
				{ 
					return;
				}

				miniPauseMenu.ProcessInputForPlayer(this);
				return;
			}
			#endregion
			
			
			#region canvasMenu
			// While the menu is active, every path below ends in a return, so gameplay input never
			// runs. Input only sets request flags on canvasMenu, and the else-if chain allows one
			// request per frame: tabs, then up, down, back, forward and the rest.
			if (canvasMenu.IsActive)
			{
				if (inputPreventer.enabled || canvasMenu.IsSlidingIn)
				{
					return;
				}
				
				if (gameState.allowMenuNavigation)
				{
					if (gameState.onlyAllowInputFromCanvasMenuPlayer)
					{
						if (canvasMenu.CurrentPlayer != this)
						{
							return;
						}
					}

					// Tabs and up/down repeat while held (isHeld_repeatTickThisFrame), whereas
					// go-back and go-forward fire on release (isUp).
					if (tabPrevious.isHeld_repeatTickThisFrame)
					{
						canvasMenu.tabPrevious = true;
					}
					else if (tabNext.isHeld_repeatTickThisFrame)
					{
						canvasMenu.tabNext = true;
					}
					else if (menusMoveUp.isHeld_repeatTickThisFrame)
					{
						// A move from mouse scrolling counts only while the cursor is inside the
						// menu item panel. Moves from other sources always count.
						bool genuinelyTryingToMoveUp = !(menusMoveUp.SomethingIsScrollingFromMouse && !canvasMenu.MouseIsInsideMenuItemPanel);
						if (genuinelyTryingToMoveUp)
						{
							canvasMenu.moveUp = true;	
						}
					}
					else if (menusMoveDown.isHeld_repeatTickThisFrame)
					{
						bool genuinelyTryingToMoveDown = !(menusMoveDown.SomethingIsScrollingFromMouse && !canvasMenu.MouseIsInsideMenuItemPanel);
						if (genuinelyTryingToMoveDown)
						{
							canvasMenu.moveDown = true;
						}
					}
					else if (menusGoBack.isUp)
					{
						canvasMenu.goBack = true;
					}
					else if (menusGoForward.isUp)
					{
						canvasMenu.goForward = true;
						// If small-A or the NPC main confirm is also released this frame,
						// go-forward sets confirmSmallA as well.
						if (menusConfirm_smallA.isUp || menus_npc_confirmMain.isUp)
						{
							canvasMenu.confirmSmallA = true;
						}
					}
					else if (canvasMenu.CurrentCategory.IsForNewGame)
					{
						if (menusConfirm_smallA.isHeld_repeatTickThisFrame)
						{
							canvasMenu.confirmSmallA = true;
						}
						else if (menusConfirm_smallB.isHeld_repeatTickThisFrame)
						{
							canvasMenu.confirmSmallB = true;
						}
					}
					else
					{
						// Pressing the inventory toggle while viewing the creature inventory sends
						// goBack, so the same key closes the menu.
						bool changeWeaponCreationCategory =
							toggleInventoryMenu.isDown && gameState == db.gameState_playerViewingCreatureInventory;
						if (changeWeaponCreationCategory)
						{
							canvasMenu.goBack = true;
						}
						else if (menusConfirm_smallA.isUp || menus_npc_confirmMain.isUp)
						{
							canvasMenu.confirmSmallA = true;
						}
						else if (menusConfirm_smallB.isUp || menus_npc_confirmSecondary.isUp)
						{
							canvasMenu.confirmSmallB = true;
						}
						else
						{
							// Refresh fires only when the button is active and has an action that
							// does not dim the confirm button; it then returns and skips the
							// checks below. A null action is logged and blocks refresh.
							if (menus_refresh.isUp)
							{
								Button refreshButton = canvasMenu.refreshButton;
								if (refreshButton.action == null)
								{
									Debug.LogError("ERROR: refreshButton.action is null");
								}
								if (refreshButton.gameObject.activeSelf && refreshButton.action != null && !refreshButton.action.DimConfirmButton)
								{
									canvasMenu.refresh = true;
									return;
								}
							}

							// A category that asks to be closed gets goBack. Otherwise filter
							// navigation is read, but only when a filter exists.
							if (canvasMenu.CurrentCategory.ShouldBeClosed(this))
							{
								canvasMenu.goBack = true;
							}
							else
							{
								CanvasMenuFilter currentMenuFilter = canvasMenu.currentMenuFilter;
								if (currentMenuFilter)
								{
									if (menusNavigateLeft.isHeld_repeatTickThisFrame)
									{
										canvasMenu.filters_navigateLeft = true;
									}
									else if (menusNavigateRight.isHeld_repeatTickThisFrame)
									{
										canvasMenu.filters_navigateRight = true;
									}
								}
							}
						}
					}
				}

				return;
			}
			#endregion
			
			


			#region game state
			// The press is consumed even when the state does not allow opening the menu, so it
			// never reaches gameplay.
			if (toggleMainMenu.isDown)
			{
				bool letPlayerOpenMainMenu = gameState.letPlayerOpenMainMenu;
				if (letPlayerOpenMainMenu)
				{
					db2.gameState_usingMiniPauseMenu.AddToStack();
				}
				return;
			}

			// The system player has nothing to handle past this point.
			if (asSystemPlayer)
			{
				return;
			}

			// Quick save and load, offline only as the pause menu's save is.
			if (device.IsOffline && quickSave.isDown && gameState.allowQuickSave)
			{
				db.gameState_quickSaving.AddToStack();
				return;
			}
			// This is checked after quick save, so pressing both in one frame only saves.
			if (device.IsOffline && quickLoad.isDown && gameState.allowQuickLoad)
			{
				db.gameState_quickLoading.AddToStack();
				return;
			}

			if (creature)
			{
				// Needs a state that allows creature input and a creature that is alive and not
				// incapacitated. Otherwise an open weapon wheel is hidden with the failsafe flag
				// set to true.
				bool allowsPlayerCreatureInput = gameState.allowPlayerCreatureInput && !creature.IsIncapacitated && creature.IsAlive;
				if (allowsPlayerCreatureInput)
				{
					WeaponWheel2 weaponWheel = creature.WeaponWheel2;
					bool weaponWheelIsShowing = weaponWheel.IsShowing;


					// The menu opens on lastInventoryCategoryOpened for this player, with the
					// current category cleared first. If the state forbids opening it, the press
					// still takes the whole frame: no shield, item or movement input is read.
					bool open_creatureInventoryMenu = toggleInventoryMenu.isDown;
					if (open_creatureInventoryMenu)
					{
						bool letPlayerOpenCreatureInventory = gameState.playerCanOpenCreatureInventory;
						if (letPlayerOpenCreatureInventory)
						{
							canvasMenu.SetPlayer(this);
							
							bool raceCondition = false;
							canvasMenu.NullifyCurrentCategory();
							canvasMenu.SetCategoryAndUpdateAppearance(lastInventoryCategoryOpened, raceCondition);
							canvasMenu.SlideUp(false, this, db.gameState_playerViewingCreatureInventory, true);
							return;	
						}
					}
					else
					{
						Shield instantiatedShield = creature.instantiatedShield;

						// Opening the wheel lowers a raised shield and, when that changes its
						// state online, tells the server. Online, a moving creature is also
						// reported to others as stopped, with Direction.None at its current
						// position. The four item-grid actions are reset before the wheel shows.
						bool open_weaponWheel = showItemGrid.isHeld && !weaponWheelIsShowing;
						if (open_weaponWheel)
						{
							if (!inputPreventer.enabled)
							{
								bool isShielded = instantiatedShield && instantiatedShield.IsRaised;
								if (isShielded)
								{
									instantiatedShield.Lower(out bool stateChanged);
									if (stateChanged && device.IsOnline)
									{
										NetworkShieldStateStruct message = new NetworkShieldStateStruct(creature.creatureStruct.netID, ShieldState.Lowered);
										network.message_setShieldState.SendToServer(message);
									}
								}

								bool isMoving = (byte)creature.creatureStruct.movementDirection != (byte)0;
								if (device.IsOnline && isMoving)
								{
									NetworkCreatureMovementStateStruct message = new NetworkCreatureMovementStateStruct(creature.creatureStruct.netID, creature.body.transform.position, Direction.None);
									network.message_setCreatureMovementState.SendToOthers(message);
								}
								
								itemGridUp.SetBoolsToFalse();
								itemGridDown.SetBoolsToFalse();
								itemGridLeft.SetBoolsToFalse();
								itemGridRight.SetBoolsToFalse();
								
								weaponWheel.ShowWeaponWheel();
								return;
							}
						}
						else
						{
							// While the grid button stays held, the wheel keeps control of the
							// frame. On release, the wheel hides, and online the stored
							// movementDirection is re-sent so others get back the movement cleared
							// when the wheel opened. A wheel that shows but is not being navigated
							// falls through to normal control below.
							bool navigateWeaponWheel = weaponWheelIsShowing && weaponWheel.IsBeingNavigated;
							if (navigateWeaponWheel)
							{
								bool maintainWeaponWheelPlayerControl = showItemGrid.isHeld;
								if (maintainWeaponWheelPlayerControl)
								{
									weaponWheel.ProcessWeaponWheelInput(this);
									return;
								}
								else
								{
									bool failsafeNotUserInitiated = false;
									weaponWheel.HideWeaponWheel(failsafeNotUserInitiated);
									if (device.IsOnline)
									{
										CreatureStruct creatureStruct = creature.creatureStruct;
										bool needsToRestoreMovementControl = (byte)creatureStruct.movementDirection != (byte)0;
										if (needsToRestoreMovementControl)
										{
											NetworkCreatureMovementStateStruct message = new NetworkCreatureMovementStateStruct(creature.creatureStruct.netID, creature.body.transform.position, creatureStruct.movementDirection);
											network.message_setCreatureMovementState.SendToOthers(message);
										}
									}
								}
							}
							else
							{
								CreatureBody creatureBody = creature.body;

								// Slots follow the order of numberKeyCodesForTabs. For example,
								// the third key (slotIndex 2) equips weaponStructs[2] only when
								// there are at least 3 weapons. The first pressed key ends the
								// frame even if its slot is empty.
								bool attemptingInputViaNumberKeys = CanUseNumberKeysToChangeWeapons;
								if (attemptingInputViaNumberKeys)
								{
									KeyCode[] numberKeyCodes = canvasMenu.numberKeyCodesForTabs;
									for (int slotIndex = 0; slotIndex < numberKeyCodes.Length; slotIndex++)
									{
										if (numberKeyCodes[slotIndex].IsDown())
										{
											CreatureStruct creatureStruct = creature.creatureStruct;
											List<WeaponStruct> weaponStructs = creatureStruct.inventoryStruct.GetWeaponStructs(creatureStruct.parentNetIDDatabase);
											bool hasItemInThisSlot = weaponStructs.Count - 1 >= slotIndex;
											if (hasItemInThisSlot)
											{
												WeaponStruct weaponStruct = weaponStructs[slotIndex];
												creatureStruct.AcquireOrEquipInventoryItemStruct(weaponStruct, true);
											}
											return;
										}
									}
								}

								// The shield is raised only while raiseShield is held and the
								// current state allows shields; otherwise Lower is called every
								// frame. A message is built only online. When the out flag is
								// true, a server sends it to clients and a game client sends it to
								// the server.
								if (instantiatedShield)
								{
									bool shieldBroken;
									bool serverNeedsToNotifyOthers = device.IsOnline;
									NetworkShieldStateStruct message = NetworkShieldStateStruct.Null;
									if (raiseShield.isHeld && creature.CurrentState.canUseShield)
									{
										instantiatedShield.Raise(out shieldBroken);
										if (shieldBroken && serverNeedsToNotifyOthers)
										{
											message = new NetworkShieldStateStruct(creature.creatureStruct.netID, ShieldState.Raised);		
										}
									} 
									else
									{ 
										instantiatedShield.Lower(out shieldBroken);
										if (shieldBroken && serverNeedsToNotifyOthers)
										{
											message = new NetworkShieldStateStruct(creature.creatureStruct.netID, ShieldState.Lowered);
										}
									}

									if (shieldBroken)
									{
										if (device.IsServer)
										{
											network.message_setShieldState.SendToClients(message, game.currentGameStruct, null);
										}
										else if (device.IsGameClient)
										{
											network.message_setShieldState.SendToServer(message);
										}
									}
								}
								
								// Items are used only when there is no shield or it is lowered.
								bool shieldIsLowered = !instantiatedShield || instantiatedShield.IsLowered;
								if (shieldIsLowered)
								{
									if (creature.CanUseItems)
									{
										CreatureStruct creatureStruct = creature.creatureStruct;
										if (equipPreviousItem.isDown)
										{
											// The ?. passes null when there is no main item.
											// Previous takes priority over next within a frame.
											WeaponStruct previousWeaponStruct = creatureStruct.inventoryStruct.GetPreviousWeaponStructFromWeaponStruct(creatureStruct.MainItemStruct?.ThisWeaponStruct, game.currentGameStruct.netIDDatabase);
											if (previousWeaponStruct != null)
											{ 
												creatureStruct.AcquireOrEquipInventoryItemStruct(previousWeaponStruct, true);
											}
										}
										else if (equipNextItem.isDown)
										{	
											WeaponStruct nextWeaponStruct = creatureStruct.inventoryStruct.GetNextWeaponStructFromWeaponStruct(creatureStruct.MainItemStruct?.ThisWeaponStruct, game.currentGameStruct.netIDDatabase);
											if (nextWeaponStruct != null)
											{
												creatureStruct.AcquireOrEquipInventoryItemStruct(nextWeaponStruct, true);
											}
										}

										// Down and held are set separately because both can be
										// true on the first frame of a press.
										if (attack.isDown)
										{
											creatureBody.attackIsDown = true;
										}

										if (attack.isHeld)
										{
											creatureBody.attackIsHeld = true;
										}
										
										if (quickHeal.isDown)
										{
											creatureBody.quickHealIsDown = true;
										}
									}
								}
								
								// Holding both directions cancels to None, as does holding
								// neither, so pendingMovementDirection is rewritten every frame.
								bool movingButMovementIsntPossible = moveWest.isHeld && moveEast.isHeld;
								if (movingButMovementIsntPossible)
								{
									creatureBody.pendingMovementDirection = Direction.None;
								}
								else if (moveWest.isHeld)
								{
									creatureBody.pendingMovementDirection = Direction.West;
								}
								else if (moveEast.isHeld)
								{
									creatureBody.pendingMovementDirection = Direction.East;
								}
								else
								{
									creatureBody.pendingMovementDirection = Direction.None;
								}

								if (jump.isDown)
								{
									creatureBody.SetJumpTrue();
								}

								if (interact.isDown)
								{
									creatureBody.interact = true;
								}
							}
						}
					}
				}
				else
				{
					if (creature.WeaponWheel2.IsShowing)
					{
						bool failsafeNotUserInitiated = true;
						creature.WeaponWheel2.HideWeaponWheel(failsafeNotUserInitiated);
					}
				}
			}
			#endregion
		}
		
		/// <summary>
		/// Needs the keyboard option enabled, a device present, and a device that uses keyboard
		/// keys.
		/// </summary>
		public bool CanUseNumberKeysToChangeWeapons
		{
			get
			{
				return game.option_keyboard_numbersNavigateWeapons.IsEnabled && inputDevice && inputDevice.usesKeyboardKeys;
			}
		}

		/// <summary>
		/// Each preset passes a fixed intensity and then a duration to AddVibration.
		/// </summary>
		public void AddVibration_ArcherKnockback()
		{
			AddVibration(0.5f, 0.15f);
		}
		
		public void AddVibration_BossSlain()
		{
			AddVibration(0.4f, 0.2f);
		}
		
		public void AddVibration_ElevatorButton()
		{
			AddVibration(0.2f, 2.5f);
		}
		
		public void AddVibration_ElevatorDoor()
		{
			AddVibration(0.75f, 0.2f);
		}
		
		public void AddVibration_GenericInteraction()
		{
			AddVibration(0.4f, 0.1f);
		}

		/// <summary>
		/// Only the duration comes from the caller here.
		/// </summary>
		public void AddVibration_OpenTreasureChest(float duration)
		{
			AddVibration(0.18f, duration);
		}
		
		/// <summary>
		/// Intensity grows as health drops, with a floor of 0.35. For example, 30 of 100 health
		/// gives 1 − 0.3 = 0.7, while 80 of 100 gives 0.2, which is raised to 0.35.
		/// </summary>
		public void AddVibration_OnReceiveDamage(float currentHealth, float maxHealth)
		{
			float multiplier = 1 - (currentHealth / (maxHealth * 1.0f));
			AddVibration(Mathf.Max(0.35f, multiplier), 0.15f);
		}

		public void AddVibration_Stunned(float duration)
		{
			AddVibration(0.05f, duration);
		}
		
		public void AddVibration_DoorOpeningGradual(float duration)
		{
			AddVibration(0.05f, duration);
		}

		public void AddVibration_SwapperOrb()
		{
			AddVibration(0.5f, 0.15f);
		}

		public void AddVibration_ReceiveOrbFromStatue()
		{
			AddVibration(0.25f, 0.1f);
		}

		public void AddVibration_EnemySlain()
		{
			AddVibration(0.4f, 0.15f);
		}

		public void AddVibration_BloatExplosion()
		{
			AddVibration(0.4f, 0.1f);
		}

		public void AddVibration_KittenSacrificed()
		{
			AddVibration(0.5f, 0.15f);
		}

		public void AddVibration_HeavyBossLanded()
		{
			AddVibration(0.3f, 0.1f);
		}
		
		public void AddVibration_ShieldBlock()
		{
			AddVibration(0.35f, 0.15f);
		}
		
		public void AddVibration_ReceiveSoul()
		{
			AddVibration(0.15f, 0.1f);
		}
		
		public void AddVibration_AcquireLevelUpReward()
		{
			AddVibration(0.2f, 0.1f);
		}

		public void AddVibration_LevelUp()
		{
			AddVibration(0.45f, 0.3f);
		}

		public void AddVibration_GrenadeExplosion()
		{
			AddVibration(0.2f, 0.1f);
		}

		public void AddVibration_EmeraldDaggerCrit()
		{
			AddVibration(0.5f, 0.15f);
		}

		public void AddVibration_RockerLauncherLaunch()
		{
			AddVibration(0.2f, 0.1f);
		}

		public void AddVibration_RocketExplosion()
		{
			AddVibration(0.2f, 0.1f);
		}

		public void AddVibration_ClubHitCreature()
		{
			AddVibration(0.3f, 0.1f);
		}

		public void AddVibration_MeleeWeaponHitSomething()
		{
			AddVibration(0.225f, 0.15f);
		}

		public void AddVibration_RevivalHump()
		{
			AddVibration(0.375f, 0.12f);			
		}
		
		/// <summary>
		/// Returns silently when there is no device, when the device has no vibrator, or when
		/// controllerProfile.vibrate is off; the profile is read whatever kind of device is active.
		/// The local named device hides the inherited device member that Update uses for online
		/// checks.
		/// </summary>
		private void AddVibration(float intensity, float duration)
		{
			InputDevice device = inputDevice;
			if (!device)
			{
				return;
			}
			
			InputDeviceVibrator vibrator = device.vibrator;
			if (!vibrator)
			{
				return;
			}

			if (!controllerProfile.vibrate)
			{
				return;
			}

			vibrator.AddVibration(intensity, duration);
		}
	}
}
