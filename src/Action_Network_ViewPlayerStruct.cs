/*
 * Menu item that shows a player's name as its title and displays no confirm buttons.
 */
namespace Tallowmere2{
	public class Action_Network_ViewPlayerStruct : Action{
		public PlayerStruct playerStruct;
		
		
		public Action_Network_ViewPlayerStruct( PlayerStruct newPlayerStruct ){
			playerStruct=newPlayerStruct;
		}


		public override string Title=>playerStruct.Name;


		public override byte TotalConfirmButtonsToShow=>0;
	}
}
