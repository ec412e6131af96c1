/*
 * Byte-backed dungeon kinds, where the default value 0 is Null.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum DungeonType : byte
	{
		Null,
		HomeDungeon,
		CourtyardDungeon,
		EvilDungeon,
	}
}
