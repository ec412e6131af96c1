using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Designer-set data for one kind of trap: where it may be placed, how fast it spins and, for
	/// traps that shoot, how long it waits between shots.
	/// </summary>
	public class TrapProfile : TallowBehaviour
	{
		[Header("Trap Profile")]
		public List<TrapPosition> validPositions = new List<TrapPosition>();
		/// <summary>
		/// Degrees per second for traps that spin (elemental spinner, pinwheel blade).
		/// </summary>
		public float rotationSpeed;
		/// <summary>
		/// A trap that fires along its facing claims its row (side walls) or column (ceiling and
		/// floor), so no second trap or spawn point shares that line.
		/// </summary>
		public bool reservesColumnOrRow;

		[Header("Shooting Traps")]
		public float cooldownDuration;
	}
}
