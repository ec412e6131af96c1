/*
 * Starts hosting an online game once a game name is set. With no name it shows an alert. Otherwise
 * it selects the relay server, records the password, saves the name to the account and pushes the
 * host-initialising state, in that order.
 */
namespace Tallowmere2{
	[global::System.Serializable]
	public class Action_NetworkSetup_StartHosting : Action{
		public override string Title=>GetString("COMMON_Start");

		public override void PrepRightPanelForMode(){
			canvasMenu.PrepRightPanelForMode_OnlineDungeonSetup();
		}
		
		public override string ConfirmText=>Title;
		public override void ExecuteAction(){
			string gameName=network.customString_gameName.theString;
			// An empty or missing name stops here with an alert, so nothing about the pending
			// server or account is changed.
			if( !Has.Length( gameName ) ){
				Alert.ShowSimpleAlert( GetString("Network_GameNameRequired"), GetString("Network_GameNameRequired_Description") );
			}else{
				network.SetPendingServerStruct( network.PendingServerStruct_RelayServer );
				// The password is captured at start time, so later edits to the password field
				// don't change this record.
				network.lastPasswordSentToRelayServer=network.customString_createGame_password.theString;
				var account=game.account;
				account.lastDungeonNameUsed=gameName;
				// The account is written to disk before the host state is pushed, so the name is
				// saved even if hosting later fails.
				account.CommitToDisk();
				db.gameState_initialisingAsNetworkHost.AddToStack();
			}
		}
	}
}
