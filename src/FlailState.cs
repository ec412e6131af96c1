/*
 * Byte flail phases; Null marks neither extending nor retracting.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum FlailState : byte 
	{
		Null,
		Extending,
		Retracting,
	}
}
