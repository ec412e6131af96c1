/*
 * When at least one human player exists, places the configured gib 2 units ahead of and 1 unit
 * above the first player. It creates the gib, registers its struct in the game's net ID database
 * through a room blob, and starts it.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_SpawnGib : DevCommand
	{
		[Header("Spawn Gib")]
		public Gib gibPrefab;

		public override void _OnExecute()
		{
			if (game.TotalHumanPlayers > 0)
			{
				Player player = game.activeHumanPlayers[0];
				Vector3 position = player.creature.body.transform.position;

				// Move off to the side so it doesn't clip into player.
				float xoff = player.creature.body.IsFacingEast ? 2f : -2f;
				position += new Vector3(xoff, 1f, 0f);

				// Moves the prefab's own transform, before that prefab is handed to
				// CreateGibFromPrefab.
				gibPrefab.transform.position = position;

				Gib gib = gibPrefab.container.CreateGibFromPrefab(gibPrefab);
				if (gib.spriteRenderer)
				{
					// Only a gib with a sprite renderer takes the game's next gib order number as
					// its sorting order.
					gib.spriteRenderer.sortingOrder = game.NextGibOrderNumber;
				}

				NetworkedRoomStructBlob networkedRoomStructBlob = new NetworkedRoomStructBlob(game.dungeonRoom.CurrentDungeonRoomStruct);
				Transform parentInsteadOfEntity = null;
				GibStruct gibStruct = gib.CreateNewGibStruct(true, true, parentInsteadOfEntity);
				networkedRoomStructBlob.gibStructs.Add(gibStruct);
				game.currentGameStruct.netIDDatabase.ImportRoomBlob(networkedRoomStructBlob);
				gib.OnGibStart();
			}
		}
	}
}
