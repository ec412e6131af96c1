/*
 * Byte lightning bolt group phases, with Null at 0.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LightningBoltGroupState : byte
	{
		Null,
		CreatingLightningBolts,
		WaitingToFadeOut,
		FadingOut,
	}
}
