/*
 * Stress-test menu item that lowers or raises the number of messages sent per frame on the global
 * NetworkStressTester, one at a time. After each change it tells the tester its options changed.
 * Both buttons dim while offline.
 */
namespace Tallowmere2{
	public class Action_NetworkStressTest_AdjustMessagesPerFrame : Action{
		public override string Title=>"Messages Per Frame";
		public override string RightPanelTitle=>"Network Stress Tester";
		public override string Description=>stressTester.DescriptionForRightPanel;

		public override byte TotalConfirmButtonsToShow=>2;
		public override string ConfirmText=>"Decrease Messages";
		public override string ConfirmText_Secondary=>"Increase Messages";
		/// <summary>
		/// The decrease button dims once the count is 1 or less, so 2 can step to 1 but 1 shows as
		/// dimmed.
		/// </summary>
		bool CanBeDecremented=>stressTester.numberOfMessagesToSendPerFrame>1;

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
			// Each press moves the count by exactly one; the lower bound is reflected only by the
			// dim state above.
			stressTester.numberOfMessagesToSendPerFrame-=1;
			stressTester.OnAdvancedOptionsChanged();
		}

		public override void ExecuteAction_Secondary(){
			// The increase has no upper bound here.
			stressTester.numberOfMessagesToSendPerFrame+=1;
			stressTester.OnAdvancedOptionsChanged();
		}

		NetworkStressTester stressTester=>NetworkStressTester.Global;
	}
}
