/*
 * Drives a GameClient's connection to a relay server and reports progress through alert boxes.
 * _ConnectToServer starts an attempt only from NotConnected. Once connected, _OnConnectedToServer
 * sends a handshake with version, platform, intention, session ID, password and player info, then
 * clears the rejoin state. _OnDisconnectedFromServer explains a failed attempt or a dropped
 * connection in an alert built from LiteNetLib's reason plus an optional reason byte sent by the
 * relay.
 */
using System.Text;
using UnityEngine;
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class RelayClient : GameClient
	{
		#region Overrides
		public override void _ConnectToServer(NetworkClientIntention newIntention)
		{
			Debug.Log("RELAY CLIENT: Connecting to server...");
			if (connectionState == NetworkClientConnectionState.NotConnected)
			{
				// Moving to Starting before enabling the behaviour means a second call during the
				// attempt reaches the error branch instead of restarting.
				connectionState = NetworkClientConnectionState.Starting;
				intention = newIntention;
				timer.SetNewDuration(0.75f);
				enabled = true;
				Alert alert = new Alert(intention.AlertBoxTitle_Connecting, intention.AlertBoxMessage_Connecting, null);
				// Tagging the alert with ConnectingToServer lets later code replace or clear it by
				// ID, as the handshake and disconnect handlers do.
				alert.id = AlertID.ConnectingToServer;
				alert.ShowAlert();
			}
			else
			{
				Debug.LogError("ERROR: " + name + " can't start connecting to server because connectionState != NotConnected");
			}
		}
		
		protected override void _OnConnectedToServer()
		{
			Alert handshakingAlert = new Alert(intention.AlertBoxTitle_Connecting, New.StringBuilder(GetString("Network_Handshaking")).AddThreeDots().ToString(), null);
			handshakingAlert.id = AlertID.ConnectingToServer;
			handshakingAlert.ShowAlert();
				
			// Send handshake to server
			LocalSettings settings = app.localSettings;
			NetworkHandshakeStruct handshakeStruct = new NetworkHandshakeStruct
			(
				app.version.versionStruct.GetString_NumbersOnly(false),
				platform.id,
				intention,
				settings.currentOnlineGame_sessionID,
				network.lastPasswordSentToRelayServer,
				game.account.lastUsedHumanPlayerInfos[0],
				platform.SteamAccountID
			);
			db.gameState_handshakingWithServer.AddToStack();
			network.message_handshakeWithRelayServer.SendToServer(handshakeStruct);

			// Reset state
			network.attemptingToRejoinWithSessionID = false;
			// Rejoin data is cleared only after the handshake has been built, because the
			// handshake reads currentOnlineGame_sessionID from these same settings.
			settings.ClearRejoinGameStuff();
		}
		
		protected override void _OnPingUpdated(int newPing)
		{
			// Update ping text
			game.systemInfoPanel.UpdatePingColor(newPing);
			game.miniPauseMenu.onlineInfoContainer.UpdateOnlineGameInfo(false, false, true);
		}
		
		protected override void _OnDisconnectedFromServer(DisconnectInfo disconnectInfo)
		{
			// Both flags are captured first. The title depends on which one holds, and the
			// disconnected-from-server line is added only after a successful connection.
			bool hasConnectedToServerSuccessfully = IsConnectedToServer;
			bool wasTryingToConnect = IsConnectingToServer;
            if (wasTryingToConnect || hasConnectedToServerSuccessfully)
            {
	            db.gameState_initialisingAsNetworkHost.RemoveFromStack();
				
				// Show alert box
				string title = wasTryingToConnect
					? GetString("DisconnectReason_UnableToConnect")
					: GetString("COMMON_Disconnected");
				StringBuilder message = new StringBuilder();
				if (hasConnectedToServerSuccessfully)
				{
					message.Add(GetString("Network_DisconnectedFromServer")).AddColon().AddDoubleNewLine();
				}

				// DisconnectInfo from LiteNetLib
				LiteNetLib.DisconnectReason liteNetLibDisconnectReason = disconnectInfo.Reason;
				message.Add(liteNetLibDisconnectReason.ToSentence());

				// Additional DisconnectReason data from the Relay Server
				NetDataReader disconnectReader = disconnectInfo.AdditionalData;
				// The relay may append a byte with its own reason. It is read only when bytes
				// remain, so a plain LiteNetLib disconnect shows just the first sentence.
				if (disconnectReader != null && disconnectReader.AvailableBytes > 0)
				{
					DisconnectReason receivedDisconnectReason = (DisconnectReason) disconnectReader.GetByte();
					message.AddNewLine().Add(receivedDisconnectReason.ToSentence());
				}
				
				// Show alert box
				Alert alert = new Alert(title, message.ToString(), alertBox.action_dismissAlert_ok);
				if (game.PlayerIsRompingThroughDungeon) { alert.returnToTitleScreenInsteadOfClosing = true; }
				alert.FORCE_RETURN_TO_TITLE_SCREEN = true;
				alert.ShowAlert();

				// Remove "Connecting..." alert box if need be
				alertBox.ClearAlertsWithID(AlertID.ConnectingToServer);
            }

            // Update Mini Pause Menu
            game.miniPauseMenu.onlineInfoContainer.UpdateOnlineGameInfo(false, false, false);
		}
		#endregion
	}
}
