/*
 * Menu entries that display information in the menu's right panel: connected or supported
 * controllers, one leaderboard entry with page navigation, a skill, a task, and a version's notes.
 * Four of the five show no confirm buttons. The leaderboard entry uses its two confirm buttons as
 * previous and next page, and its refresh button opens the entry's user profile. The skill and
 * task entries show a sprite at a 48-unit item height and have the canvas menu prepare the right
 * panel for them.
 */
using System;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Lists the connected controllers, or the supported controller names when none are connected.
    /// </summary>
    [Serializable]
    public class Action_ViewControllerInfo : Action
    {
        public override string Title
        {
            get
            {
                return GetString("Controller_ControllerInfo");
            }
        }

        public override string Description
        {
            get
            {
                // Only devices with usesGlyphs are listed. If controllers are connected but none
                // uses glyphs, the text is just the header sentence.
                if (game.TotalControllersConnected > 0)
                {
                    StringBuilder description = New.StringBuilder(GetString("Controller_TheFollowingControllersAreConnected")).AddDoubleNewLine();
                    foreach (InputDevice inputDevice in game.inputDevices)
                    {
                        if (inputDevice.usesGlyphs)
                        {
                            description.Add(game.CurrentLanguage.bulletAndSpace.WrapAsGrey()).Add(inputDevice.Name);
                            // When the device has an InControl counterpart, its Meta is added in
                            // parentheses after the name; otherwise only the name is shown.
                            InControl.InputDevice incontrolDevice = inputDevice.inControlInputDevice;
                            if (incontrolDevice != null)
                            {
                                description.Add(game.CurrentLanguage.singleSpace).Add("(").Add(incontrolDevice.Meta).Add(")");
                            }
                            description.AddNewLine();
                        }
                    }
                    return description.ToString();
                }
                else
                {
                    StringBuilder description = New.StringBuilder(GetString("Controller_NoControllersAreConnected"));
                    string[] supportedControllerNames = platform.supportedControllerLocalisedNames;
                    // The supported names are cached on the platform. They are read from
                    // SupportedControllerLocalisedNames whenever Has.Length finds the cached array
                    // empty, and reused afterwards. If that property also yields no names, the
                    // text ends after the no-controllers sentence and the lookup repeats on the
                    // next read.
                    if (!Has.Length(supportedControllerNames))
                    {
                        platform.supportedControllerLocalisedNames = platform.SupportedControllerLocalisedNames;
                    }
                    supportedControllerNames = platform.supportedControllerLocalisedNames;
                    if (Has.Length(supportedControllerNames))
                    {
                        // The size-6 blank lines make a smaller gap between the heading and the
                        // bulleted names.
                        description.AddDoubleNewLine().Add(GetString("Controller_SupportedControllersInclude")).Add("<size=6>\n\n</size>");
                        string bulletString = game.CurrentLanguage.bulletAndSpace.WrapAsGrey();
                        for (int i = 0; i < supportedControllerNames.Length; i++)
                        {
                            description.Add(bulletString).Add(supportedControllerNames[i]).AddNewLine();
                        }
                    }
                    return description.ToString();
                }
            }
        }

        /// <summary>
        /// A scrollbar is offered only in the no-controllers case, which is the case that carries
        /// the supported-names list.
        /// </summary>
        public override bool ShowScrollbarIfNeeded
        {
            get
            {
                return game.TotalControllersConnected <= 0;
            }
        }

        public override byte TotalConfirmButtonsToShow
        {
            get
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Shows one leaderboard entry. Its confirm buttons page through the leaderboard, and its
    /// refresh button opens the entry's user profile.
    /// </summary>
    public class Action_ViewLeaderboardEntry : Action
    {
        private LeaderboardEntry entry;

        /// <summary>
        /// Cache for the profile-opening action; it stays null until RefreshButtonAction is first
        /// read.
        /// </summary>
        private Action refreshButtonAction;

        public Action_ViewLeaderboardEntry(LeaderboardEntry newEntry)
        {
            entry = newEntry;
        }

        public override bool ShowLeaderboardEntry
        {
            get
            {
                return true;
            }
        }
        public override bool ShowRefreshButton
        {
            get
            {
                return true;
            }
        }
        public override string RefreshButtonText
        {
            get
            {
                return GetString("Leaderboards_ViewProfile");
            }
        }
        public override Action RefreshButtonAction
        {
            get
            {
                // Built on the first read and reused afterwards, so every read returns the same
                // action for this entry.
                if (refreshButtonAction == null)
                {
                    refreshButtonAction = new Action_OpenSteamUserProfile(entry.steamUser);
                }
                return refreshButtonAction;
            }
        }

        public override void PrepRightPanelForMode()
        {
            canvasMenu.PrepRightPanelForMode_ViewLeaderboardEntry();
        }

        /// <summary>
        /// Exposes the stored entry for the right panel, which is set to show a leaderboard entry
        /// because ShowLeaderboardEntry is true.
        /// </summary>
        public override LeaderboardEntry LeaderboardEntry
        {
            get
            {
                return entry;
            }
        }

        public override byte TotalConfirmButtonsToShow
        {
            get
            {
                return 2;
            }
        }

        public override string ConfirmText
        {
            get
            {
                return GetString("Leaderboards_PreviousPage");
            }
        }
        public override string ConfirmText_Secondary
        {
            get
            {
                return GetString("Leaderboards_NextPage");
            }
        }

        /// <summary>
        /// While a fetch runs, both buttons are dimmed. At pageToFetch 0 the previous-page button
        /// is dimmed, and the next-page button dims once the fetcher reports reachedLastPage.
        /// </summary>
        public override bool DimConfirmButton
        {
            get
            {
                LeaderboardEntryFetcher fetcher = platform.leaderboardEntryFetcher;
                return fetcher.IsFetching || fetcher.pageToFetch <= 0;
            }
        }
        public override bool DimConfirmButton_Secondary
        {
            get
            {
                LeaderboardEntryFetcher fetcher = platform.leaderboardEntryFetcher;
                return fetcher.IsFetching || fetcher.reachedLastPage;
            }
        }

        /// <summary>
        /// The primary confirm goes to the previous page and the secondary to the next page,
        /// matching ConfirmText and ConfirmText_Secondary.
        /// </summary>
        public override void ExecuteAction()
        {
            platform.leaderboardEntryFetcher.FetchPreviousPage();
        }
        public override void ExecuteAction_Secondary()
        {
            platform.leaderboardEntryFetcher.FetchNextPage();
        }
    }

    /// <summary>
    /// Shows one skill, using its profile icon as the sprite; the right panel is prepared from the
    /// skill itself.
    /// </summary>
    public class Action_ViewSkill : Action
    {
        private Skill skill;

        public Action_ViewSkill(Skill newSkill)
        {
            skill = newSkill;
        }

        public override Skill Skill
        {
            get
            {
                return skill;
            }
        }
        public override string Title
        {
            get
            {
                return skill.Name;
            }
        }
        public override byte TotalConfirmButtonsToShow
        {
            get
            {
                return 0;
            }
        }

        public override bool ShowSkillSprite
        {
            get
            {
                return true;
            }
        }
        public override Sprite SkillSprite
        {
            get
            {
                return skill.Profile.icon;
            }
        }
        /// <summary>
        /// Same 48-unit item height as Action_ViewTask.
        /// </summary>
        public override float MenuItemHeight
        {
            get
            {
                return 48f;
            }
        }

        public override void PrepRightPanelForMode()
        {
            canvasMenu.PrepRightPanelForMode_Skill(skill);
        }
    }

    /// <summary>
    /// Shows one task whose subtitle, checkmark, description and sprite all come from the task. A
    /// completed task shows its post-earned description and any other task its pre-earned one.
    /// </summary>
    public class Action_ViewTask : Action
    {
        private Task task;

        public Action_ViewTask(Task newTask)
        {
            task = newTask;
        }

        public override string Title
        {
            get
            {
                return task.Name;
            }
        }
        public override bool UsesSubtitle
        {
            get
            {
                return true;
            }
        }
        public override string Subtitle
        {
            get
            {
                return task.AppropriateSubtitle;
            }
        }
        /// <summary>
        /// The checkmark follows IsCompleted, the same test that picks the description below.
        /// </summary>
        public override bool ShowSubtitleCheckmark
        {
            get
            {
                return task.IsCompleted;
            }
        }
        public override string Description
        {
            get
            {
                if (task.IsCompleted)
                {
                    return task.PostEarnedDescription;
                }
                else
                {
                    return task.PreEarnedDescription;
                }
            }
        }
        public override byte TotalConfirmButtonsToShow
        {
            get
            {
                return 0;
            }
        }

        public override bool ShowSkillSprite
        {
            get
            {
                return true;
            }
        }
        public override Sprite SkillSprite
        {
            get
            {
                return task.AppropriateSprite;
            }
        }
        public override float MenuItemHeight
        {
            get
            {
                return 48f;
            }
        }

        public override void PrepRightPanelForMode()
        {
            canvasMenu.PrepRightPanelForMode_Task(task);
        }
    }

    /// <summary>
    /// Shows one version's notes with a scrollbar and no confirm buttons. The list title and the
    /// right-panel title use two different version string helpers.
    /// </summary>
    public class Action_ViewVersionNotes : Action
    {
        private Version version;

        public override byte TotalConfirmButtonsToShow
        {
            get
            {
                return 0;
            }
        }

        public Action_ViewVersionNotes(Version newVersion)
        {
            version = newVersion;
        }

        public override bool ShowScrollbarIfNeeded
        {
            get
            {
                return true;
            }
        }
        public override string Title
        {
            get
            {
                return version.GetString_XXX(true);
            }
        }
        public override string RightPanelTitle
        {
            get
            {
                return version.GetString_VersionXXX(true);
            }
        }
        public override string Description
        {
            get
            {
                // The version's date in yellow at size 16, then a blank gap, then the notes.
                return New.StringBuilder("<size=16>").Add(version.date.ToString().WrapAsYellow()).Add("</size>").AddDoubleNewLine().Add(version.Notes).ToString();
            }
        }
    }
}
