using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Tallowmere2
{
    /// <summary>
    /// Downloads the list of relay servers a game can be hosted on (a MasterNetworkInfo in JSON),
    /// pings each one and refreshes the host setup menu. With UseDevCommandServers only the
    /// database's own server list is used. A failed download leaves the list empty, and the menu
    /// then says no servers were found.
    /// </summary>
    public class GameState_RetrievingRelayServers : GameState
    {
        private const string RelayServersUrl = "https://www.game-servers.example/GetRelayServers.request";

        [Header("Retrieving Relay Servers")]
        public PingUpdater pingUpdater;

        [Header("Assigned @ Runtime")]
        public List<RelayServerStruct> relayServerStructs = new List<RelayServerStruct>();
        public bool finished;
        public UnityWebRequest webRequest;

        public override void OnAddedToStack()
        {
            finished = false;
            relayServerStructs.Clear();
            enabled = true;

            // With UseDevCommandServers nothing is downloaded; Update takes the database's list.
            if (app.localSettings.useDevCommandServers) return;

            webRequest = UnityWebRequest.Get(RelayServersUrl);
            // Seconds; a stalled request then reports an error.
            webRequest.timeout = 7;
            webRequest.SendWebRequest();
        }

        /// <summary>
        /// Runs from the next frame on, so the menu that added this state has finished building
        /// before it is refreshed.
        /// </summary>
        void Update()
        {
            if (!IsOnStack)
            {
                enabled = false;
                return;
            }

            List<RelayServerStruct> found = null;
            if (webRequest == null)
            {
                found = db.masterNetworkInfo.relayServerStructs;
            }
            else if (Has.Length(webRequest.error))
            {
                Debug.LogWarning("WARNING: GameState_RetrievingRelayServers: webRequest.error: " + webRequest.error);
            }
            else if (webRequest.downloadHandler.isDone)
            {
                try
                {
                    var masterNetworkInfo = (MasterNetworkInfo)FullSerializer.Deserialize(typeof(MasterNetworkInfo), webRequest.downloadHandler.text);
                    found = masterNetworkInfo?.relayServerStructs;
                }
                catch (Exception e)
                {
                    Debug.LogWarning("WARNING: GameState_RetrievingRelayServers: The server list could not be read. " + e.Message);
                }
            }
            else
            {
                return;
            }

            webRequest?.Dispose();
            webRequest = null;
            enabled = false;
            Finish(found);
        }

        /// <summary>
        /// When no relay server is chosen yet, the first one of this version becomes the pending
        /// one, so hosting can start without opening the server list.
        /// </summary>
        void Finish(List<RelayServerStruct> newRelayServerStructs)
        {
            if (newRelayServerStructs != null)
            {
                string versionString = app.version.GetString_XXX(false);
                foreach (RelayServerStruct relayServerStruct in newRelayServerStructs)
                {
                    relayServerStructs.Add(relayServerStruct);
                    pingUpdater.BeginUpdatingPing(relayServerStruct);
                    if (network.PendingServerStruct_RelayServer == null && relayServerStruct.version == versionString)
                    {
                        network.SetPendingServerStruct(relayServerStruct);
                    }
                }
            }

            finished = true;
            RemoveFromStack();

            Category category = game.GetCategory(CategoryID.NetworkHostSetup);
            if (canvasMenu.IsActive && canvasMenu.CurrentCategory == category)
            {
                canvasMenu.SetCategoryAndUpdateAppearance(category, true);
            }
        }
    }
}
