/*
 * Byte high-score canvas modes: from menus or game over.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum HighScoreCanvasMode : byte
	{
		Null,
		RegularModeFromMenus,
		GameOverMode,
	}
}
