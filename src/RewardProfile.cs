/*
 * Inspector-set display settings for a reward kind: title colour, icon sprite and size, and a
 * bottom glow colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class RewardProfile : TallowBehaviour
    {
        [Header("Reward Profile")]
        public Color titleColor;
        public Sprite sprite;
        public float iconSize;
        public Color demonStatueRewardBottomGlowColor;
    }
}
