/*
 * Carries the handshake a client sends: AddBytesToWriter serializes it and the NetDataReader
 * constructor reads it back. After the version string, platform byte and intention byte, each
 * optional field is present only when the client intention's matching flag is set. For that reason
 * the writer and the reader must test the same flags in the same order. A session id of 0 means
 * last-used player info follows, and the Steam platform adds the Steam account id at the end.
 */
using LiteNetLib;
using LiteNetLib.Utils;

using UnityEngine;

namespace Tallowmere2
{
	public struct NetworkHandshakeStruct : INetworkMessageStruct {
		public string					versionString;
		public PlatformID				platformID;
		public NetworkClientIntention	clientIntention;
		public NetID					existingGameNetID;
		public string					newPlayerJoiningAccountDisplayName;
		public string					gameName;
		public int						sessionID;
		public string					password;
		public LastUsedPlayerInfo		lastUsedPlayerInfo;
		public ulong					steamAccountID;

		public NetworkHandshakeStruct(
			string					newVersionString,
			PlatformID				newPlatformID,
			NetworkClientIntention	newClientIntention,
			int						newSessionID,
			string					newPassword,
			LastUsedPlayerInfo		newLastUsedPlayerInfo,
			ulong					newSteamAccountID
		) {
			versionString						= newVersionString;
			platformID							= newPlatformID;
			clientIntention						= newClientIntention;
			// The existing game NetID and the game name come from the intention rather than from
			// parameters, and the display name comes from the current platform account.
			existingGameNetID					= clientIntention.ExistingGameNetID;
			newPlayerJoiningAccountDisplayName	= App.Global.currentPlatform.AccountDisplayName;
			gameName							= newClientIntention.GameName;
			sessionID							= newSessionID;
			password							= newPassword;
			lastUsedPlayerInfo					= newLastUsedPlayerInfo;
			steamAccountID						= newSteamAccountID;
		}

		public NetworkHandshakeStruct(
			NetDataReader reader
		) {
			// The read order must match AddBytesToWriter field for field, including the 17 and 32
			// character caps; any mismatch shifts every later read.
			versionString						= reader.GetString(17);
			platformID							= (PlatformID)reader.GetByte();
			NetworkClientIntentionID enumValue	= (NetworkClientIntentionID)reader.GetByte();
			clientIntention						= Network.Global.GetClientIntention(enumValue);
			// Fields the intention does not send get defaults here: NetID.zero, null or 0.
			existingGameNetID					= clientIntention.ShouldSendExistingGameNetIDForHandshake ? new NetID(reader) : NetID.zero;
			newPlayerJoiningAccountDisplayName	= clientIntention.ShouldSendAccountDisplayName ? reader.GetString(PlayerStruct.MaxNameLength) : null;
			gameName							= clientIntention.ShouldSendGameName ? reader.GetString((int)Network.Global.customString_gameName.maxLength) : null;
			sessionID							= clientIntention.ShouldSendSessionID ? reader.GetInt() : 0;
			password							= clientIntention.ShouldSendPassword ? reader.GetString(32) : null;
			// sessionID is 0 both when it was sent as 0 and when the intention sends no session
			// id, and in both cases last-used player info is expected next.
			lastUsedPlayerInfo					= (sessionID == 0) ? new LastUsedPlayerInfo(reader) : default;
			steamAccountID						= (platformID == PlatformID.Steam) ? reader.GetULong() : 0;
		}

		public void AddBytesToWriter(
			NetDataWriter writer
		) {
			writer.Put(versionString, 17);
			writer.Put((byte)platformID);
			writer.Put((byte)clientIntention.id);
			if (clientIntention.ShouldSendExistingGameNetIDForHandshake) {
				existingGameNetID.AddBytesToWriter(writer);
			}
			if (clientIntention.ShouldSendAccountDisplayName) {
				writer.Put(newPlayerJoiningAccountDisplayName, PlayerStruct.MaxNameLength);
			}
			if (clientIntention.ShouldSendGameName) {
				// Writes clientIntention.GameName rather than the gameName field, so the
				// intention's current name is what goes on the wire.
				writer.Put(clientIntention.GameName, (int)Network.Global.customString_gameName.maxLength);
			}
			if (clientIntention.ShouldSendSessionID) {
				writer.Put(sessionID);
			} else {
				// Zeroing sessionID makes the check below write lastUsedPlayerInfo, which matches
				// the reader, where an unsent session id reads as 0.
				sessionID = 0;
			}
			if (clientIntention.ShouldSendPassword) {
				writer.Put(password, 32);
			}
			if (sessionID == 0) {
				lastUsedPlayerInfo.AddBytesToWriter(writer);
			}
			if (platformID == PlatformID.Steam) {
				writer.Put(steamAccountID);
			}
		}
	}
}
