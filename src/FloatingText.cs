/*
 * Animates one pooled floating label. Each LateUpdate pins the UI text to the screen position of
 * its own Rigidbody2D, which moves in world space. It also steps a state machine that enlarges the
 * text, shrinks it back to normal size, holds it, fades it out and returns it to the
 * FloatingTextFactory. Each phase change restarts the shared timer with the profile's duration for
 * the next phase, multiplied by strengthMultiplier.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class FloatingText : TallowBehaviour
    {
        [Header("Floating Text")]
        public Timer timer = new Timer();
        public FloatingTextState state;
        public Rigidbody2D floatingRigidbody;
        public Text uiText;
        public CanvasGroup canvasGroup;
        public RectTransform rectTransform;
        public FloatingTextProfile profile;

        public void LateUpdate()
        {
            Vector2 newScreenPosition = game.MainUnityCamera.WorldToScreenPoint(floatingRigidbody.position);
            rectTransform.anchoredPosition = newScreenPosition;

            switch (state)
            {
                case FloatingTextState.Null:
                    break;

                case FloatingTextState.Enlarging:
                    // Grows from nothing to largeScale times strength; with the default largeScale
                    // of 2 and a strength of 1.5, it peaks at 3.
                    transform.localScale = Vector3.Lerp(Vector3.zero, profile.largeScale * profile.strengthMultiplier, timer.PercentageDoneSmoothStep);
                    if (timer.IsDone)
                    {
                        state = FloatingTextState.Shrinking;
                        timer.SetNewDuration(profile.shrinkDuration * profile.strengthMultiplier);
                    }
                    break;

                case FloatingTextState.Shrinking:
                    transform.localScale = Vector3.Lerp(profile.largeScale * profile.strengthMultiplier, Vector3.one, timer.PercentageDoneSmoothStep);
                    if (timer.IsDone)
                    {
                        state = FloatingTextState.Showing;
                        // With a showingDuration of 1 and a strength of 1.5, the text holds for
                        // 1.5 seconds before fading.
                        timer.SetNewDuration(profile.showingDuration * profile.strengthMultiplier);
                    }
                    break;

                case FloatingTextState.Showing:
                    if (timer.IsDone)
                    {
                        state = FloatingTextState.FadingOut;
                        timer.SetNewDuration(profile.fadeOutDuration * profile.strengthMultiplier);
                    }
                    break;

                case FloatingTextState.FadingOut:
                    canvasGroup.alpha = Mathf.SmoothStep(1, 0, timer.PercentageDone);

                    if (timer.IsDone)
                    {
                        ReturnToFactory();
                    }
                    break;
            }
        }

        public void ReturnToFactory()
        {
            var factory = game.floatingTextFactory;
            factory.currentFloatingTexts.Remove(this);
            factory.availableFloatingTexts.Add(this);
            // The rigidbody is a separate object from the label, so each must be deactivated on
            // its own.
            floatingRigidbody.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
