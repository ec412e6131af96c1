/*
 * Menu item that opens the game's controller debugger, with localised title, description and
 * confirm text.
 */
using System.Text;

namespace Tallowmere2{
	public class Action_OpenControllerDebugger : Action{
		
		public Action_OpenControllerDebugger(){
		}
		
		public override string Title=>GetString("Controller_ControllerDebugger");
		public override string Description=>GetString("Controller_ControllerDebugger_Description");
		public override string ConfirmText=>new StringBuilder( GetString("COMMON_Debug") ).AddThreeDots().ToString();

		public override void ExecuteAction(){
			game.controllerDebugger.OpenDebugger();
		}
	}
}
