/*
 * Declares a state with no members beyond those inherited from GameState.
 */
using UnityEngine;

namespace Tallowmere2
{
public class GameState_WaitingForPlayersToLoadDungeonRoom:GameState {}
}
