/*
 * Plays a timed "dungeon grows stronger" banner as a state machine that Update advances: Null,
 * InitialDelay, FadingIn, Showing, FadingOut, then Done. BeginShowing works only from Null; it
 * sets up scale, text and canvas, starts the delay timer and runs Update once at once. Each state
 * waits for the shared timer, then sets the next state's duration, so the one timer is reused
 * throughout. The last state hides the object and restores the canvas settings that BeginShowing
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class IntermissionPanel : TallowBehaviour
    {
        [Header("IntermissionPanel")]
        public Timer timer = new Timer();
        public float delayDuration;
        public float fadeDuration;
        public float showDuration;
        public CanvasGroup canvasGroup;
        public Text textComponent;
        public Text textComponent_hidden;
        public SoundEffectProfile bellScrape;
        public CanvasScaler parentCanvasScaler;
        public ParticleSystem[] particleSystems;

        [Header("Assigned @ Runtime")]
        public IntermissionPanelState state;

        public void BeginShowing()
        {
            // Only a panel in the Null state can start, so calls made while the banner is already
            // running, or after it has reached Done, do nothing.
            if (state == IntermissionPanelState.Null)
            {
                state = IntermissionPanelState.InitialDelay;

                // Particles are not laid out by the canvas scaler, so they are scaled by hand to
                // match the UI scale option.
                float psLocalScaleValue = game.option_uiScale.UpscalePercentage;
                Vector3 psVector3 = new Vector3(psLocalScaleValue,
                    psLocalScaleValue,
                    psLocalScaleValue);
                foreach (ParticleSystem ps in particleSystems)
                {
                    ps.transform.localScale = psVector3;
                }

                // Pixel-perfect rendering is switched on only while the banner runs; the FadingOut
                // branch switches it off again.
                game.dungeonRoomTransitioner.canvas.pixelPerfect = true;

                string textString = GetString("LevelUp_TheDungeonGrowsStronger");
                textComponent.text = textString;
                // The hidden text component gets the same string so the two stay in step.
                textComponent_hidden.text = textString;
                canvasGroup.alpha = 1.0f;

                parentCanvasScaler.enabled = true;
                timer.SetNewDuration(delayDuration);

                // The object is activated before the direct Update call so the first state check
                // runs this frame instead of the next.
                SetActiveIfNeeded();
                Update();
            }
        }

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
        }

        void Update()
        {
            switch (state)
            {
                case IntermissionPanelState.InitialDelay:
                    {
                        if (timer.IsDone)
                        {
                            state = IntermissionPanelState.FadingIn;
                            // The sound plays at the moment the fade begins, not when BeginShowing
                            // is called.
                            float useFadeDuration = fadeDuration;
                            timer.SetNewDuration(useFadeDuration);
                            bellScrape.PlaySoundEffect();
                        }
                        break;
                    }

                case IntermissionPanelState.FadingIn:
                    {
                        // Alpha is taken from the timer's smoothed remaining fraction each frame,
                        // so it changes along an eased curve.
                        canvasGroup.alpha = timer.PercentageRemainingSmoothStep;

                        if (timer.IsDone)
                        {
                            state = IntermissionPanelState.Showing;
                            timer.SetNewDuration(showDuration);
                        }
                        break;
                    }

                case IntermissionPanelState.Showing:
                    {
                        if (timer.IsDone)
                        {
                            state = IntermissionPanelState.FadingOut;
                            timer.SetNewDuration(fadeDuration);
                        }
                        break;
                    }

                case IntermissionPanelState.FadingOut:
                    {
                        // The fade-out uses the smoothed done fraction, the opposite curve to the
                        // one used while fading in.
                        canvasGroup.alpha = timer.PercentageDoneSmoothStep;

                        if (timer.IsDone)
                        {
                            game.dungeonRoomTransitioner.canvas.pixelPerfect = false;
                            parentCanvasScaler.enabled = false;
                            gameObject.SetInactiveIfNeeded();
                            // Done is not Null, so BeginShowing ignores later calls unless the
                            // state is set back to Null.
                            state = IntermissionPanelState.Done;
                        }

                        break;
                    }
            }
        }
    }
}
