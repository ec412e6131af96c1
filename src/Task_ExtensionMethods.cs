/*
 * Derives display text, sprites and progress figures for a task from two sources: the progress
 * entry kept per task id in game.account.dict_taskProgress, and the TaskProfile found by id in
 * db.dict_taskProfiles. Completion, meaning the saved value has reached maxValue, picks between
 * the pre-earned and post-earned subtitle, sprite, description and earned sentence.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;




namespace Tallowmere2
{
    public partial class Task
    {
        /// <summary>
        /// Puts the name on the first line inside rich-text size and colour tags, then adds the
        /// description for the current completion state.
        /// </summary>
        public string TitleAndDescriptionForAchievementBanner {
            get {
                StringBuilder builder = New.StringBuilder();
                builder.Add ("<size=16><color=#00ccff>");
                builder.Add (Name);
                builder.Add ("</color></size>");
                builder.AddNewLine();
                builder.Add (AppropriateDescription);
                return builder.ToString();
            }
        }

        public bool IsIncremental {
            get {
                return this.UsesProgressBar;
            }
        }
        /// <summary>
        /// True when maxValue exceeds 1, for example ShieldMastery with 1000. Tasks with a target
        /// of 1 show no bar.
        /// </summary>
        public bool UsesProgressBar {
            get {
                return (maxValue > 1);
            }
        }

        const string slash = " / ";



        /// <summary>
        /// Creates and stores an empty TaskProgress on first access, so even a plain read of
        /// CurrentValue or IsCompleted adds an entry to the account's dictionary.
        /// </summary>
        private TaskProgress Progress {
            get {
                Dictionary<TaskID, TaskProgress> dict = game.account.dict_taskProgress;
                TaskProgress progress;
                if (dict.ContainsKey(id) == false) {
                    progress = new TaskProgress (id);
                    dict.Add (id, progress);
                } else {
                    progress = dict[id];
                }
                return progress;
            }
        }

        public int CurrentValue {
            get {
                return this.Progress.currentValue;
            }
        }

        public void SetCurrentValue (int newValue)
        {
            Progress.SetCurrentValue (newValue, this);
        }

        /// <summary>
        /// A plain float ratio: 250 blocks toward 1000 gives 0.25.
        /// </summary>
        public float PercentageDone {
            get {
                return (float)this.Progress.currentValue / (float)maxValue;
            }
        }

        public bool IsCompleted {
            get {
                return Progress.currentValue >= maxValue;
            }
        }



        public string AppropriateSubtitle {
            get {
                if (this.IsCompleted) {
                    return CanvasMenu.WrapStringAsGreen (this.Profile.PostEarnedSubtitle);
                } else {
                    return CanvasMenu.WrapStringAsGrey (this.Profile.PreEarnedSubtitle);
                }
            }
        }
        public Sprite AppropriateSprite {
            get {
                if (this.IsCompleted) {
                    // Return post earned sprite.
                    return this.Profile.sprite_postEarned;
                } else {
                    // Return pre earned sprite.
                    return this.Profile.sprite_preEarned;
                }
            }
        }
        public TaskProfile Profile {
            get {
                // The indexer throws KeyNotFoundException when no profile exists for this id.
                return db.dict_taskProfiles[id];
            }
        }




        public string Name {
            get {
                return Profile.Name;
            }
        }
        public string RightPanelSubtitle {
            get {
                TaskProfile profile = Profile;

                StringBuilder builder = New.StringBuilder (GetString("Achievement_Achievement"));
                builder.Add (slash);
                // Prefers the singular category string when the profile has one and otherwise uses
                // the category item group. The result reads as the localised achievement word,
                // then " / ", then the category.
                if (profile.languageString_singularCategory) {
                    builder.Add (profile.languageString_singularCategory.LocalisedString);
                } else {
                    builder.Add (profile.categoryItemGroup.LocalisedString);
                }
                return builder.ToString();
            }
        }
        const string date = "[date]";
        public string AppropriateEarnedSentence {
            get {
                if (this.IsCompleted) {
                    // Converts the stored completion timestamp and puts the localised date in
                    // place of the [date] token.
                    DateTime dateCompleted = App.UnixTimestampToDateTime (Progress.unixTimestamp_dateCompleted);

                    StringBuilder builder = New.StringBuilder (GetString("Achievement_EarnedOnDate"));
                    string theDateStr = game.CurrentLanguage.GetDateStringForGameStruct (dateCompleted);
                    builder.Replace (date, theDateStr);

                    return CanvasMenu.WrapStringAsGreen (builder.ToString());
                } else {
                    return CanvasMenu.WrapStringAsGrey (GetString("Achievement_NotYetEarned"));
                }
            }
        }
        public string AppropriateDescription {
            get {
                if (!this.IsCompleted) {
                    return this.PreEarnedDescription;
                } else {
                    return this.PostEarnedDescription;
                }
            }
        }
        public string PreEarnedDescription {
            get {
                return Profile.PreEarnedDescription;
            }
        }
        public string PostEarnedDescription {
            get {
                return Profile.PostEarnedDescription;
            }
        }
    }
}
