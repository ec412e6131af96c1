/*
 * Menu action that starts fetching the internet games list by pushing the retrieving-list game
 * state onto the stack.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_RetrieveInternetGamesList : Action
	{
		public Action_RetrieveInternetGamesList()
		{
		}



		GameState gameState
		{
			get
			{
				return db.gameState_retrievingInternetGameList;
			}
		}



		public override string ConfirmText
		{
			get
			{
				return GetString("Network_RefreshGames");
			}
		}

		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
		{
			get
			{
				return db.glyphProfile_touchscreenReload;
			}
		}

		public override bool DimConfirmButton
		{
			get
			{
				// The refresh button is dimmed while a retrieval is already on the stack.
				return gameState.IsOnStack;
			}
		}



		public override void ExecuteAction()
		{
			// Pressing again during a retrieval does nothing, so the state is never pushed twice.
			if (gameState.IsOnStack)
				return;

			gameState.AddToStack();
		}
	}
}
