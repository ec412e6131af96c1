/*
 * Room segments in 16 bits: segments 1 to 8, and entrance or event segments from 100 up.
 */
namespace Tallowmere2
{
	public enum DungeonRoomSegmentID : ushort
	{
		Null = 0,

		Graveyard_Raven = 1,
		Vials = 2,
		CaptureTheFlag = 3,
		KingOfTheHill = 4,
		FaerieFountain = 5,
		Payload = 6,
		Sewers_HydraBoss = 7,
		Sewers_HydraBoss_v2 = 8,
		
		Graveyard_Entrance = 100,
		Sewers_Entrance = 120,
		Sanctuary_Entrance = 130,
		Sanctuary_EventRoom = 131,
	}
}
