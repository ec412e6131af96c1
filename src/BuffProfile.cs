/*
 * Holds inspector-set data for one buff or debuff: its ID, label colours, sprite, icon spin speed
 * and goodness rating.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class BuffProfile : TallowBehaviour
    {
        [Header("Buff Profile")]
        public DebuffID debuffID;
        public Color labelBackgroundColor;
        public Sprite labelSprite;
        public float labelIconRotationSpeed;
        public Color labelInnerArcFadeColor;
        public BuffGoodness goodness;
    }
}
