/*
 * Holds an assignable jaw transform and has no behaviour of its own.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Hydra : TallowBehaviour
	{
		[Header("Hydra")]
		public Transform jaw;
	}
}
