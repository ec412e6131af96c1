/*
 * Holds a single byte priority value that an Interactable refers to.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class InteractablePriority : TallowBehaviour
    {
        [Header("Interactable Priority")]
        public byte amount;
    }
}
