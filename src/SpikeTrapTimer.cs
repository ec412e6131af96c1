/*
 * Stores inspector settings for a spike trap's motion: a curve, a duration, an odd-or-even flag,
 * two local Y values and two local positions; no behaviour here acts on them.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class SpikeTrapTimer : TallowBehaviour
    {
        [Header("Spike Trap Timer")]
        [SerializeField]
        private AnimationCurve curve;
        [SerializeField]
        private float duration;
        [SerializeField]
        private bool oddOrEven;
        [SerializeField]
        private float localY_a;
        [SerializeField]
        private float localY_b;


        public Vector3 localPosition_a;
        public Vector3 localPosition_b;
    }
}
