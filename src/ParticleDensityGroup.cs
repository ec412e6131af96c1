/*
 * Sets the emission rate of its particle systems from a density level: 1 uses rate_low, 2 uses
 * rate_high, and any other value turns emission off. AdjustRates scales both stored rates and
 * reapplies the last density.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ParticleDensityGroup : TallowBehaviour
	{
		[Header( "Particle Density Group" )]
		public ParticleSystem[] particleSystems;
		public int rate_low;
		public int rate_high;

		[Header( "Assigned @ Runtime" )]
		byte lastDensityUsed;

		public void SetDensity( byte density )
		{
			int rate;

			switch ( density )
			{
				case 1: rate = rate_low; break;
				case 2: rate = rate_high; break;
				default: rate = 0; break;
			}


			foreach ( var ps in particleSystems )
			{
				// The emission module refers to the system itself, so setting the rate on this
				// local copy takes effect.
				var emission = ps.emission;
				emission.rateOverTime = rate;
			}

			lastDensityUsed = density;
		}

		public void AdjustRates( float percentage )
		{
			// Skipped when the last density was 0, so rates are not rescaled while emission is
			// off. For example, rate_low 20 × 0.75 becomes 15.
			if ( lastDensityUsed > 0 )
			{
				rate_low = Mathf.RoundToInt( rate_low * percentage );
				rate_high = Mathf.RoundToInt( rate_high * percentage );

				SetDensity( lastDensityUsed );
			}
		}
	}
}
