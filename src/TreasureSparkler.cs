/*
 * Emits one particle at the object's position each time its timer is done, then waits a random
 * time within waitDurationRange.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class TreasureSparkler : TallowBehaviour
	{
		[Header( "Treasure Sparkler" )]

		public ParticleSystem particles;
		
		public Vector2 waitDurationRange;
		
		public Timer timer = new Timer();


		void Update()
		{
			if ( timer.IsDone )
			{
				particles.EmitAtPosition( 1, transform.position );

				// The wait is drawn from the generic seed factory, with x as the lower bound and y
				// as the upper.
				timer.SetNewDuration( game.seedFactory_generic.GetRandomFloat( waitDurationRange.x,
				                                                               waitDurationRange.y ) );
			}
		}
	}
}
