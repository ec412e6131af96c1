/*
 * Slays each dark-faction, non-boss creature that the current room's net ID database lists for
 * that room. It passes the first active human player's center point to Slay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_SlayEnemies : DevCommand
	{
		public override void _OnExecute()
		{
			DungeonRoomStruct currentDungeonRoomStruct = game.currentGameStruct.CurrentDungeonRoomStruct;
			List<CreatureStruct> creatureStructsForDungeonRoom = currentDungeonRoomStruct.parentNetIDDatabase.GetCreatureStructsForDungeonRoom(currentDungeonRoomStruct.netID);
			// Reads index 0, so at least one active human player with a creature must exist.
			Vector2 position = game.activeHumanPlayers[0].creature.body.centerPoint.position;
			foreach (CreatureStruct creatureStruct in creatureStructsForDungeonRoom)
			{
				if (creatureStruct.faction.IsDark && !creatureStruct.isBoss)
				{
					creatureStruct.creature.Slay(position, false);
				}
			}
		}
	}
}
