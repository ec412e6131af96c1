/*
 * Byte camera modes; an unset field reads as Default, value 0.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum GameCameraMode : byte
	{
		Default,
		UsingQuasiModalCanvas,
		Cutscene,
	}
}
