/*
 * Returns the gib to its pool once no camera renders it any longer.
 */
namespace Tallowmere2 {
    public class OffscreenGibFader : TallowBehaviour {
        [UnityEngine.Header("Offscreen Gib Fader")]
        public Gib gib;

        private void OnBecameInvisible() {
            gib.RemoveFromNetIDDatabaseAndReturnToPool();
        }
    }
}
