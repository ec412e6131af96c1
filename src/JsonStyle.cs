/*
 * Byte JSON output styles; the default 0 is Compressed.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum JsonStyle : byte
	{
		Compressed,
		Pretty,
	}
}
