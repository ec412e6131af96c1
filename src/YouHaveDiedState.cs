namespace Tallowmere2
{
	/// <summary>
	/// Each stage is a separate value, so the screen runs its steps in this order.
	/// </summary>
	public enum YouHaveDiedState : byte
	{
		Null,
		/// <summary>
		/// stalling before pressing any buttons so user can just collapse/pass out without the game forcing them to press anything
		/// </summary>
		InitialDelay,
		/// <summary>
		/// stall after user has already pressed a button
		/// the second delay lets you choose an option without getting the cursor teleported randomly while you are in the process of hitting another button
		/// </summary>
		SecondDelay,
		/// <summary>
		/// The screen fades in, pauses, animates three stats in turn, then may show a high score.
		/// </summary>
		BecomingVisible,
		Visible,
		PauseBeforeShowingStats,
		AnimatingStat1,
		AnimatingStat2,
		AnimatingStat3,
		ShowingHighScoreNotification,
		BecomingHidden,
	}
}
