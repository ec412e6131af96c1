/*
 * Shows one panel row: the same string goes into both text fields, and only the visible one takes
 * the colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class RoomInfoPanelDiv : TallowBehaviour
    {
        [Header("RoomInfoPanelDiv")]
        public Text text_hidden;
        public Text text_visible;

        public void SetText(string newString, Color color)
        {
            text_hidden.text = newString;
            text_visible.text = newString;
            text_visible.color = color;
        }
    }
}
