/*
 * Applies anchor values to a RectTransform, but keeps an axis at full span when resizing is turned
 * off for that axis.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class ScreenBoundsContainer : TallowBehaviour
    {
        [Header("Screen Bounds Container")]
        public RectTransform rectTransform;
        public bool resizeHorizontal = true;
        public bool resizeVertical = true;

        public void SetAnchors(Vector2 newAnchorMin, Vector2 newAnchorMax)
        {
            // A disabled axis is forced to the 0 to 1 range, so it fills its parent whatever
            // anchors are passed in.
            if (!resizeHorizontal)
            {
                newAnchorMin.x = 0f;
                newAnchorMax.x = 1f;
            }
            if (!resizeVertical)
            {
                newAnchorMin.y = 0f;
                newAnchorMax.y = 1f;
            }
            rectTransform.anchorMin = newAnchorMin;
            rectTransform.anchorMax = newAnchorMax;
        }
    }
}
