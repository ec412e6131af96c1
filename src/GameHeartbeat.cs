/*
 * Describes one joinable game for a server list: its name, net ID, endpoint, version, player
 * counts, password flag, ping and player names. One constructor builds it from a relay server and
 * its game state. The other builds it from a game struct plus a separately supplied endpoint,
 * version and password. Yes/no facts are stored as bytes set to 0 or 1. When the ping changes,
 * OnPingUpdated redraws the menu's right panel if this game is the selected entry, and
 * DescriptionForPanel builds that panel's rich text.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	[System.Serializable]
	public class GameHeartbeat : TallowClass, IPingable, IServerStruct
	{
		public string name;
		public ushort netID;
		public string address;
		public ushort port;
		public string version;
		public string password;
		public byte currentPlayerCount;
		public byte maximumPlayers;
		public byte dungeonHasBegun;
		public byte hasPassword;
		public Ping ping;
		public List<PlayerHeartbeat> playerHeartbeats = new List<PlayerHeartbeat>();


		public GameHeartbeat(RelayServer relayServer, GameStruct gameStruct)
		{
			name = gameStruct.gameName;
			netID = gameStruct.netID.ushortValue;
			// The address is left empty here, while the port comes from the relay server's game
			// port.
			address = "";
			port = (ushort)relayServer.GamePort;
			version = App.Global.version.versionStruct.GetString_NumbersOnly(false);
			// The password text itself is not carried, but hasPassword below still records whether
			// the game has one.
			password = null;
			// The player count is the number of player entries in the game's net ID database,
			// narrowed to a byte.
			currentPlayerCount = (byte)gameStruct.netIDDatabase.playerStructs.Count;
			maximumPlayers = gameStruct.playerLimit;
			dungeonHasBegun = gameStruct.DungeonHasBegun ? (byte)1 : (byte)0;
			hasPassword = Has.Length(gameStruct.password) ? (byte)1 : (byte)0;

			PopulatePlayerHeartbeats(gameStruct);
		}
		/// <summary>
		/// Unlike the relay constructor, this one leaves currentPlayerCount, maximumPlayers and
		/// dungeonHasBegun at their default of zero.
		/// </summary>
		public GameHeartbeat(GameStruct gameStruct, IServerStruct serverInfo, string newVersion, string newPassword)
		{
			name = gameStruct.gameName;
			netID = gameStruct.netID.ushortValue;
			address = serverInfo.Address;
			port = serverInfo.Port;
			password = newPassword;
			version = newVersion;
			// Here the flag is derived from the supplied password rather than from the game
			// struct's password.
			hasPassword = Has.Length(password) ? (byte)1 : (byte)0;

			PopulatePlayerHeartbeats(gameStruct);
		}

		void PopulatePlayerHeartbeats(GameStruct gameStruct)
		{
			// Clearing first keeps the list a mirror of the current player structs, with no
			// leftovers if the list is filled again.
			playerHeartbeats.Clear();
			foreach (KeyValuePair<NetID, PlayerStruct> pair in gameStruct.netIDDatabase.playerStructs)
			{
				PlayerStruct playerStruct = pair.Value;
				PlayerHeartbeat newPlayerHeartbeat = new PlayerHeartbeat(playerStruct);
				playerHeartbeats.Add(newPlayerHeartbeat);
			}
		}

		public bool DungeonHasBegun { get { return dungeonHasBegun == 1; } }
		/// <summary>
		/// Rebuilds the game's NetID from the stored ushort, typed as a Master ID.
		/// </summary>
		public NetID ExistingGameNetID { get { return new NetID(NetIDType.Master, netID); } }
		public Ping Ping { get { return ping; } set { ping = value; } }
		public string ServerName { get { return name; } }
		public string Description { get { return DescriptionForPanel; } }
		public string Address { get { return address; } }
		public ushort Port { get { return port; } }
		public string Version { get { return version; } }
		/// <summary>
		/// The key is not stored per heartbeat; every heartbeat returns the network's relay
		/// connection key.
		/// </summary>
		public string ConnectionKey { get { return network.RelayServerConnectionKey; } }
		public void OnBeganInitialisingAsHost()
		{
			// Nothing needs to be done here for the client.
		}
		public void OnPingUpdated()
		{
			// Refresh the menu if it's open and if we're viewing this game.
			// This should happen occasionally, this is how the ping value updates on-screen.
			if (canvasMenu.IsActive)
			{
				CategoryItem currentCategoryItem = canvasMenu.CurrentCategoryItem;
				if (currentCategoryItem != null)
				{
					// Only an entry whose action points to this very heartbeat triggers a redraw,
					// so ping updates for other listed games leave the panel alone.
					if (currentCategoryItem.Action.GameHeartbeat == this)
					{
						canvasMenu.UpdateRightPanelAndButtons();
					}
				}
			}
		}
		public string DescriptionForPanel
		{
			get
			{
				// Each label is opened with this colour and closed before its value, so only the
				// labels are tinted.
				const string colorTag = "<color=#ffcc5e>";
				// The ping shows "??" until it is done. Once the dungeon has begun, the limit is
				// replaced by the current count, so three of four players shows "3 / 3" instead of
				// "3 / 4".
				StringBuilder descriptionBuilder =
					New.StringBuilder(colorTag)
						.Add(GetString("Multiplayer_Ping"))
						.AddColonAndSpace()
						.Add("</color>")
						.Add(
							ping.isDone
								? ping.time.ToString_XMilliseconds(true)
								: "??"
							)
						.AddDoubleNewLine()
						.Add(colorTag)
						.Add(GetString("COMMON_Players"))
						.AddColonAndSpace()
						.Add("</color>")
						.Add(currentPlayerCount)
						.Add(" / ")
						.Add(DungeonHasBegun ? currentPlayerCount : maximumPlayers)
						.AddDoubleNewLine()
						.Add(colorTag)
						.Add(GetString("Network_Address"))
						.AddColonAndSpace()
						.Add("</color>")
						.Add(address)
						.Add(":")
						.Add(port.ToString())
						.AddDoubleNewLine()
						.Add(colorTag)
						.Add(GetString("Version_Version"))
						.AddColonAndSpace()
						.Add("</color>")
						.Add(version)
						.AddDoubleNewLine();
				// The password line appears only when the game has one; no line is written for
				// games without a password.
				if (hasPassword == 1)
				{
					descriptionBuilder
						.Add(colorTag)
						.Add(GetString("Multiplayer_RequiresPassword"))
						.AddColonAndSpace()
						.Add("</color>")
						.Add(GetString("COMMON_Yes"))
						.AddDoubleNewLine();
				}
				// The player list heading reuses the COMMON_Players label, followed by one
				// grey-bulleted line per player name.
				descriptionBuilder
					.Add(colorTag)
					.Add(GetString("COMMON_Players"))
					.AddColonAndSpace()
					.Add("</color>")
					.AddNewLine();
				string bullet = game.CurrentLanguage.spaceBulletSpace.WrapAsGrey();
				foreach (PlayerHeartbeat p in playerHeartbeats)
				{
					descriptionBuilder
						.Add(bullet)
						.Add(p.name)
						.AddNewLine();
				}
				descriptionBuilder.AddDoubleNewLine();
				return descriptionBuilder.ToString();
			}
		}
	}
}
