/*
 * Byte menu category kinds; Null is 0, Options 1, Credits 6.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public enum ForceCategoryType : byte
	{
		Null,
		Options,
		Play,
		Progress,
		Notes,
		LoadGame,
		Credits,
	}
}
