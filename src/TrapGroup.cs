using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// A family of trap prefabs rolled together when traps are placed in a room. Each open wall
	/// cell gets a chance out of 100 (doubled by the Many Traps modifier); dangerous groups only
	/// appear from room 5 on.
	/// </summary>
	public class TrapGroup : TallowBehaviour
	{
		[Header("Trap Group")]
		public List<Trap> trapPrefabs = new List<Trap>();
		public byte chance;
		public bool isDangerous;

		/// <summary>
		/// Throws when the group holds no prefab.
		/// </summary>
		public Trap GetRandomTrapPrefab(SeedFactory sf)
		{
			return trapPrefabs[sf.GetRandomInt(0, trapPrefabs.Count)];
		}
	}
}
