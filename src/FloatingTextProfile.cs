/*
 * Inspector-tuned settings for one style of floating text: font size and color, the four phase
 * durations, and the multipliers that the factory and FloatingText apply to timing, peak scale and
 * launch speed.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class FloatingTextProfile : MonoBehaviour
    {
        [Header("Floating Text Profile")]
        public int fontSize = 16;
        public Color color = Color.white;

        [Header("Durations")]
        public float enlargeDuration;
        public float shrinkDuration;
        public float showingDuration;
        public float fadeOutDuration;

        public float strengthMultiplier = 1;
        public float heightMultiplier = 1;
        public Vector3 largeScale = new Vector3(2, 2, 2);
    }
}
