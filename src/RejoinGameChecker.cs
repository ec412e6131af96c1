/*
 * Each frame, checks whether a recent online game might still be rejoined; if so, it shows one
 * reconnect alert and disables itself. It returns early unless an input device exists, the device
 * is offline, and the settings ini was modified less than 720 seconds ago. The saved heartbeat
 * must also show a dungeon that has begun, with a nonzero session ID.
 */
using System.Text;
using UnityEngine;
namespace Tallowmere2
{
	public class RejoinGameChecker : TallowBehaviour
	{
		const int AgeThresholdInSeconds = 720;
		
		private void Update()
		{
			if (game.systemPlayer.InputDevice == null) { return; }
			if (device.IsOnline) { return; }
			LocalSettings settings = app.localSettings;
			Ini ini = settings.Ini;
			if (ini == null) { return; }
			int ini_timestamp = ini.modifiedTimestamp;
			if (ini_timestamp == 0) { return; }
			int currentTimestamp = App.GetUnixTimestamp();
			if (currentTimestamp < ini_timestamp) { return; }
			// For example, an ini modified 600 seconds ago passes this check, while one 720 or
			// more seconds old returns.
			int age_thresholdInSeconds = currentTimestamp - ini_timestamp;
			if (age_thresholdInSeconds >= AgeThresholdInSeconds) { return; }
			
			// Check whether we can rejoin yet
			GameHeartbeat heartbeat = settings.currentOnlineGame_heartbeat;
			if (heartbeat == null) { return; }
			if (heartbeat.DungeonHasBegun == false) { return; }
			if (settings.currentOnlineGame_sessionID == 0) { return; }

			// Show alert box asking to reconnect
			StringBuilder message = New.StringBuilder(GetString("Network_GameMightBeAvailable")).AddDoubleNewLine().Add(GetString("Network_AttemptToReconnect"));
			Alert alert = new Alert
			(
				GetString("Network_Reconnect"),
				message.ToString(),
				new Action_AbandonReconnect(),
				new Action_AttemptToRejoinInternetGame(heartbeat)
			);
			alert.id = AlertID.RejoinGameChecker;
			alert.ShowAlert();

			// Disable this component
			enabled = false;
		}
	}
}
