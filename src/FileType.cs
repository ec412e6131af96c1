/*
 * Byte file kinds: Null, then saved game, options and account.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum FileType : byte
	{
		Null,
		SavedGame,
		Options,
		Account,
	}
}
