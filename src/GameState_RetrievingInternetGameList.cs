using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Tallowmere2
{
    /// <summary>
    /// Downloads the list of online games to join, one GameHeartbeat in JSON per line, pings each
    /// game and rebuilds the internet games menu. A failed download leaves the list empty, and the
    /// menu then says no games were found (or that the device is offline).
    /// </summary>
    public class GameState_RetrievingInternetGameList : GameState
    {
        private const string GameHeartbeatsUrl = "https://www.game-servers.example/GetGameHeartbeats.request";

        [Header("Retrieving Internet Game List")]
        public PingUpdater pingUpdater;

        [Header("Assigned @ Runtime")]
        public List<GameHeartbeat> gameHeartbeats = new List<GameHeartbeat>();
        public bool finished;
        public UnityWebRequest webRequest;

        public override void OnAddedToStack()
        {
            finished = false;
            gameHeartbeats.Clear();

            webRequest = UnityWebRequest.Get(GameHeartbeatsUrl);
            // Seconds; a stalled request then reports an error.
            webRequest.timeout = 7;
            webRequest.SendWebRequest();
            enabled = true;
        }

        void Update()
        {
            if (webRequest == null)
            {
                enabled = false;
                return;
            }

            if (Has.Length(webRequest.error))
            {
                Debug.LogWarning("WARNING: GameState_RetrievingInternetGameList: webRequest.error: " + webRequest.error);
            }
            else if (webRequest.downloadHandler.isDone)
            {
                try
                {
                    foreach (string line in webRequest.downloadHandler.text.ToLines())
                    {
                        if (!Has.Length(line.Trim())) continue;
                        var gameHeartbeat = (GameHeartbeat)FullSerializer.Deserialize(typeof(GameHeartbeat), line);
                        gameHeartbeats.Add(gameHeartbeat);
                        pingUpdater.BeginUpdatingPing(gameHeartbeat);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("WARNING: GameState_RetrievingInternetGameList: The game list could not be read. " + e.Message);
                }
            }
            else
            {
                return;
            }

            webRequest.Dispose();
            webRequest = null;
            enabled = false;

            finished = true;
            RemoveFromStack();

            Category_InternetGames category = game.category_internetGames;
            category.RebuildItems();
            if (canvasMenu.IsActive && canvasMenu.CurrentCategory == category)
            {
                canvasMenu.SetCategoryAndUpdateAppearance(category, true);
            }
        }
    }
}
