/*
 * Shows a label: setting Text writes it to both text fields and activates the balloon; there is no
 * getter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class UISliderBalloon : TallowBehaviour
    {
        [Header("UI Slider Balloon")]
        public Text                             text_hidden;
        public Text                             text_visible;

        public string Text
        {
            set
            {
                text_hidden.text = value;
                text_visible.text = value;
                SetActiveIfNeeded();
            }
        }
    }
}
