/*
 * Keeps per-machine settings (screen resolution, rejoin data for an online game, language choices,
 * several debug flags and the values of Option components) and moves them between fields and an
 * ini file in the platform's save-file directory. ImportSettingsFromIniFile fills the fields from
 * the file, collects the Option children of the game's option container that use local settings,
 * then notifies the game. WriteIniFileToDisk rebuilds the whole file from the current fields and
 * that collected option list, so options reach disk only after an import has filled the list.
 * SetResolutionData only changes fields, while ClearRejoinGameStuff and
 * UpdateIniFile_OnlineDungeonHasBegun write the file immediately.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using InControl;
using UnityEngine;


// --------------------------------------------------------------------------
// LocalSettings is stuff that is intended to be changed depending on
// the hardware running this game. No networking syncing.
// --------------------------------------------------------------------------
namespace Tallowmere2 {
    [Serializable]
    public class LocalSettings : TallowClass {

        // ----------------------------------------------------------------------
        //  Public Members
        // ----------------------------------------------------------------------

        public const string IniBasename                                      = "LocalSettings.ini";
        /// <summary>
        /// The string values below are the key names used inside the ini file, for both reading and
        /// writing, so changing a value makes values already saved under the old spelling
        /// unreachable.
        /// </summary>
        public const string ScreenResolution_Width                         = "ScreenResolution_Width";
        public const string ScreenResolution_Height                        = "ScreenResolution_Height";
        public const string ScreenResolution_RefreshRate                   = "ScreenResolution_RefreshRate";
        /// <summary>
        /// Only read during import; WriteIniFileToDisk never emits this key, so a write leaves it
        /// out of the file.
        /// </summary>
        public const string DevBar_Enable                                    = "DevBar_Enable";
        /// <summary>
        /// The key stored in the file is this string value, which differs from the constant's own
        /// name.
        /// </summary>
        public const string CurrentOnlineGame_Heartbeat                      = "CurrentOnlineGame_Info";
        public const string CurrentOnlineGame_SessionID                      = "CurrentOnlineGame_SessionID";
        public const string Language                                         = "Language";
        public const string LanguageToDownload_Name                          = "LanguageToDownload";
        public const string LanguageToDownload_GoogleSheetID                 = "LanguageToDownload_GoogleSheetID";
        public const string LanguageToDownload_GoogleSheetsApiKey            = "LanguageToDownload_GoogleSheetsApiKey";
        public const string ForceLocalhost                                   = "ForceLocalhost";
        public const string BullshotMode                                     = "BullshotMode";
        public const string UseDevCommandServers                             = "UseDevCommandServers";
        public const string NetworkStressTesting                             = "NetworkStressTesting";


        [Header("Debugging - Assigned @ Runtime")]
        public bool commandLineArgumentImporter_skippedAnArgument            = false;

        [Header("Screen Resolution")]
        public int screenResolution_width                                    = 0;
        public int screenResolution_height                                   = 0;
        public int screenResolution_refreshRate                              = 0;
        public bool devBar_enable                                            = false;

        [Header("Current Online Game")]
        public GameHeartbeat currentOnlineGame_heartbeat                     = null;
        /// <summary>
        /// Written only together with a heartbeat, so it is never saved on its own.
        /// </summary>
        public int                 currentOnlineGame_sessionID               = 0;


        [Header("Force Localhost")]
        public bool forceLocalhost                                           = false;

        [Header("Bullshot Mode")]
        public bool bullshotMode                                             = false;



        [Header("Language")]
        public string languageKey; // @ string constant defined above
        

        [Header("Language to Download")]
        public string languageToDownload;
        public string languageToDownload_googleSheetID;
        public string languageToDownload_googleSheetsApiKey;

        
        // ---------
        [Header("DevCommand Servers")]
        public bool useDevCommandServers;


        // ---------
        [Header("Network Stress Testing")]
        public bool networkStressTesting;





        [Header("Assigned @ Runtime")]
        private Ini ini                                                      = null;
        public Ini Ini {
            get {
                return ini;
            }
        }


        /// <summary>
        /// Filled during import and read by WriteIniFileToDisk, which saves one line per option
        /// with a non-empty value.
        /// </summary>
        public List<Option> options                                         = new List<Option>();




        // ----------------------------------------------------------------------
        //  ImportSettingsFromIniFile
        // ----------------------------------------------------------------------
        public void ImportSettingsFromIniFile() {
            string    iniPath = IniPath;

            // With no file the method returns early: fields keep their current values, the option
            // list is not rebuilt, and OnLocalSettingsFinishedImportingFromIni is not called.
            if (!System.IO.File.Exists(iniPath)) {
                Debug.LogWarning("LocalSettings.ImportSettingsFromIniFile: File.Exists is false for iniPath: " + iniPath);
                return;
            }

            Debug.Log("LocalSettings: Importing from " + IniPath);

            // --------------------------------------
            // Create ini object.
            // --------------------------------------
            bool        firstLetterIsAlwaysCapital    = true;
            bool        caseInsensitive               = true;
            string      guaranteedExampleIniFile      = null;
            this.ini                                  = new Ini(iniPath, firstLetterIsAlwaysCapital, caseInsensitive, guaranteedExampleIniFile);


            
            // ---------------------------
            // Load standard info.
            // ---------------------------
            screenResolution_width        = ini.GetInt(ScreenResolution_Width);
            screenResolution_height       = ini.GetInt(ScreenResolution_Height);
            screenResolution_refreshRate  = ini.GetInt(ScreenResolution_RefreshRate);

            // In demo builds the dev bar stays off whatever the file says, and because of the
            // short-circuit the ini key is not even read.
            devBar_enable                 = app.isDemo == false && ini.GetBool(DevBar_Enable);
            

            string currentOnlineGame_heartbeatString = ini.GetString(CurrentOnlineGame_Heartbeat);
            // A non-empty string is deserialized. If that throws, the warning is logged and the
            // field keeps whatever value it already had. An empty or missing string clears it to
            // null.
            if (Has.Length(currentOnlineGame_heartbeatString)) {
                try {
                    this.currentOnlineGame_heartbeat = (GameHeartbeat)FullSerializer.Deserialize(typeof(GameHeartbeat), currentOnlineGame_heartbeatString);
                } catch (Exception e) {
                    Debug.LogWarning("WARNING: LocalSettings.ImportSettingsFromIniFile failed to deserialize currentOnlineGame_heartbeat: " + e);
                }
            } else {
                this.currentOnlineGame_heartbeat     = null;
            }
            
            // Read regardless of whether the heartbeat parsed.
            this.currentOnlineGame_sessionID     = ini.GetInt(CurrentOnlineGame_SessionID);

            forceLocalhost                               = ini.GetBool(ForceLocalhost);
            bullshotMode                                 = ini.GetBool(BullshotMode);

            languageKey                                  = ini.GetString(LocalSettings.Language);
            languageToDownload                           = ini.GetString(LanguageToDownload_Name);
            languageToDownload_googleSheetID             = ini.GetString(LanguageToDownload_GoogleSheetID);
            languageToDownload_googleSheetsApiKey        = ini.GetString(LanguageToDownload_GoogleSheetsApiKey);


            // ---------
            useDevCommandServers                         = ini.GetBool(UseDevCommandServers);
            if (useDevCommandServers) {
                Debug.Log("LOCAL SETTINGS: useDevCommandServers: true");
            }


            // ---------
            networkStressTesting                         = ini.GetBool(NetworkStressTesting);
            if (networkStressTesting) {
                Debug.Log("LOCAL SETTINGS: networkStressTesting: true");
            }


            // Cleared first so that importing again does not collect the same options twice.
            options.Clear();
            // Walks the direct children of optionContainer. Every child must carry an Option
            // component, because the result is dereferenced with no check.
            foreach (Transform child in Game.GetGame().optionContainer) {
                Option option = child.GetComponent<Option>();

                // Options with a Null id are neither collected nor loaded, so they are also never
                // written back.
                if (option.id == OptionID.Null) {
                    Debug.LogWarning("WARNING: OptionID for Option " + option.gameObject.name + " is Null.");
                    continue;
                }

                // Only options flagged UsesLocalSettings are tracked here and loaded from this
                // ini.
                if (option.UsesLocalSettings) {
                    options.Add(option);
                    option.SetValueFromIni(ini);
                }
            }

            // Reached only after a successful import, once all fields and the option list are set.
            game.OnLocalSettingsFinishedImportingFromIni();
        }



        // ----------------------------------------------------------------------
        //  ClearRejoinGameStuff
        // ----------------------------------------------------------------------
        public void ClearRejoinGameStuff() {
            // With the heartbeat cleared, the immediate write omits both the heartbeat key and the
            // session key, which removes the rejoin data from the file.
            currentOnlineGame_heartbeat = null;
            currentOnlineGame_sessionID = 0;
            WriteIniFileToDisk();
        }


        // -----
        public void SetResolutionData(int width, int height, int refreshRate) {
            // Only the fields change; nothing reaches disk until WriteIniFileToDisk runs.
            screenResolution_width        = width;
            screenResolution_height       = height;
            screenResolution_refreshRate  = refreshRate;
        }



        // ----------------------------------------------------------------------
        //  IniPath
        // ----------------------------------------------------------------------
        public string IniPath {
            get {    
                // Recomputed on every access from the current platform.SavefileDirectory followed
                // by the basename.
                return New.StringBuilder(platform.SavefileDirectory).Add(IniBasename).ToString();
            }
        }




        // ----------------------------------------------------------------------
        //  WriteIniFileToDisk
        // ----------------------------------------------------------------------
        public void WriteIniFileToDisk() {
            // The file is rebuilt from nothing on each write, so only the keys emitted below
            // survive; any other line in the existing file is lost.
            StringBuilder newLocalSettings = new StringBuilder();


            // ---------
            if (screenResolution_width > 0) {
                AddToStringBuilder(newLocalSettings, ScreenResolution_Width, screenResolution_width.ToString());
            }

            if (screenResolution_height > 0) {
                AddToStringBuilder(newLocalSettings, ScreenResolution_Height, screenResolution_height.ToString());
            }

            if (screenResolution_refreshRate > 0) {
                AddToStringBuilder(newLocalSettings, ScreenResolution_RefreshRate, screenResolution_refreshRate.ToString());
            }


            // ---------
            if (currentOnlineGame_heartbeat != null && currentOnlineGame_heartbeat.netID > 0) {
                string serialized = FullSerializer.Serialize(typeof(GameHeartbeat), currentOnlineGame_heartbeat, JsonStyle.Compressed);
                AddToStringBuilder(newLocalSettings, CurrentOnlineGame_Heartbeat, serialized);
            
                AddToStringBuilder(newLocalSettings, CurrentOnlineGame_SessionID, currentOnlineGame_sessionID.ToString());
            }




            // ---------
            if (forceLocalhost) {
                // Flags are written only when true, so a false flag is stored by leaving its key
                // out.
                AddToStringBuilder(newLocalSettings, ForceLocalhost, "true");
            }

            if (bullshotMode) {
                AddToStringBuilder(newLocalSettings, BullshotMode, "true");
            }



            if (useDevCommandServers) {
                AddToStringBuilder(newLocalSettings, UseDevCommandServers, "true");
            }

            if (networkStressTesting) {
                AddToStringBuilder(newLocalSettings, NetworkStressTesting, "true");
            }

            
            // ---------
            if (Has.Length(languageKey)) {
                AddToStringBuilder(newLocalSettings, LocalSettings.Language, languageKey);
            }

            if (Has.Length(languageToDownload)) {
                AddToStringBuilder(newLocalSettings, LanguageToDownload_Name, languageToDownload);
            }

            if (Has.Length(languageToDownload_googleSheetID)) {
                AddToStringBuilder(newLocalSettings, LanguageToDownload_GoogleSheetID, languageToDownload_googleSheetID);
            }

            if (Has.Length(languageToDownload_googleSheetsApiKey)) {
                AddToStringBuilder(newLocalSettings, LanguageToDownload_GoogleSheetsApiKey, languageToDownload_googleSheetsApiKey);
            }



            // ---------
            foreach (Option option in options) {
                string val = option.ValueAsString;
                if (Has.Length(val)) {
                    AddToStringBuilder(newLocalSettings, option.LocalSettingsKey, val);
                }
            }




            // File.WriteAllText replaces the entire file, creating it if needed; I/O exceptions
            // are not caught here and reach the caller.
            System.IO.File.WriteAllText(IniPath, newLocalSettings.ToString());
        }

        


        // ----------------------------------------------------------------------
        //  Has Language That Player Wants To Download
        // ----------------------------------------------------------------------
        public Language LanguageToDownload {
            get {
                Language language = Tallowmere2.Language.GetLanguage(languageToDownload);

                // The warning fires only when a non-empty name finds no match; the lookup result,
                // null or not, is returned either way.
                if (language == null && Has.Length(languageToDownload)) {
                    Debug.LogWarning("WARNING: LocalSettings.LanguageToDownload: No matching language found for `" + languageToDownload + "`.");   
                }

                return language;
            }
        }






        // ----------------------------------------------------------------------
        //  Helpers
        // ----------------------------------------------------------------------
        private void AddToStringBuilder(StringBuilder sb, string key, string val) {
            // Example: key BullshotMode with value true appends the line "BullshotMode = true"
            // followed by a newline.
            sb.Add(key).Add(" = ").Add(val).AddNewLine();
        }


        // ---
        public bool HasEnoughScreenResolutionData {
            get {
                // The refresh rate is not required for this to be true.
                return (screenResolution_width > 0 && screenResolution_height > 0);
            }
        }




        // ----------------------------------------------------------------------
        //  UpdateIniFile_OnlineDungeonHasBegun
        // ----------------------------------------------------------------------
        public void UpdateIniFile_OnlineDungeonHasBegun() {
            // Marks the stored heartbeat as begun and saves at once; with no heartbeat nothing is
            // written. The heartbeat itself is still saved only if its netID is above 0.
            if (this.currentOnlineGame_heartbeat != null) {
                this.currentOnlineGame_heartbeat.dungeonHasBegun = 1;

                // ---
                WriteIniFileToDisk();
            }
        }

        
    }
}
