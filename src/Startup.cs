/*
 * Drives app start-up as a one-way state machine. Awake wires up the platform, frame rate,
 * resolutions and the app, device, database, network and game in a fixed order. LateUpdate then
 * moves Phase forward once per step: start the platform, load files from disk or cloud, apply
 * local settings, resolution, account, options and input, then settle the language and push the
 * title screen. Local settings are imported exactly once, either before the platform starts or
 * after files load, as the platform flag decides. When the last phase finishes, the component
 * disables itself so LateUpdate stops running.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Startup : MonoBehaviour
    {
               [HeaderAttribute( "Startup" )]
        public Device   device = null;
        public Database database = null;
        public Game     game = null;
        public App      app = null;
        public Network  network = null;

        /// <summary>
        /// Starts at Starting, the enum's zero value, so the first LateUpdate begins the sequence.
        /// It only ever moves forward.
        /// </summary>
        private Phase phase;
        /// <summary>
        /// Sampled in both Awake and Start, so it holds the reachability read in Start.
        /// </summary>
        public NetworkReachability networkReachability;

        /// <summary>
        /// Exposes the private phase as text, for example "StartingFileSystem", because the enum
        /// itself is private.
        /// </summary>
        public string Phase_ToString
        {
            get
            {
                return this.phase.ToString();
            }
        }

        /// <summary>
        /// The order matters: device.OnAwake runs before database.OnAwake, and device.OnAwake2 only
        /// after the database has woken. The game wakes last.
        /// </summary>
        private void Awake()
        {
            var titleScreen = this.game.titleScreen;
            titleScreen.steamCloudContainer.SetActiveIfNeeded();
            titleScreen.googlePlayContainer.SetInactiveIfNeeded();

            var platform = this.app.currentPlatform;
            App.SetTargetFrameRate( platform.defaultTargetFramerate, true );
            this.app.OnAwake();
            platform.PopulateResolutions();

            this.device.OnAwake();
            this.database.OnAwake();
            this.device.OnAwake2();
            this.network.OnAwake();
            this.game.OnAwake();

            networkReachability = Application.internetReachability;
        }

        private void Start()
        {
            networkReachability = Application.internetReachability;
        }

        private void LoadLocalSettings()
        {
            this.app.localSettings.ImportSettingsFromIniFile();
        }

        private void LateUpdate()
        {
            var platform = this.app.currentPlatform;
            switch( this.phase )
            {
                case Phase.Starting:
                {
                    // If the platform loads settings here, the StartingFileSystem branch skips its
                    // own load, so settings are never imported twice.
                    if( platform.LoadsLocalSettingsBeforeSigningIn )
                    { 
                        Debug.Log( "Loading LocalSettings before signing in..." );
                        this.LoadLocalSettings();
                    }
                    // The phase is set before StartStartingForStartup, so the next frame polls
                    // HasFinishedStartingForStartup instead of starting the platform again.
                    this.phase = Phase.StartingPlatform;
                    platform.StartStartingForStartup();
                    break;
                }
                case Phase.StartingPlatform:
                {
                    // This is polled every frame until the platform is done. The phase advances
                    // when it is done, but the savefile directory is created and files are loaded
                    // only if the platform also reports it is ready.
                    if( platform.HasFinishedStartingForStartup )
                    {
                        this.phase = Phase.StartingFileSystem;
                        if( platform.IsReadyToCreateSavefileDirectory )
                        { 
                            this.app.CreateSavefileDirectory();
                            this.app.fileSystem.LoadFilesFromDiskOrCloud();
                        }
                    }
                    break;
                }
                case Phase.StartingFileSystem:
                {
                    // Waits until the file system has loaded. Everything below then runs once, in
                    // the same frame, before the phase moves on.
                    if( this.app.fileSystem.HasFinishedLoadingFilesForStartup )
                    { 
                        if( !platform.LoadsLocalSettingsBeforeSigningIn )
                        { 
                            Debug.Log( "Signed in (if supported). Loading LocalSettings..." );
                            this.LoadLocalSettings();
                        }
                        var localSettings = this.app.localSettings;

                        // This is called after the settings import in both orders, so the platform
                        // always sees settings that are already loaded.
                        platform.OnLocalSettingsFinishedImportingFromIniFile();

                        //_____ Set screen resolution _____
                        if( localSettings.HasEnoughScreenResolutionData )
                        {
                            var useDefaultIfNoScreenResolutionExists = false;
                            this.app.SetScreenResolution( localSettings.screenResolution_width,
                                                          localSettings.screenResolution_height,
                                                          localSettings.screenResolution_refreshRate,
                                                          Screen.fullScreen,
                                                          useDefaultIfNoScreenResolutionExists,
                                                          "calling from Startup.LateUpdate using LocalSettings data" );
                        }
                        else
                        {
                            // Used when the settings lack enough resolution data. With false
                            // passed above, a stored resolution is never swapped for a default
                            // here.
                            platform.PickAndSetBestResolution();
                        }
    
                        //_____ Import account from file system _____
                        this.game.ImportAccountFromFileSystem();
                        Options.ImportOptionsFromDisk();
    
                        platform.ActivateInputLibraryProfileManagerContainers();
                        platform.StartListeningForInputDeviceChanges();

                        if( Application.isPlaying &&
                            !platform.ShowLeaderboardTab )
                        { 
                            // Removes the leaderboards tab from the progress group for platforms
                            // that do not show it. The isPlaying check keeps the tab list from
                            // changing outside play mode.
                            this.database.database2.tabGroup_progress.RemoveTabProfile( TabID.Leaderboards );
                        }

                        this.game.AwakenCategories();
                        
                        var updateItems = false;
                        // UI scale is applied after categories wake, with updateItems false.
                        this.game.option_uiScale.OnChanged( updateItems );

                        this.phase = Phase.SettingLanguage;
                    }
                    break;
                }
                case Phase.SettingLanguage:
                {
                    var localSettings = this.app.localSettings;
                    var gameState_downloadingLanguage = this.database.gameState_downloadingLanguage;
                    // Starts a language download at most once per session, and only when a
                    // language is named and there is enough information to start.
                    // popupWarningOnFail is false so that a failure here stays silent.
                    if( !gameState_downloadingLanguage.hasBeenAddedToStackThisSession &&
                        Has.Length( localSettings.languageToDownload ) )
                    { 
                        Debug.Log( "Startup: Attempting to download language " + localSettings.languageToDownload + "..." );
                        var popupWarningOnFail = false;
                        if( gameState_downloadingLanguage.HasEnoughInfoToBeginDownloading( popupWarningOnFail ) )
                        { 
                            gameState_downloadingLanguage.AddToStack();
                        }
                    }

                    // This branch waits on HasFinished each frame. If no download was ever queued,
                    // the title-screen step is reached only once that state reports finished.
                    if( gameState_downloadingLanguage.HasFinished )
                    { 
                        var updateItems = false;
                        var language = Language.GetLanguage( localSettings.languageKey );
                        // Uses the language from the settings key when it resolves. Otherwise it
                        // falls back to the platform's default language.
                        if( language )
                        { 
                            Debug.Log( "Setting language from LocalSettings.ini: " + language.gameObject.name );
                            this.game.SetLanguage( language, updateItems );
                        }
                        else
                        { 
                            var useDefaultLanguageForPlatform = true;
                            this.game.SetLanguage( platform.GetDefaultLanguage( useDefaultLanguageForPlatform ), updateItems );
                        }
    
                        this.database.gameState_showingTitleScreen.AddToStack();
    
                        this.phase = Phase.Done;
                        // Disabling the component stops LateUpdate for good, so the Done phase
                        // never has to run a case.
                        this.enabled = false;
                    }
                    break;
                }
            }
        }

        private enum Phase : byte
        {
            Starting,
            StartingPlatform,
            StartingFileSystem,
            SettingLanguage,
            Done,
        }
    }
}
