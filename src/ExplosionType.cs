/*
 * Byte explosion kinds; with no Null member, the default is Generic.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum ExplosionType : byte
	{
		Generic,
		Bloat,
	}
}
