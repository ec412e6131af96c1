/*
 * Lists one server choice. Relay servers also show their ping on the right. Confirming records the
 * server as the pending choice in the network object and closes the context menu.
 */
using StringBuilder=global::System.Text.StringBuilder;

namespace Tallowmere2{
	[global::System.Serializable]
	public class Action_NetworkSetup_SelectServerType : Action{
		IServerStruct serverStruct;

		public Action_NetworkSetup_SelectServerType( IServerStruct newServerStruct ){
			serverStruct=newServerStruct;
		}

		public override string Title=>serverStruct.ServerName;
		/// <summary>
		/// Only a RelayServerStruct carries a ping, so right-aligned text is used only for it, and
		/// the getter returns null for other server types.
		/// </summary>
		public override bool UsesRightAlignedText=>serverStruct is RelayServerStruct;
		public override string RightAlignedText{get{
			if( UsesRightAlignedText ){
				// The cast is guarded by UsesRightAlignedText, which is true only for relay
				// servers.
				return (( RelayServerStruct ) serverStruct ).Ping.time.ToString_XMilliseconds( true );
			}
			return null;
		}}

		public override string Description=>serverStruct.Description;
		public override string ConfirmText=>GetString("COMMON_Select");
		public override void ExecuteAction(){
			network.SetPendingServerStruct( serverStruct );
			game.contextMenu.HideContextMenu();
		}

	}
}
