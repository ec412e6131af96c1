/*
 * Byte server states: Null, Starting or RunningOnThisDevice.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum NetworkServerState : byte
	{
		Null,

		Starting,
		RunningOnThisDevice,
	}
}
