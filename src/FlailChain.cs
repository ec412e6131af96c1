/*
 * A chain link that Flail places at lerpPercentage between pivot and ball.
 */
using UnityEngine;


namespace Tallowmere2 {


	public class FlailChain : TallowBehaviour {

		[Header( "Assigned @ Runtime" )]
		public float lerpPercentage;
	}


}
