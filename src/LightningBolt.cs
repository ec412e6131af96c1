/*
 * Holds the scene references for one lightning segment: its core and glow sprites, end point, hit
 * circles and timer.
 */
using UnityEngine;

namespace Tallowmere2{
	public class LightningBolt : MonoBehaviour
	{
		[Header("Lightning Bolt")]
		public SpriteRenderer spriteRenderer;
		public SpriteRenderer glowSpriteRenderer;
		public Transform endPoint;
		public CircleCollider2D[] circleTriggers = new CircleCollider2D[0];
		public Transform timeScalerContainer;

		public Timer timer = new Timer();
	}
}
