using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// The single-player "your health is low" warning. The HUD hides it through StopShowing and
	/// shakes it while it is visible.
	/// </summary>
	public class YourHealthIsLow : TallowBehaviour
	{
		[Header("Your Health Is Low")]
		public Shaker shaker;

		[Header("Assigned @ Runtime")]
		public YourHealthIsLowState state;

		public bool IsVisible
		{
			get { return state != YourHealthIsLowState.Null; }
		}

		public void StopShowing()
		{
			state = YourHealthIsLowState.Null;
			SetInactiveIfNeeded();
		}
	}
}
