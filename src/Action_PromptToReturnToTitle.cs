/*
 * Asks the player to confirm returning to the title screen; the confirm button returns without
 * saving.
 */
using System.Text;

namespace Tallowmere2{
	public class Action_PromptToReturnToTitle : Action{
		public override string Title=>GetString("GameOver_ReturnToTitle");

		public override void ExecuteAction(){
			var sb=new StringBuilder();
			sb.Add( GetString("Menus_ReturnToTitleQuestion") );
			// Offline games add a sentence saying how long ago the game was saved, so the player
			// knows what will be lost.
			if( device.IsOffline ){
				sb.AddDoubleNewLine().Add( game.currentGameStruct.GameWasSavedHowLongAgoSentence );
			}
			
			var alert=new Alert( Title, sb.ToString(), new Action_DismissAlert(GetString("Menus_Cancel")), new Action_ReturnToTitleWithoutSaving() );
			alert.ShowAlert();
		}
	}
}
