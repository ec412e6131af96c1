/*
 * Base component for per-platform behaviour. Subclasses override virtual properties and hooks for
 * sign-in, storage, leaderboards and language. The shared code here builds the resolution list,
 * tracks controllers and moves players between input devices. StartListeningForInputDeviceChanges
 * registers each connected InControl device and subscribes to attach and detach events, and every
 * attached device gets its own prefab copy recorded in dict_inControlInputDevices_t2InputDevices.
 * PopulateResolutions fills the list that PickAndSetBestResolution reads, so it has to run first.
 * MakePlayerSwitchInputTypeIfNeeded checks for a controller press before keyboard or mouse input.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;
using InControl;
using static Tallowmere2.ExtensionMethods;
using System;

namespace Tallowmere2
{
	public class Platform : TallowBehaviour
	{
		public const byte MaxCouchCoopPlayers = 4;

		#region Inspector



		[Header("Platform")]

		public PlatformID												id;



		[Header("File Managers")]

		public AsyncFileManager											asyncFileManager;

		public CustomFileManager										customFileManager;



		[Header("Supporting Managers")]

		public DungeonRoomEditorFileLoader								dungeonRoomEditorFileLoader;



		[Header("Camera")]

		public CameraSizeProfile										defaultCameraSizeProfile;



		[Header("Controllers")]

		public bool														supportsCustomControllers;



		[Header("Dev Console")]

		public bool														supportsDevConsole;



		[Header("Framerate")]

		public short													defaultTargetFramerate								= 60;



		[Header("Input")]

		public InputLibraryProfile[]									inputLibraryProfiles								= new InputLibraryProfile[0];



		[Header("Input Devices - Primary")]

		public InputDevice												defaultInputDevicePrefab_keyboard;

		public InputDevice												defaultInputDevicePrefab_touchscreen;

		/// <summary>
		/// Fallback used by T2InputDevicePrefab for any device whose name matches no entry in
		/// secondaryInputDevicePrefabs.
		/// </summary>
		public InputDevice												defaultInputDevicePrefab_gamepad;



		[Header("Input Devices - Secondary")]

		public InputDevice[]											secondaryInputDevicePrefabs							= new InputDevice[0];



		[Header("Language Strings")]

		public LanguageString											languageString_saveAndExitToPlatform;

		public LanguageString											languageString_saveAndExitToPlatform_description;

		public LanguageString											languageString_exitToPlatform;

		public LanguageString											languageString_exitToPlatform_description;



		[Header("Leaderboard Entries")]

		public LeaderboardEntryFetcher									leaderboardEntryFetcher;

		public LeaderboardEntrySubmitter[]								leaderboardEntrySubmitters;



		[Header("Player Name Change Listener")]

		public PlayerNameChangeListener									playerNameChangeListener;



		[Header("Rich Presence Module")]

		public RichPresenceModule										richPresenceModule;



		[Header("Resolutions")]

		public List<Resolution>											_resolutions											= new List<Resolution>();



		[Header("Screen")]

		public bool														supportsChangingScreenResolutions;

		public bool														supportsWindowedMode;



		[Header("Task Progress Manager")]

		public TaskProgressManager										taskProgressManager;



		public bool														supportsChangingVSync;

		[Header("Vertical Sync")]

		public VerticalSyncState										defaultVerticalSyncID								= VerticalSyncState.On;



		[Header("Quitting")]

		public bool														userCanExitGame;



		[Header("Assigned @ Runtime - Version Note Tags")]

		[System.NonSerialized]
		public List<string>												versionNoteTags_all									= new List<string>();

		[System.NonSerialized]
		public List<string>												versionNoteTags_good								= new List<string>();



		[Header("Assigned @ Runtime")]

		[System.NonSerialized]
		protected bool													hasFinishedStartingForStartup;

		[System.NonSerialized]
		public string[]													supportedControllerLocalisedNames;

		[System.NonSerialized]
		public Dictionary<InControl.InputDevice, InputDevice>			dict_inControlInputDevices_t2InputDevices			= new Dictionary<InControl.InputDevice, InputDevice>();



		#endregion



		#region Properties



		public List<Resolution> Resolutions { get { return _resolutions; } }

		public virtual void OnAboutToShowPlayCategory () { }

		public virtual void OnHighScoresCategoryBecameActiveCategory () { }



		public virtual bool				ShowsCloudSyncInfoOnPlayCategories												{ get { return false; } }



		public virtual bool				LoadsLocalSettingsBeforeSigningIn													{ get { return false; } }

		public virtual void				OnLocalSettingsFinishedImportingFromIniFile () { }



		public virtual void				SetValuesForDeviceScreen (DeviceScreen screen) { }
		/// <summary>
		/// Any platform used at startup must override this. The base version only logs an error and
		/// never sets hasFinishedStartingForStartup, so HasFinishedStartingForStartup stays false.
		/// </summary>
		public virtual void				StartStartingForStartup () { Debug.LogError ("ERROR: StartStartingForStartup has not been overridden for " + gameObject.name); }

		public bool HasFinishedStartingForStartup { get { return hasFinishedStartingForStartup; } }



		public virtual void OnLanguageChanged () { }

		/// <summary>
		/// Resolves the language in three steps: the platform's own _DefaultLanguage, then the
		/// first selectable entry in db.languages whose systemLanguage equals
		/// Application.systemLanguage, then English. The base class returns null from
		/// _DefaultLanguage, so on a German system with a selectable German entry, that entry is
		/// chosen.
		/// </summary>
		public Language GetDefaultLanguage (bool echoDebug)
		{
			Language result = _DefaultLanguage;
			// Unity object truthiness treats both null and destroyed objects as false, which lets
			// the detection steps run.
			if (result)
			{
				if (echoDebug)	Debug.Log ("Default language: " + result.gameObject.name + " -- Detected via " + gameObject.name);
				return result;
			}

			SystemLanguage systemLanguage = Application.systemLanguage;
			foreach (Language language in db.languages)
			{
				if (language.CanBeSelected && language.systemLanguage == systemLanguage)
				{
					if (echoDebug) Debug.Log ("Default language: " + language.gameObject.name + " -- Detected via Unity");
					return language;
				}
			}

			if (echoDebug)	Debug.Log ("Default language: English (fallback)");
			return db.language_english;
		}



		/// <summary>
		/// A subclass returns a non-null language here to bypass system-language detection
		/// entirely.
		/// </summary>
		protected virtual Language		_DefaultLanguage													{ get { return null; } }



		#region Save and Load

		public virtual bool				UsesAsyncFileManager											{ get { return false; } }

		public virtual bool				UsesCustomFileManager											{ get { return false; } }



		public virtual int				TotalFilesInCloud												{ get { return 0; } }

		/// <summary>
		/// Reports no change when no asyncFileManager is assigned, rather than reading through a
		/// missing reference.
		/// </summary>
		public bool						StorageTypeHasChangedThisSession									{ get { if (!asyncFileManager) return false; else return asyncFileManager.UsageStateHasChangedThisSession; } }

		public virtual bool				SteamCloudIsEnabled												{ get { return false; } }



		public virtual void				OnBegunFadingOutToExitApp () { }



		/// <summary>
		/// Called by subclasses once the platform is ready. The file manager is notified only when
		/// it is assigned and UsesAsyncFileManager is true.
		/// </summary>
		protected void					OnPlatformBecameHookedAndReady ()
		{
			if (asyncFileManager && UsesAsyncFileManager) asyncFileManager.OnPlatformBecameHookedAndReady ();
			
			playerNameChangeListener?.OnPlatformBecameHookedAndReady();
		}



		public void						OnGameImportedAccountFile ()
		{
			taskProgressManager?.OnGameImportedAccountFile();
		}

		#endregion



		#region Sign In

		public virtual ulong			SteamAccountID													{ get { return 0; } }

		public virtual bool				SupportsMidGameSignIn											{ get { return false; } }
		public virtual bool				SupportsResettingTaskProgress									{ get { return true; } }

		public virtual Sprite			AlertBoxTitleSprite												{ get { return null; } }



		public virtual void				UpdateSignInAlertBoxContainer () { }

		public virtual bool				UserIsAllowedToPlayOnline										{ get { return true; } }
		public virtual string			NotAllowedToPlayOnlineReason									{ get { return null; } }
		#endregion



		#region Leaderboards

		/// <summary>
		/// Demo builds never use leaderboards, and neither does a platform with no submitters.
		/// Length is read directly, so leaderboardEntrySubmitters must not be null.
		/// </summary>
		public bool						UsesLeaderboards												{ get { return !app.isDemo && leaderboardEntrySubmitters.Length > 0; } }
		public virtual bool				ShowLeaderboardTab												{ get { return UsesLeaderboards; } }

		#endregion




		#region Accounts

		public virtual bool				IsHookedAndReady												{ get { return false; } }

		#endregion



		#region Savefiles

		public virtual bool				IsReadyToCreateSavefileDirectory								{ get { return true; } }

		#endregion



		#region Notifications

		public virtual bool ShouldShowInGameAchievementBannerForTask(Tallowmere2.Task task)
		{
			return true;
		}

		#endregion



		public virtual string	AccountDisplayName													{ get { return "<Platform.AccountDisplayName>"; } }

		public virtual byte		DefaultAntiAliasingAmount											{ get { return 2; } }



		public virtual void OnGameStateChanged (GameState newGameState) { }



		public virtual string ClientPlatformIDForHeartbeats { get { return id.ToString(); } }



		public virtual string[] SupportedControllerLocalisedNames { get { return null; } }



		public string ExitToPlatformString { get { return GetString("Save_ExitToDesktop"); } }

		public string ExitToPlatformString_Question { get {
			StringBuilder sb = New.StringBuilder(GetString("Save_ExitToDesktop_Question"));
			// The warning about unsaved progress is appended after a blank line, and only while a
			// dungeon run is under way.
			if (game.PlayerIsRompingThroughDungeon)
			{
				sb.AddDoubleNewLine().Add(GetString("Save_AnyUnsavedProgressWillBeLost"));
			}
			return sb.ToString();
		}}



		/// <summary>
		/// Not player-specific.
		/// </summary>
		public virtual byte TotalControllersConnected { get {
			// Counts only devices with usesGlyphs set. For example, a keyboard plus two gamepads
			// gives 2 when only the gamepads use glyphs.
			byte r = 0;
			foreach (InputDevice inputDevice in game.inputDevices)
			{
				if (inputDevice.usesGlyphs)	r++;
			}
			return r;
		}}

		#endregion



		#region Methods



		/// <summary>
		/// Rebuilds the list from Screen.resolutions, keeping landscape modes at least 700 pixels
		/// high whose ratio is in the allowed set. If none pass, it adds the current screen
		/// resolution and scans again with that ratio as the only allowed one, so the list always
		/// ends with at least one entry.
		/// </summary>
		public void PopulateResolutions ()
		{
			_resolutions.Clear();

			// - SET VALID ASPECT RATIOS ---

			HashSet<string> validRatios = new HashSet<string> () { "4:3", "16:9", "16:10", "5:4", "3:2" };

			// - DETECT & INSERT RESOLUTIONS ---
			InsertResolutions(validRatios);

			// -- UNFILTERED RESOLUTIONS ---

			if (_resolutions.Count == 0)
			{
				Resolution unfilteredScreenResolution = Screen.currentResolution;

				if (unfilteredScreenResolution.height > unfilteredScreenResolution.width)	Debug.LogWarning("WARNING: Platform.PopulateResolutions: Screen is in portrait mode. Not allowed. height: " + unfilteredScreenResolution.height + ". width: " + unfilteredScreenResolution.width);

				// The current resolution is added without the height and orientation filter of
				// InsertResolutions; a 1280x600 screen is still listed.
				_resolutions.Insert (0, unfilteredScreenResolution);
				string aspectRatio = unfilteredScreenResolution.AspectRatio();

				// rebuild hashset with one resolution and redetect
				validRatios.Clear();
				validRatios.Add(aspectRatio);
				// The second pass can add other modes with the same ratio, and the Contains check
				// skips any mode equal to one already listed.
				InsertResolutions(validRatios);

			}
		}

		/// <summary>
		/// The Contains test makes repeated calls safe against duplicates, but it compares whole
		/// Resolution values, so modes that differ only in refresh rate are all kept.
		/// </summary>
		private void InsertResolutions(HashSet<string> validRatios)
		{
			// detect resolutions
			foreach (Resolution res in Screen.resolutions)
			{
				// Check for possible duplicates
				if (_resolutions.Contains(res))	continue; // early out

				int height = res.height;
				// For example, 1280x720 passes, 1024x600 fails on height, and 1080x1920 fails
				// because its width is smaller than its height.
				if (height < 700 || res.width < height)	continue;

				string aspectRatio = res.AspectRatio(); // expensive calc
				// The comparison is on exact strings, so the text that AspectRatio returns must
				// match the form used in the set, such as "16:9".
				if (validRatios.Contains(aspectRatio)) // If the set of 'valid' ratios includes this one, insert it. Note validRatios may have been repopulated above.
				{
					// Populated sorted from highest to lowest
					_resolutions.Insert (0, res);
				}
			}
		}

		public void ActivateInputLibraryProfileManagerContainers ()
		{
			foreach (InputLibraryProfile profile in inputLibraryProfiles)
			{
				profile.ActivateManagerContainerIfNeeded();
			}
		}

		public bool SupportsXInput { get { return true; } }



		#region Inputs - Controllers

		public string GetControllerName (InputDevice inputDevice)
		{
			return inputDevice.inControlInputDevice.Name;
		}



		/// <summary>
		/// Devices connected before the subscription are registered directly here; the handlers
		/// below cover later arrivals and removals.
		/// </summary>
		public void StartListeningForInputDeviceChanges ()
		{
			foreach (InControl.InputDevice icDevice in InControl.InputManager.Devices)
			{
				OnInControlInputDeviceAttached (icDevice);
			}
			InControl.InputManager.OnDeviceAttached          += (icDevice) => { OnInControlInputDeviceAttached(icDevice); };
			InControl.InputManager.OnDeviceDetached          += (icDevice) => { OnInControlInputDeviceDetached(icDevice); };
			InControl.InputManager.OnActiveDeviceChanged     += (icDevice) => { OnInControlActiveInputDeviceChanged(icDevice); };
		}

		private void OnInControlInputDeviceAttached (InControl.InputDevice icDevice)
		{
			// Every stick axis on the new device gets a 0.5 threshold, so a stick counts as
			// pressed only past halfway.
			icDevice.SetStickThresholds(0.5f);

			// Each physical device gets its own instantiated copy of the matched prefab, linked
			// back through inControlInputDevice.
			InputDevice inputDevice = icDevice.T2InputDevicePrefab ().InstantiateCopy();

			inputDevice.inControlInputDevice = icDevice;



			// Dictionary.Add throws if the same InControl device is registered a second time.
			dict_inControlInputDevices_t2InputDevices.Add (icDevice, inputDevice);
			
			// The connection notice appears only after the title screen has been seen this
			// session, so devices present at launch attach without one.
			if (game.playerHasSeenTitleScreenThisSession)
			{
				NotificationSystem notificationSystem = game.notificationSystem;
				NotificationSystem.CreateNotification(notificationSystem.icon_dpad, GetString("Controller_ControllerConnected"), inputDevice.Name, notificationSystem.colorProfile_green, 5f);
			}

			game.OnControllerCountChanged();
		}

		private void OnInControlActiveInputDeviceChanged(InControl.InputDevice inputDevice)
		{
		}

		private void OnInControlInputDeviceDetached (InControl.InputDevice icDevice)
		{
			// The device must have been registered on attach; the indexer throws
			// KeyNotFoundException for an unknown key.
			InputDevice inputDevice = dict_inControlInputDevices_t2InputDevices[icDevice];
			dict_inControlInputDevices_t2InputDevices.Remove (icDevice);

			NotificationSystem notificationSystem = game.notificationSystem;
			NotificationSystem.CreateNotification (notificationSystem.icon_dpad, GetString("Controller_ControllerDisconnected"), inputDevice.Name, notificationSystem.colorProfile_red, 5f);

			List<Player> playersList = game.activeHumanPlayers;
			// remove the disconnected device from players
			foreach (Player player in playersList)
			{
				// The loop stops at the first player found holding this device and clears only
				// that player's device.
				if (player.InputDevice == inputDevice)
				{
					player.InputDevice = null;
					break;
				}
			}

			// The copy is dropped from the game's device list and its GameObject destroyed only
			// after players have let go of it.
			game.inputDevices.Remove(inputDevice);
			Destroy (inputDevice.gameObject);

			int total_Controllers;
			int total_Keyboards;
			game.GetHumanPlayerInputDeviceCount(out total_Controllers, out total_Keyboards);
			{
				InputDevice keyboard = game.inputDevice_keyboard;
				// On every detach, the system player is put back on the keyboard.
				game.systemPlayer.InputDevice = keyboard;
				
				int playerCount = playersList.Count;
				if (playerCount == 1) // Single player
				{
					// A lone player whose device was just cleared falls back to the keyboard, and
					// the game pauses if device.IsOffline is set and a dungeon run is under way.
					Player singlePlayer = playersList[0];
					if (singlePlayer.InputDevice == null)
					{
						singlePlayer.InputDevice = keyboard;
						
						// Pause if is a display player
						if (device.IsOffline && game.PlayerIsRompingThroughDungeon)
						{
							db.gameState_pausingDueToDisconnectedController.AddToStackIfNeeded();
						}
					}
				}
				else if (playerCount > 1) // Local co-op
				{
					// Pause game if there is any human player losing their controller.
					if (device.IsOffline && game.PlayerIsRompingThroughDungeon)
					{
						game.GetHumanPlayerInputDeviceCount(out total_Controllers, out total_Keyboards);
						// The count is taken after the removal. For example, three players with
						// two controllers and no keyboards still assigned gives 2 < 3, so the game
						// pauses.
						if (total_Controllers + total_Keyboards < playerCount)
						{
							db.gameState_pausingDueToDisconnectedController.AddToStackIfNeeded();
						}
					}
				}
			}

			game.OnControllerCountChanged();
		}



		#endregion



		#region Resolution



		/// <summary>
		/// Picks the tallest listed resolution that is no higher than 1080 pixels.
		/// </summary>
		public void PickAndSetBestResolution ()
		{
			// Autodetect best possible resolution to use based on screen.
			int DESIRED_HEIGHT = 1080;

			_PickAndSetBestResolution_DesiredHeight(DESIRED_HEIGHT);
		}

		protected void _PickAndSetBestResolution_DesiredHeight(int desiredHeight)
		{
			if(_resolutions == null)
			{
				Debug.LogWarning("WARNING: Platform._PickAndSetBestResolution_DesiredHeight: _resolutions is null");
				return;
			}
			if(_resolutions.Count == 0)
			{
				Debug.LogWarning("WARNING: Platform._PickAndSetBestResolution_DesiredHeight: _resolutions.Count is 0");
				return;
			}
			// The first entry is the fallback when no entry is at or below desiredHeight. With a
			// list of 2160 and 1440 it stays at 2160, while 2160, 1440, 1080 and 720 yields 1080.
			Resolution resolution = _resolutions[0]; // init
			bool _found = false;
			foreach (Resolution found in _resolutions)
			{
				// The first qualifying entry is taken unconditionally, and later ones only if
				// strictly taller, so two 1080-high modes keep whichever is listed first.
				if (found.height <= desiredHeight && (!_found || found.height > resolution.height))
				{
					resolution = found;
					_found = true;
				}
			}
			bool setResolution = true;
			bool setFullScreen = true;

			const string kLog = "calling from Platform._PickAndSetBestResolution_DesiredHeight";
			// Both flags are true, so the chosen size is applied in fullscreen with that mode's
			// refresh rate.
			app.SetScreenResolution(resolution.width, resolution.height, resolution.refreshRate, setResolution, setFullScreen, kLog);
		}



		#endregion


		/// <summary>
		/// Keyboard and mouse input is checked only when no controller switch happened in this
		/// call.
		/// </summary>
		public virtual void MakePlayerSwitchInputTypeIfNeeded (Player player)
		{
			// If a control was pressed, find the relevant device, switch the player to that device.
			if (MakePlayerSwitchToControllerIfNeeded(player))
			{
				return;
			}

			// Touchscreen doesn't *need* keyboard keys to be detected. So, check for keyboard keys last.
			MakePlayerSwitchToKeyboardIfNeeded(player);
		}

		protected virtual bool MakePlayerSwitchToControllerIfNeeded(Player player)
		{
			InControl.InputDevice mostRecentlyUsedController = InControl.InputManager.ActiveDevice;

			// The active device must have an Action1 control and an input this frame, so devices
			// without that control never take over a player.
			if (mostRecentlyUsedController != null && mostRecentlyUsedController.HasControl(InControl.InputControlType.Action1) && mostRecentlyUsedController.AnyButtonOrDirectionWasPressed())
			{
				InputDevice inputDevice = player.InputDevice;
				// Switches when the player has no device or a different one; a player already on
				// this device is left alone and false is returned.
				if (!inputDevice || inputDevice.inControlInputDevice != mostRecentlyUsedController)
				{
					// The active device must have been registered through the attach handler, or
					// the indexer throws.
					player.InputDevice = dict_inControlInputDevices_t2InputDevices[mostRecentlyUsedController];
					player.InputDevice.UpdateButtonStates();
					return true;
				}
			}
			return false;
		}

		protected virtual bool MakePlayerSwitchToTouchscreenIfNeeded(Player player)
		{
			return false;
		}

		protected virtual bool MakePlayerSwitchToKeyboardIfNeeded(Player player)
		{
			// Any key, or the left or right mouse button, moves the player to the keyboard unless
			// the current device already uses keyboard keys.
			if (InControl.InputManager.AnyKeyIsPressed || KeyCode.Mouse0.IsDown() || KeyCode.Mouse1.IsDown())
			{
				InputDevice inputDevice = player.InputDevice;
				if (!inputDevice || !inputDevice.usesKeyboardKeys)
				{
					player.InputDevice = game.inputDevice_keyboard;
					return true;
				}
			}
			return false;
		}

		#region Savefiling

		public virtual string SavefileDirectory
		{
			get
			{
				// The trailing slash lets file names be appended directly to this path.
				return New.StringBuilder(Application.persistentDataPath).Add("/").ToString();
			}
		}

		#endregion

		#endregion
	}
}
