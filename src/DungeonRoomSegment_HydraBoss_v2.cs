/*
 * Room segment that reports Carves as true; its CarveRoomStruct override has an empty body and
 * changes nothing.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomSegment_HydraBoss_v2 : DungeonRoomSegment
	{

		public override bool Carves
		{
			get
			{
				return true;
			}
		}

	    public override void CarveRoomStruct(DungeonRoomStruct roomStruct, SeedFactory seedFactory)
	    {
	    }
	}
}
