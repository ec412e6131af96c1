/*
 * Data for one alert-box entry plus its show and dismiss hooks. An alert carries either one or two
 * button actions, or a delayed action with its own unscaled timer, and ShowAlert hands it to the
 * alert box. OnStartedShowing pushes the corresponding game state if it is not already on the
 * stack. OnAboutToBeDismissed runs the dismiss action and then removes that state.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
    public class Alert : TallowClass
    {
        /// <summary>
        /// Tag used to find alerts of one kind, for example when all skip-cutscene prompts are
        /// cleared through ClearAlertsWithID.
        /// </summary>
        public AlertID id;

        public string title;
        public string description;
        public bool returnToTitleScreenInsteadOfClosing;
        public bool FORCE_RETURN_TO_TITLE_SCREEN;

        public Action actionA;
        public Action actionB;

        public Action delayedAction;
        public Timer timer;

        public Action onDismissedAction;

        public GameState correspondingGameState;

        public CheckmarkPosition checkmarkPosition;
        public byte extraPaddingLines;
        public bool showSignInContainer;
        public bool showTitleIcon;
        public Alert(string newTitle, string newDescription, Action newActionA)
        {
            title = newTitle;
            description = newDescription;
            actionA = newActionA;
        }
        public Alert(string newTitle, string newDescription, Action newActionA, Action newActionB)
        {
            title = newTitle;
            description = newDescription;
            actionA = newActionA;
            actionB = newActionB;
        }
        /// <summary>
        /// Timed alerts set no button actions. The timer is created here with unscaled time and the
        /// given duration, such as 0.75 seconds for the room save step.
        /// </summary>
        public Alert(string newTitle, string newDescription, Action newDelayedAction, float delayDuration)
        {
            title = newTitle;
            description = newDescription;
            delayedAction = newDelayedAction;
            timer = new Timer();
            timer.useUnscaledTime = true;
            timer.SetNewDuration(delayDuration);
        }

        public static void ShowSimpleAlert(string newTitle, string newMessage)
        {
            // Passes null as the second action, so the simple alert has only the dismiss-OK
            // action.
            Alert alert = new Alert(newTitle, newMessage, Game.Global._alertBox.action_dismissAlert_ok, null);
            alert.ShowAlert();
        }
        public static void ShowSimpleAlert_InternetRequired()
        {
            Database dbRef = Database.Global;
            string title = dbRef._GetString("Internet_InternetRequired");
            string message = New.StringBuilder(dbRef._GetString("Network_YourDeviceAppearsToBeOffline")).AddDoubleNewLine().Add(dbRef._GetString("Internet_PleaseCheckYourInternetConnectionAndTryAgain")).ToString();
            ShowSimpleAlert(title, message);
        }

        public void ShowAlert()
        {
            alertBox.ShowAlert(this);
        }

        public void OnStartedShowing()
        {
            if (correspondingGameState && !correspondingGameState.IsOnStack)
            {
                correspondingGameState.AddToStack();
            }
        }
        public void OnAboutToBeDismissed()
        {
            // The dismiss action runs before the game state is removed, so it still executes while
            // that state is on the stack.
            if (onDismissedAction != null)
            {
                onDismissedAction.ExecuteAction();
            }
            if (correspondingGameState != null)
            {
                correspondingGameState.RemoveFromStack();
            }
        }

        public bool ShowCheckmark
        {
            get
            {
                return checkmarkPosition != CheckmarkPosition.Hidden;
            }
        }
        
        /// <summary>
        /// True when either flag is set; SAVE.GAME sets the first flag from its argument.
        /// </summary>
        public bool MakesAppReturnToTitleScreen
        {
            get
            {
                return returnToTitleScreenInsteadOfClosing || FORCE_RETURN_TO_TITLE_SCREEN;
            }
        }
    }
}
