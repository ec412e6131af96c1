/*
 * Rooms in 16 bits: regular rooms 1 to 5, and special rooms from 1000.
 */
namespace Tallowmere2
{
	public enum DungeonRoomID : ushort
	{
		Null = 0,
		
		HomeRoom = 1,
		GenericRoom = 2,
		TrainingRoom = 3,
		RuskarroBossRoom = 4,
		HydraBossRoom = 5,
		
		SuperSecretDevRoom_Treasure = 1000,
		DemoEndRoom = 1001,
	}
}
