/*
 * Disconnect reasons in one byte: 0 to 13 by position, plus INTERNAL_Afk set apart at 200, still
 * within a byte's range.
 */
namespace Tallowmere2
{
	public enum DisconnectReason : byte
	{
		Null,
		VersionMismatch,
		PlatformNotAllowed,
		GameDoesNotExist,
		GameIsFull,
		
		DevTesting,
		InvalidSessionID,
		RelayServerIsFull,
		InvalidClientIntention,
		MessageNotAllowed,
		DungeonHasAlreadyStarted,
		IncorrectPassword,
		ServerIsWaitingToShutDown,
		CutsceneIsInProgress,
		
		INTERNAL_Afk = 200
	}
}
