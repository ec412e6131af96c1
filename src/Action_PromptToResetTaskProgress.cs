/*
 * Asks the player to confirm resetting achievement (task) progress. The request is refused with an
 * alert when the storage type changed this session or a dungeon run is in progress. Otherwise a
 * two-button alert is shown, where Cancel dismisses it and the other button resets the progress.
 */
using System.Text;

namespace Tallowmere2{
	public class Action_PromptToResetTaskProgress : Action{

		public override string Title=>GetString("Achievement_ResetAchievements");
		public override string Description=>new StringBuilder( GetString("Achievement_ResetAchievements_Description") ).AddDoubleNewLine().Add( GetString("COMMON_ThisActionCanNotBeUndone").WrapAsOrangeWarning() ).ToString();
		public override string ConfirmText=>new StringBuilder( GetString("COMMON_Delete") ).AddThreeDots().ToString();
		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile=>db.glyphProfile_touchscreenWarning;

		public override void ExecuteAction(){
			// Checked first and returns early, so the in-run check below never runs in this case.
			if( platform.StorageTypeHasChangedThisSession ){
				AlertBox.ShowAlert_UnableToDelete_StorageTypeHasChangedThisSession();
				return;
			}
			// During a run, only an explanatory alert is shown and progress is kept.
			if( game.PlayerIsRompingThroughDungeon ){
				string cant=GetString("COMMON_CantDelete");
				string cantexpl=GetString("Achievement_CantDelete_Description");
				Alert.ShowSimpleAlert( cant, cantexpl );
			}else{
				// The reset runs only from this alert's confirm button.
				var alert=new Alert( GetString("Achievement_ResetAchievements"), GetString("Achievement_ResetAchievements_Question"), new Action_DismissAlert(GetString("Menus_Cancel")), new Action_ResetTaskProgress() );
				alert.id=AlertID.ResetTaskProgress;
				alert.ShowAlert();
			}
		}
	}
}
