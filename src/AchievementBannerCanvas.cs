/*
 * Feeds achievement tasks one at a time to a single AchievementBanner. ShowBannerForTask sends a
 * task straight to the banner unless the banner is becoming visible or showing; in that case the
 * task is queued in arrival order. Update takes the oldest queued task once the banner is fading
 * out or done, and deactivates this canvas when the banner is done and nothing is queued. The
 * banner calls OnBannerIsFadingOut so that check runs at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class AchievementBannerCanvas : TallowBehaviour
    {
        [Header("Achievement Banner Canvas")]
        [SerializeField] AchievementBanner banner;
        /// <summary>
        /// One-shot override: the next task is shown immediately even if a banner is on screen, and
        /// the flag is then cleared.
        /// </summary>
        public bool forceUpdateNow;

        [Header("Assigned @ Runtime")]
        public List<Task> tasksToShow = new List<Task>();

        public void OnAppAwake()
        {
            SetInactiveIfNeeded();
        }

        public void ShowBannerForTask(Task task)
        {
            if (forceUpdateNow)
            {
                forceUpdateNow = false;
                ShowTask(task);
                return;
            }

            //Queue it...
            if (banner.IsBecomingVisibleOrShowing)
            {
                tasksToShow.Add(task);
                return;
            }
            else ShowTask(task);
        }

        void ShowTask(Task task)
        {
            SetActiveIfNeeded();
            banner.ShowTask(task);
        }

        void Update()
        {
            if (banner.IsBecomingVisibleOrShowing)
                return;

            //If the banner isn't showing...
            if (banner.IsFadingOutOrDone && tasksToShow.Count > 0)
            {
                Task nextTask = tasksToShow[0];
                // Removing index 0 makes the queue first-in, first-out.
                tasksToShow.RemoveAt(0);
                ShowTask(nextTask);
                return;
            }
            if (banner.IsDone)
            {
                // Only reached when the queue is empty and the banner has finished. ShowTask
                // reactivates the canvas for the next task.
                gameObject.SetActive(false);
                return;
            }
        }

        public void OnBannerIsFadingOut()
        {
            Update();
        }
    } 
}
