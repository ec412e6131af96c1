/*
 * When scaleWhenOpening is set, scales the object evenly from smallScale up to 1 as opening
 * progresses.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class TreasureChestFakeObject : TallowBehaviour
	{
		[Header( "Treasure Chest Fake Object" )]

		public bool scaleWhenOpening;
		
		public float smallScale;


		public void UpdateScale( float percentage )
		{
			if ( scaleWhenOpening )
			{
				// For example, smallScale 0.5 at percentage 0.5 gives 0.75.
				float lerpedValue = Mathf.Lerp( smallScale, 1f, percentage );
				transform.localScale = new Vector3( lerpedValue, lerpedValue, lerpedValue );
			}
		}
	}
}
