using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Geometry helpers for the UI. Inside the game's namespace this class hides System.Math, which
	/// must be written out in full there.
	/// </summary>
	public static class Math
	{
		/// <summary>The factor that undoes a scale, e.g. 0.5 gives 2.</summary>
		public static float GetInversePercentage(float percentage)
		{
			return 1f / percentage;
		}

		/// <summary>
		/// The direction from one point to another in degrees, 0 to 360, counter-clockwise from the
		/// positive x axis (as a z rotation).
		/// </summary>
		public static float GetNiceAngle(Vector2 from, Vector2 to)
		{
			Vector2 direction = to - from;
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			if (angle < 0f) angle += 360f;
			return angle;
		}

		/// <summary>
		/// Where segment A (a1 to a2) crosses segment B (b1 to b2). line1MeetsSegment2 is false when
		/// they do not cross or are parallel; the intersection is then Vector2.zero.
		/// </summary>
		public static void GetIntersectionPoint(out bool line1MeetsSegment2, out Vector2 intersection, Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
		{
			Vector2 r = a2 - a1;
			Vector2 s = b2 - b1;
			float denominator = r.x * s.y - r.y * s.x;

			line1MeetsSegment2 = false;
			intersection = Vector2.zero;

			// Parallel or degenerate segments never cross at a single point.
			if (Mathf.Approximately(denominator, 0f)) return;

			Vector2 ab = b1 - a1;
			float t = (ab.x * s.y - ab.y * s.x) / denominator;
			float u = (ab.x * r.y - ab.y * r.x) / denominator;

			if (t < 0f || t > 1f || u < 0f || u > 1f) return;

			line1MeetsSegment2 = true;
			intersection = a1 + r * t;
		}
	}
}
