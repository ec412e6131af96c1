/*
 * Fades a canvas group in over a set duration and quits the application when the fade ends.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class GameState_FadingOutToExitApp : GameState
    {
        [Header("Game State: Fading Out to Exit App")]
        public Timer timer = new Timer();
        public float fadeOutDuration;
        public CanvasGroup canvasGroup;

        public override void _OnBecameCurrentState()
        {
            platform.OnBegunFadingOutToExitApp();

            enabled = true;

            // Unscaled time keeps the fade running even when timeScale is 0.
            timer.useUnscaledTime = true;
            timer.SetNewDuration(fadeOutDuration);

            canvasGroup.SetActiveIfNeeded();

            // Update is called once directly so the first alpha is applied in the same frame,
            // before the next regular Update.
            Update();
        }

        void Update()
        {
            canvasGroup.alpha = Mathf.SmoothStep(0, 1, timer.PercentageDone);

            if (timer.IsDone)
            {
                if (session)
                {
                    session.LogAction(SessionActionID.QuittedApp);
                }
                
                Application.Quit();
            }
        }
    }
}
