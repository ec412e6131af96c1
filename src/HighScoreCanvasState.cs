/*
 * Byte visibility phases of the high-score canvas, Null at 0.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum HighScoreCanvasState : byte
	{
		Null,

		BecomingVisible,
		Visible,
		BecomingHidden,
	}
}
