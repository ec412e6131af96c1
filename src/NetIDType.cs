/*
 * Byte NetID kinds; the default 0 is Master.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NetIDType : byte
	{
		Master,
		Temp,
	}
}
