/*
 * Prefab-assigned links from a thorax to its parent boss and its sprite renderer.
 */
using UnityEngine;

namespace Tallowmere2 {

	public class BossThorax : TallowBehaviour {

		//= assigned in prefab =====================================================================

		[Header("Boss Thorax")]

		public Boss parentBoss;
		public SpriteRenderer spriteRenderer;
		
	}
}
