/*
 * Byte health severity levels; the default 0 is NotSevere.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum HealthSeverity : byte
	{
		NotSevere,
		Low,
		Critical,
	}
}
