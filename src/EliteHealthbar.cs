/*
 * Sets the red bar's right anchor to the given fraction of its parent's width.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class EliteHealthbar : TallowBehaviour
	{
		[Header("Elite Healthbar")]
		public RectTransform redBarRectTransform;

		public void SetPercentage(float percentage)
		{
			float fucker									= percentage;

			// A positive-infinity value leaves the bar unchanged.
			if(fucker == float.PositiveInfinity)
				return;

			redBarRectTransform.anchorMax 					= new Vector2(fucker, 1f);
		}
	}
}
