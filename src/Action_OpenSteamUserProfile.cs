/*
 * Opens the Steam overlay on the profile of the user passed in at construction.
 */
using Steamworks;

namespace Tallowmere2{
	public class Action_OpenSteamUserProfile : Action{
		CSteamID steamUser;

		public Action_OpenSteamUserProfile( CSteamID newSteamUser ){
			steamUser=newSteamUser;
		}

		public override void ExecuteAction(){
			// The "steamid" dialog argument makes the overlay open that user's profile page.
			SteamFriends.ActivateGameOverlayToUser( "steamid", steamUser );
		}
	}
}
