/*
 * Keeps a reference to the dungeon's current room.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Dungeon : TallowBehaviour
	{
		[Header( "Dungeon" )]
		public DungeonRoom currentRoom;
	}
}
