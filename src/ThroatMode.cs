namespace Tallowmere2
{
	/// <summary>
	/// Ushort-backed; None is zero, so an unset mode plays nothing.
	/// </summary>
	public enum ThroatMode : ushort
	{
		None,
		/// <summary>
		/// this mode plays if the player hasn't upgraded their kitten armor or the Wall ability, so probably haven't rescued the Kitten Cage yet
		/// you can play this mode after rescuing a kitten (and any time later) by repeatedly returning to the 2nd room
		/// </summary>
		KittenDistressedLocked,
		/// <summary>
		/// this mode plays once the kitten cage has been rescued, and until the player has upgraded their cat or gotten the Wall ability
		/// kitten will meow randomly UNLESS in combat or on a "dead end"
		/// "dead ends" are: your floor's "End room", your floor's "Room of the Ancients", and >>>Any hallway with no interactables until a dead end<<<  
		/// </summary>
		KittenHomeRoomSqueaks,
	}
}
