/*
 * Asks the player to confirm deleting one saved game, the file given at construction. If the
 * storage type changed this session it shows a refusal alert instead. Otherwise it shows a
 * two-button alert whose confirm button deletes that file.
 */
using System.Text;

namespace Tallowmere2{
	public class Action_PromptToDeleteSingleSavedGame : Action{
		File savedGameFile;

		public Action_PromptToDeleteSingleSavedGame( File newFile ){
			savedGameFile=newFile;
		}

		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile=>db.glyphProfile_touchscreenAtomicHazard;

		public override void ExecuteAction(){
			// Returning here means no confirmation alert is built at all.
			if( platform.StorageTypeHasChangedThisSession ){
				AlertBox.ShowAlert_UnableToDelete_StorageTypeHasChangedThisSession();
				return;
			}
			
			var sb=new StringBuilder( GetString("Save_DeleteSavedGame_Question") );
			sb.AddDoubleNewLine().Add( GetString("COMMON_ThisActionCanNotBeUndone").WrapAsOrangeWarning() );
			// The file captured in the constructor is handed to the delete action, so the alert
			// deletes the same file this menu item was made for.
			var alert=new Alert( GetString("Save_DeleteSavedGame"), sb.ToString(), new Action_DismissAlert(GetString("Menus_Cancel")), new Action_DeleteSingleSavedGame( savedGameFile ) );
			alert.id=AlertID.DeleteSingleSavedGame;
			alert.ShowAlert();
		}
	}
}
