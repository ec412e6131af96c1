/*
 * Plays a one-shot flare: its scale follows curve_scale over the timer's progress, and the object
 * destroys itself when the timer finishes.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class WaypointFlare : TallowBehaviour
	{
		[Header("Waypoint Flare")]
		public SpriteRenderer spriteRenderer;
		public AnimationCurve curve_scale;
		public AnimationCurve curve_color;
		public float duration;
		
		public Timer timer = new Timer();

		[Header("Evil Flare")]
		public SpriteRenderer blueCircle;
		public SpriteRenderer blueLine;
		public Color purpleColor_circle;
		public Color purpleColor_line;
		
		public void OnInstantiated()
		{
			timer.SetNewDuration(duration);
			enabled = true;
			// Runs Update at once so the first rendered frame already has the scale from the
			// curve's start.
			Update();
		}
		
		/// <summary>
		/// Only the circle and line sprites change colour; spriteRenderer keeps its own.
		/// </summary>
		public void SetColor_PurpleEvil()
		{
			blueCircle.color = purpleColor_circle;
			blueLine.color = purpleColor_line;
		}

		void Update()
		{
			float percentDone = timer.PercentageDone;
			
			float scale = curve_scale.Evaluate(percentDone);
			transform.localScale = new Vector3(scale, scale, scale);
			
			if (timer.IsDone)
				Destroy(gameObject);
		}
	}
}
