using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Null at 0 means no profile; the four couch co-op profiles are 3 to 6.
	/// </summary>
	public enum KeyboardProfileID : byte
	{
		Null,
		SystemPlayer, // Can browse menus, paint room, use console, use shortcuts.
		RegularPlayer, // Can use regular input to move around.
		KeyboardCoop_Player1, // Can use regular input to move around.
		KeyboardCoop_Player2, // Can use regular input to move around.
		KeyboardCoop_Player3, // Can use regular input to move around.
		KeyboardCoop_Player4, // Can use regular input to move around.
	}
}
