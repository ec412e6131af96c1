/*
 * Menu action that picks a game server entry for creating a game, then moves the menu back to the
 * parent category.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class Action_SelectGameServerStruct : Action
	{
		public GameServerStruct gameServerStruct;



		public Action_SelectGameServerStruct(GameServerStruct newGameServerStruct)
		{
			gameServerStruct = newGameServerStruct;
		}



		public override string Title
		{
			get
			{
				// An entry that has not been set shows the grey none string in place of a name.
				if (!gameServerStruct.hasBeenSet)
					return Game.GreyNoneString;

				return gameServerStruct.name;
			}
		}

		public override string Description
		{
			get
			{
				return gameServerStruct.RightPanelDescription;
			}
		}



		public override void ExecuteAction()
		{
			game.createGameOnGameServerInfo.gameServerStruct = gameServerStruct.CreateCopy();
			// The current category's parent becomes the category, stepping the menu back one
			// level.
			canvasMenu.SetCategoryAndUpdateAppearance(canvasMenu.CurrentCategory.ParentCategory, false);
		}
	}
}
