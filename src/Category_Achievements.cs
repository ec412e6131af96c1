/*
 * Lists achievement tasks, narrowed by two filter groups: task category and completion status.
 * OnAwake must run first because it builds both filter groups. The category group starts with an
 * "all" entry, followed by each distinct task group in first-seen order. The status group holds
 * Null, NotYetCompleted and Completed. OnBecameActiveCategory sets presence, adds the menu filters
 * once and builds items only when the list is empty. RebuildItems recreates the items from the
 * currently selected filters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_Achievements : Category
    {
        /// <summary>
        /// Slot 0 holds a null-group filter meaning "all", followed by one filter per distinct task
        /// group; built in OnAwake.
        /// </summary>
        private FilterGroup filterGroup_category;
        /// <summary>
        /// Three options; TaskStatus.Null means no status filtering.
        /// </summary>
        private FilterGroup filterGroup_status;

        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.Achievements; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_progress; } }
        public override TabID ParentTabID { get { return TabID.Achievements; } }
        public override bool IsAMainProgressCategory { get { return true; } }
        public override bool ShowAchievementProgressBar { get { return true; } }
        #endregion

        #region Virtual methods requiring override
        public override void RebuildItems()
        {
            this.ClearItems();
            // A null group here means the "all" filter was chosen, so the group check below is
            // skipped.
            var filteredCategoryItemGroup = filterGroup_category.CurrentFilter.CategoryItemGroup;
            var filteredTaskStatus = filterGroup_status.CurrentFilter.TaskStatus;

            foreach (var task in db.list_tasks)
            {
                var taskCategoryItemGroup = task.Profile.categoryItemGroup;

                // Reference comparison: a task passes only if its group is exactly the selected
                // group.
                if (filteredCategoryItemGroup != null && taskCategoryItemGroup != filteredCategoryItemGroup)
                    continue;

                // With Null selected, every task passes this stage; otherwise IsCompleted is read
                // once and checked against the chosen status.
                if (filteredTaskStatus != TaskStatus.Null)
                {
                    var taskIsCompleted = task.IsCompleted;

                    if (filteredTaskStatus == TaskStatus.NotYetCompleted && taskIsCompleted)
                        continue;

                    if (filteredTaskStatus == TaskStatus.Completed && !taskIsCompleted)
                        continue;
                }

                var categoryItem = this.CreateCategoryItem("task", new Action_ViewTask(task));
                // Each item is grouped by its task's own group, so even with "all" selected the
                // list stays sectioned by group.
                categoryItem.itemGroup = taskCategoryItemGroup;
            }
        }

        public override void OnAwake()
        {
            // Category FilterGroup
            var listCategoryItemGroups = new List<CategoryItemGroup>();
            foreach (var task in db.list_tasks)
            {
                var categoryItemGroup = task.Profile.categoryItemGroup;
                // Drops duplicates and keeps first-seen order. For example, tasks in groups A, B,
                // A yield [A, B], which becomes the filters [all, A, B].
                if (listCategoryItemGroups.Contains(categoryItemGroup))
                    continue;

                listCategoryItemGroups.Add(categoryItemGroup);
            }

            // One extra slot for the leading "all" filter; with no tasks the group holds only
            // "all".
            int count = listCategoryItemGroups.Count + 1;
            var catGroupFilters = new Filter[count];
            catGroupFilters[0] = new Filter_CategoryItemGroup(null); // First element is empty, which is interpreted to mean the overall group "ALL"

            for (int i = 1; i < count; i++)
            {
                // Shifted by one because slot 0 is taken by "all".
                var catGroup = listCategoryItemGroups[i - 1];
                catGroupFilters[i] = new Filter_CategoryItemGroup(catGroup);
            }
            filterGroup_category = new FilterGroup(db.GetLanguageString("Achievement_Category"), catGroupFilters, FilterGroupType.Achievements);

            // Status FilterGroup
            var statusFilters = new Filter[]
            {
                new Filter_TaskStatus(TaskStatus.Null),
                new Filter_TaskStatus(TaskStatus.NotYetCompleted),
                new Filter_TaskStatus(TaskStatus.Completed),
            };
            filterGroup_status = new FilterGroup(db.GetLanguageString("Achievement_Status"), statusFilters, FilterGroupType.Achievements);
        }

        public override void OnBecameActiveCategory()
        {
            // Demo builds skip the stats-not-received alert.
            if (!app.isDemo)
            {
                if (platform.taskProgressManager != null)
                    platform.taskProgressManager.ShowAlertIfStatsHaveNotBeenReceived();
            }

            #region Special Presence
            if (platform.richPresenceModule != null)
                platform.richPresenceModule.SetBasicPresence(BasicPresence.ViewingAchievements);
            #endregion

            canvasMenu.PrepForMenuFilterGroup(filterGroup_status);
            // Filters are created only when the canvas has none, so reactivating the category does
            // not add duplicate filter controls.
            if (!canvasMenu.HasMenuFilters)
            {
                canvasMenu.CreateMenuFilter(filterGroup_category, this);
                canvasMenu.CreateMenuFilter(filterGroup_status, this);
            }

            canvasMenu.FilterLoadingSoul.SetInactiveIfNeeded();
            canvasMenu.menuItemsCanvasGroup.DisableBehaviourIfNeeded();

            // Items persist between activations; only an empty list triggers a rebuild here.
            if (items.Count == 0)
                RebuildItems();
        }

        public override string EmptyCategoryMessage
        {
            get { return GetString("Achievement_NoAchievementsMatchCurrentFilters"); }
        }
        #endregion
    }
}
