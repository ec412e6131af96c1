/*
 * Room sequences in 16 bits: sequences 1 to 7, and special sequences from 1000.
 */
namespace Tallowmere2
{
	public enum DungeonRoomSequenceID : ushort
	{
		Null = 0,

		Sewers = 1,
		MoaningFountain = 2,
		Graveyard = 3,
		FireGrotto = 4,
		BlueDungeon = 5,
		Sanctuary = 6,
		Cells = 7,
		
		SuperSecretDevArea = 1000,
		DemoEnd = 1001,
	}
}
