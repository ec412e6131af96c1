using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Keeps the system player's input type current, and in single player mirrors its device onto
	/// the lone player.
	/// </summary>
	public class InputDeviceListener : TallowBehaviour
	{
		// Update is called once per frame
		void Update()
		{
			platform.MakePlayerSwitchInputTypeIfNeeded(game.systemPlayer);// For portrait palette swap GUI. Which only applies for single player or multidisplay (which only allows a single player)


			// Special case for single player - assign the system player to the real player's input device
			if (game.TotalHumanPlayers == 1)
			{
				Player humanPlayer = game.activeHumanPlayers[0];
				platform.MakePlayerSwitchInputTypeIfNeeded(humanPlayer);
				// A null device is refilled from the system player every frame in single player.
				if (humanPlayer.InputDevice == null)// InputDevice gets set to null when pausing / activating CanvasMenu, and in controller disconnected alert code
				{
					humanPlayer.InputDevice = game.systemPlayer.InputDevice;
				}
			}
		}
	}
}
