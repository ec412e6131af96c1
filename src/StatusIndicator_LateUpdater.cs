/*
 * Each LateUpdate, places the object above the creature's center point, raised by 2.4 times the
 * distance from center to eye.
 */
using UnityEngine;


namespace Tallowmere2
{
	public class StatusIndicator_LateUpdater : TallowBehaviour
	{
		[Header("StatusIndicator_LateUpdater")]
		public StatusIndicator parentIndicator;


		public void LateUpdate()
		{
			CreatureBody body = parentIndicator.linkedCreatureBody;

			// Above centerPoint, scaled by its distance to eyePoint
			Vector2 point = body.centerPoint.position;
			// Example: center at y 1 with the eye 0.5 away gives y 2.2.
			point.y += Vector2.Distance(point, body.eyePoint.position) * 2.4f;

			transform.position = point;
		}
	}
}
