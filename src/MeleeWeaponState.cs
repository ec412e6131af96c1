/*
 * Byte melee swing phases; an unset field reads as Up.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum MeleeWeaponState : byte 
	{
		Up, PauseBeforeSwingingDown, Down, PauseBeforeReturningUp, ReturningUp,
	}
}
