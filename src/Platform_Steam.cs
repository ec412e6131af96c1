/*
 * Connects the game to the Steam client at startup and answers the platform questions the rest of
 * the game asks. These cover whether Steam is ready, where savefiles live, whether Steam Cloud
 * storage is used, the default language and whether online play is allowed.
 * StartStartingForStartup checks the Steamworks binaries, calls SteamAPI.Init and verifies the app
 * ID. Only after that does it move steamState to Connected, which is the single condition behind
 * IsHookedAndReady. Most other members test IsHookedAndReady first and return fallbacks such as
 * false, null or 0 before that point. Update pumps Steam callbacks while connected and quits if
 * connecting outlasts the timer, and Unhook shuts Steam down from whichever exit path runs first.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using InControl.NativeDeviceProfiles;
using InControl;

namespace Tallowmere2
{
	public class Platform_Steam : Platform
    {
		[Header("Platform: Steam")]
		SteamState steamState;
		/// <summary>
		/// Each of these flags is set the first time its warning shows, so the Steam Cloud warning
		/// appears at most once for saved games and once for high scores per instance.
		/// </summary>
		bool hasShownWarningAboutSavedGamesNotUsingSteamCloud;
		bool hasShownWarningAboutHighScoresNotUsingSteamCloud;

		/// <summary>
		/// Seconds that Update allows in the Connecting state before it quits the application.
		/// </summary>
		const float StartupTimeout = 10f;
		public Timer timer = new Timer();

        private enum SteamState : byte
        {
            Null = 0,
            Connecting,
            Connected,
            FailedToConnect,
            ShuttingDown,
        }

        #region Platform Overrides
        /// <summary>
        /// Unity calls this on focus changes; on regaining focus while connected, the title
        /// screen's cloud indicator is refreshed from the current Steam settings, and a warning is
        /// shown if StorageTypeHasChangedThisSession reports a change.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus && IsHookedAndReady)
            {
                game.titleScreen.SetCloudStorageStatus(SteamCloudIsEnabled);

                if (StorageTypeHasChangedThisSession)
                {
                    string title = GetString("COMMON_Warning");
                    string message = (
                        New.StringBuilder(GetString("Steam_SteamCloudHasBeenToggledThisSession"))
                        .AddDoubleNewLine()
                        .Add(GetString("Steam_DataMightNotBeSaved"))
                    ).ToString();

                    Alert.ShowSimpleAlert(title, message);
                    Debug.LogWarning("WARNING: " + title + " -- " + message);
                }
            }
        }

		public override void OnAboutToShowPlayCategory()
        {
			// UsesAsyncFileManager is false both before Steam is ready and when cloud storage was
			// off at its first query, so this warning can also appear before connection.
			if (!platform.UsesAsyncFileManager)
            {
				if (!hasShownWarningAboutSavedGamesNotUsingSteamCloud)
                {
					hasShownWarningAboutSavedGamesNotUsingSteamCloud = true;

					string title = GetString("COMMON_Warning");
					string message = (
                        New.StringBuilder(GetString("Steam_SteamCloudIsDisabled"))
                        .AddDoubleNewLine()
                        .Add(GetString("Steam_SavedGamesMightSeemMissingOrOutdated"))
                    ).ToString();

                    Alert.ShowSimpleAlert(title, message);
                }
            }
        }
		public override void OnHighScoresCategoryBecameActiveCategory()
        {
			if (!platform.UsesAsyncFileManager)
            {
				if (!hasShownWarningAboutHighScoresNotUsingSteamCloud)
                {
					hasShownWarningAboutHighScoresNotUsingSteamCloud = true;

					string title = GetString("COMMON_Warning");
					string message = (
                        New.StringBuilder(GetString("Steam_SteamCloudIsDisabled"))
                        .AddDoubleNewLine()
					    .Add(GetString("Steam_HighScoresMightSeemMissingOrOutdated"))
					).ToString();

					Alert.ShowSimpleAlert(title, message);
                }
            }
        }

		/// <summary>
		/// Returns the first selectable language whose steamCode equals Steam's current game
		/// language; the result is null when nothing matches or when Steam is not connected yet, so
		/// callers must handle null.
		/// </summary>
		protected override Language _DefaultLanguage 
		{
			get
			{
                if (IsHookedAndReady)
                {
					string steamLanguage = SteamApps.GetCurrentGameLanguage();
					foreach (Language language in db.languages)
                    {
						if (language.CanBeSelected)
                        {
							// Languages with an empty steamCode are skipped and can never be
							// chosen here.
							if (Has.Length(language.steamCode))
                            {
								if (language.steamCode == steamLanguage)
									return language;
							}
						}
					}
				}
                else
                {
					Debug.LogWarning("WARNING: Platform_Steam._DefaultLanguage: Trying to get language before platform is hooked and ready.");
                }
				return null;
            }
        }

        public override bool ShowLeaderboardTab => true;
        /// <summary>
        /// Reads as 0 before connection because CurrentUserSteamAccountID checks readiness itself.
        /// </summary>
        public override ulong SteamAccountID => Steam.CurrentUserSteamAccountID;

        public override string[] SupportedControllerLocalisedNames 
		{ get { return new string[] {
					GetString("Controller_SteamController"),
					GetString("Controller_XboxOneController"),
					GetString("Controller_Xbox360Controller"),
					GetString("Controller_PlayStation4Controller")
				}; } }

		/// <summary>
		/// Before connection this returns false without recording anything; the first query made
		/// while connected fixes usageState from SteamCloudIsEnabled, and every later query returns
		/// that stored choice rather than the live setting.
		/// </summary>
		public override bool UsesAsyncFileManager
		{
			get
			{
				if (!IsHookedAndReady)
					return false;

				// If this is our first call, let our file manager know (it will use this info to manage UsageState):
				if (asyncFileManager.usageState == UsageState.NotYetSet)
					asyncFileManager.usageState = SteamCloudIsEnabled ? UsageState.Use : UsageState.DontUse;

				// Return the value:
				return (asyncFileManager.usageState == UsageState.Use);
			}
		}
		
		public override bool SteamCloudIsEnabled
		{
			get
			{
				// Cloud counts as enabled only when both the user's account setting and the app's
				// setting allow it.
				return SteamRemoteStorage.IsCloudEnabledForAccount() && SteamRemoteStorage.IsCloudEnabledForApp();
			}
		}

		public override int TotalFilesInCloud 
		{
			get
			{
				// Gives 0 whenever the async file manager is not in use, so remote storage is only
				// queried when cloud saving was chosen.
				if (!UsesAsyncFileManager)
					return 0;

				return SteamRemoteStorage.GetFileCount();
			}
		}
        #endregion

        /// <summary>
        /// State and timer are set before any check so Update can enforce the timeout; the Packsize
        /// and DllCheck tests run before SteamAPI.Init, and each failure logs, records
        /// SteamConnectionFailed if a session exists, and quits.
        /// </summary>
        public override void StartStartingForStartup()
        {
			Debug.Log("STEAM: Hooking into Steam...");
			steamState = SteamState.Connecting;

			// With unscaled time off, the timeout follows scaled game time.
			timer.useUnscaledTime = false;
			timer.SetNewDuration(StartupTimeout);

			if (!Steamworks.Packsize.Test())
			{
				Debug.LogWarning("WARNING: STEAM: Packsize.Test failed. Wrong version of Steamworks.NET is being run. Quitting...");
                if (session)
                    session.LogAction(SessionActionID.SteamConnectionFailed);
				Application.Quit();
				return;
			}

			if (!DllCheck.Test())
			{
				Debug.LogWarning("WARNING: STEAM: DllCheck.Test failed. One or more Steamworks binaries is the wrong version. Quitting...");
                if (session)
                    session.LogAction(SessionActionID.SteamConnectionFailed);
                Application.Quit();
				return;
			}

			TitleScreen titleScreen = game.titleScreen;

			bool steamInitializationSucceeded = SteamAPI.Init();
			// Marked finished straight after Init whatever the outcome; on failure the player is
			// left to the alert that follows.
			hasFinishedStartingForStartup = true;

			if (steamInitializationSucceeded)
			{
				// Check appID:
				uint appID = (uint) SteamUtils.GetAppID();
				uint expectedAppID = Steam.ExpectedAppID;
				// On a mismatch the method returns with steamState still Connecting and shows an
				// ExitApp alert whose only action exits to the platform.
				if (appID != expectedAppID)
				{
					Debug.LogWarning("STEAM: Incorrect appID: " + appID + ". Prompting to quit...");

					string appIDTitle = GetString("COMMON_Warning");
					string appIDMessage = "Incorrect appID: " + appID.ToString();

					Alert appIDAlert = new Alert(appIDTitle, appIDMessage, new Action_ExitToPlatform(GetString("Error_Quit")));
					appIDAlert.id = AlertID.ExitApp;
					appIDAlert.ShowAlert();
                    return;
                }

                // Connected is set before OnPlatformBecameHookedAndReady, so anything that
                // callback reaches through IsHookedAndReady already sees Steam as ready.
                steamState = SteamState.Connected;

				string steamPlayerName = Steam.CurrentUserPersonaName;
				Debug.Log("STEAM: Initialized as " + steamPlayerName);

				steamState = SteamState.Connected;
				// The medium avatar sprite can be null if Steam cannot supply a square image.
				titleScreen.userInfo_image.sprite = Steam.CurrentUserMediumAvatar;
				titleScreen.userInfo_text.text = steamPlayerName;

				OnPlatformBecameHookedAndReady();
				this.EnableBehaviourIfNeeded(); // Begin calling Update
			}
			else
			{
				// Update does nothing in FailedToConnect, so the timeout no longer applies and the
				// exit alert is the way out.
				steamState = SteamState.FailedToConnect;

				try
                {
					Debug.LogWarning("STEAM: WARNING: Failed to initialize with Steam. Is the game being launched using the Steam client? Prompting to quit.");

					string title = GetString("COMMON_Warning");
					string message = (
						New.StringBuilder(GetString("Steam_UnableToInitializeWithSteam"))
						.AddDoubleNewLine()
						.Add(GetString("Steam_PleaseEnsureT2IsBeingLaunchedUsingSteam"))
					).ToString();

					Alert alert = new Alert(title, message, new Action_ExitToPlatform(GetString("Error_Quit")));
					alert.id = AlertID.ExitApp;
					alert.ShowAlert();
				}
				catch (DllNotFoundException e)
                {
					Debug.LogWarning("WARNING: STEAM: Couldn't load [lib]steam_api.dll/so/dylib. Wrong location? Check the Steamworks.NET README.\n" + e);
                    if (session)
                        session.LogAction(SessionActionID.SteamConnectionFailed);
                    Application.Quit();
				}
			}
		}
		/// <summary>
		/// For an account ID of 12345 this yields persistentDataPath + "/SteamAccounts/12345/";
		/// before connection it logs, quits and returns null, so callers should first check
		/// IsReadyToCreateSavefileDirectory.
		/// </summary>
		public override string SavefileDirectory
		{
			get
			{
				if (IsHookedAndReady)
					return New.StringBuilder(Application.persistentDataPath)
						.Add("/SteamAccounts/")
                        .Add(Steam.CurrentUserSteamAccountID.ToString())
						.Add("/")
						.ToString();
				else
                {
					Debug.LogError("ERROR: STEAM: Can't get SavefileDirectory yet because we're not HookedAndReady. Quitting...");
                    if (session)
                        session.LogAction(SessionActionID.SteamConnectionFailed);
                    Application.Quit();
					return null;
                }
			}
		}


		/// <summary>
		/// Per-frame Unity hook: while Connecting it only watches the timeout, and while Connected
		/// it runs SteamAPI.RunCallbacks so pending Steamworks callbacks and call results get
		/// dispatched; all other states do nothing.
		/// </summary>
		private void Update()
		{
			switch (steamState)
			{
				case SteamState.Connecting:
					if (timer.IsDone)
                    {
						Debug.LogWarning("WARNING: STEAM: Failed to initialize with Steam after " + Platform_Steam.StartupTimeout + " seconds. Quitting...");
                        if (session)
                            session.LogAction(SessionActionID.SteamConnectionFailed);
                        Application.Quit();
						// Disabling the behaviour stops Update, so the quit is not requested again
						// on every frame while the app closes.
						enabled = false;
					}
					break;

				case SteamState.Connected:
					SteamAPI.RunCallbacks();
					break;
			}
		}

		public override bool UserIsAllowedToPlayOnline
        {
			get
            {
				// Online play needs both the full game and a connected Steam client;
				// NotAllowedToPlayOnlineReason reports the demo reason first when both conditions
				// fail.
				return !app.isDemo && IsHookedAndReady;
            }
        }

		public override string NotAllowedToPlayOnlineReason
        {
			get
            {
				if (app.isDemo)
					return (
						New.StringBuilder(GetString("Demo_OnlineCoopNotEnabledForDemo"))
						.AddDoubleNewLine()
						.Add(GetString("Demo_PleaseCheckBackInTheEarlyAccessVersion"))
						).ToString();
				else
					return GetString("Steam_YouMustBeSignedIntoSteamToPlayOnline");
				
			}
        }

		public override bool IsHookedAndReady
		{
			get 
			{
				return (steamState == SteamState.Connected);
			}
		}

        public override bool IsReadyToCreateSavefileDirectory => IsHookedAndReady;

        /// <summary>
        /// The in-game banner is used only in the demo or when Steam is not connected; otherwise
        /// every task returns false.
        /// </summary>
        public override bool ShouldShowInGameAchievementBannerForTask(Task task)
        {
			if (app.isDemo)
				return true;
			
			if (!IsHookedAndReady)
				return true;

			return false; // Default
        }

        public override string AccountDisplayName
        {
            get { return Steam.CurrentUserPersonaName; }
        }
        #region Unhook
        public override void OnBegunFadingOutToExitApp()
        {
			Unhook();
        }

		void OnDestroy()
        {
			Unhook();
        }

		void OnApplicationQuit()
        {
			Unhook();
        }

		/// <summary>
		/// Reached from three exit paths; only the first call made while Connected shuts Steam
		/// down, because switching to ShuttingDown makes later calls fail the IsHookedAndReady
		/// test.
		/// </summary>
		void Unhook()
        {
			if (IsHookedAndReady)
            {
				steamState = SteamState.ShuttingDown;

				Debug.Log("STEAM: Unhooking from Steam...");
				SteamAPI.Shutdown();
			}
		}
        #endregion
    }
}
