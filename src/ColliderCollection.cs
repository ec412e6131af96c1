/*
 * Makes each listed collider ignore collisions with the composite collider of the current dungeon
 * room. game.dungeonRoom must be set before calling this.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ColliderCollection : TallowBehaviour
	{
		[Header("Collider Collection")]
		public Collider2D[] colliders;

		public void IgnoreCompositeColliderBlocks()
		{
			CompositeCollider2D compositeCollider = game.dungeonRoom.CompositeCollider;
			foreach (Collider2D thisCollider in colliders)
			{
				Physics2D.IgnoreCollision(thisCollider, compositeCollider, true);
			}
		}
	}

}
