/*
 * Menu action that, when executed, removes the game state given at construction from the state
 * stack.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_RemoveGameStateFromStack : Action
	{
		GameState gameState;



		public Action_RemoveGameStateFromStack(GameState newGameState)
		{
			gameState = newGameState;
		}



		public override void ExecuteAction()
		{
			gameState.RemoveFromStack();
		}
	}
}
