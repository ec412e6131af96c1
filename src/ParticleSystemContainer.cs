/*
 * Clears each listed particle system when the component is enabled, so particles left over from
 * before it was disabled do not reappear.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ParticleSystemContainer : TallowBehaviour
	{
		[Header( "Particle System Container" )]
		public ParticleSystem[] particleSystems;

		private void OnEnable()
		{
			foreach ( ParticleSystem ps in particleSystems )
				ps.Clear();
		}
	}
}
