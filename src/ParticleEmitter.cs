/*
 * Emits emitAmount particles each time the timer, set to delayBetweenEmissions, finishes. It can
 * first move the particle system to this object's position. The timer restarts after each burst.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ParticleEmitter : TallowBehaviour
	{
		[Header( "Particle Emitter" )]
		public ParticleSystem _particleSystem;
		public float delayBetweenEmissions;
		public int emitAmount;
		public bool moveParticleSystem;
		public Timer timer = new Timer();


		void Start() => timer.SetNewDuration( delayBetweenEmissions );

		void Update()
		{
			if ( timer.IsDone )
			{
				if ( moveParticleSystem )
					_particleSystem.transform.position = transform.position;

				_particleSystem.Emit( emitAmount );
				timer.SetNewDuration( delayBetweenEmissions );
			}
		}
	}
}
