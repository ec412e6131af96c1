/*
 * Adjusts the hosted game's player limit between a fixed minimum and maximum. The primary button
 * decreases the limit and the secondary button increases it. Each successful step writes the new
 * value to network.setup_playerLimit, so the menu copy and the network setting stay equal.
 */
using System.Text;

namespace Tallowmere2{
	[global::System.Serializable]
	public class Action_NetworkSetup_SetPlayerLimit : Action{
		public byte min;
		public byte max;
		/// <summary>
		/// Local copy of the limit that the buttons step; it is written to the network setup field
		/// after each change.
		/// </summary>
		public byte currentLimit;

		public Action_NetworkSetup_SetPlayerLimit( byte newMin, byte newMax, byte newCurrentLimit ){
			min=newMin;
			max=newMax;
			currentLimit=newCurrentLimit;
		}

		public override string Title=>new StringBuilder( GetString("Network_PlayerLimit") ).AddColonAndSpace().Add( CanvasMenu.WrapStringAsYellow( currentLimit.ToString() ) ).ToString();		
		public override byte TotalConfirmButtonsToShow=>2;

		public override string Description=>CanvasMenu.WrapStringAsLarge( new StringBuilder( GetString("Network_PlayerLimit") ).AddColonAndSpace().Add( CanvasMenu.WrapStringAsYellow( currentLimit.ToString() ) ).ToString() );

		public override string ConfirmText=>GetString("COMMON_Decrease");
		public override string ConfirmText_Secondary=>GetString("COMMON_Increase");

		/// <summary>
		/// Each button dims at its own bound. For example, with min 2 and max 4, a limit of 2 dims
		/// Decrease and a limit of 4 dims Increase.
		/// </summary>
		public override bool DimConfirmButton=>currentLimit==min;
		public override bool DimConfirmButton_Secondary=>currentLimit==max;

		public override void ExecuteAction(){
			// Pressing at a bound changes nothing: with min 2 and a current limit of 2, the limit
			// and the network setting are left as they are.
			if( currentLimit>min ){
				currentLimit--;
				network.setup_playerLimit=currentLimit;
			}
		}

		public override void ExecuteAction_Secondary(){
			if( currentLimit<max ){
				currentLimit++;
				network.setup_playerLimit=currentLimit;
			}
		}	
	}
}
