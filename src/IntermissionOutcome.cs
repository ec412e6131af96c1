/*
 * Byte intermission results: Null, Good or Bad.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum IntermissionOutcome : byte
	{
		Null,
		Good,
		Bad,
	}
}
