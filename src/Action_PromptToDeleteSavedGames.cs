/*
 * Asks the player to confirm deleting every saved game. The request is refused with an alert when
 * the storage type changed this session or a dungeon run is in progress. Otherwise a two-button
 * alert is shown, where Cancel dismisses it and the other button deletes all saves.
 */
using System.Text;

namespace Tallowmere2{
	public class Action_PromptToDeleteSavedGames : Action{

		public override string Title=>GetString("Save_DeleteSavedGames");
		public override string Description=>new StringBuilder( GetString("Save_DeleteSavedGames_Description") ).AddDoubleNewLine().Add( GetString("COMMON_ThisActionCanNotBeUndone").WrapAsOrangeWarning() ).ToString();
		public override string ConfirmText=>new StringBuilder( GetString("COMMON_Delete") ).AddThreeDots().ToString();
		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile=>db.glyphProfile_touchscreenWarning;

		public override void ExecuteAction(){
			// The storage-type check runs first and ends the method, so the run check below is
			// skipped.
			if( platform.StorageTypeHasChangedThisSession ){
				AlertBox.ShowAlert_UnableToDelete_StorageTypeHasChangedThisSession();
				return;
			}
			// During a run, only an explanatory alert is shown.
			if( game.PlayerIsRompingThroughDungeon ){
				string cant=GetString("COMMON_CantDelete");
				string cantexpl=GetString("Save_CantDelete_Description");
				Alert.ShowSimpleAlert( cant, cantexpl );
			}else{
				// Deletion happens only if the player picks the delete action; this alert just
				// offers it.
				var alert=new Alert( GetString("Save_DeleteSavedGames"), GetString("Save_DeleteSavedGames_Question"), new Action_DismissAlert(GetString("Menus_Cancel")), new Action_DeleteAllSavedGames() );
				alert.id=AlertID.DeleteSavedGames;

				alert.ShowAlert();
			}
		}
	}
}
