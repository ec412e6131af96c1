/*
 * Downloads a translated string table from a Google Sheet while showing a downloading alert. Once
 * added to the stack, it checks local settings, requests column A (string keys) and then column C
 * (translated strings) through the Sheets API, and polls each request in Update. When both columns
 * arrive, it hands them to LanguageImporter, removes itself from the stack and starts a short
 * delay that HasFinished waits on. Any failure replaces the alert with an error alert whose action
 * force-quits the app.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Tallowmere2
{
    public class GameState_DownloadingLanguage : GameState
    {
        /// <summary>
        /// Which sheet column is in flight; Null marks that no column is pending.
        /// </summary>
        private enum Column : byte
        {
            Null    = 0,
            A       = 1,
            C       = 2,
        }

        /// <summary>
        /// Set on every add to the stack, even when the settings check then fails. HasFinished
        /// reads it to tell a session that never downloaded apart from one that did.
        /// </summary>
        public bool hasBeenAddedToStackThisSession;
        private Column columnBeingDownloaded;

        public Timer timer = new Timer();

        public UnityWebRequest webRequest;
        /// <summary>
        /// Only its count is read here, by HasDownloadedALanguageThisSession.
        /// </summary>
        public Dictionary<string,string>   dict_stringIDs_nonEnglishStrings = new Dictionary<string, string>();

        private string string_columnA;
        private string string_columnC;

        /// <summary>
        /// Set only on the success path, so after any error HasFinished stays false.
        /// </summary>
        private bool doingDelayAfterAlertbox;
        
        /// <summary>
        /// The order of checks matters. While the state is on the stack the answer is false. A
        /// state never added this session counts as finished. Otherwise it waits for the
        /// post-download delay timer, which also means false after the state removed itself because
        /// settings were incomplete.
        /// </summary>
        public bool HasFinished
        {
            get
            {
                if (IsOnStack) // we're either pre-downloading or we've finished
                {
                    return false;
                }

                if (hasBeenAddedToStackThisSession == false) // hasn't downloaded yet
                {
                    return true;
                }
                
                return doingDelayAfterAlertbox && timer.IsDone;
            }
        }

        public bool HasDownloadedALanguageThisSession => app.localSettings.LanguageToDownload && dict_stringIDs_nonEnglishStrings.Count > 0;

        /// <summary>
        /// Needs a language to download, a sheet ID and an API key, checked in that order. The
        /// first missing one returns false, and a warning is logged only when logWarnings is true.
        /// </summary>
        public bool HasEnoughInfoToBeginDownloading(bool logWarnings)
        {
            var localSettings = app.localSettings;

            if (localSettings.LanguageToDownload == false)
            {
                if (logWarnings) Debug.LogWarning("WARNING: GameState_DownloadingLanguage: languageToDownload is null or invalid.");
                return false;
            }
            if (Has.Length(localSettings.languageToDownload_googleSheetID) == false)
            {
                if (logWarnings) Debug.LogWarning("WARNING: GameState_DownloadingLanguage: sheetID has no length.");
                return false;
            }
            if (Has.Length(localSettings.languageToDownload_googleSheetsApiKey) == false)
            {
                if (logWarnings) Debug.LogWarning("WARNING: GameState_DownloadingLanguage: apiKey has no length.");
                return false;
            }
            
            return true;
        }

        // HOOKS
        public override void OnAddedToStack()
        {
            // Marked before the settings check, so even a state that removes itself at once counts
            // as added.
            hasBeenAddedToStackThisSession = true;

            const bool logWarnings = true;

            if (HasEnoughInfoToBeginDownloading(logWarnings) == false)
            {
                // Removing itself here means no alert is shown and no request is sent.
                RemoveFromStack();
                return;
            }

            // Column text from any earlier attempt is cleared, so both columns come from this
            // download.
            string_columnA = null;
            string_columnC = null;

            Language tempLanguageToDownload = app.localSettings.LanguageToDownload;
            string tempAlertTitle = GetString("Language_DownloadingLanguage");
            // The description is the title followed by a colon, the language's native name and
            // three dots.
            var tempAlertDescription = new StringBuilder(tempAlertTitle)
                .AddColonAndSpace()
                .Add(tempLanguageToDownload.nativeName)
                .AddThreeDots();

            var tempAlert = new Alert(
                tempAlertTitle.ToTitleCase(),
                tempAlertDescription.ToString(),
                null
            );
            tempAlert.id = AlertID.DownloadingLanguage;
            alertBox.ShowAlert(tempAlert);

            // The download always starts with column A; column C is requested only after A's text
            // arrives.
            BeginDownloadingColumn(Column.A);
        }

        private void BeginDownloadingColumn(Column newColumn)
        {
            // The template's placeholders are filled with the sheet ID, the column range and the
            // API key, and the request asks for values grouped by column.
            const string sheetsUrl_unformatted = "https://sheets.googleapis.com/v4/spreadsheets/{sheetID}/values:batchGet?ranges={range}&majorDimension=COLUMNS&valueRenderOption=1&key={key}";

            columnBeingDownloaded = newColumn;
            
            var localSettings = app.localSettings;
            string sheetID = localSettings.languageToDownload_googleSheetID;
            string googleSheetsApiKey = localSettings.languageToDownload_googleSheetsApiKey;
            // Any column other than A requests C.
            string columnRange = columnBeingDownloaded == Column.A ? "A:A" : "C:C";
            
            string url = new StringBuilder(sheetsUrl_unformatted)
                .Replace("{sheetID}", sheetID)
                .Replace("{range}", columnRange)
                .Replace("{key}", googleSheetsApiKey)
                .ToString();

            // The timer is set only for column A, so the first response is handled no earlier than
            // 1.5 unscaled seconds after the start. By the time column C is requested that timer
            // has already run out, so it does not delay C.
            if (columnBeingDownloaded == Column.A)
            {
                timer.useUnscaledTime = true;
                timer.SetNewDuration(1.5f);
            }
            
            webRequest = UnityWebRequest.Get(url);
            // The UnityWebRequest timeout is in seconds, so a request that stalls past 7 seconds
            // is aborted and reported through webRequest.error.
            webRequest.timeout = 7;
            webRequest.SendWebRequest();

            // From here on, Update polls the request each frame.
            this.EnableBehaviourIfNeeded();
        }

        void Update()
        {
            // No request is in flight, either before the first download or after
            // ClearAlertAndRemoveFromStack has disposed it.
            if (webRequest == null)
            {
                return;
            }

            if (timer.IsDone == false)
            {
                // I'm not using WaitUntil() since this will also be used later on the loading screen.
                return;
            }

            // A response is processed only once the downloading alert is fully shown, so that
            // alert is visible before any result replaces it.
            if (webRequest.downloadHandler.isDone && alertBox.IsShowingFully)
            {
                StringBuilder errorAlertText;

                string downloadHandlerText = webRequest.downloadHandler.text;

                switch (columnBeingDownloaded)
                {
                    case Column.A: // column A is just a list of all the string keys (e.g. "Menu_ContinueGame"). 
                        string_columnA = downloadHandlerText;
                        
                        // Returning here leaves the import for the next response; the new request
                        // replaces the webRequest reference.
                        BeginDownloadingColumn(Column.C);
                        return;

                    case Column.C: // column C is a list of all the corresponding strings (e.g. "Fortsätt Spelet").  if column A or C's count changes (e.g. we add/remove a string) then this breaks.
                        string_columnC = downloadHandlerText;

                        // No column is pending once C has arrived, and the import below runs only
                        // on this path.
                        columnBeingDownloaded = Column.Null;
                        break;
                }

                bool columnAHasLength = Has.Length(string_columnA);
                bool columnCHasLength = Has.Length(string_columnC);

                // Both columns must be non-empty before the importer is called; an empty column
                // goes to the error branch below.
                if (columnAHasLength && columnCHasLength)
                {
                    LanguageImportResult tempResult = LanguageImporter.ImportNonEnglishStringsFromGoogleSheets(string_columnA, string_columnC);

                    if (tempResult != LanguageImportResult.ImportedOkay)
                    {
                        errorAlertText = new StringBuilder();
                        
                        if (tempResult == LanguageImportResult.ListCountMismatch)
                        {
                            errorAlertText
                                .Add("<size=16>")
                                .Add("<color=#e0763d>List.Count mismatch when importing from Google Sheets.</color>")
                                .AddDoubleNewLine()
                                .Add("Do the columns match up?")
                                .AddDoubleNewLine()
                                .Add("Is the last cell in <color=#4db9f0>Column C</color> blank?\n(try adding a period to the last cell in Column C)")
                                .Add("</size>")
                                ;
                        }
                        else
                        {
                            errorAlertText.Add(tempResult.ToString());
                        }
                        
                        // The downloading alert is cleared and the state removed before the error
                        // alert is shown.
                        ClearAlertAndRemoveFromStack();
                        
                        byte tempPaddingLines = 1;
                        CreateErrorAlert("Error Importing Strings", errorAlertText.ToString(), tempPaddingLines);
                        return;
                    }
                }
                else
                {
                    Debug.LogWarning("WARNING: GameState_DownloadingLanguage: Failed to import non-English strings from Google Sheets. columnAHasLength: " + columnAHasLength + ". columnCHasLength: " + columnCHasLength);

                    errorAlertText = new StringBuilder("<size=16>");

                    if (columnAHasLength == false)
                    {
                        errorAlertText
                            .Add("<color=#e0763d>Column A has no length.</color>")
                            .AddDoubleNewLine()
                            ;
                    }
                    if (columnCHasLength == false)
                    {
                        errorAlertText
                            .Add("<color=#e0763d>Column C has no length.</color>")
                            .AddDoubleNewLine()
                            ;
                    }
                    
                    // Each missing column already ends with a blank line, so this adds one more
                    // before the closing sentence.
                    errorAlertText
                        .AddDoubleNewLine()
                        .Add("Please check your Google Sheet.</size>")
                        ;
                    
                    ClearAlertAndRemoveFromStack();
                    
                    byte tempPaddingLines = 1;
                    CreateErrorAlert("Error Importing Strings", errorAlertText.ToString(), tempPaddingLines);
                    return;
                }

                // On success, the alert is cleared and the state removed. A one-second delay then
                // starts, and HasFinished waits for it before reporting true.
                ClearAlertAndRemoveFromStack();

                timer.SetNewDuration(1f);
                doingDelayAfterAlertbox = true;
            }
            else if (Has.Length(webRequest.error))
            {
                string error = webRequest.error;

                Debug.LogWarning("WARNING: GameState_DownloadingLanguage: columnBeingDownloaded: " + columnBeingDownloaded + ". webRequest.error: " + error);

                ClearAlertAndRemoveFromStack();

                var errorDescription = new StringBuilder("webRequest.error:")
                    .AddNewLine()
                    .Add("<color=#e0763d>")
                    .Add(error)
                    .Add("</color>")
                    ;

                byte paddingLines = 1;

                // Known HTTP statuses add a hint pointing at the likely setting: 400 at the API
                // key, 404 at the sheet ID and 403 at the sheet's viewing permissions.
                if (error.Contains("400 Bad Request"))
                {
                    errorDescription
                        .AddDoubleNewLine()
                        .Add("<size=16>")
                        .Add("Is <color=#4db9f0>LanguageToDownload_GoogleSheetsApiKey</color> set correctly?")
                        .Add("</size>")
                        ;
                }
                else if (error.Contains("404 Not Found"))
                {
                    errorDescription
                        .AddDoubleNewLine()
                        .Add("<size=16>")
                        .Add("Is <color=#4db9f0>LanguageToDownload_GoogleSheetID</color> set correctly?")
                        .Add("</size>")
                        ;
                }
                else if (error.Contains("403 Forbidden"))
                {
                    errorDescription
                        .AddDoubleNewLine()
                        .Add("<size=16>")
                        .Add("Does your <color=#4db9f0>Google Sheet</color> have public viewing permissions?")
                        .Add("</size>")
                        ;
                }
                
                var tempLocalSettings = app.localSettings;
                // Set when the command line import skipped an argument. Each extra hint paragraph
                // adds one padding line to the alert.
                if (tempLocalSettings.commandLineArgumentImporter_skippedAnArgument)
                {
                    paddingLines++;
                    
                    errorDescription
                        .AddDoubleNewLine()
                        .Add("<size=16>")
                        .Add("Are your <color=#4db9f0>Launch Options</color> formatted correctly?\nOne or more arguments were invalid.")
                        .Add("</size>")
                        ;
                }
                
                CreateErrorAlert("Error Downloading Language", errorDescription.ToString(), paddingLines);
            }
        }

        private void ClearAlertAndRemoveFromStack()
        {
            alertBox.ClearAlertsWithID(AlertID.DownloadingLanguage);
            
            // The request is disposed and nulled, which also makes Update return early from then
            // on.
            webRequest.Dispose();
            webRequest = null;

            RemoveFromStack();
            enabled = false;
        }

        private void CreateErrorAlert(string title, string message, byte padding)
        {
            // The error alert's confirm button force-quits the app and uses the localised quit
            // label.
            var tempAction = new Action_ForceQuitImmediately();
            tempAction.customConfirmText = GetString("Error_Quit");
            
            var tempAlert = new Alert(
                title,
                message,
                tempAction
            ) {
                id = AlertID.ForceQuittingDueToError,
                extraPaddingLines = padding,
            };

            tempAlert.ShowAlert();
        }
    }
}
