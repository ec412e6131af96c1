/*
 * Holds a padlock object and a touch area for an icon, showing or hiding the padlock and moving
 * the icon sideways.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class QuasiModalFakeIconContainer : TallowBehaviour
    {
        [Header("QuasiModalFakeIconContainer")]
        public GameObject padlockContainer;
        public TouchArea touchArea;

        public void ShowPadlock(bool show)
        {
            padlockContainer.SetActiveAsNeeded(show);
        }

        public void SetLocalPositionX(float newX)
        {
            // Only x is replaced; the anchored y is kept as it was.
            RectTransform rt = GetComponent<RectTransform>();
            Vector2 position = rt.anchoredPosition;
            position.x = newX;
            rt.anchoredPosition = position;
        }
    }
}
