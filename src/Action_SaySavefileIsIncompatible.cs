/*
 * Menu item for a saved game whose version cannot be loaded. It still shows the saved game in the
 * right panel and offers a delete button that opens a delete prompt for the file, but confirming
 * only shows an incompatible-version alert.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_SaySavefileIsIncompatible : Action
	{
		GameStruct __gameStruct;
		File savedGameFile;

		/// <summary>
		/// Created on the first read of RefreshButtonAction and reused afterwards, so the same
		/// delete prompt object is returned each time.
		/// </summary>
		Action refreshButtonAction;



		public Action_SaySavefileIsIncompatible(GameStruct newGameStruct, File newFile)
		{
			__gameStruct = newGameStruct;
			savedGameFile = newFile;
		}



		public override GameStruct GameStruct
		{
			get
			{
				return __gameStruct;
			}
		}



		public override void PrepRightPanelForMode()
		{
			canvasMenu.PrepRightPanelForMode_LoadSavedGame();
		}

		public override float MenuItemHeight
		{
			get
			{
				return 110;
			}
		}

		public override bool ShowSavedGame
		{
			get
			{
				return true;
			}
		}

		public override bool ShowRefreshButton
		{
			get
			{
				return true;
			}
		}

		public override string RefreshButtonText
		{
			get
			{
				return New.StringBuilder(GetString("COMMON_Delete")).
					AddThreeDots().
					ToString();
			}
		}
		
		public override Action RefreshButtonAction
		{
			get
			{
				if (refreshButtonAction == null)
					refreshButtonAction = new Action_PromptToDeleteSingleSavedGame(savedGameFile);

				return refreshButtonAction;
			}
		}

		public override string ConfirmText
		{
			get
			{
				return GetString("GameSetup_LoadGame");
			}
		}



		public override void ExecuteAction()
		{
			// Loading is never attempted here; the alert offers only an OK dismiss action.
			Alert alert = new Alert(
				GetString("Version_IncompatibleVersion"),
				GetString("Version_SavedGameIsIncompatibleMessage"),
				alertBox.action_dismissAlert_ok);
			alert.ShowAlert();
		}
	}
}
