/*
 * Wraps the Steamworks calls used across the game. Extension methods turn leaderboards and user
 * IDs into entry counts, names and avatar sprites. The Steam class picks the expected app ID for
 * the demo or full game, which startup compares with the running app. It also exposes the current
 * user's name, account ID and avatar. AvatarSprite copies Steam's raw RGBA avatar into a Texture2D
 * and wraps it in a Sprite, returning null whenever a step fails.
 */
using System;
using Steamworks;
using UnityEngine;

namespace Tallowmere2
{
    public static class ExtensionMethods_Steam
    {
		public static int TotalEntries(this SteamLeaderboard_t steamLeaderboard)
        {
			return SteamUserStats.GetLeaderboardEntryCount(steamLeaderboard);
		}

		public static string PersonaName(this CSteamID steamUser)
        {
			return SteamFriends.GetFriendPersonaName(steamUser);
		}

		/// <summary>
		/// Small maps to 32, Medium to 64 and any other size to Large at 128; that icon size sets
		/// the sprite rectangle, while the buffer follows Steam's reported size, e.g. 64 by 64 by 4
		/// gives 16384 bytes.
		/// </summary>
		public static Sprite AvatarSprite(this CSteamID steamUser, SteamAvatarSize size)
        {
			int avatarInt;
			int iconSize;
			switch (size)
			{
				case SteamAvatarSize.Small:  avatarInt = SteamFriends.GetSmallFriendAvatar(steamUser);  iconSize = 32;  break;
				case SteamAvatarSize.Medium: avatarInt = SteamFriends.GetMediumFriendAvatar(steamUser); iconSize = 64;  break;
				default: avatarInt = SteamFriends.GetLargeFriendAvatar(steamUser);  iconSize = 128; break;
			}

			uint imageWidth;
			uint imageHeight;
			bool success = SteamUtils.GetImageSize(avatarInt, out imageWidth, out imageHeight);

			if (success && imageWidth > 0 && imageHeight > 0)
			{
				// Only square images are accepted; any other shape is logged and null is returned.
				if (imageWidth == imageHeight)
				{
					byte[] image = new byte[imageWidth * imageHeight * 4];

					success = SteamUtils.GetImageRGBA(avatarInt, image, (int)(imageWidth * imageHeight * 4));

					if (success)
                    {
						// The buffer is laid out as RGBA32 without mipmaps, so its width times
						// height times 4 bytes match what LoadRawTextureData expects.
						Texture2D texture = new Texture2D((int)imageWidth, (int)imageHeight, TextureFormat.RGBA32, mipChain: false, linear: true);
						texture.LoadRawTextureData(image);
						texture.Apply();
						
						Sprite sprite = null;
                        // A failing Sprite.Create is logged and null is returned, leaving the
                        // caller to handle a missing avatar.
                        try
                        {
							sprite = Sprite.Create(texture, new Rect(0, 0, iconSize, iconSize), new Vector2(0.5f, 0.5f));
						}
						catch (Exception e)
                        {
							Debug.LogWarning("WARNING: Steam.AvatarSprite: UnityEngine.Sprite.Create failed. " + e);
						}

						return sprite;
					}
				}
                else
                {
					Debug.LogWarning("WARNING: Steam.AvatarSprite: imageWidth != imageHeight: " + imageWidth + ", " + imageHeight);
				}
			}

			return null;

		}
	}

	public class Steam
	{
		public const int LEADERBOARD_DETAILS_VERSION = 1;
		public const int LEADERBOARD_DETAILS_MAX = 2; // Up length of details array

		const uint FullGameAppID = 0u; // Placeholder: the full game's Steam app ID
		const uint DemoAppID = 0u; // Placeholder: the demo's Steam app ID

        /// <summary>
        /// Startup compares this value with SteamUtils.GetAppID and offers only an exit when they
        /// differ.
        /// </summary>
        public static uint ExpectedAppID
        {
            get
            {
                if (App.GetApp().isDemo)
                    return DemoAppID;
                else
                    return FullGameAppID;
            }
        }

		public static CSteamID GetUser(ulong steamAccountID)
		{
			return new CSteamID(steamAccountID);
		}

		public static Sprite CurrentUserMediumAvatar
		{
			get { return GetUser(SteamUser.GetSteamID().m_SteamID).AvatarSprite(SteamAvatarSize.Medium); }
		}

		public static string CurrentUserPersonaName
		{
			get { return SteamFriends.GetPersonaName(); }
		}

		public static ulong CurrentUserSteamAccountID
		{
			get
			{
                // Returns 0 before the platform is hooked and ready, which also makes the
                // platform's SteamAccountID 0.
                if (App.Global.currentPlatform.IsHookedAndReady)
                    return SteamUser.GetSteamID().m_SteamID;
                else
                    return 0;
			}
		}
        /// <summary>
        /// Returns null for tasks without an achievement name; otherwise the achieved line is added
        /// only if Steam answers, and a stat line follows when a stat name exists, e.g. "\nSTEAM:
        /// Achieved? Yes\nSTEAM: Stat value: 3".
        /// </summary>
        public static string GetDebugDetailsForTask(Task task)
        {
			if (!Has.Length(task.steamAchievementApiName))
				return null;

			string value = "";

			bool achieved;

			if (SteamUserStats.GetAchievement(task.steamAchievementApiName, out achieved))
			{
				value = "\nSTEAM: Achieved? " + (achieved ? "Yes" : "No");
			}

			if (Has.Length(task.steamStatApiName))
            {
				int stat;
				SteamUserStats.GetStat(task.steamStatApiName, out stat);
				value += "\nSTEAM: Stat value: " + stat;
            }

			return value;
		}
	}
}
