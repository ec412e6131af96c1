/*
 * Asks the player to confirm deleting all high scores. The request is refused with an alert when
 * the storage type changed this session or a dungeon run is in progress. Otherwise a two-button
 * alert is shown, where Cancel dismisses it and the other button runs the high-score deletion.
 */
using System.Text;

namespace Tallowmere2{
	public class Action_PromptToDeleteHighScores : Action{
		
		public override string Title=>GetString("HighScore_DeleteHighScores");
		public override string Description=>new StringBuilder( GetString("HighScore_DeleteHighScores_Description") ).AddDoubleNewLine().Add( GetString("COMMON_ThisActionCanNotBeUndone").WrapAsOrangeWarning() ).ToString();
		
		public override string ConfirmText=>new StringBuilder( GetString("COMMON_Delete") ).AddThreeDots().ToString();
		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile=>db.glyphProfile_touchscreenWarning;

		public override void ExecuteAction(){
			// This check comes first and returns, so the in-dungeon alert is never shown when the
			// storage type has changed.
			if( platform.StorageTypeHasChangedThisSession ){
				AlertBox.ShowAlert_UnableToDelete_StorageTypeHasChangedThisSession();
				return;
			}
			// During a run, only an explanatory alert is shown and nothing is deleted.
			if( game.PlayerIsRompingThroughDungeon ){
				string cant=GetString("COMMON_CantDelete");
				string cantexpl=GetString("HighScore_CantDelete_Description");
				Alert.ShowSimpleAlert( cant, cantexpl );
			}else{
				// Nothing is deleted until the player picks the delete action in this alert; the
				// alert id is set before it is shown.
				var alert=new Alert( GetString("HighScore_DeleteHighScores"), GetString("HighScore_DeleteHighScores_Question"), new Action_DismissAlert(GetString("Menus_Cancel")), new Action_DeleteHighScores() );
				alert.id=AlertID.DeleteHighScores;

				alert.ShowAlert();
			}
		}
	}
}
