/*
 * Clears the particles of an Inspector-assigned list of particle systems when asked.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ParticleSystemGroup : TallowBehaviour
	{
		[SerializeField] ParticleSystem[] particleSystems = null;
		public void ClearAllParticles()
		{
			foreach ( var ps in particleSystems )
				ps.Clear();
		}
	}
}
