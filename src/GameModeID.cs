/*
 * Ushort game mode identifiers; MainStory is 1 after Null.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum GameModeID : ushort
	{
		Null,

		MainStory,
	}
}
