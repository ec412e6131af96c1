/*
 * An alterant tagged with a BuffID; it adds no behaviour of its own.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Buff : Alterant
    {
        [Header("Buff")]
        public BuffID buffID;
    }
}
