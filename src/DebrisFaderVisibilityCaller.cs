/*
 * Forwards Unity's OnBecameVisible and OnBecameInvisible messages for this object's renderer to
 * the game's DebrisFader, passing the assigned gib.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DebrisFaderVisibilityCaller : TallowBehaviour
    {
        [Header("DebrisFaderVisibilityCaller")]
        public Gib gib;

        private void OnBecameVisible()
        {
            game.debrisFader.OnGibBecameVisible(gib);
        }

        private void OnBecameInvisible()
        {
            game.debrisFader.OnGibBecameInvisible(gib);
        }
    }
}
