/*
 * Room editor modes; None is 0, followed by five editing modes.
 */
namespace Tallowmere2
{
	public enum DungeonRoomEditorMode : byte
	{
		None,
		CarveWalls,
		RestoreWalls,
		SpawnMonsters,
		DeleteMonsters,
		SpawnObject,
	}
}
