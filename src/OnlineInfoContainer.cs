/*
 * Refreshes the online game's name and its player-count and ping line, with flags choosing which
 * parts to rebuild, and hides itself when the device is offline.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
    public class OnlineInfoContainer : TallowBehaviour {
        [Header("Online Info Container")]
        public Text text_gameName;
        public Text text_playersAndPing;

        public void UpdateOnlineGameInfo(bool updateGameName, bool updatePlayers, bool updatePing) {
            // While the object is inactive in the hierarchy nothing is refreshed, so the texts can
            // be stale until the next call.
            if (!gameObject.activeInHierarchy) return;

            if (device.IsOnline) {
                var gameStruct = game.currentGameStruct;
                if (updateGameName)
                    text_gameName.text = gameStruct.gameName;

                // Player count and ping share one Text, so a change to either rebuilds both.
                if (updatePlayers || updatePing) {
                    var sb = new System.Text.StringBuilder();
                    var playerCount = gameStruct.netIDDatabase.playerStructs.Count;
                    string players;
                    // Before the dungeon starts, the line shows the count against playerLimit,
                    // e.g. 3 of 4; afterwards it shows only the count, with a singular string for
                    // exactly one player.
                    if (gameStruct.DungeonHasBegun) {
                        if (playerCount == 1) {
                            players = GetString("HighScore_1Player");
                        }
                        else {
                            players = New.StringBuilder(GetString("HighScore_XPlayers")).Replace("[number]", playerCount).ToString();
                        }
                    }
                    else {
                        players = New.StringBuilder(GetString("Network_XOfYPlayers")).Replace("[x]", playerCount.ToString()).Replace("[y]", gameStruct.playerLimit.ToString()).ToString();
                    }

                    sb.Add(players)
                        .Add("  <color=#725F3C>•</color>  ")
                        .Add(device.currentGameClient.Ping.ToString_XMilliseconds(false));
                    //e.g. "4 of 4 players    31ms"
                    text_playersAndPing.text = sb.ToString();
                }
                SetActiveIfNeeded();
                return;
            }
            SetInactiveIfNeeded();
        }
    }
}
