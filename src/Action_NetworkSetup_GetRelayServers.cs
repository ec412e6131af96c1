/*
 * Menu item for creating an internet game. Confirming starts retrieving relay servers by pushing a
 * game state, unless this version disallows internet games or is a demo, in which case an alert is
 * shown instead.
 */
namespace Tallowmere2{
	[global::System.Serializable]
	public class Action_NetworkSetup_GetRelayServers : Action{
		public override string Title{
			get{
				var sb=new global::System.Text.StringBuilder();
				sb.Add( GetString("Multiplayer_CreateGame") ).AddThreeDots();
				return sb.ToString();
			}
		}
		public override string RightPanelTitle=>GetString("Multiplayer_CreateGame");
		public override string ConfirmText=>GetString("Network_RefreshServers");
		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile=>db.glyphProfile_touchscreenReload;
		
		/// <summary>
		/// The same shared state instance is both pushed by ExecuteAction and checked by
		/// DimConfirmButton.
		/// </summary>
		GameState_RetrievingRelayServers gameState=>db.gameState_retrievingRelayServers;
		/// <summary>
		/// The confirm button stays dimmed while a retrieval is already on the stack.
		/// </summary>
		public override bool DimConfirmButton=>gameState.IsOnStack;

		public override void ExecuteAction(){
			// Both conditions must hold; otherwise a fixed, unlocalised alert is shown and no
			// state is pushed.
			if( app.version.versionStruct.allowInternetGames && !app.isDemo ){
				gameState.AddToStack();
			}else{
				string title="Not Enabled";
				string desc="Internet games are not currently enabled for this version.";
				Alert.ShowSimpleAlert( title, desc );
			}
		}
	}
}
