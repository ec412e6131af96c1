/*
 * Runs the in-game feedback dialog: the player picks one of three feedback types, types a message,
 * optionally ticks the debug-data checkbox, then closes or submits. ShowFeedbackWindow lazily
 * clones the first type button into the other two and creates the close and submit actions on
 * first use, then fades the panel in. ProcessInputForPlayer handles presses. Update either feeds
 * keystrokes into the input prompt or deactivates the object once the fade has stopped and the
 * feedback game state has left the stack. The selected button's index in feedbackTypeButtons
 * decides the feedback type and every type-specific string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace Tallowmere2
{
    public class FeedbackWindow : TallowBehaviour
    {
        [Header("Feedback Window")]
        public Button[] feedbackTypeButtons;
        public Text text_textboxTitle;
        public InputPrompt inputPrompt;
        public Button button_close;
        public Button button_submit;
        public CanvasGroupLerper canvasGroupLerper;
        public Sprite sprite_idea;
        public Sprite sprite_bug;
        public Color color_button0_background_hovered;
        public Color color_button1_background_hovered;
        public Color color_button2_background_hovered;
        public Color color_button0_burlapBackground;
        public Color color_button1_burlapBackground;
        public Color color_button2_burlapBackground;

        [Header("Sounds")]
        public SoundEffectProfile buttonChangeSound;
        public SoundEffectProfile openSound;
        public SoundEffectProfile closeSound;
        public SoundEffectProfile genericAlertSound;
        public SoundEffectProfile checkboxSound;

        [Header("UI Scaling")]
        public RectTransform rectTransform_mainPanel;
        public Transform uiScalingPoint_top;
        public Transform uiScalingPoint_bottom;

        [Header("Checkmark: Diagnostics")]
        public Scaler checkmark_diagnostics_scaler;
        public Text text_diagnostics_label;
        public Text text_diagnostics_description;
        public TouchArea touchArea_diagnostics;

        const float FadeDuration = 0.15f;

        [Header("Assigned @ Runtime")]
        public Button currentFeedbackTypeButton;
        /// <summary>
        /// Both actions stay null until the first ShowFeedbackWindow call creates them.
        /// </summary>
        Action action_close;
        Action action_submit;

        public void HardReset()
        {
            gameObject.SetInactiveIfNeeded();
        }

        void Start()
        {
            inputPrompt.Clear();
        }

        public void OnLanguageChanged()
        {
            float newWidth = game.CurrentLanguage.feedbackWindow_width;
            var newSizeDelta = rectTransform_mainPanel.sizeDelta;
            // A language width of zero or less falls back to 540; for example, 0 gives 540 and 620
            // stays 620.
            newSizeDelta.x = newWidth > 0 ? newWidth : 540;
            rectTransform_mainPanel.sizeDelta = newSizeDelta;
        }

        public GameClientFeedback BuildManualFeedback()
        {
            byte[] serializedDebugLog = null;

            // The type, the text and the checkbox state are read at the moment this is called,
            // from the current button, the input prompt and the checkmark.
            return new GameClientFeedback(CurrentFeedbackType, Words, serializedDebugLog, OkayToSendDebugData);
        }

        GameClientFeedbackType CurrentFeedbackType
        {
            get
            {
                // An index of -1, meaning no button is selected, falls through to Null.
                switch (CurrentButtonIndex)
                {
                    case 0: return GameClientFeedbackType.Manual_GeneralFeedback;
                    case 1: return GameClientFeedbackType.Manual_IdeaOrSuggestion;
                    case 2: return GameClientFeedbackType.Manual_BugReport;
                    default: return GameClientFeedbackType.Null;
                }
            }
        }

        string Words
        {
            get
            {
                return inputPrompt.RealtimeInput;
            }
        }

        int CurrentButtonIndex
        {
            get
            {
                // IndexOf returns -1 when currentFeedbackTypeButton is null or not in the array,
                // and the switches in this class treat that as their default case.
                return System.Array.IndexOf(feedbackTypeButtons, currentFeedbackTypeButton);
            }
        }

        public bool FeedbackIsBugReport
        {
            get
            {
                // Index 2 is the bug-report clone created in ShowFeedbackWindow.
                return CurrentButtonIndex == 2;
            }
        }

        public bool IsShowing
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        public void ShowFeedbackWindow()
        {
            // An empty slot 1 marks the first showing. The clones, their colors and icons, and
            // both actions are set up once and kept for later showings.
            if (feedbackTypeButtons[1] == null)
            {
                //Create the other two buttons
                var originalButton = feedbackTypeButtons[0];
                originalButton.hoveredBackgroundColor = color_button0_background_hovered;
                originalButton.burlapBackground.color = color_button0_burlapBackground;

                var parentTransform = originalButton.transform.parent;

                // Cloning the first button keeps its layout and behaviour; only the language
                // string, icon and colors are replaced afterwards.
                var suggestionButton = Instantiate(originalButton, parentTransform);
                var languageString_idea = db.GetLanguageString("Feedback_IdeaOrSuggestion");
                suggestionButton.languageString = languageString_idea;
                suggestionButton.feedbackIcon.sprite = sprite_idea;
                suggestionButton.hoveredBackgroundColor = color_button1_background_hovered;
                suggestionButton.burlapBackground.color = color_button1_burlapBackground;
                feedbackTypeButtons[1] = suggestionButton;

                var bugButton = Instantiate(originalButton, parentTransform);
                var languageString_bug = db.GetLanguageString("Feedback_BugReport");
                bugButton.languageString = languageString_bug;
                bugButton.feedbackIcon.sprite = sprite_bug;
                bugButton.hoveredBackgroundColor = color_button2_background_hovered;
                bugButton.burlapBackground.color = color_button2_burlapBackground;
                feedbackTypeButtons[2] = bugButton;

                action_close = new Action_FeedbackWindow_Close();
                action_submit = new Action_FeedbackWindow_Submit();

                inputPrompt.Clear();
            }

            var systemPlayer = game.systemPlayer;

            string closeString = GetString("COMMON_Close");

            button_close.UpdateButton(systemPlayer, systemPlayer.menusGoBack, closeString, action_close);

            string submitString = GetString("Feedback_Submit");
            button_submit.UpdateButton(systemPlayer, systemPlayer.menusGoForward, submitString, action_submit);


            var inputDevice = systemPlayer.InputDevice;
            if (inputDevice && inputDevice.usesKeyboardKeys)
            {
                button_close.SetText(closeString);
                button_submit.SetText(submitString);
            }

            this.EnableBehaviourIfNeeded();
            gameObject.SetActiveIfNeeded();
            canvasGroupLerper.FadeIn(0, 1, 0.185f);
            // Input is blocked on opening; ProcessInputForPlayer and Update both check
            // inputPreventer.enabled before reading any input.
            game.inputPreventer.PreventInput();


            // The selection survives closing, so reopening keeps the last chosen type; only the
            // first showing defaults to button 0.
            if (currentFeedbackTypeButton == null)
            {
                SetCurrentButton(feedbackTypeButtons[0]);
            }

            text_diagnostics_label.text = GetString("Feedback_SendDebugData");
            text_diagnostics_description.text = New.StringBuilder(GetString("Feedback_SendDebugData_Description"))
                .AddSpace()
                .Append("<color=#8f7e66>")
                .Append(GetString("Feedback_RequiredForBugReports"))
                .AddClosingColorTag()
                .ToString();

            var topTransform = uiScalingPoint_top;
            var bottomTransform = uiScalingPoint_bottom;
            bool forceTopTransform = true;
            rectTransform_mainPanel.EnsurePanelIsVisible(topTransform, bottomTransform, forceTopTransform);

            openSound.PlaySoundEffect();
        }

        public void CloseFeedbackWindow()
        {
            closeSound.PlaySoundEffect();
            canvasGroupLerper.FadeOut(1, 0, 0.185f);
            game.inputPreventer.PreventInput();
            this.EnableBehaviourIfNeeded();
            // Enabling the behaviour and running Update now makes the deactivation check run even
            // if the behaviour had been disabled.
            Update();
        }

        void Update()
        {
            // Deactivates only when the fade has stopped and the feedback game state is no longer
            // on the stack. While either still holds, typed text keeps being read unless input is
            // blocked.
            if (!canvasGroupLerper.enabled && !db.gameState_usingFeedbackWindow.IsOnStack)
            {
                gameObject.SetInactiveIfNeeded();
            }
            else if (!game.inputPreventer.enabled)
            {
                inputPrompt.AmendRealtimeInputWithInputThisFrame();
            }
        }

        public void ProcessInputForPlayer(Player player)
        {
            var inputPreventer = game.inputPreventer;

            // Nothing is processed while input is blocked, which includes the frames right after
            // opening, closing, changing type or toggling the checkbox.
            if (inputPreventer.enabled) return;

            foreach (var button in feedbackTypeButtons)
            {
                // A held type button takes priority over every other input this frame.
                if (button.touchArea.IsHeld)
                {
                    SetCurrentButton(button);
                    return;
                }
            }

            if (player.menusGoBack.isUp)
            {
                // Going back pops the feedback game state, which Update needs gone before it
                // deactivates the window.
                db.gameState_usingFeedbackWindow.RemoveFromStack();
                inputPreventer.PreventInput();
            }
            else if (player.menusGoForward.isUp)
            {
                inputPreventer.PreventInput();
                action_submit.ExecuteAction();
            }
            else if (touchArea_diagnostics.isDown)
            {
                // The checkbox state is simply whether the scaler object is active, which
                // OkayToSendDebugData reads; ticking the box also starts its scale animation.
                if (checkmark_diagnostics_scaler.gameObject.activeSelf)
                {
                    checkmark_diagnostics_scaler.SetInactiveIfNeeded();
                }
                else
                {
                    checkmark_diagnostics_scaler.SetActiveIfNeeded();
                    checkmark_diagnostics_scaler.BeginScaling();
                }

                checkboxSound.PlaySoundEffect();
                inputPreventer.PreventInput();
            }
        }

        void SetCurrentButton(Button newButton)
        {
            // Every button except the new one is reset first, so only the selected type keeps its
            // highlighted look.
            foreach (var button in feedbackTypeButtons)
            {
                if (button != newButton)
                {
                    button.ResetToDefaultAppearance();
                }
            }

            // True when a button was already selected, so the change sound below plays when the
            // player switches types but not on the first selection made in ShowFeedbackWindow.
            bool firstTimeSettingAButton = currentFeedbackTypeButton;

            // Picking the button that is already selected changes nothing beyond the resets above.
            if (currentFeedbackTypeButton != newButton)
            {
                currentFeedbackTypeButton = newButton;
                currentFeedbackTypeButton.SetCursorIsOverButton(true);

                // The prompt title becomes the button's localized label followed by a colon.
                text_textboxTitle.text = New.StringBuilder(currentFeedbackTypeButton.languageString.LocalisedString)
                    .AddColon()
                    .ToString();

                game.inputPreventer.PreventInput();

                var descriptionStringBuilder = new StringBuilder();

                int buttonIndex = CurrentButtonIndex;
                switch (buttonIndex)
                {
                    case 0: descriptionStringBuilder.Add(GetString("Feedback_GeneralFeedback_Placeholder")); break;
                    case 1: descriptionStringBuilder.Add(GetString("Feedback_IdeaOrSuggestion_Placeholder")); break;
                    case 2: descriptionStringBuilder.Add(GetString("Feedback_BugReport_Placeholder")); break;
                }

                // The placeholder is the type-specific hint, then a blank line, then the follow-up
                // text shared by all three types.
                descriptionStringBuilder.AddDoubleNewLine().Add(GetString("Feedback_FollowUpResponse"));

                inputPrompt.SetPlaceholderString(descriptionStringBuilder.ToString());
                // Applies the new placeholder right away against the text already typed.
                inputPrompt.UpdatePlaceholderText(inputPrompt.RealtimeInput);

                if (firstTimeSettingAButton)
                {
                    buttonChangeSound.PlaySoundEffect();
                }
            }
        }

        public bool OkayToSendDebugData
        {
            get
            {
                return checkmark_diagnostics_scaler.gameObject.activeSelf;
            }
        }

        public string GetTextRequiredDescription()
        {
            switch (CurrentButtonIndex)
            {
                case 0: return GetString("Feedback_PleaseEnterYourFeedback");
                case 1: return GetString("Feedback_PleaseEnterYourIdeaOrSuggestion");
                case 2: return GetString("Feedback_PleaseEnterYourBugReport");
                // With no selection (index -1), a bracketed placeholder string is returned.
                default: return "<FeedbackWindow.TextRequired>";
            }
        }

        /// <summary>
        /// Fills both outputs for every index. The three types share the title and differ only in
        /// the message, which gets three dots appended.
        /// </summary>
        public void GetAlertBoxStrings_Phase1(out string title, out string message)
        {
            switch (CurrentButtonIndex)
            {
                case 0:
                    title = GetString("Feedback_Feedback");
                    message = New.StringBuilder(GetString("Feedback_SendingFeedbackToDeveloper")).AddThreeDots().ToString();
                    break;
                case 1:
                    title = GetString("Feedback_Feedback");
                    message = New.StringBuilder(GetString("Feedback_SendingSuggestionToDeveloper")).AddThreeDots().ToString();
                    break;
                case 2:
                    title = GetString("Feedback_Feedback");
                    message = New.StringBuilder(GetString("Feedback_SendingBugReportToDeveloper")).AddThreeDots().ToString();
                    break;
                default:
                    title = "<Feedback.Title>";
                    message = "<Feedback.Message>";
                    break;
            }
        }
    }
}
