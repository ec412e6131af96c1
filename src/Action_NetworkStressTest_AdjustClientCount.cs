/*
 * Stress-test menu item that raises the number of extra clients on the global NetworkStressTester
 * and then tells the tester its options changed. It shows a single confirm button, which always
 * increases the count. The button is dimmed while the device is offline.
 */
namespace Tallowmere2{
	public class Action_NetworkStressTest_AdjustClientCount : Action{

		public override string Title=>"Client Count";
		public override string RightPanelTitle=>"Network Stress Tester";
		public override string Description=>stressTester.DescriptionForRightPanel;

		public override byte TotalConfirmButtonsToShow=>1;
		public override string ConfirmText=>"Increase Clients";
		bool CanBeDecremented=>stressTester.totalExtraClients>1;

		public override bool DimConfirmButton{get{
			if( device.IsOffline )return true;
			return false;
		}}

		/// <summary>
		/// Steps down by 5 but never below 1: 12 becomes 7, 5 becomes 1, and 1 returns early
		/// without notifying the tester.
		/// </summary>
		void DecreaseClientCount(){
			var count=stressTester.totalExtraClients;
			if( count==1 )return;
			
			if( count<=5 ){
				count=1;
			}else{
				count=count-5;
			}

			stressTester.totalExtraClients=count;

			stressTester.OnAdvancedOptionsChanged();
		}

		/// <summary>
		/// Snaps anything under 5 up to 5, then steps by 5: 1 becomes 5, and 5 becomes 10.
		/// </summary>
		void IncreaseClientCount(){
			var count=stressTester.totalExtraClients;

			if( count<5 ){
				count=5;
			}else{
				count=count+5;
			}

			stressTester.totalExtraClients=count;

			stressTester.OnAdvancedOptionsChanged();
		}

		public override void ExecuteAction(){
			IncreaseClientCount();
		}

		NetworkStressTester stressTester=>NetworkStressTester.Global;
	}
}
