/*
 * Listens for Steam persona changes once the platform is ready. It keeps the local title-screen
 * name and in-game player names current, and relays locally controlled players' new names to other
 * devices.
 */
using System.Collections.Generic;
using Steamworks;

namespace Tallowmere2
{
    public class PlayerNameChangeListener_Steam : PlayerNameChangeListener
    {
        private Callback<PersonaStateChange_t> callback_personaStageChange;

        public override void OnPlatformBecameHookedAndReady()
        {
            callback_personaStageChange = Callback<PersonaStateChange_t>.Create(OnPersonaStateChange);
        }

        private void OnPersonaStateChange(PersonaStateChange_t callback)
        {
            ulong steamAccountID = callback.m_ulSteamID;

            // Only the current Steam user's change updates the title-screen text.
            if (steamAccountID == Steam.CurrentUserSteamAccountID)
            {
                game.titleScreen.userInfo_text.text = Steam.CurrentUserPersonaName;
            }

            if (device.IsOnline && game.currentGameStruct != null)
            {
                // Only the first player struct with a matching Steam account is handled. An
                // unchanged name stops the search without a chat message or a send.
                foreach (KeyValuePair<NetID, PlayerStruct> kvp in game.currentGameStruct.netIDDatabase.playerStructs)
                {
                    PlayerStruct playerStruct = kvp.Value;
                    if (playerStruct.steamAccountID == steamAccountID)
                    {
                        string newName = ExtensionMethods_Steam.PersonaName(Steam.GetUser(steamAccountID));

                        if (playerStruct.Name == newName) { break; }

                        bool createSystemChatMessage = true;
                        playerStruct.SetName(newName, createSystemChatMessage);

                        // Only player structs with a Player object broadcast the change. Others
                        // are renamed on this device only.
                        if (playerStruct.player)
                        {
                            var struct_packageToNetDataWriter = new NetworkStruct_NetID_String(playerStruct.netID, newName);
                            network.message_setPlayerName.SendToOthers(struct_packageToNetDataWriter);
                        }

                        break;
                    }
                }
            }
        }
    }
}
