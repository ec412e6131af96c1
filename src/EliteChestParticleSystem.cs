/*
 * Spins its object around Z at 25 degrees per game-time second.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class EliteChestParticleSystem : TallowBehaviour
	{
		private void Update()
		{
			transform.Rotate(0f, 0f, 25f * time.deltaTime);
		}
	}
}
