/*
 * Links a child component back to the room object that owns it.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomObjectPart : TallowBehaviour
	{
		[Header("DungeonRoomObjectPart")]
		public DungeonRoomObject parentDungeonRoomObject;
	}
}
