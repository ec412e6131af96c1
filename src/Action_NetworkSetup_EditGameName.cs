/*
 * Opens a text prompt for the network game name by building a custom-string edit action once, in
 * the constructor, and forwarding confirm to it. The right panel is prepared in online dungeon
 * setup mode.
 */
using System.Text;

namespace Tallowmere2{
	public class Action_NetworkSetup_EditGameName : Action{
		Action action;

		public override void PrepRightPanelForMode(){
			canvasMenu.PrepRightPanelForMode_OnlineDungeonSetup();
		}

		public Action_NetworkSetup_EditGameName(){
			LanguageString gameNameLabel=db.GetLanguageString( "Network_GameName" );
			// One label serves as both the input box label and the menu item label; the edit text
			// becomes the prompt's confirm text.
			action=new Action_PromptPlayerToEditCustomString( network.customString_gameName, gameNameLabel, db.GetLanguageString( "Network_EditGameName" ), gameNameLabel );
		}
		
		public override string Title=>new StringBuilder( GetString("Network_EditGameName") ).AddThreeDots().ToString();
		public override string ConfirmText=>Title;

		public override void ExecuteAction(){
			action.ExecuteAction();
		}
	}
}
