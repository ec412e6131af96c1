namespace Tallowmere2
{
	/// <summary>
	/// Creature fades out at one waypoint, then fades back in.
	/// </summary>
	public enum UsingWaypointState : byte
	{
		/// <summary>
		/// this shouldn't happen
		/// </summary>
		Null,
		FadingOutCreature,
		FadingInCreature,
	}
}
