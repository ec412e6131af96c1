/*
 * Room build stages in one byte, numbered by position from Null 0 to Ready 16 and Emptying 17.
 */
namespace Tallowmere2
{
	public enum DungeonRoomState : byte
	{
		Null,
		CreatingObjectsUsingLoadedStructs,
		CreatingBlocks,
		CreatingWallDecals,
		CreatingFades,
		CreatingOuterBlockFades,
		CreatingSkirting,
		ApplyingRoomModifiers,
		CreatingCreatures,
		CreatingDecals,
		CreatingGibs,
		CreatingProjectiles,
		CreatingAstarGrid,
		PlacingPlayerCreatures,
		LinkingObjectsWithStructs,
		RecalculatingAlterants,
		Ready,
		Emptying,
	}
}
