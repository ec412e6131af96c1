/*
 * Stress-test menu item that lowers or raises the delay between sends on the global
 * NetworkStressTester in steps of 0.2. After each press it tells the tester its options changed.
 * Both buttons dim while offline, and the decrease button also dims at the lower bound.
 */
namespace Tallowmere2{
	public class Action_NetworkStressTest_AdjustDelayBetweenSends : Action{
		public override string Title=>"Delay Between Sends";
		public override string RightPanelTitle=>"Network Stress Tester";
		public override string Description=>stressTester.DescriptionForRightPanel;

		public override byte TotalConfirmButtonsToShow=>2;
		public override string ConfirmText=>"Decrease Delay";
		public override string ConfirmText_Secondary=>"Increase Delay";
		/// <summary>
		/// A decrease is allowed only above 0.3, so 0.5 can drop to about 0.3 but a value of 0.3 or
		/// less cannot drop further; float steps make these values approximate.
		/// </summary>
		bool CanBeDecremented=>stressTester.delayBetweenSends>0.3f;

		public override bool DimConfirmButton{get{
			if( device.IsOffline )return true;
			if( !CanBeDecremented )return true;
			return false;
		}}

		public override bool DimConfirmButton_Secondary{get{
			if( device.IsOffline )return true;
			return false;
		}}

		public override void ExecuteAction(){
			if( CanBeDecremented ){
				stressTester.delayBetweenSends-=0.2f;
			}
			// The tester is notified even when the delay was left unchanged.
			stressTester.OnAdvancedOptionsChanged();
		}

		public override void ExecuteAction_Secondary(){
			// The increase has no upper bound here; each press adds 0.2.
			stressTester.delayBetweenSends+=0.2f;
			stressTester.OnAdvancedOptionsChanged();
		}

		NetworkStressTester stressTester=>NetworkStressTester.Global;
	}
}
