/*
 * Describes one relay server: its address, port, load, hardware and which client platforms it
 * admits. It implements IServerStruct and IPingable so menus and PingUpdater can handle it like
 * any server entry. PingUpdater stores a Ping through the Ping property and later calls
 * OnPingUpdated. That callback refreshes the menu only while this struct is the pending selection
 * on the host-setup screen.
 */
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	[System.Serializable]
	public class RelayServerStruct : TallowClass, IServerStruct, IPingable
	{
		#region Fields
		[Header("Relay Server Struct")]
		public string name							= "";
		public string region						= "";
		public string hostingProvider				= "";
		public string address						= "";
		public ushort port							= 0;
		public ushort currentGameCount				= 0;
		public ushort maximumGames					= 0;
		public ushort currentPlayerCount			= 0;
		public ushort currentClientCount			= 0;
		public ushort cpuSpeedMHz					= 0;
		public sbyte cpuUsagePercent				= 0;
		public ushort ramMbInstalled				= 0;
		public ushort ramMbAvailable				= 0;
		public byte allowConnections				= 0;
		public string version						= "";
		public int timestampStarted					= 0;

		public byte allowClients_steam				= 0;
		public byte allowClients_itch				= 0;
		public byte allowClients_iOS				= 0;
		public byte allowClients_googlePlay			= 0;
		public byte allowClients_nintendoSwitch		= 0;

		// Interface: IPingable
		Ping ping;
		#endregion
		
		// Constructor
		public RelayServerStruct() { }

		// Interface: IPingable
		public void OnPingUpdated()
		{
			if (canvasMenu.IsActive == false) { return; }
			if (canvasMenu.CurrentCategory.ID != CategoryID.NetworkHostSetup) { return; }
			// This is a reference comparison, so only this exact instance being the pending server
			// triggers a redraw, not another entry with equal fields.
			if (network.PendingServerStruct_Final != this) { return; }
			canvasMenu.UpdateRightPanelAndButtons();
		}

		// Interface: IServerStruct
		public string Address => address;
		public string Version => version;
		public Ping Ping { get => ping; set => ping = value; }
		// Methods:
		public string PrettyJson => FullSerializer.Serialize(typeof(RelayServerStruct), this, JsonStyle.Pretty);
		public NetID ExistingGameNetID => NetID.zero; // Not applicable, because this is a Relay Server, not a NetworkHost
		public string ServerName => name;
		public string Description => "<RelayServerStruct.Description>"; // Not applicable
		public ushort Port => port;
		/// <summary>
		/// Returns the same relay connection key that RelayServer requires from connecting clients.
		/// </summary>
		public string ConnectionKey => network.RelayServerConnectionKey;
		public void OnBeganInitialisingAsHost()
		{
			game.ConnectToRelayServer(network.clientIntention_connectingToRelayServerAsHost);
		}
	}
}
