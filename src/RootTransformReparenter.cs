/*
 * On Awake, detaches this object from its parent so that it sits at the scene root.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class RootTransformReparenter : TallowBehaviour
    {
        private void Awake()
        {
            transform.SetParent(null);
        }
    }
}
