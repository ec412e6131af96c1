/*
 * Base flow for retrieving room filenames. Master_Begin clears the filenames category, enables
 * this component and calls the Child_Begin hook. Master_Finish removes the retrieval game state,
 * shows the filenames category, slides the menu up if it is closed, and disables this component.
 */
using Tallowmere2;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Tallowmere2 {
	public class DungeonRoomEditorFileLoader : TallowBehaviour {

		#region Begin
		public void Master_Begin () {
			dungeonRoomEditor.existingFilenamesCategory.ClearItems();
			this.enabled = true;
			Child_Begin();
		}

		public virtual void Child_Begin () {}
		#endregion

		#region Cancel/Finish
		public virtual void Update () {}

		public void Master_Finish () {
			Debug.LogError("TODO: CLOSE ALERT BOX");
			game.RemoveGameStateFromStack(db.gameState_dungeonRoomEditor_retrievingDungeonRoomFilenames);
			canvasMenu.SetCategoryAndUpdateAppearance(dungeonRoomEditor.existingFilenamesCategory, false);
			if (!canvasMenu.IsActive) {
				canvasMenu.SlideUp(true, game.systemPlayer, null, true);
			}
			this.enabled = false;
		}
		#endregion
	}
}
