/*
 * Groups a slider handle's rect transform with the balloon that shows its label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class UISliderHandle : TallowBehaviour
    {
        [Header("UI Slider Handle")]
        public RectTransform                    rectTransform;
        public UISliderBalloon                  balloon;
    }
}
