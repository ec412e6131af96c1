/*
 * Finds the object tagged CorridorEast and marks its corridor component as doing a skip. It then
 * moves each active human player's creature to 2 units east of the corridor.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_SkipRoom : DevCommand
	{
		public override void _OnExecute()
		{
			GameObject gameObject = GameObject.FindWithTag("CorridorEast");
			DungeonRoomObject_Corridor dungeonRoomObject_Corridor = gameObject.GetComponent<DungeonRoomObject_Corridor>();
			dungeonRoomObject_Corridor.doingSkipRoom = true;

			// Move the players to the corridor exit.
			Vector2 position = dungeonRoomObject_Corridor.transform.position;
			position += new Vector2(2f, 0f);

			foreach (Player player in game.activeHumanPlayers)
			{
				if (player.creature == null)
					continue;
				player.creature.body.transform.position = position;
			}
		}
	}
}
