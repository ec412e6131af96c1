/*
 * Opens a text prompt for the create-game password by building a custom-string edit action once
 * and forwarding confirm to it, with the right panel in online dungeon setup mode.
 */
using System.Text;

namespace Tallowmere2{
	public class Action_NetworkSetup_EditPassword : Action{
		Action action;

		public override void PrepRightPanelForMode(){
			canvasMenu.PrepRightPanelForMode_OnlineDungeonSetup();
		}

		public Action_NetworkSetup_EditPassword(){
			LanguageString gameNameLabel=db.GetLanguageString( "Network_Password" );
			// This binds to the create-game password string rather than the game name, with the
			// password label used for both the input box and the menu item.
			action=new Action_PromptPlayerToEditCustomString( network.customString_createGame_password, gameNameLabel, db.GetLanguageString( "Network_EditPassword" ), gameNameLabel );
		}

		public override string Title=>new StringBuilder( GetString("Network_EditPassword") ).AddThreeDots().ToString();
		public override string ConfirmText=>Title;

		public override void ExecuteAction(){
			action.ExecuteAction();
		}
	}
}
