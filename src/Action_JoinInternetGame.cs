/*
 * Joins or rejoins an online game described by a heartbeat, first asking for a password when the
 * game has one and prompting is enabled. The prompt is handed a second join action with prompting
 * off. Running that action skips straight to recording the password and connecting to the relay
 * server as a client.
 */
using UnityEngine;
namespace Tallowmere2
{
	public class Action_JoinInternetGame : Action
	{
		public GameHeartbeat gameHeartbeat;
		bool promptForPasswordIfNeeded;

		public Action_JoinInternetGame(GameHeartbeat newGameHeartbeat, bool newPromptForPasswordIfNeeded)
		{
			gameHeartbeat = newGameHeartbeat;
			promptForPasswordIfNeeded = newPromptForPasswordIfNeeded;
        }

		public override GameHeartbeat GameHeartbeat { get => gameHeartbeat; }
		public override string Title { get => gameHeartbeat.name; }
		public override string Description
		{
			get
			{
				System.Text.StringBuilder strBuilder = New.StringBuilder(gameHeartbeat.DescriptionForPanel);
				if (DimConfirmButton)
				{
					strBuilder.Add(GetString("Network_GameIsInProgressAndCantBeJoined").WrapAsOrangeWarning());
				}
				return strBuilder.ToString();
			}
		}
		public override bool DimConfirmButton
		{
			get
			{
				// Once the dungeon has begun, joining is dimmed unless a session ID is stored and
				// the stored heartbeat has this game's net ID. Before the dungeon begins it is
				// never dimmed.
				if (gameHeartbeat.DungeonHasBegun)
				{
					LocalSettings localSettings = app.localSettings;
					if (localSettings.currentOnlineGame_sessionID == 0) return true;
					if (localSettings.currentOnlineGame_heartbeat == null || localSettings.currentOnlineGame_heartbeat.netID != gameHeartbeat.netID)
						return true;
				}
				return false;
			}
		}
		bool GameIsRejoinable
		{
			get
			{
				// The exact opposite of the dimming test once the dungeon has begun, and false
				// before it. The label therefore reads rejoin only for the game recorded in local
				// settings.
				if (gameHeartbeat.DungeonHasBegun)
				{
					LocalSettings localSettings = app.localSettings;
					if (localSettings.currentOnlineGame_sessionID == 0) return false;
					return localSettings.currentOnlineGame_heartbeat != null && localSettings.currentOnlineGame_heartbeat.netID == gameHeartbeat.netID;
				}
				return false;
			}
		}
		public override string ConfirmText
		{
			get
			{
				if (!GameIsRejoinable)
				{
					return GetString("COMMON_Join");
				}
				return GetString("COMMON_Rejoin");
            }
		}
		public override void ExecuteAction()
		{
			CustomString customString_joinGame_password = network.customString_joinGame_password;
			bool gameHeartbeat_has_password = gameHeartbeat.hasPassword == 1;
			if (promptForPasswordIfNeeded && gameHeartbeat_has_password)
            {
				// The stored string is cleared before prompting so a password from an earlier
				// attempt is not carried into this one.
				customString_joinGame_password.theString = null;
				game.inputPrompt.ShowPromptForCustomString(customString_joinGame_password, db.GetLanguageString("Network_Password"), new Action_JoinInternetGame(gameHeartbeat, false), "");
				return;
			}
			// Without a password, null is what gets sent to the relay server.
			if (!gameHeartbeat_has_password) customString_joinGame_password.theString = null;

			network.lastPasswordSentToRelayServer = customString_joinGame_password.theString;
			alertBox.ClearAlertsWithID(AlertID.RejoinGameChecker);
			network.SetPendingServerStruct(gameHeartbeat);
			game.ConnectToRelayServer(network.clientIntention_connectingToRelayServerAsClient);
		}
	}
}
