/*
 * Fades a CanvasGroup's alpha through a cycle of revealing, visible, hiding and hidden, with one
 * shared timer measuring each phase against its own duration. StartPulsing or Toggle picks a state
 * and arms the timer, then Update advances it: the fading phases interpolate alpha, and the hold
 * phases only wait for the timer. Automatic pulsers loop through the cycle, while Manual ones stop
 * after each fade until the next Toggle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class CanvasGroupPulser : TallowBehaviour
    {
        [Header("Canvas Group Pulser")]
        public CanvasGroupPulserType pulserType;

        public CanvasGroup canvasGroup;

        public CanvasGroupPulserState state;

        public float revealingDuration;
        public float visibleDuration;
        public float hidingDuration;
        public float hiddenDuration;

        [Header("Optional")]
        public bool useCustomNullAlpha;
        public float customNullAlpha;

        public Timer timer = new Timer();

        /// <summary>
        /// Starts at Revealing whatever the pulserType is. It calls Update at once so that alpha is
        /// set in this call rather than on the next tick.
        /// </summary>
        public void StartPulsing()
        {
            state = CanvasGroupPulserState.Revealing;
            timer.SetNewDuration(revealingDuration);
            SetActiveIfNeeded();
            Update();
        }

        /// <summary>
        /// Only Manual pulsers respond. A request in the direction already under way is ignored, so
        /// repeated Toggle(true) calls do not restart a reveal in progress.
        /// </summary>
        public void Toggle(bool show)
        {
            if (pulserType == CanvasGroupPulserType.Manual)
            {
                if (show)
                {
                    if (state == CanvasGroupPulserState.Null ||
                        state == CanvasGroupPulserState.Hiding ||
                        state == CanvasGroupPulserState.Hidden)
                    {
                        state = CanvasGroupPulserState.Revealing;
                        timer.SetNewDuration(revealingDuration);
                        this.EnableBehaviourIfNeeded();
                        Update();
                    }
                }
                else
                {
                    if (state == CanvasGroupPulserState.Revealing ||
                        state == CanvasGroupPulserState.Visible)
                    {
                        state = CanvasGroupPulserState.Hiding;
                        timer.SetNewDuration(hidingDuration);
                        this.EnableBehaviourIfNeeded();
                        Update();
                    }
                }
            }
        }

        private bool IsManual
        {
            get
            {
                return pulserType == CanvasGroupPulserType.Manual;
            }
        }

        /// <summary>
        /// Manual pulsers peak at 0.7 alpha; all others reach full opacity.
        /// </summary>
        private float MaxVisibility
        {
            get
            {
                return IsManual ? 0.7f : 1f;
            }
        }

        private float NullAlpha
        {
            get
            {
                return useCustomNullAlpha ? customNullAlpha : 0;
            }
        }

        /// <summary>
        /// The Null state, and any state with no case here, leaves both alpha and the timer
        /// untouched.
        /// </summary>
        private void Update()
        {
            switch (state)
            {
                case CanvasGroupPulserState.Revealing:
                    // SmoothStep eases the fade. For a Manual pulser with no custom null alpha, a
                    // PercentageDone of 0.5 gives 0 + 0.7 × 0.5 = 0.35.
                    canvasGroup.alpha = Mathf.SmoothStep(NullAlpha, MaxVisibility, timer.PercentageDone);

                    if (timer.IsDone)
                    {
                        state = CanvasGroupPulserState.Visible;

                        // A Manual pulser stays Visible with no new timer until Toggle(false)
                        // arrives, while an automatic one arms the visible hold.
                        if (IsManual)
                        {
                            this.DisableBehaviourIfNeeded();
                        }
                        else
                        {
                            timer.SetNewDuration(visibleDuration);
                        }
                    }
                    break;

                case CanvasGroupPulserState.Visible:
                    if (timer.IsDone)
                    {
                        state = CanvasGroupPulserState.Hiding;
                        timer.SetNewDuration(hidingDuration);
                    }
                    break;

                case CanvasGroupPulserState.Hiding:
                    // This is the reveal curve in reverse, so a reveal cut short by Toggle(false)
                    // restarts from MaxVisibility rather than from the current alpha.
                    canvasGroup.alpha = Mathf.SmoothStep(MaxVisibility, NullAlpha, timer.PercentageDone);

                    if (timer.IsDone)
                    {
                        state = CanvasGroupPulserState.Hidden;

                        if (IsManual)
                        {
                            this.DisableBehaviourIfNeeded();
                        }
                        else
                        {
                            timer.SetNewDuration(hiddenDuration);
                        }
                    }
                    break;

                // Once hiddenDuration has passed, the cycle starts over at Revealing.
                case CanvasGroupPulserState.Hidden:
                    if (timer.IsDone)
                    {
                        state = CanvasGroupPulserState.Revealing;
                        timer.SetNewDuration(revealingDuration);
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
