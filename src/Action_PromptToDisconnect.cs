/*
 * Asks the player whether to leave the network game. "Stay" dismisses the alert, and the other
 * button disconnects.
 */
using StringBuilder=global::System.Text.StringBuilder;

namespace Tallowmere2{
	public class Action_PromptToDisconnect : Action{
		public override string Title=>GetString("COMMON_Leave");

		public override void ExecuteAction(){
			// Disconnect is requested with DisconnectReason.Null, so it carries no specific
			// reason.
			var alert=new Alert( GetString("Network_LeaveGame"), GetString("Network_DisconnectAndReturnToTitle_Question"), new Action_DismissAlert(GetString("COMMON_Stay")), new Action_Disconnect(DisconnectReason.Null) );
			alert.ShowAlert();
		}
	}
}
