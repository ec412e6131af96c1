using UnityEngine;
using UnityEngine.UI;

using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	/// <summary>
	/// Receives the server's okay to join and starts loading the game it sent.
	/// </summary>
	public class NetworkMessage_HandshakeWithRelayServer : NetworkMessage {
		public override NetworkMessageID ID { get {
			return NetworkMessageID.HandshakeWithRelayServer;
		} }

		public override void ProcessReceivedPacket(
			NetworkPeer recipient,
			NetPeer sender,
			NetDataReader reader,
			GameStruct gameStruct
		) {
			NetworkConfirmation_OkayToJoinGame confirmation = new NetworkConfirmation_OkayToJoinGame(reader);
			// During a run, the confirmation is parked on the restarting state instead of being
			// loaded immediately.
			if (game.PlayerIsRompingThroughDungeon) {
				GameState_RestartingOnlineGame gameState = db2.gameState_restartingOnlineGame;
				gameState.confirmation = confirmation;
				gameState.AddToStack();
			} else {
				db.gameState_handshakingWithServer.RemoveFromStack();
				BeginLoadingGameStructFromConfirmation(confirmation);
			}
		}

		/// <summary>
		/// Switches this device to the online game described by confirmation.
		/// </summary>
		public void BeginLoadingGameStructFromConfirmation(
			NetworkConfirmation_OkayToJoinGame confirmation
		) {
			// Prepare the onlineHudCanvas for online gameplay
			game.onlineHudCanvas.Reset();
			device.isWaitingToRestartOnlineGame = false;

			// Return player host back to creation menu
			GameState gameState_viewingHighScoreCanvas = db2.gameState_viewingHighScoreCanvas;
			if (gameState_viewingHighScoreCanvas.IsOnStack) {
				gameState_viewingHighScoreCanvas.RemoveFromStack();
			}
			game.highScoreCanvas.SetInactiveIfNeeded();

			// When we are migrating from local to online, we want to remove netIDs of local gamestruct
			// Otherwise the stale netIDs will cause problems when client sends out their netIDs again
			game.currentGameStruct.netIDDatabase.ReturnBehavioursToPools(true);

			// Assign the gameStruct
			game.currentGameStruct = confirmation.gameStruct;

			// Compute the global game ID and save to disk to be used to reestablish connection later
			GameStruct gameStruct = game.currentGameStruct;
			LocalSettings localSettings = app.localSettings;
			localSettings.currentOnlineGame_heartbeat = new GameHeartbeat(gameStruct, network.PendingServerStruct_Final, app.version.GetString_XXX(false), network.lastPasswordSentToRelayServer);
			// Replaces the heartbeat's netID with the joined game struct's net ID value.
			localSettings.currentOnlineGame_heartbeat.netID	= gameStruct.netID.ushortValue;
			localSettings.currentOnlineGame_sessionID			= confirmation.sessionID;
			localSettings.WriteIniFileToDisk();

			// Assign the player
			Player player = game._humanPlayers_internal[0];
			player.SetPlayerEnabled(true);
			PlayerStruct playerStruct = gameStruct.netIDDatabase.GetPlayerStruct(confirmation.newPlayerNetID);
			player.playerStruct = playerStruct;
			playerStruct.player = player;

			// Runs only after the player is linked to its player struct from the new game.
			game.OnPlayerHasChosenToStartGame(false);
			game._LoadSavedGameFromGameStruct(gameStruct, LoadingSpeed.Regular);

			// Update the ui dedicated to showing the client connection info
			game.miniPauseMenu.onlineInfoContainer.UpdateOnlineGameInfo(true, true, true);
		}
	}
}
