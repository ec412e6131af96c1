/*
 * Room transition stages in one byte, numbered by position from Null 0 to RevealingRoom 9.
 */
namespace Tallowmere2
{
	public enum DungeonRoomTransitionerState : byte
	{
		Null,
		FadingToBlack,
		UpdatingCurrentDungeonRoomStructWithInstantiatedData,
		LevelingUpEnemyCreatures,
		CreatingNewRoomStructIfNeeded,
		UpdatingPlayerCreatureStructs,
		LoadingRoom,
		WaitingForRoomToLoad,
		SavingGame,
		RevealingRoom
	}
}
