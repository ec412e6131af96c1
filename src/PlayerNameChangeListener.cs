/*
 * Base hook for platform name-change listeners. The default does nothing.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class PlayerNameChangeListener : TallowBehaviour
    {
        public virtual void OnPlatformBecameHookedAndReady()
        {

        }
    }
}
