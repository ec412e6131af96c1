/*
 * Byte save outcomes; Null at 0 means neither success nor error.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum GameSaverResult : byte
	{
		Null,

		SavedOkay,
		ErrorSaving,
	}
}
