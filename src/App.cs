using System;
using System.IO;
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// The application: version, demo flag, local settings, file system and the platform the game
    /// runs on, plus the screen and frame-rate settings. Startup wakes it before everything else.
    /// </summary>
    public class App : TallowBehaviour
    {
        public static App Global;

        [Header("App")]
        public Version version;
        public bool isDemo;
        public FileSystem fileSystem;
        public DiscordModule discordModule;
        public LocalSettings localSettings = new LocalSettings();

        /// <summary>
        /// One component per platform; the one for the running platform becomes currentPlatform.
        /// </summary>
        [Header("Platforms")]
        public Platform_GenericDesktop platform_genericDesktop;
        public Platform_Steam platform_steam;
        public Platform_AppleiOS platform_appleiOS;
        public Platform_AppleTvOS platform_appleTvOS;
        public Platform_GooglePlay platform_googlePlay;
        public Platform_GenericAndroid platform_genericAndroid;
        public Platform_HeadlessServer platform_headlessServer;
        [Tooltip("The store this build is made for, on desktop and on Android.")]
        public PlatformID desktopPlatformID = PlatformID.GenericDesktop;
        public PlatformID androidPlatformID = PlatformID.GenericAndroid;

        private Platform _currentPlatform;

        /// <summary>
        /// Resolved on first use, since Startup reads it before OnAwake runs.
        /// </summary>
        public Platform currentPlatform
        {
            get
            {
                if (!_currentPlatform)
                {
                    _currentPlatform = GetPlatform(RunningPlatformID);
                }
                return _currentPlatform;
            }
        }

        private PlatformID RunningPlatformID
        {
            get
            {
                // A headless server runs in batch mode on a desktop OS.
                if (Application.isBatchMode) return PlatformID.HeadlessServer;
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer: return PlatformID.iOS;
                    case RuntimePlatform.tvOS: return PlatformID.tvOS;
                    case RuntimePlatform.Android: return androidPlatformID;
                    default: return desktopPlatformID;
                }
            }
        }

        private Platform GetPlatform(PlatformID id)
        {
            switch (id)
            {
                case PlatformID.Steam: return platform_steam;
                case PlatformID.iOS: return platform_appleiOS;
                case PlatformID.tvOS: return platform_appleTvOS;
                case PlatformID.GooglePlay: return platform_googlePlay;
                case PlatformID.GenericAndroid: return platform_genericAndroid;
                case PlatformID.HeadlessServer: return platform_headlessServer;
                default: return platform_genericDesktop;
            }
        }

        /// <summary>
        /// Like Database.GetDatabase: falls back to a tag search before OnAwake has set Global.
        /// </summary>
        public static App GetApp()
        {
            App app = Global;
            if (!app) return GameObject.FindWithTag("App").GetComponent<App>();
            return app;
        }

        public void OnAwake()
        {
            Global = this;
            Debug.Log("App: running as " + RunningPlatformID + (isDemo ? " (demo)" : ""));
        }

        // VERSIONS

        public static string UnityVersion => Application.unityVersion;
        public static string InControlVersion => InControl.InputManager.Version.ToString();

        // TIME

        public static int GetUnixTimestamp()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// In local time, as the dates are shown to the player.
        /// </summary>
        public static DateTime UnixTimestampToDateTime(int unixTimestamp)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixTimestamp).LocalDateTime;
        }

        // FILES

        /// <summary>
        /// Creates the folder FileSystem keeps its files in, if it isn't there yet.
        /// </summary>
        public void CreateSavefileDirectory()
        {
            string directory = FileSystem.SavefileDirectory;
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
                Debug.Log("App.CreateSavefileDirectory: Created " + directory);
            }
        }

        // SCREEN

        /// <summary>
        /// Unless forceRefresh is set, a frame rate already in use is left alone. The physics
        /// step follows the new frame rate.
        /// </summary>
        public static void SetTargetFrameRate(int newTargetFrameRate, bool forceRefresh)
        {
            if (!forceRefresh && Application.targetFrameRate == newTargetFrameRate) return;

            Application.targetFrameRate = newTargetFrameRate;
            FixedTimestep.OnTargetFramerateChanged();
            Debug.Log("App.SetTargetFrameRate: " + newTargetFrameRate);
        }

        /// <summary>
        /// Keeps the full-screen option in step when the change didn't come from the option; the
        /// option then calls back here once and saves itself.
        /// </summary>
        public static void SetFullScreen(bool fullScreen, string context)
        {
            Debug.Log("App.SetFullScreen: " + fullScreen + " (" + context + ")");
            Screen.fullScreen = fullScreen;

            Game game = Game.Global;
            Option option = game ? game.GetOption(OptionID.Fullscreen) : null;
            if (option && option.IsEnabled != fullScreen)
            {
                option.SetEnabled(fullScreen, true);
            }
        }

        /// <summary>
        /// Only a resolution in the platform's list is used; any other (e.g. one saved on another
        /// monitor) makes the platform pick its best one instead. Unless forceChange is set, a
        /// resolution and mode already in use are left alone. The choice is saved to
        /// LocalSettings, and the canvas UI is laid out again, which tells the game of the change.
        /// </summary>
        public void SetScreenResolution(int width, int height, int refreshRate, bool fullScreen, bool forceChange, string context)
        {
            bool isListed = false;
            int listedRefreshRate = refreshRate;
            foreach (Resolution resolution in currentPlatform.Resolutions)
            {
                if (resolution.width != width || resolution.height != height) continue;
                // The first listed mode of that size is used unless one matches the refresh rate.
                if (!isListed || resolution.refreshRate == refreshRate) listedRefreshRate = resolution.refreshRate;
                isListed = true;
            }
            if (!isListed)
            {
                Debug.LogWarning("WARNING: App.SetScreenResolution: " + width + "x" + height + " is not a listed resolution (" + context + ").");
                currentPlatform.PickAndSetBestResolution();
                return;
            }

            if (!forceChange && Screen.width == width && Screen.height == height && Screen.fullScreen == fullScreen) return;

            Debug.Log("App.SetScreenResolution: " + width + "x" + height + " @ " + listedRefreshRate + "Hz, fullScreen: " + fullScreen + " (" + context + ")");
            Screen.SetResolution(width, height, fullScreen, listedRefreshRate);

            localSettings.SetResolutionData(width, height, listedRefreshRate);
            localSettings.WriteIniFileToDisk();

            game.UpdateCanvasUI();
        }
    }
}
