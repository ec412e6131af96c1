/*
 * Serializable pairing of a name with an array of creature prefabs.
 */
using System;


namespace Tallowmere2
{
	[Serializable]
	public class CreaturePrefabGroup {
		public string name;
		public CreaturePrefab[] creaturePrefabs;
	}
}
