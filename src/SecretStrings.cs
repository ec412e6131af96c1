/*
 * Holds the Discord and Steam application IDs as string constants.
 */
namespace Tallowmere2
{
    public class SecretStrings
    {
        public const string DiscordAppID    = "YOUR_DISCORD_APP_ID"; // Client ID/"Application ID"

        public const string SteamAppID      = "YOUR_STEAM_APP_ID";
    }
}
