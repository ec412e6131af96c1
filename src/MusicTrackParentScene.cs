/*
 * Byte parent scenes for tracks; default 0 is MainScene.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum MusicTrackParentScene : byte
	{
		MainScene,
		MusicDatabase,
	}
}
