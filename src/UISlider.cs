/*
 * Holds a slider's touch area, its handle, a notch prefab, and the sprites and colours used for
 * notches in active and inactive states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class UISlider : TallowBehaviour
    {
        [Header("UI Slider")]
        public TouchArea_GenericArea    touchArea_genericArea;
        public UISliderHandle           handle;
        public UISliderNotch            notchPrefab;
        [Header("Notch Stuff")]
        public Sprite                   notchSprite_leftSquare_solid;
        public Sprite                   notchSprite_leftSquare_gradientOverlay;
        public Sprite                   notchSprite_middleSquare_solid;
        public Sprite                   notchSprite_middleSquare_gradientOverlay;
        public Color                    notchColor_inactive_solid;
        public Color                    notchColor_inactive_gradient;
        public Color                    notchColor_active_solid;
        public Color                    notchColor_active_gradient;

        private void Awake()
        {
            // Hides the prefab so it serves as a template rather than showing as a notch.
            notchPrefab.SetInactiveIfNeeded();
        }
    }
}
