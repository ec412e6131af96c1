/*
 * Game state for an unrecoverable error. When added, it lowers the frame rate, keeps the app
 * running in the background, shows a localised error alert and starts a 30-second countdown in
 * unscaled time. Update keeps the game paused, refreshes the alert text every half second with
 * feedback submission progress and the remaining seconds, and quits the app when the countdown
 * ends.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public class GameState_ForceQuittingDueToError : GameState
    {
        // ReSharper disable FieldCanBeMadeReadOnly.Global

        [Header("Force Quitting Due To Error – Assigned @ Runtime")]
        public Timer timer = new Timer();
        public Timer infoTimer = new Timer();

        // ReSharper restore FieldCanBeMadeReadOnly.Global

        private string catastrophicDescription;

        private const float InfoTimerRate = 0.5f;

        private void Awake()
        {
            // Disabled until the state is added to the stack, so Update does not run on load.
            enabled = false;
        }

        public override void OnAddedToStack()
        {
            bool doAppliesOnPause = true;
            // The frame rate drops to 15 and vertical sync is turned off while the error is shown.
            App.SetTargetFrameRate(15, doAppliesOnPause);
            
            Application.runInBackground = true;
            VerticalSync.SetState(VerticalSyncState.Off);
            
            //alerts

            string title = GetString("Error_Meowzers");

            // Stored so each refresh of the alert can rebuild its text from the same base
            // description.
            catastrophicDescription = new StringBuilder(GetString("Error_ACatastrophicErrorHasOccurred"))
                .AddNewLine()
                .Add(GetString("Error_AllFelinesInvolvedHaveBeenSacked"))
                .AddNewLine()
                .Add(GetString("Error_LadyTSendsHerDeepestApologies"))
                .ToString();

            var action = new Action_ForceQuitImmediately();

            var alert = new Alert(
                title,
                catastrophicDescription,
                action
            )   {
                    id = AlertID.ForceQuittingDueToError,
                    extraPaddingLines = 2,
                };
            
            alert.ShowAlert();

            timer.useUnscaledTime = true;
            timer.SetNewDuration(30);

            infoTimer.useUnscaledTime = true;
            infoTimer.SetNewDuration(InfoTimerRate);
            
            // The countdown is written into the alert at once, before the first half-second
            // refresh.
            UpdateAlertBoxInfo();

            Update();
            this.EnableBehaviourIfNeeded();
        }

        void Update()
        {
            // timeScale is forced to 0 every frame, so nothing driven by scaled time can resume,
            // while the unscaled timers here keep counting.
            Time.timeScale = 0;

            if (timer.IsDone)
            {
                if (session)
                {
                    session.LogAction(SessionActionID.QuittedApp);
                }

                Application.Quit();
            }
            else
            {
                if (infoTimer.IsDone)
                {
                    // The info timer is restarted on each refresh, giving one alert update every
                    // 0.5 seconds.
                    infoTimer.SetNewDuration(InfoTimerRate);
                    UpdateAlertBoxInfo();
                }
            }
        }

        private void UpdateAlertBoxInfo()
        {
            var currentAlert = alertBox.currentAlert;

            // Only this state's error alert is updated; if another alert is current, nothing
            // changes.
            if (currentAlert != null && currentAlert.id == AlertID.ForceQuittingDueToError)
            {
                var stringBuilder = new StringBuilder(catastrophicDescription).AddDoubleNewLine();
                
                bool addedSpacing = false;
                bool addNewSentence = true;
                
                // Submission progress is shown only when error sharing is enabled. While
                // submission is in progress the countdown line is hidden; once it has finished,
                // both the progress and the countdown appear.
                if (game.option_shareErrorsWithDev.IsEnabled)
                {
                    var feedbackSubmitter = device.feedbackSubmitter;
                    
                    if (feedbackSubmitter.IsSubmittingOrFinishedSubmitting)
                    {
                        addNewSentence = false;

                        var tempStringBuilder = new StringBuilder();
                        tempStringBuilder.Add(feedbackSubmitter.SubmissionProgressString);
                        
                        stringBuilder.Add(tempStringBuilder.WrapAsBlue());
                        addedSpacing = true;
                    }
                    if (feedbackSubmitter.HasFinishedSubmitting)
                    {
                        addNewSentence = true;
                    }
                }

                if (addNewSentence)
                {
                    // A blank line separates the progress text from the countdown only when
                    // progress was added.
                    if (addedSpacing)
                    {
                        stringBuilder.AddDoubleNewLine();
                    }

                    var tempStringBuilder = new StringBuilder();
                    
                    // Seconds are rounded up and held at 1 or more. So 29.2 seconds remaining
                    // shows 30, and 0.3 remaining shows 1, which uses the singular string.
                    int timeRemainingWholeSeconds = Mathf.CeilToInt(timer.SecondsRemaining);

                    if (timeRemainingWholeSeconds <= 1)
                    {
                        timeRemainingWholeSeconds = 1;
                    }

                    if (timeRemainingWholeSeconds == 1)
                    {
                        tempStringBuilder.Add(GetString("Error_QuittingIn1Second"));
                    }
                    else
                    {
                        // The plural string carries a [x] placeholder, which is replaced with the
                        // whole seconds.
                        tempStringBuilder.Add(GetString("Error_QuittingInXSeconds"))
                            .Replace("[x]", timeRemainingWholeSeconds.ToString())
                            ;
                    }
        
                    tempStringBuilder.WrapAsGrey();
                    
                    stringBuilder.Add(tempStringBuilder);
                }

                alertBox.UpdateAlertDescription(stringBuilder.ToString());
            }
        }
    }
}
