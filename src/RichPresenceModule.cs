/*
 * Publishes what the player is doing to Steam rich presence and to Discord, each gated by its own
 * player option. Steam receives localisation tokens (the "#" strings) plus key/value pairs such as
 * roomNumber and roomInfo that a token's text can substitute. Discord receives already-localised
 * text through app.discordModule. Steam calls also require the platform to be hooked and ready,
 * while Discord depends only on its option. Clearing follows the same split, except that Discord
 * is cleared unconditionally.
 */
using System;
using System.Text;
using UnityEngine;
using Steamworks;

namespace Tallowmere2
{
    public class RichPresenceModule : TallowBehaviour
    {
        /// <summary>
        /// Pairs a Steam display token with a localisation string ID for Discord, so
        /// SetBasicPresence can feed both services from one switch.
        /// </summary>
        struct PresenceStrings
        {
            public string steamToken;
            public string discordStringID;

            public PresenceStrings(string newSteamToken, string newDiscordStringID)
            {
                this.steamToken = newSteamToken;
                this.discordStringID = newDiscordStringID;
            }
        }

        /// <summary>
        /// Steam also needs a connected client, since the SteamFriends calls require an initialised
        /// Steam API.
        /// </summary>
        bool SteamIsAllowed => game.option_useRichPresence_steam.IsEnabled && platform.IsHookedAndReady;
        bool DiscordIsAllowed => game.option_useRichPresence_discord.IsEnabled;

        #region Setting
        public void SetStatus_MainMenu()
        {
            if (SteamIsAllowed)
            {
                SteamFriends.SetRichPresence("steam_display", "#MainMenu");
            }

            if (DiscordIsAllowed)
            {
                app.discordModule.SetPresence(
                    GetString("Menus_MainMenu"),
                    null
                );
            }
        }

        /// <summary>
        /// The home room sets only roomInfo; any other room also sets roomNumber for the #RoomX
        /// token, and steam_display is set after the keys it uses.
        /// </summary>
        public void SetStatus_RoomStruct(GameSetupMode gameSetupMode, DungeonRoomStruct roomStruct)
        {
            if (SteamIsAllowed)
            {
                SteamFriends.SetRichPresence("gameSetupMode", gameSetupMode.SteamToken());
                if (roomStruct.roomID == DungeonRoomID.HomeRoom)
                    SteamFriends.SetRichPresence("roomInfo", "#TallowmeresKeep");
                else
                {
                    SteamFriends.SetRichPresence("roomNumber", roomStruct.roomNumber.ToString());
                    SteamFriends.SetRichPresence("roomInfo", "#RoomX");
                }

                SteamFriends.SetRichPresence("steam_display", "#GameSetupMode_RoomInfo");
            }

            if (DiscordIsAllowed)
            {
                app.discordModule.SetPresence(
                    gameSetupMode.LocalisedString(),
                    roomStruct.GetLocalisedRoomName(game.currentGameStruct)
                );
            }
        }

		public void SetStatus_LamentingDeath()
        {
			// With HighestRoomNumberReached of 7, Steam gets roomNumber "7" and Discord's small
			// text is the "DungeonRoom_RoomX" string with "[number]" replaced by "7".
			string roomNumberString = game.currentGameStruct.HighestRoomNumberReached.ToString();

			if (SteamIsAllowed)
            {
				SteamFriends.SetRichPresence("roomNumber", roomNumberString);
				SteamFriends.SetRichPresence("steam_display", "#LamentingDeath");
			}

			if (DiscordIsAllowed)
			{
				string smallText = New.StringBuilder(GetString("DungeonRoom_RoomX")).Replace("[number]", roomNumberString).ToString();
				app.discordModule.SetPresence(
					GetString("RichPresence_LamentingDeath"),
					smallText
				);
			}
		}

		public void SetBasicPresence(BasicPresence basicPresence)
        {
			// Does nothing while the player is in a dungeon run, so these menu statuses never
			// replace the room status during play.
			if (game.PlayerIsRompingThroughDungeon)
				return;

			PresenceStrings presenceStrings;
            switch (basicPresence)
            {
				case BasicPresence.ConfiguringOptions:
					presenceStrings = new PresenceStrings("#ConfiguringOptions", "RichPresence_ConfiguringOptions");
					break;
				case BasicPresence.ViewingHighScores:
					presenceStrings = new PresenceStrings("#ViewingHighScores", "RichPresence_ViewingHighScores");
					break;
				case BasicPresence.ViewingAchievements:
					presenceStrings = new PresenceStrings("#ViewingAchievements", "RichPresence_ViewingAchievements");
					break;
				case BasicPresence.BrowsingLeaderboards:
					presenceStrings = new PresenceStrings("#BrowsingLeaderboards", "RichPresence_BrowsingLeaderboards");
					break;
				case BasicPresence.ViewingTitleScreen:
					presenceStrings = new PresenceStrings("#ViewingTitleScreen", "RichPresence_GazingAtTitleScreen");
					break;
				case BasicPresence.SelectingNewGame:
					presenceStrings = new PresenceStrings("#SelectingNewGame", "RichPresence_ContemplatingANewRun");
					break;
				case BasicPresence.BrowsingSavedGames:
					presenceStrings = new PresenceStrings("#BrowsingSavedGames", "RichPresence_BrowsingSavedGames");
					break;
				case BasicPresence.BrowsingOnlineGames:
					presenceStrings = new PresenceStrings("#BrowsingOnlineGames", "RichPresence_BrowsingOnlineGames");
					break;
				case BasicPresence.SettingUpOnlineGame:
					presenceStrings = new PresenceStrings("#SettingUpOnlineGame", "RichPresence_SettingUpOnlineGame");
					break;
				case BasicPresence.ViewingGameInfo:
					presenceStrings = new PresenceStrings("#ViewingGameInfo", "RichPresence_ViewingGameInfo");
					break;
				case BasicPresence.ReadingVersionNotes:
					presenceStrings = new PresenceStrings("#ReadingVersionNotes", "RichPresence_ReadingVersionNotes");
					break;
				// Unlisted values return without changing either service's presence.
				default:
					return;
			}

			if (SteamIsAllowed)
            {
				SteamFriends.SetRichPresence("steam_display", presenceStrings.steamToken);
			}

			if (DiscordIsAllowed)
            {
				app.discordModule.SetPresence(
					GetString(presenceStrings.discordStringID),
					null
				);
			}
		}
        #endregion

        #region Clearing
        public void ClearStatus()
        {
            ClearStatus_Steam();
            ClearStatus_Discord();
        }

        /// <summary>
        /// Steam presence is cleared only when connected; Discord is cleared regardless of the
        /// player's Discord option.
        /// </summary>
        public void ClearStatus_Steam()
        {
            if (platform.IsHookedAndReady)
                SteamFriends.ClearRichPresence();
        }

        public void ClearStatus_Discord()
        {
            Discord.DiscordRpc.ClearPresence();
        }
        #endregion
    }
}
