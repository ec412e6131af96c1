/*
 * Fades a CanvasGroup's alpha from alphaA to alphaB, following the timer's smooth-step progress,
 * and disables its own Update when the timer ends. FadeIn and FadeOut both set the endpoints and
 * duration, enable the component and apply the first frame at once. Reset stops any fade and makes
 * the group fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class CanvasGroupLerper : TallowBehaviour
    {
        [Header("Canvas Group Lerper")]
        public CanvasGroup canvasGroup;

        [Header("Assigned @ Runtime")]
        public float alphaA;
        public float alphaB;
        public Timer timer = new Timer();

        /* ----------------------------------------------------------------------------------------------------*/

        public void FadeIn(float newAlphaA, float newAlphaB, float newDuration)
        {
            alphaA = newAlphaA;
            alphaB = newAlphaB;
            timer.SetNewDuration(newDuration);

            this.EnableBehaviourIfNeeded();
            // Calling Update here applies the starting alpha on this frame instead of waiting for
            // the next one.
            Update();
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void FadeOut(float newAlphaA, float newAlphaB, float newDuration)
        {
            // FadeOut does nothing while any fade is still running or when the group is already
            // invisible.
            if (enabled || canvasGroup.alpha == 0)
                return;

            alphaA = newAlphaA;
            alphaB = newAlphaB;
            timer.SetNewDuration(newDuration);

            this.EnableBehaviourIfNeeded();
            Update();
        }

        /* ----------------------------------------------------------------------------------------------------*/

        void Update()
        {
            canvasGroup.alpha = Mathf.Lerp(alphaA, alphaB, timer.PercentageDoneSmoothStep);

            // Once the component is disabled, alpha stays at whatever this last frame set until a
            // new fade starts.
            if (timer.IsDone)
                enabled = false;
        }

        /* ----------------------------------------------------------------------------------------------------*/

        public void Reset()
        {
            // This stops any running fade before forcing the group visible.
            this.DisableBehaviourIfNeeded();
            canvasGroup.alpha = 1;
        }

        /* ----------------------------------------------------------------------------------------------------*/
    }
}
