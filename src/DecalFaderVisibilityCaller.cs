/*
 * Passes Unity's visibility messages for this object's renderer to the game's DecalFader, so the
 * assigned decal is tracked or dropped as it enters or leaves view.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DecalFaderVisibilityCaller : TallowBehaviour
    {
        [Header("DecalFaderVisibilityCaller")]
        public Decal decal;

        private void OnBecameVisible()
        {
            game.decalFader.OnDecalBecameVisible(decal);
        }

        private void OnBecameInvisible()
        {
            game.decalFader.OnDecalBecameInvisible(decal);
        }
    }
}
