/*
 * Asks the player to confirm exiting to the platform, using the platform's own wording, and gives
 * the alert its exit-app id.
 */
using System.Text;

namespace Tallowmere2{
	public class Action_PromptUserToExitApp : Action{
		
		bool useSingleWordForTitle;
		public Action_PromptUserToExitApp( bool _useSingleWordForTitle ){
			useSingleWordForTitle=_useSingleWordForTitle;
		}

		public override string Title{get{
			// False gives the platform-specific exit text; true gives the single localised word
			// "Exit".
			if( !useSingleWordForTitle ){
				return platform.ExitToPlatformString;
			}else{
				return GetString("Menus_Exit");	
			}
		}}
		
		public override void ExecuteAction(){
			var sb=new StringBuilder( platform.ExitToPlatformString_Question );
			// The time-since-save sentence is added only for offline play during a dungeon run.
			if( device.IsOffline && game.PlayerIsRompingThroughDungeon ){
				sb.AddDoubleNewLine().Add( game.currentGameStruct.GameWasSavedHowLongAgoSentence );
			}

			var alert=new Alert( Title, sb.ToString(), new Action_DismissAlert(GetString("Menus_Cancel")), new Action_ExitToPlatform( null ) );
			alert.id=AlertID.ExitApp;
			alert.ShowAlert();
		}
	}
}
