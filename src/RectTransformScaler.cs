/*
 * Shrinks this object's uniform scale until a marker transform sits at or below a limit near the
 * top of the screen. The limit accounts for the vertical screen-bounds option. The work is done in
 * LateUpdate, after which the behaviour disables itself.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class RectTransformScaler : TallowBehaviour
    {
        [Header("RectTransform Scaler")]
        public Transform topPoint;

        [Header("Assigned @ Runtime")]
        private bool hasBeenUpdated = false;

        private const int TopOffset = 45;

        public void LateUpdate()
        {
            if (!hasBeenUpdated)
            {
                hasBeenUpdated = true;
                // On the first run, canvas layout is refreshed so topPoint's position is current
                // before it is measured.
                Canvas.ForceUpdateCanvases();
            }

            // The limit is screen height minus a 45-pixel margin, lowered further by the share of
            // the screen the bounds option cuts off; for example, a height of 1080 at 90 gives
            // 1080 - 45 - 108 = 927.
            int topHeight = Screen.height - TopOffset;
            byte boundsAmount = game.option_screenBounds_vertical.ByteAmount;

            if (boundsAmount != 100)
            {
                float boundsAmountF = boundsAmount / 100f;
                topHeight -= Mathf.RoundToInt(Screen.height * (1f - boundsAmountF));
            }

            float originalScale = transform.localScale.y;
            // Scale is reset to 1 before measuring, so each run starts from full size rather than
            // from the last result.
            transform.localScale = Vector3.one;

            // Steps down by 0.02 at most 50 times, so scale can fall to about 0.
            for (int i = 0; i < 50; i++)
            {
                if (game.MainUnityCamera.WorldToScreenPoint(topPoint.position).y > topHeight)
                {
                    float newScale = transform.localScale.y - 0.02f;
                    transform.localScale = new Vector3(newScale, newScale, newScale);
                }
                else
                    break;
            }

            if (transform.localScale.y != originalScale)
                Canvas.ForceUpdateCanvases();

            enabled = false;
        }
    }
}
