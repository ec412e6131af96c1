using System.Text;

namespace Tallowmere2{
	/// <summary>
	/// Switches the menu to the server selection category rather than opening a separate popup.
	/// </summary>
	public class Action_NetworkSetup_ShowRelayServerContextMenu : Action{
		public override string Title=>new StringBuilder( GetString("Network_SelectServer") ).AddThreeDots().ToString();

		public override void PrepRightPanelForMode(){
			canvasMenu.PrepRightPanelForMode_OnlineDungeonSetup();
		}
		
		public override string ConfirmText=>Title;
		public override void ExecuteAction(){
			var cat=game.GetCategory( CategoryID.SelectServer );
			canvasMenu.SetCategoryAndUpdateAppearance( cat, false );
		}

		// If the category this action is displayed on has no refresh button while using this menu, we should show one...
		public override bool ShowRefreshButton=>true;
		public override string RefreshButtonText=>GetString("Network_RefreshServers");
		/// <summary>
		/// Refresh reuses the host-setup category's own action, so both refresh paths behave the
		/// same.
		/// </summary>
		public override Action RefreshButtonAction=>game.category_networkHostSetup.Action;
	}
}
