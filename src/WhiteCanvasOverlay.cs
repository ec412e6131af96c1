/*
 * Fades a full-canvas image in and out through a timed state machine: Waiting, BecomingVisible,
 * BecomingHidden, then Null, which deactivates the object. Update sets the image alpha from the
 * curve for the current fade, and moves to the next state when the timer finishes. BeginSequence
 * waits first, so the fade-in ends when the respawn animation does.
 * BeginSequenceForGameSetupCanvas starts straight at the fade-in, with a black image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class WhiteCanvasOverlay : TallowBehaviour
    {
        [Header("White Canvas Overlay")]
        public WhiteOverlayState state;
        public Image image;
        public float duration_becomingVisible;
        public float duration_becomingHidden;
        public AnimationCurve curve_becomingVisible;
        public AnimationCurve curve_becomingHidden;
        public Timer timer = new Timer();

        public void BeginSequence()
        {
            timer.SetNewDuration(db.gameState_singleplayer_respawning.respawnAnimationDuration - duration_becomingVisible);
            state = WhiteOverlayState.Waiting;
            image.SetInactiveIfNeeded();
            // White at alpha 0; the image stays hidden until the wait ends and Update activates
            // it.
            image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            SetActiveIfNeeded();
        }

        public void BeginSequenceForGameSetupCanvas()
        {
            // Here the fade-in lasts one second rather than duration_becomingVisible, but the
            // fade-out still uses its field.
            timer.SetNewDuration(1.0f);
            state = WhiteOverlayState.BecomingVisible;
            image.SetActiveIfNeeded();
            image.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            SetActiveIfNeeded();
            enabled = true;
            // Runs once now, so the first alpha is set this frame instead of on the next frame.
            Update();
        }

        private void Update()
        {
            bool becomingVisible = (state == WhiteOverlayState.BecomingVisible);
            if (becomingVisible || state == WhiteOverlayState.BecomingHidden)
            {
                Color color = image.color;
                float curveValue;
                if (becomingVisible)
                {
                    curveValue = curve_becomingVisible.Evaluate(timer.PercentageDone);
                }
                else
                {
                    curveValue = curve_becomingHidden.Evaluate(timer.PercentageDone);
                }
                // Lerp clamps the curve value, so alpha stays within 0 to 1.
                color.a = Mathf.Lerp(0.0f, 1.0f, curveValue);
                image.color = color;
            }
            if (timer.IsDone)
            {
                if (state == WhiteOverlayState.Waiting)
                {
                    state = WhiteOverlayState.BecomingVisible;
                    timer.SetNewDuration(duration_becomingVisible);
                    image.gameObject.SetActive(true);
                }
                else if (state == WhiteOverlayState.BecomingVisible)
                {
                    state = WhiteOverlayState.BecomingHidden;
                    timer.SetNewDuration(duration_becomingHidden);
                }
                else if (state == WhiteOverlayState.BecomingHidden)
                {
                    state = WhiteOverlayState.Null;
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
