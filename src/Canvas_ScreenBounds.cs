/*
 * Sizes a screen-bounds panel from the horizontal and vertical percentage options and fades it in
 * and out through a CanvasGroupLerper. ShowIfNeeded and FadeOutIfNeeded start fades and enable
 * this component. Update then watches the lerper's timer: it deactivates the object once a fade to
 * zero finishes, or just disables itself after a fade to full. The lerper's alphaB serves as the
 * record of which fade is current. OnBoundsChanged pushes the same anchors to every container and
 * tells the couch co-op HUDs and canvas menu to rescale.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Canvas_ScreenBounds : TallowBehaviour
    {
        [Header("Canvas: Screen Bounds")]
        public RectTransform panel;
        public CanvasGroupLerper panel_canvasGroupLerper;
        public RectTransform border_rectTransform;
        public ScreenBoundsContainer[] containers;

        [Header ("Assigned @ Runtime")]
        public Timer timer = new Timer();

        /* ----------------------------------------------------------------------------------------------------*/

        const float FadeDuration = 0.275f;
        const float NullAlpha = 0f;
        const float FullAlpha = 1f;

        /* ----------------------------------------------------------------------------------------------------*/

        public void OnGameAwake()
        {
            // Anchors are set at startup before the object is hidden, so they are already correct
            // the first time the panel is shown.
            OnBoundsChanged();

            gameObject.SetInactiveIfNeeded();
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void ShowIfNeeded()
        {
            // Showing happens when the object is inactive or when the last fade targeted zero, and
            // the fade always starts from 0 rather than the current alpha.
            if (!gameObject.activeSelf || panel_canvasGroupLerper.alphaB == 0)
            {
                panel_canvasGroupLerper.FadeIn(NullAlpha, FullAlpha, FadeDuration);

                gameObject.SetActiveIfNeeded();
                enabled = true;
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void FadeOutIfNeeded()
        {
            if (gameObject.activeSelf && panel_canvasGroupLerper.alphaB == 1)
            {
                // The fade-out is passed the current alpha as its start point.
                panel_canvasGroupLerper.FadeOut(panel_canvasGroupLerper.canvasGroup.alpha, NullAlpha, FadeDuration);

                timer.useUnscaledTime = true;
                timer.SetNewDuration(FadeDuration);

                enabled = true;            
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/

        void Update()
        {
            // Deactivating the GameObject also stops this Update from running.
            if (panel_canvasGroupLerper.alphaB == NullAlpha && panel_canvasGroupLerper.timer.IsDone)
            {
                gameObject.SetInactiveIfNeeded();
                return;
            }
            else if (panel_canvasGroupLerper.alphaB == FullAlpha && panel_canvasGroupLerper.timer.IsDone)
            {
                enabled = false;
                return;
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void OnBoundsChanged()
        {
            // For example, a horizontal value of 90 gives anchorMin.x = 0.1 and anchorMax.x = 0.9,
            // so the panel spans the middle 80% of the width.
            byte horizontal = game.option_screenBounds_horizontal.ByteAmount;
            byte vertical = game.option_screenBounds_vertical.ByteAmount;

            float horizontalF = horizontal / 100f;
            float verticalF = vertical / 100f;

            Vector2 anchorMin = new Vector2(1 - horizontalF, 1 - verticalF);
            Vector2 anchorMax = new Vector2(horizontalF, verticalF);

            panel.anchorMin = anchorMin;
            panel.anchorMax = anchorMax;

            foreach (ScreenBoundsContainer screenBoundsContainer in containers)
            {
                screenBoundsContainer.SetAnchors(anchorMin, anchorMax);
            }

            game.ScaleCouchCoopHuds();
            canvasMenu.OnScreenBoundsChanged();
        }

        /* ----------------------------------------------------------------------------------------------------*/
    }
}
