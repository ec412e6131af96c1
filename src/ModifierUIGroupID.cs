/*
 * Byte modifier UI groups: Null, corner HUD or menu panel.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum ModifierUIGroupID : byte
	{
		Null,
		CornerHUD,
		CanvasMenuPanel,
	}
}
