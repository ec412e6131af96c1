/*
 * Moves an object around a loop of transforms. Each leg eases from one transform to the next over
 * timerDuration using a smoothstep, and the last transform wraps back to the first. Each leg's end
 * becomes the next leg's start.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ParticlePath : TallowBehaviour
	{
		[Header( "Particle Path" )]
		public Transform objectToMove;
		public Scaler scaler_enlarge;
		public Transform[] transforms;
		public float timerDuration;
		[Header( "Assigned @ Runtime" )]
		public Transform transformA, transformB;
		public Timer timer = new Timer();

		void Awake() => DoNewTransition();

		public void DoNewTransition()
		{
			transformA = transformB;

			// If transformB is not in the array, IndexOf gives -1, so the next target is index 0.
			int transformAIndex = System.Array.IndexOf( transforms, transformA );

			int transformBIndex;

			if ( transformAIndex == transforms.Length - 1 )
				transformBIndex = 0;
			else
				transformBIndex = transformAIndex + 1;

			transformB = transforms[ transformBIndex ];

			timer.SetNewDuration( timerDuration );

			// Called at once so the object is placed at the new leg's start in the same frame.
			Update();
		}

		void Update()
		{
			objectToMove.position = Vector2.Lerp( transformA.position, transformB.position, timer.PercentageDoneSmoothStep );
			// The lerp runs in 2D, and the local z is then forced to 0.
			var newLocalPosition = objectToMove.localPosition; newLocalPosition.z = 0; objectToMove.localPosition = newLocalPosition;

			if ( timer.IsDone )
				DoNewTransition();
		}
	}
}
