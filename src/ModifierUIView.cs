/*
 * Byte modifier UI views; the default 0 is Full.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum ModifierUIView : byte
	{
		Full,
		Truncated,
	}
}
