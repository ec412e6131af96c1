/*
 * Byte music player kinds; the default 0 is Music.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum MusicPlayerType : byte
	{
		Music,
		Ambience,
	}
}
