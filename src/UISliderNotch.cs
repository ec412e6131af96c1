/*
 * Defines a slider notch's display parts, and a value type pairing a byte with its label, taken
 * from either a fixed override string or a localisation string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class UISliderNotch : TallowBehaviour
    {
        [Header("UI Slider Notch")]
        public Text                             text_above;
        public RectTransform                    rectTransform;
        public TouchArea                        touchArea;
        public Image                            image_solidBackground;
        public Image                            image_gradientOverlay;
        public RectTransform                    widthContainer;
        public RectTransform                    imageContainer;
        public Image                            rightSideBevel;
    }

    /// <summary>
    /// Each constructor sets at most one label source; the byte is what gets compared against an
    /// option.
    /// </summary>
    public struct UISliderNotchValue
    {
        private LanguageString  languageString;                   //used for localisation
        private string          textOverride;
        public byte             byteAmount;

        public UISliderNotchValue(string newTextOverride, byte newByte)
        {
            languageString = null;
            textOverride = newTextOverride;
            byteAmount = newByte;
        }

        public UISliderNotchValue(LanguageString newLanguageString, byte newByte)
        {
            languageString = newLanguageString;
            textOverride = null;
            byteAmount = newByte;
        }

        public UISliderNotchValue(byte newByte)
        {
            languageString = null;
            textOverride = null;
            byteAmount = newByte;
        }

        public bool Equals(TouchscreenOption option)
        {
            // Matches only options that use a byte and hold the same amount.
            return (option.usesByte && option.ByteAmount == byteAmount);
        }

        public string Text
        {
            get
            {
                // Prefers textOverride when Has.Length accepts it, then the localised language
                // string, and otherwise returns a fixed placeholder.
                if (Has.Length(textOverride))
                {
                    return textOverride;
                }
                else if (languageString)
                {
                    return languageString.LocalisedString;
                }
                return "<UISliderNotchValue.Text>";
            }
        }
    }
}
