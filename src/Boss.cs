/*
 * Boss prefab component holding its id, collider set and thorax prefab; once instantiated, it
 * makes its colliders ignore composite collider blocks.
 */
using UnityEngine;

namespace Tallowmere2 {

	public class Boss : MonoBehaviour {

		//= assigned in prefab ========================================================================

		[Header("Boss")]

		public BossID id;
		public ColliderCollection colliderCollection;

		//= assigned in prefab =====================================================================

		[Header("Boss v1.1")]

		public BossThorax thoraxPrefab;

		//= methods ===================================================================================

		public void OnInstantiated () {
			// A boss with no collider collection is allowed; the call is simply skipped.
			if (colliderCollection) {
				colliderCollection.IgnoreCompositeColliderBlocks ();
			}
		}
	}
}
