/*
 * Holds the listing details of one network game: its id, name, password flag and password, game
 * server address and port, player count and a global id. The constructor sets every field from its
 * arguments. CopyDataFromOtherStruct overwrites an existing entry with another entry's data while
 * leaving its id in place.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	[Serializable]
	public class NetworkGameStruct {
		public ushort			gameID				= 0;
		public string			gameName			= default;
		public bool				usesPassword		= false;
		public string			password			= default;
		public string			gameServerAddress	= default;
		public int				gameServerPort		= default;
		public byte				totalPlayers		= 0;
		public string			globalID			= default;

		public NetworkGameStruct(
			ushort	newGameID,
			string	newGameName,
			bool	newUsesPassword,
			string	newPassword,
			string	newGameServerAddress,
			int		newGameServerPort,
			byte	newTotalPlayers,
			string	newGlobalID
		) {
			gameID				= newGameID;
			gameName			= newGameName;
			usesPassword		= newUsesPassword;
			password			= newPassword;
			gameServerAddress	= newGameServerAddress;
			gameServerPort		= newGameServerPort;
			totalPlayers		= newTotalPlayers;
			globalID			= newGlobalID;
		}

		/// <summary>
		/// Copies every field except gameID, so the receiving entry keeps its own id and takes the
		/// other entry's name, password, server address, port, player count and global id.
		/// </summary>
		public void CopyDataFromOtherStruct(NetworkGameStruct otherStruct) {
			gameName			= otherStruct.gameName;
			usesPassword		= otherStruct.usesPassword;
			password			= otherStruct.password;
			gameServerAddress	= otherStruct.gameServerAddress;
			gameServerPort		= otherStruct.gameServerPort;
			totalPlayers		= otherStruct.totalPlayers;
			globalID			= otherStruct.globalID;
		}
	}
}
