using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Vertical sync through QualitySettings.vSyncCount: 1 syncs every frame to the display, 0 is off.
	/// </summary>
	public static class VerticalSync
	{
		public static bool IsOn
		{
			get { return QualitySettings.vSyncCount > 0; }
		}

		/// <summary>
		/// Applies the state, then lets the fixed timestep follow the new frame rate.
		/// </summary>
		public static void SetState(VerticalSyncState state)
		{
			QualitySettings.vSyncCount = state == VerticalSyncState.On ? 1 : 0;
			FixedTimestep.OnVerticalSyncChanged();
		}
	}
}
