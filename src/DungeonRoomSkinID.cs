/*
 * Room skins numbered 1 to 7 in 16 bits, with Null at 0.
 */
namespace Tallowmere2
{
	public enum DungeonRoomSkinID : ushort
	{
		Null = 0,
		
		Generic = 1,
		FireGrotto = 2,
		RuskarroLair = 3,
		BlueDungeon = 4,
		RavenLair = 5,
		Sewers = 6,
		Sanctuary = 7,
	}
}
