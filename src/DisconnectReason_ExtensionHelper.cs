/*
 * Turns disconnect reasons into sentences a player can read, from two sources: the game's own
 * reason values and LiteNetLib's transport reasons. Each overload switches on the reason and looks
 * up its text by key in the global Database. Two cases fill placeholders in the looked-up
 * template. Any value without its own case falls back to the shared null-reason text.
 */
using LiteNetLib;
using System.Text;

namespace Tallowmere2
{
	public static class DisconnectReason_ExtensionHelper
	{
		/// <summary>
		/// Handles the unqualified reason type, which cannot be LiteNetLib's, because the
		/// explicitly qualified overload below would then have the same signature.
		/// </summary>
		public static string ToSentence(this DisconnectReason reason)
		{
			Database database = Database.Global;

			switch (reason)
			{
				case DisconnectReason.VersionMismatch:
					// Passing false leaves any prerelease tag off the client version, so only its
					// numeric part appears in the message.
					bool includePrereleaseTag = false;
					// The template's [client_version] placeholder gets this build's version, and
					// [server_version] gets the version from the pending server details held by
					// Network.
					return New.StringBuilder(database._GetString("DisconnectReason_VersionMismatch")).Replace("[client_version]", App.Global.version.versionStruct.GetString_NumbersOnly(includePrereleaseTag)).Replace("[server_version]", Network.Global.PendingServerStruct_Final.Version).ToString();
				
				case DisconnectReason.PlatformNotAllowed:
					// The [platform_type] placeholder is filled with the current platform's ID,
					// the same one used for heartbeats.
					return New.StringBuilder(database._GetString("DisconnectReason_PlatformNotAllowed")).Replace("[platform_type]", App.Global.currentPlatform.ClientPlatformIDForHeartbeats).ToString();
				
				case DisconnectReason.GameDoesNotExist:
					return database._GetString("DisconnectReason_GameDoesNotExist");
				
				case DisconnectReason.GameIsFull:
					return database._GetString("DisconnectReason_GameIsFull");
				
				case DisconnectReason.DevTesting:
					// This reason returns the enum name itself rather than a localized string.
					return reason.ToString();
				
				case DisconnectReason.InvalidSessionID:
					return database._GetString("DisconnectReason_InvalidSessionID");
				
				case DisconnectReason.RelayServerIsFull:
					return database._GetString("DisconnectReason_RelayServerIsFull");
				
				case DisconnectReason.InvalidClientIntention:
					return database._GetString("DisconnectReason_InvalidClientIntention");
				
				case DisconnectReason.MessageNotAllowed:
					return database._GetString("DisconnectReason_MessageNotAllowed");
				
				case DisconnectReason.DungeonHasAlreadyStarted:
					return database._GetString("DisconnectReason_DungeonHasAlreadyStarted");
				
				case DisconnectReason.IncorrectPassword:
					return database._GetString("DisconnectReason_IncorrectPassword");
				
				case DisconnectReason.ServerIsWaitingToShutDown:
					return database._GetString("DisconnectReason_ServerIsWaitingToShutDown");
				
				case DisconnectReason.CutsceneIsInProgress:
					return database._GetString("DisconnectReason_CutsceneIsInProgress");
				
				// Every reason not listed above, including None-like values, ends up with the
				// null-reason text.
				default:
					return database._GetString("DisconnectReason_Null");
			}
		}

		/// <summary>
		/// NetworkUnreachable and HostUnreachable are shown with the socket receive-error and
		/// send-error texts.
		/// </summary>
		public static string ToSentence(this LiteNetLib.DisconnectReason reason)
		{
			Database database = Database.Global;

			switch(reason)
			{
				case LiteNetLib.DisconnectReason.NetworkUnreachable: return database._GetString("DisconnectReason_LiteNetLib_SocketReceiveError");
				case LiteNetLib.DisconnectReason.ConnectionFailed: return database._GetString("DisconnectReason_LiteNetLib_ConnectionFailed");
				case LiteNetLib.DisconnectReason.Timeout: return database._GetString("DisconnectReason_LiteNetLib_Timeout");
				case LiteNetLib.DisconnectReason.HostUnreachable: return database._GetString("DisconnectReason_LiteNetLib_SocketSendError");
				case LiteNetLib.DisconnectReason.RemoteConnectionClose: return database._GetString("DisconnectReason_LiteNetLib_RemoteConnectionClose");
				case LiteNetLib.DisconnectReason.DisconnectPeerCalled: return database._GetString("DisconnectReason_LiteNetLib_DisconnectPeerCalled");
				// Other LiteNetLib reasons share the same null-reason fallback as the overload
				// above.
				default: return database._GetString("DisconnectReason_Null");
			}
		}
	}
}
