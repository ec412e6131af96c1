/*
 * Base type for room segments, holding an ID, a localised name and an optional room skin override.
 * Its virtual members default to a west corridor, no setup changes and no carving.
 * CreateRandomWaypoint follows CreateWestCorridor, so a subclass that turns off the west corridor
 * also loses the random waypoint. Subclasses override ManipulateRoomStructSetup to add to the
 * blob, or override Carves together with CarveRoomStruct.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomSegment : TallowBehaviour
	{
		[Header("Event Room Profile")]
		public DungeonRoomSegmentID id;
	    public LanguageString languageString_name;
		public DungeonRoomSkin roomSkinOverride;

		public string LocalisedName
		{
			get
			{
				return languageString_name.LocalisedString;
			}
		}

		public virtual bool CreateWestCorridor
		{
			get
			{
				return true;
			}
		}

		public bool CreateRandomWaypoint
		{
			get
			{
				if(CreateWestCorridor == false)
					return false;

				return true;
			}
		}
		
		public virtual void ManipulateRoomStructSetup(NetworkedRoomStructBlob blob, Dictionary<Vector2, Vector2> wallVectors, Vector2 rightmostSpawnableVector, CorridorStruct eastCorridorStruct, DungeonRoomObjectStruct_Door eastDoorStruct, GameStruct gameStruct, Vector2 leftmostSpawnableVector)
		{
			return;
		}

		public virtual bool Carves
		{
			get
			{
				return false;
			}
		}

	    public virtual void CarveRoomStruct(DungeonRoomStruct roomStruct, SeedFactory seedFactory)
	    {
	        return;
	    }
	}
}
