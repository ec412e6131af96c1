namespace Tallowmere2
{
	/// <summary>
	/// Off is zero, so the default is no vertical sync.
	/// </summary>
	public enum VerticalSyncState : byte
	{
		/// <summary>
		/// not synced to monitor refresh rate
		/// </summary>
		Off,
		/// <summary>
		/// synced to monitor refresh rate
		/// slow fps becomes 30 fps etc
		/// </summary>
		On,
	}
}
