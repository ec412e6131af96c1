/*
 * Byte phases of the game-over text panel, Null at 0.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum GameOverTextPanelState : byte
	{
		Null,
		LerpingMainText,
		MidPause,
		LerpingAmount,
		FinalPause,
	}
}
