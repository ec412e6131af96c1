/*
 * Sends the session's stats as a single HTTP POST when Session requests it, then polls the request
 * from Update. BeginSubmitting refuses while a request is still open, while cheats are on, when
 * the stats-sharing option is off, or when the same action id triggered the previous send.
 * Otherwise it fills the form fields from Session and starts the request. Update disables the
 * component when no request exists; otherwise CleanUp disposes and clears the request once it is
 * done or has an error, which lets the next submission through.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using Steamworks;

namespace Tallowmere2
{
    public class SessionSubmitter : TallowBehaviour
    {
        public UnityWebRequest                              webRequest;

        /// <summary>
        /// Reused for every send and cleared before refilling.
        /// </summary>
        private Dictionary<string, string>                  postParams              = new Dictionary<string, string>();
        /// <summary>
        /// The action id of the last accepted send. It starts at the enum's default value, so a
        /// first call with that value is refused. Repeats in a row are refused too: two
        /// AllPlayersDied calls send once, while AllPlayersDied followed by ReturnedToTitleScreen
        /// sends twice.
        /// </summary>
        private SessionActionID                             viaSessionActionID_latest;


        public void BeginSubmitting(SessionActionID viaSessionActionID)
        {
            // Assert information send-ability.
            if (webRequest != null || game.CheatsAreActive)
            {
                return;
            }
            if (!game.option_shareAnonymousStatsWithDev.IsEnabled)
            {
                return;
            }
            // Checked only after the in-flight and option checks, so refused calls above do not
            // update the latest id.
            if (viaSessionActionID_latest == viaSessionActionID)
            {
                return;
            }
            viaSessionActionID_latest = viaSessionActionID;

            // Send info.
            string platformID               = ((byte)platform.id).ToString();
            string currentLanguageID        = ((byte)game.CurrentLanguage.id).ToString();
            postParams.Clear();
            postParams.Add("Version",                       app.version.GetString_XXX(true));
            postParams.Add("PlatformID",                    platformID);
            postParams.Add("LanguageID",                    currentLanguageID);
            postParams.Add("TimestampStarted",              session.timestampStarted.ToString());
            postParams.Add("Actions",                       session.ActionsForWebsite);
            // Totals are sent only when they are non-zero, so a missing field means zero.
            if (session.totalGamesStarted                   > 0)
            {
                postParams.Add("TotalGamesStarted",         session.totalGamesStarted.ToString());
            }
            if (session.totalGamesEnded                     > 0)
            {
                postParams.Add("TotalGamesEnded",           session.totalGamesEnded.ToString());
            }
            if (session.totalGamesDeleted                   > 0)
            {
                postParams.Add("TotalGamesDeleted",         session.totalGamesDeleted.ToString());
            }
            if (session.totalKittensRescued                 > 0)
            {
                postParams.Add("TotalKittensRescued",       session.totalKittensRescued.ToString());
            }
            if (session.totalKittensSlayed                  > 0)
            {
                postParams.Add("TotalKittensSlayed",        session.totalKittensSlayed.ToString());
            }
            if (session.totalEnemiesSlayed                  > 0)
            {
                postParams.Add("TotalEnemiesSlayed",        session.totalEnemiesSlayed.ToString());
            }
            postParams.Add("SteamAccountID",                Steam.CurrentUserSteamAccountID.ToString());

            // Send Request.
            webRequest = UnityWebRequest.Post("https://www.game-stats.example/SetClientSessionData.request", postParams);
            // UnityWebRequest.timeout is in seconds, so the request is given up after 7 seconds.
            webRequest.timeout = 7;
            webRequest.SendWebRequest();
            // Enabling the component starts Update, which polls the request each frame.
            enabled = true;
        }
        private void CleanUp()
        {
            bool cleanUp = false;
            // Cleanup happens once the download finishes or an error string is present; errors are
            // also logged as a warning.
            if (webRequest.downloadHandler.isDone)
            {
                cleanUp = true;
            }
            if (Has.Length(webRequest.error))
            {
                cleanUp = true;
                string suffix = webRequest.error;
                Debug.LogWarning("SessionSubmitter: webRequest.error:\n\n" + suffix);
            }
            if (cleanUp)
            {
                webRequest.Dispose();
                webRequest = null;
                enabled = false;
            }
        }
        
        private void Update()
        {

            // This covers the component being enabled when no request is open.
            if (webRequest == null)
            {
                enabled = false;
                return;
            }

            CleanUp();
        }
    }
}
