/*
 * Byte faction identifiers; Null is 0, then Light, Neutral and Dark.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum FactionID : byte
	{
		Null,
		
		Light,
		Neutral,
		Dark,
	}
}
