using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// One ball on an elemental spinner's arm. The spinner sweeps each ball from positionLastFrame
	/// to its current position to find what it hit.
	/// </summary>
	public class TrapBall : TallowBehaviour
	{
		[Header("Trap Ball")]
		public CircleCollider2D circleCollider;

		[Header("Assigned @ Runtime")]
		public Vector2 positionLastFrame;

		/// <summary>
		/// The first ball is the hub the arm turns around: it stays as a sprite only and never
		/// collides.
		/// </summary>
		public void DisableAsFirstBall()
		{
			if(circleCollider)
				circleCollider.enabled = false;
		}
	}
}
