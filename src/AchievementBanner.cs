/*
 * Shows one achievement banner at a time through a small state machine run in Update. ShowTask
 * fills in the text and sprite, sizes the padding to fit the text, starts the slide-in lerp and
 * enters BecomingVisible. Update then moves through BecomingVisible (0.5s), Showing (6s) and
 * FadingOut (0.8s), and finally reaches Null and deactivates the GameObject. On entering FadingOut
 * it calls game.achievementBannerCanvas.OnBannerIsFadingOut, so a queued banner can take over
 * while this one is still fading.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class AchievementBanner : TallowBehaviour
    {
        [Header("Achievement Banner")]
        public Text text_achievementEarned;

        public Text text_titleAndDescription_hidden;
        public Text text_titleAndDescription_visible;
        public RectTransform rectTransform_titleAndDescription_visible;
        public RectTransform rectTransformForPadding;

        public Image image;

        public CanvasGroup canvasGroup;
        public AnchoredPositionLerper positionLerper;

        [Header("Assigned @ Runtime")]
        public AchievementBannerState state;
        /// <summary>
        /// One timer serves every phase: each transition calls SetNewDuration with that phase's
        /// length, and Update checks IsDone.
        /// </summary>
        public Timer timer = new Timer();

        #region Constants
        const float becomingVisibleDuration = 0.5f;
        const float showingDuration = 6f;
        const float fadingOutDuration = 0.8f;
        /// <summary>
        /// Floor for the padding height, so a short one-line text still gives a banner at least
        /// this tall.
        /// </summary>
        const float minHeight = 90f;
        #endregion

        #region Computed Properties
        public bool IsBecomingVisibleOrShowing { get { return state == AchievementBannerState.BecomingVisible || state == AchievementBannerState.Showing;} }
        /// <summary>
        /// Counts FadingOut as free, which is what lets the canvas start the next queued task
        /// before the fade finishes.
        /// </summary>
        public bool IsFadingOutOrDone { get { return state == AchievementBannerState.Null || state == AchievementBannerState.FadingOut; } }
        public bool IsDone { get { return state == AchievementBannerState.Null; } }
        #endregion

        /// <summary>
        /// Can be called while a previous banner is fading out: alpha is set back to 1 and the
        /// state machine restarts from BecomingVisible.
        /// </summary>
        public void ShowTask(Task task)
        {
            SetActiveIfNeeded();

            //Set strings...
            text_achievementEarned.text =  GetString("Achievement_AchievementEarned").ToUpper();
            string titleAndDescription = task.TitleAndDescriptionForAchievementBanner;
            // The hidden and visible Text fields get the same string.
            text_titleAndDescription_hidden.text = titleAndDescription;
            text_titleAndDescription_visible.text = titleAndDescription;

            //Resize padding...
            Canvas.ForceUpdateCanvases(); //We need this for the textheight to be accurate!
            float titleTextHeight = rectTransform_titleAndDescription_visible.rect.height;
            Vector2 paddingSize = rectTransformForPadding.sizeDelta;
            // Padding is the text height plus 35, clamped to minHeight. A 40-unit text gives 75,
            // which is raised to 90; an 80-unit text gives 115, which is kept.
            paddingSize.y = titleTextHeight + 35;
            if (paddingSize.y < minHeight)
                paddingSize.y = minHeight;
            rectTransformForPadding.sizeDelta = paddingSize;

            //Set image...
            image.sprite = task.AppropriateSprite;

            //Start lerping...
            positionLerper.BeginLerping(becomingVisibleDuration);
            
            //Other...
            canvasGroup.alpha = 1f;
            state = AchievementBannerState.BecomingVisible;
            timer.SetNewDuration(becomingVisibleDuration);
            // Runs one state check right away instead of waiting for the next frame's Update.
            Update();
        }

        void Update()
        {
            switch (state)
            {
                case AchievementBannerState.BecomingVisible: 

                    if (timer.IsDone)
                    {
                        // Returning after a transition means the new phase's timer is first
                        // checked on the next Update.
                        state = AchievementBannerState.Showing;
                        timer.SetNewDuration(showingDuration);
                        return;
                    }

                    break;

                case AchievementBannerState.Showing:

                    if (timer.IsDone)
                    {
                        state = AchievementBannerState.FadingOut;
                        timer.SetNewDuration(fadingOutDuration);
                        // The state is already FadingOut when the canvas is notified, so its
                        // IsBecomingVisibleOrShowing check fails and it can pull the next queued
                        // task at once.
                        game.achievementBannerCanvas.OnBannerIsFadingOut();
                        return;
                    }

                    break;

                case AchievementBannerState.FadingOut:

                    //Set alpha...
                    float alpha = timer.PercentageRemainingSmoothStep;
                    canvasGroup.alpha = alpha;

                    if (timer.IsDone)
                    {
                        state = AchievementBannerState.Null;
                        // Deactivating stops Update from running. The Null state makes IsDone
                        // true, so the canvas can then shut itself off.
                        gameObject.SetActive(false);
                    }

                    break;
            }
        }
    }
}
