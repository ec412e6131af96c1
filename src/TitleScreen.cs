/*
 * Runs the title screen as a timed state machine, driven from Update, that plays a staged intro
 * and then offers a grid of menu buttons. `StartFromBeginning` resets every animated element, and
 * each state starts the next one when the shared `timer` finishes. The stages are the developer
 * "presents" card, its staggered fade, the bouncing title letters, the ears, a growing white
 * circle, and finally the white overlay fading away. `PlayerWantsToSkip` and
 * `SetState_ShowingDone` jump straight to later stages. Once the intro is done,
 * `ProcessInputForPlayer` moves the selection through the `buttons` list and runs button actions.
 * `LateUpdate` switches the UI between two cameras and layers depending on whether the canvas menu
 * is open.
 */
namespace Tallowmere2
{
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using System.Text;
    
    public class TitleScreen : TallowBehaviour
    {
        [Header("Demo Banner")]
        public DemoBanner demoBanner;
        [Header("Developer & Publisher Presents")]
        public Text text_developerAndPublisher_a;
        public Text text_developerAndPublisher_b;
        public Text text_presents;
        [Header("User Info Panel")]
        public RectTransform userInfo_panel;
        public Image userInfo_image;
        public Text userInfo_text;
        [Header("Steam Cloud Stuff")]
        public GameObject steamCloudContainer;
        public Text userInfo_cloud_text;
        public Image userInfo_cloud_dotImage;
        public Sprite userInfo_cloud_dotSprite_green;
        public Sprite userInfo_cloud_dotSprite_red;
        [Header("Easy Mobile Stuff")]
        public GameObject googlePlayContainer;
        public Text googlePlayContainer_text;
        public Image googlePlayContainer_providerImage;
        
        [Header("Title Logo Image Variations")]
        public Image logoImage;
        
        [Header("Title Screen Manager")]
        public MusicTrack musicTrack;
        public Canvas canvas_particles;
        public Canvas canvas_ui;
        /// <summary>
        /// Current stage of the intro sequence, read by Update and by the skip, input and
        /// visibility checks; it reaches `Showing_Done` only after the intro finishes or is
        /// skipped.
        /// </summary>
        public TitleScreenManagerState state;
        /// <summary>
        /// Shared countdown for the current state; each state transition sets a new duration, and
        /// the next state begins when it reports done.
        /// </summary>
        public Timer timer = new Timer();
        
        [Header("Overlap Check Points")]
        public RectTransform cornerTextContainer;
        public RectTransform ladyTallowmereRectTransform;
        public RectTransform overlapCheckPoint_logoBottom;
        public RectTransform overlapCheckPoint_playButtonTop;
        /// <summary>
        /// Elements that `ScaleLogoAndButtons` shrinks together until the play button no longer
        /// reaches above the logo's bottom edge.
        /// </summary>
        public RectTransform[] overlapScaling_thingsToScale;
        
        [Header("Button Container")]
        public RectTransform buttonContainer;
        
        [Header("Header Image RectTransform Scaler")]
        public RectTransformScaler headerImageRectTransformScaler;
        
        [Header("Buttons")]
        public SoundEffectProfile buttonChangeSound;
        public SoundEffectProfile buttonChangeSound_mid;
        public SoundEffectProfile buttonChangeSound_low;
        public GridLayoutGroup middleButtonLayoutGroup;
        public Button playButton;
        public Button middleButtonPrefab;
        /// <summary>
        /// Rebuilt in `OnAppAwake` with the play button at index 0, then load game, options,
        /// credits and feedback at 1 to 4, and the exit button at 5 when it is shown; navigation
        /// relies on this order.
        /// </summary>
        public List<Button> buttons = new List<Button>();
        public Button exitButton;
        
        [Header("Containers")]
        public GameObject container_developerPresents;
        public GameObject container_bigTitle;
        public GameObject container_devBlack;
        
        [Header("Sound")]
        public SoundEffectProfile keySound;
        
        /// <summary>
        /// Default width of the developer flame; also used for all three axes when
        /// `StartFromBeginning` resets the flame, before `UpdateStrings` applies the per-language
        /// scale.
        /// </summary>
        const float DevFlameScale = 42;
        /// <summary>
        /// Layer the UI canvas, white overlay and letter canvases are moved to while the title UI
        /// camera renders them; `UiIsCrystalClear` checks for this value.
        /// </summary>
        const int TitleScreenUILayer = 29;
        const int DefaultLayer = 0;
        public Scaler developerPresentsScaler;
        public Scaler developerPresentsScaler_line;
        public Scaler developerPresentsScaler_bottom;
        
        [Header("Developer Fade Out")]
        public Timer[] devTimers;
        public RectTransform[] devRectTransforms;
        /// <summary>
        /// Resting Y positions captured by `SetOrigValues`; the fade slides each line down from
        /// here, and `StartFromBeginning` puts the lines back here.
        /// </summary>
        public float[] devOrigYOffsets;
        public CanvasGroup[] devCanvasGroups;
        /// <summary>
        /// Distance each developer line slides down while fading, so a line ends at its original Y
        /// minus this value.
        /// </summary>
        public float devYOffset;
        public Scaler devFlameScaler;
        public AnimationCurve devCurve;
        /// <summary>
        /// Makes sure the flame starts scaling only once, when the third developer line's timer
        /// first reports progress.
        /// </summary>
        bool begunScalingDevFlames = false;
        
        [Header("Letters")]
        public GameObject letterContainer;
        public SoundEffectProfile letterBounceSound;
        public TitleScreenLetter ear0;
        public TitleScreenLetter ear1;
        public TitleScreenLetter[] letters;
        /// <summary>
        /// Stagger between consecutive letters; letter i waits 0.1 + 0.125 × i seconds, so the
        /// fourth letter (i = 3) starts after 0.475 s.
        /// </summary>
        const float delayBetweenLetters = 0.125f;
        
        public SoundEffectProfile earPop1Sound;
        public SoundEffectProfile earPop2Sound;
        public Timer timer_earPop2;
        /// <summary>
        /// Keeps the second ear pop to one play per intro; `StartFromBeginning` clears it.
        /// </summary>
        public bool playedEarPop2Sound = false;
        
        public SoundEffectProfile gongSound;
        
        [Header("White Overlay")]
        public RectTransform whiteCircleRectTransform;
        public CanvasGroup whiteCanvasGroup;
        public AnimationCurve whiteCircleCurve;
        
        [Header("(v1.1)")]
        public Text versionTextComponent;
        public Text copyrightTextComponent;
        
        [Header("Assigned @ Runtime")]
        public bool processedInputThisFrame;
        public Button currentButton;
        /// <summary>
        /// Middle-row index to return to when moving up or down from the play button; it starts at
        /// 2 and only values 1 to 3 are remembered.
        /// </summary>
        public byte midRowButtonIndex;
        
        public void SetCloudStorageStatus(bool cloudIsEnabled)
        {
            // Builds the label, a colon and a space, then appends enabled or disabled, and shows a
            // green or red dot to match.
            StringBuilder sb = New.StringBuilder(GetString("Steam_SteamCloud")).AddColonAndSpace();
            if (cloudIsEnabled)
            {
                sb.Add(GetString("COMMON_Enabled"));
                userInfo_cloud_dotImage.sprite = userInfo_cloud_dotSprite_green;
            }
            else
            {
                sb.Add(GetString("COMMON_Disabled"));
                userInfo_cloud_dotImage.sprite = userInfo_cloud_dotSprite_red;
            }
            userInfo_cloud_text.text = sb.ToString();
        }
        
        /// <summary>
        /// True in the last two stages, when `LateUpdate` should move the UI back to the title UI
        /// camera unless the canvas menu is open.
        /// </summary>
        bool UiShouldBeCrystalClear
        {
            get
            {
                return state == TitleScreenManagerState.RemovingWhiteOverlay || state == TitleScreenManagerState.Showing_Done;
            }
        }
        
        public void OnBloodOptionChanged()
        {
            // Picks the logo sprite from game settings, so it is refreshed whenever the blood
            // option or the language changes.
            logoImage.sprite = game.GetBestTitleLogoSprite();
        }
        
        public void OnLanguageChanged()
        {
            OnBloodOptionChanged();
            // The animated logo uses separate letter objects and puts the white circle 128.8 units
            // left of center; the static logo hides the letters and centers the circle.
            if (LogoIsAnimated)
            {
                whiteCircleRectTransform.anchoredPosition = new Vector2(-128.8f, 11.2f);
                letterContainer.SetActiveIfNeeded();
            }
            else
            {
                whiteCircleRectTransform.anchoredPosition = new Vector2(0, 11.2f);
                letterContainer.SetInactiveIfNeeded();
            }
        }
        
        public void OnScreenResolutionChanged()
        {
            // The header scaler is re-enabled first so it can refit, before the logo and buttons
            // are measured for overlap.
            headerImageRectTransformScaler.EnableBehaviourIfNeeded();
            ScaleLogoAndButtons();
        }
        
        void ScaleLogoAndButtons()
        {
            byte i;
            float s = 1;
            // Shrinks in steps of 0.05 until the play button's top is at or below the logo's
            // bottom. The loop tests the scale from the previous pass, so the smallest scale tried
            // is 0.2: after 0.25 is applied, one more pass applies 0.2.
            for (i = 0; i <= 50 && s >= 0.25f; i++)
            {
                s = 1 - (i * 0.05f);
                Vector3 scale = new Vector3(s, s, s);
                foreach (var o in overlapScaling_thingsToScale)
                    o.localScale = scale;
                if (overlapCheckPoint_playButtonTop.position.y <= overlapCheckPoint_logoBottom.position.y)
                    break;
            }
            // The figure's height follows the final scale: 48 × s, so a scale of 0.8 places it at
            // Y 38.4 and an unbroken loop at 0.2 gives 9.6.
            float ys = 48 * Mathf.Lerp(0, 1, s);
            ladyTallowmereRectTransform.anchoredPosition = new Vector2(6, ys);
        }
        
        public bool IsShowingButtons
        {
            get
            {
                return state == TitleScreenManagerState.Showing_Done;
            }
        }
        
        void MakeUICrystalClear()
        {
            // Clear mode renders the UI through the dedicated title UI camera on layer 29; fuzzy
            // mode hands the canvas back to the main camera on layer 0.
            canvas_ui.worldCamera = game.titleScreenUiCamera;
            SetLayer(TitleScreenUILayer);
        }
        
        void MakeUIFuzzy()
        {
            canvas_ui.worldCamera = game.MainUnityCamera;
            SetLayer(DefaultLayer);
        }
        
        void SetLayer(int newLayer)
        {
            canvas_ui.gameObject.layer = newLayer;
            whiteCanvasGroup.gameObject.layer = newLayer;
            // The letters have their own child canvases, so their layer is changed here along with
            // the main canvas and the white overlay.
            foreach (var letter in letters)
                letter.childCanvas.gameObject.layer = newLayer;
        }
        
        public void OnAppAwake()
        {
            // Cleared first so that calling this again rebuilds the list instead of appending
            // duplicates.
            buttons.Clear();
            
            playButton.action = new Action_ShowCanvasMenuWithCategory(ForceCategoryType.Play);
            buttons.Add(playButton);
            
            Button button_LoadGame, button_Options, button_Credits;
            
            // The other middle buttons are cloned into the prefab's own parent, and
            // `SetAsLastSibling` after each one makes the visual order match the order in the
            // list.
            var middleScrollingContainer = middleButtonPrefab.transform.parent;
            
            button_LoadGame = Instantiate(middleButtonPrefab, middleScrollingContainer);
            button_LoadGame.action = new Action_ShowCanvasMenuWithCategory(ForceCategoryType.LoadGame);
            button_LoadGame.transform.SetAsLastSibling();
            buttons.Add(button_LoadGame);
            
            // The prefab instance in the scene is used as the options button itself rather than
            // cloned.
            button_Options = middleButtonPrefab;
            button_Options.action = new Action_ShowCanvasMenuWithCategory(ForceCategoryType.Options);
            button_Options.transform.SetAsLastSibling();
            buttons.Add(button_Options);
            
            button_Credits = Instantiate(middleButtonPrefab, middleScrollingContainer);
            button_Credits.action = new Action_ShowCanvasMenuWithCategory(ForceCategoryType.Credits);
            button_Credits.transform.SetAsLastSibling();
            buttons.Add(button_Credits);
            
            Button button_Feedback = Instantiate(middleButtonPrefab, middleScrollingContainer);
            button_Feedback.action = new Action_FeedbackWindow_Show();
            button_Feedback.transform.SetAsLastSibling();
            buttons.Add(button_Feedback);
            
            int numButtonsOnTopRow;
            
            if (ShowExitButton)
            {
                bool includeConfirmationWindow = true;
                exitButton.action = new Action_PromptUserToExitApp(includeConfirmationWindow);
                buttons.Add(exitButton);
                numButtonsOnTopRow = 2;
            }
            else
            {
                exitButton.SetInactiveIfNeeded();
                numButtonsOnTopRow = 1;
                
                // Without an exit button, the container, play button and corner text are moved and
                // resized to fill the space the exit button would have used.
                buttonContainer.sizeDelta = new Vector2(100, 0);
                buttonContainer.anchoredPosition = new Vector2(0, 28);
                
                playButton.rectTransform.anchoredPosition = new Vector2(0, 143);
                
                float cornerTextSizeMod = -30;
                cornerTextContainer.sizeDelta = new Vector2(cornerTextSizeMod, cornerTextSizeMod);
            }
            
            // Both layouts give a constraint count of 4: six buttons minus two on the top row with
            // exit shown, or five minus one without it.
            middleButtonLayoutGroup.constraintCount = buttons.Count - numButtonsOnTopRow;
            
            UpdateButtonStrings();
            
            if (app.isDemo)
            {
                demoBanner.UpdateDemoText();
                demoBanner.SetActiveIfNeeded();
            }
            else
            {
                demoBanner.SetInactiveIfNeeded();
            }
        }
        
        bool ShowExitButton
        {
            get
            {
                return platform.userCanExitGame;
            }
        }
        
        void UpdateButtonStrings()
        {
            // Buttons without an action keep whatever text they already have.
            foreach (var t in buttons)
            {
                var a = t.action;
                if (a != null)
                    t.SetText(a.Title);
            }
        }
        
        public void SetOrigValues()
        {
            // Must run before the fade stage or a restart, since both read these saved positions;
            // it reads the first three rect transforms only.
            for (int i = 0; i < 3; i++)
                devOrigYOffsets[i] = devRectTransforms[i].anchoredPosition.y;
        }
        
        public void HideUserInfoPanel()
        {
            userInfo_panel.SetInactiveIfNeeded();
        }
        
        public void ShowUserInfoPanel()
        {
            userInfo_panel.SetActiveIfNeeded();
        }
        
        public bool OkayToShowMainMenuIfNeeded
        {
            get
            {
                return state == TitleScreenManagerState.Showing_Done;
            }
        }
        
        public void PlayerWantsToSkip()
        {
            // Skipping during the developer card jumps to the letter reveal, which still plays.
            // Skipping during any later stage before the end finishes the intro at once. In the
            // delay and done states it does nothing.
            if (state == TitleScreenManagerState.ShowingDeveloperPresents || state == TitleScreenManagerState.FadingOutDeveloperPresents || state == TitleScreenManagerState.PauseBeforeShowingLetters)
            {
                SetState_RevealingLetters();
                return;
            }
            if (state == TitleScreenManagerState.RevealingLetters || state == TitleScreenManagerState.PauseAfterRevealingLetters || state == TitleScreenManagerState.RevealingEars || state == TitleScreenManagerState.PauseAfterEars || state == TitleScreenManagerState.PauseAfterEars || state == TitleScreenManagerState.EnlargingWhiteCircle || state == TitleScreenManagerState.RemovingWhiteOverlay)
            {
                SetState_ShowingDone();
            }
        }
        
        public bool IsVisible
        {
            get
            {
                return canvas_ui.gameObject.activeSelf;
            }
        }
        
        public void HideTitleScreen()
        {
            // Runs when either object is still active, so a half-hidden screen is also fully
            // turned off.
            if (gameObject.activeSelf || canvas_ui.gameObject.activeSelf)
            {
                canvas_particles.SetInactiveIfNeeded();
                canvas_ui.SetInactiveIfNeeded();
                SetInactiveIfNeeded();
            }
        }
        
        public void HardResetAndBegin()
        {
            // The null-conditional skips rich presence on platforms that have no such module.
            platform.richPresenceModule?.SetBasicPresence(BasicPresence.ViewingTitleScreen);
            
            StartFromBeginning();
        }
        
        public void UpdateStrings()
        {
            versionTextComponent.text = app.version.GetString_VersionXXXAndExtras(true);
            copyrightTextComponent.text = New.StringBuilder("© ").Add("Morrow Kettleby").Add(" ").Add(app.version.date.year.ToString()).ToString();
            
            UpdateButtonStrings();
            
            if (app.isDemo)
                demoBanner.UpdateDemoText();
            
            OnBloodOptionChanged();

            var usesAsyncFileManager = platform.UsesAsyncFileManager;
            SetCloudStorageStatus(usesAsyncFileManager);
            
            string s2;
            string s3;
            float lineScaleX;
            Vector3 flameScale;
            
            var lang = game.CurrentLanguage.id;
            
            // Simplified Chinese shows both names joined by a smaller full-width ampersand, uses
            // the singular verb, and needs a wider line (1.75×) and a larger flame.
            if (lang == LanguageID.ChineseSimplified)
            {
                s2 = $"{"Morrow Kettleby"}  <size=18>＆</size>  {"Brightfall Publishing"}";
                s3 = GetString("Title_Present_Verb").ToUpper();
                lineScaleX = 1.75f;
                flameScale = new Vector3(96, 96, 46);
            }
            else
            {
                s2 = "Morrow Kettleby";
                s3 = GetString("Title_Presents_Verb").ToUpper();
                lineScaleX = 1;
                flameScale = new Vector3(DevFlameScale, 44, 49);
            }

            text_developerAndPublisher_a.text = s2;
            text_developerAndPublisher_b.text = s2;
            text_presents.text = s3;
            
            // The line scaler grows from half width to full, so a line width of 1.75 animates from
            // 0.875 to 1.75.
            developerPresentsScaler_line.transform.localScale = new Vector3(lineScaleX, 1, 1);
            developerPresentsScaler_line.scaleA = new Vector3(lineScaleX * 0.5f, 1, 1);
            developerPresentsScaler_line.scaleB = new Vector3(lineScaleX, 1, 1);
            
            devFlameScaler.transform.localScale = flameScale;
            devFlameScaler.scaleA = flameScale;
            // The flame's end scale keeps X and Z but has Y set to 0, so the flame collapses
            // vertically when its scaler runs.
            devFlameScaler.scaleB = new Vector3(flameScale.x, 0, flameScale.z);
        }
        
        void SetCurrentButton(Button newButton)
        {
            // Returns early if the button is already selected, so no sound plays and no animation
            // restarts when the selection stays the same.
            if (currentButton == newButton)
                return;
            
            // Every button is deselected first, which hides its selected scaler and sets its
            // border to the off color, so only the new button ends up highlighted.
            foreach (var t in buttons)
            {
                t.selectedScaler.SetInactiveIfNeeded();
                
                var i = t.borderImage;
                if (i)
                    i.color = t.borderColor_off;
            }
            
            currentButton = newButton;
            
            bool enableLerping = true;
            // True when the main-menu game state was removed exactly one frame ago; in that case
            // the scale and text animations are skipped and only the border color changes.
            bool gameMenuCameJustOpen = db.gameState_usingMainMenu.frameLastRemoved == Time.frameCount - 1;
            
            if (!gameMenuCameJustOpen)
            {
                if (enableLerping)
                {
                    var targetTransform = currentButton.selectedScaler;
                    targetTransform.BeginScaling();
                    targetTransform.SetActiveIfNeeded();
                }
                var textPositionLerper = currentButton.textPositionLerper;
                if (textPositionLerper)
                    textPositionLerper.BeginLerping(0.15f);
            }
            
            if (enableLerping)
            {
                var i = currentButton.borderImage;
                if (i)
                    i.color = currentButton.borderColor_on;
            }
            
            // Sounds play only once the intro is done: one for the play button, a low one for
            // exit, and a mid one for every middle button.
            if (IsShowingButtons)
            {
                if (currentButton == playButton)
                    buttonChangeSound.PlaySoundEffect();
                else if (currentButton == exitButton)
                    buttonChangeSound_low.PlaySoundEffect();
                else
                    buttonChangeSound_mid.PlaySoundEffect();
            }
            
            int index = buttons.IndexOf(currentButton);
            // Only indices 1 to 3 are stored, so selecting the feedback button at 4 leaves the
            // remembered middle-row position unchanged.
            if (index >= 1 && index <= 3)
                midRowButtonIndex = (byte)index;
        }
        
        bool LogoIsAnimated
        {
            get
            {
                // The letter and ear animation is used for every language except simplified
                // Chinese, which skips straight past the letters in Update.
                return game.CurrentLanguage != db.language_chineseSimplified;
            }
        }
        
        void StartFromBeginning()
        {
            // When the title-screen game state's `AddToStackIfNeeded` call returns true, this
            // method returns without resetting anything.
            if (db.gameState_showingTitleScreen.AddToStackIfNeeded())
                return;
            
            midRowButtonIndex = 2;
            SetCurrentButton(buttons[0]);
            
            MakeUIFuzzy();
            
            platform.richPresenceModule?.SetStatus_MainMenu();
            
            container_devBlack.SetInactiveIfNeeded();
            container_developerPresents.SetInactiveIfNeeded();
            container_bigTitle.SetInactiveIfNeeded();
            canvas_particles.SetInactiveIfNeeded();
            
            // Puts the three developer lines back to full opacity at their saved Y positions,
            // undoing any earlier fade.
            for (int i = 0; i < 3; i++)
            {
                devCanvasGroups[i].alpha = 1;
                devRectTransforms[i].anchoredPosition = new Vector2(devRectTransforms[i].anchoredPosition.x, devOrigYOffsets[i]);
            }
            
            begunScalingDevFlames = false;
            devFlameScaler.transform.localScale = new Vector3(DevFlameScale, DevFlameScale, DevFlameScale);
            
            letterContainer.SetInactiveIfNeeded();
            foreach (var letter in letters)
            {
                letter.hasBegunScaling = false;
                letter.SetInactiveIfNeeded();
                letter.scaler.ResetScale();
            }
            
            ear0.gameObject.SetActive(false);
            ear1.gameObject.SetActive(false);
            playedEarPop2Sound = false;
            whiteCircleRectTransform.gameObject.SetActive(false);
            whiteCanvasGroup.alpha = 1;
            
            game.musicPlayer.StopImmediately();
            
            enabled = true;
            // `UpdateStrings` runs after the flame reset above, so the flame ends at the scale for
            // the current language.
            UpdateStrings();
            state = TitleScreenManagerState.DelayBeforeShowing;
            // The UI canvas stays inactive through this 0.1 s delay and is turned on when the
            // delay ends.
            timer.SetNewDuration(0.1f);
            
            canvas_particles.SetInactiveIfNeeded();
            canvas_ui.SetInactiveIfNeeded();
            SetActiveIfNeeded();
            
            // Runs the state machine once right away instead of waiting for the next frame, then
            // fits the logo and buttons to the current screen.
            Update();
            ScaleLogoAndButtons();
        }
        
        void SetState_RevealingLetters()
        {
            MakeUICrystalClear();
            
            container_developerPresents.SetInactiveIfNeeded();
            state = TitleScreenManagerState.RevealingLetters;
            // Restarts each letter's delay: 0.1 s plus 0.125 s per earlier letter, so the letters
            // bounce in one after another.
            for (int i = 0; i < letters.Length; ++i)
            {
                Timer t = letters[i].timer;
                t.SetNewDuration(0.1f);
                t.ExtendDuration(delayBetweenLetters * i);
            }
            letterContainer.SetActiveAsNeeded(LogoIsAnimated);
        }
        
        void SetState_ShowingDone()
        {
            state = TitleScreenManagerState.Showing_Done;
            // Skipping hides the white overlay at once instead of fading it, and shows every
            // letter and both ears at their reset scale.
            whiteCanvasGroup.alpha = 0;
            
            foreach (var letter in letters)
            {
                letter.scaler.ResetScale();
                letter.SetActiveIfNeeded();
            }
            
            ear0.scaler.ResetScale();
            ear1.scaler.ResetScale();
            ear0.SetActiveIfNeeded();
            ear1.SetActiveIfNeeded();
            
            letterContainer.SetActiveAsNeeded(LogoIsAnimated);
            
            container_developerPresents.SetInactiveIfNeeded();
            container_bigTitle.SetActiveIfNeeded();
            canvas_particles.SetActiveIfNeeded();
            musicTrack.PlayMusicTrack();
            ScaleLogoAndButtons();
            // Also runs the end-of-intro actions that the normal path reaches only after the white
            // circle finishes, so the music, particles and logo scaling match either way.
            game.playerHasSeenTitleScreenThisSession = true;
            game.newsContainer.ShowNewsIfReady();

            if (app.localSettings.useDevCommandServers)
            {
                game.cheatLinesCanvas.ShowCheatLines();
            }
        }
        
        public void ProcessInputForPlayer(Player player)
        {
            // Nothing happens while the input preventer is on or when another player's input was
            // already handled this frame.
            if (processedInputThisFrame || game.inputPreventer.enabled)
                return;
            
            processedInputThisFrame = true;
            
            if (player.menusMoveUp.IsDownOrHeldRepeatThisFrame)
            {
                // Up and down move between three rows: exit, play and the remembered middle
                // button, wrapping around. Without the exit button they toggle between play and
                // the middle row.
                if (ShowExitButton)
                {
                    if (currentButton == playButton)
                        SetCurrentButton(exitButton);
                    else if (currentButton == exitButton)
                        SetCurrentButton(buttons[midRowButtonIndex]);
                    else
                        SetCurrentButton(playButton);
                }
                else
                {
                    if (currentButton == playButton)
                        SetCurrentButton(buttons[midRowButtonIndex]);
                    else
                        SetCurrentButton(playButton);
                }
            }
            else if (player.menusNavigateLeft.IsDownOrHeldRepeatThisFrame)
            {
                // With the exit button, left and right walk the whole list as a ring: play, 1 to
                // 4, exit, then play again.
                if (ShowExitButton)
                {
                    if (currentButton == playButton)
                    {
                        SetCurrentButton(exitButton);
                    }
                    else if (currentButton == exitButton)
                    {
                        SetCurrentButton(buttons[buttons.Count - 2]);
                    }
                    else
                    {
                        SetCurrentButton(buttons[buttons.IndexOf(currentButton) - 1]);
                    }
                }
                else
                {
                    // Without the exit button, left and right cycle through the middle row only.
                    // Leaving play goes to the first middle button when moving left and to the
                    // last one when moving right.
                    if (currentButton == playButton)
                    {
                        SetCurrentButton(buttons[1]);
                    }
                    else
                    {
                        int index = buttons.IndexOf(currentButton);
                        int i;
                        if (index == 1)
                            i = buttons.Count - 1;
                        else
                            i = index - 1;
                        SetCurrentButton(buttons[i]);
                    }
                }
            }
            else if (player.menusNavigateRight.IsDownOrHeldRepeatThisFrame)
            {
                if (ShowExitButton)
                {
                    if (currentButton == playButton)
                    {
                        SetCurrentButton(buttons[1]);
                    }
                    else if (currentButton == exitButton)
                    {
                        SetCurrentButton(playButton);
                    }
                    else
                    {
                        SetCurrentButton(buttons[buttons.IndexOf(currentButton) + 1]);
                    }
                }
                else
                {
                    if (currentButton == playButton)
                    {
                        SetCurrentButton(buttons[buttons.Count - 1]);
                    }
                    else
                    {
                        int index = buttons.IndexOf(currentButton);
                        if (index == buttons.Count - 1)
                            SetCurrentButton(buttons[1]);
                        else
                            SetCurrentButton(buttons[index + 1]);
                    }
                }
            }
            else if (player.menusMoveDown.IsDownOrHeldRepeatThisFrame)
            {
                if (ShowExitButton)
                {
                    if (currentButton == playButton)
                        SetCurrentButton(buttons[midRowButtonIndex]);
                    else if (currentButton == exitButton)
                        SetCurrentButton(playButton);
                    else
                        SetCurrentButton(exitButton);
                }
                else
                {
                    if (currentButton == playButton)
                        SetCurrentButton(buttons[midRowButtonIndex]);
                    else
                        SetCurrentButton(playButton);
                }
            }
            else if (player.menusGoForward.isDown)
            {
                // The canvas menu is told which player pressed, before the action runs.
                canvasMenu.SetPlayer(player);
                currentButton.action.ExecuteAction();
            }
            else if (player.menusGoBack.isDown)
            {
                // Going back always runs the exit button's action, whichever button is selected.
                exitButton.action.ExecuteAction();
            }
            else
            {
                // With no key pressed, the first active button under the pointer becomes selected,
                // and holding its touch area runs its action; the loop stops at that first match.
                foreach (var button in buttons)
                {
                    if (button.gameObject.activeInHierarchy && button.MouseIsOverButton)
                    {
                        SetCurrentButton(button);
                        
                        if (button.touchArea.IsHeld)
                        {
                            canvasMenu.SetPlayer(player);
                            button.action.ExecuteAction();
                        }
                        
                        break;
                    }
                }
            }
        }
        
        void Update()
        {
            switch (state)
            {
                case TitleScreenManagerState.DelayBeforeShowing:
                    if (timer.IsDone)
                    {
                        state = TitleScreenManagerState.ShowingDeveloperPresents;
                        container_developerPresents.SetActive(true);
                        
                        keySound.PlaySoundEffect();
                        developerPresentsScaler.BeginScaling();
                        developerPresentsScaler_line.BeginScaling();
                        developerPresentsScaler_bottom.BeginScaling();
                        // How long the developer card stays up depends on the current language.
                        timer.SetNewDuration(game.CurrentLanguage.titlePresentsVisibleDuration);
                        canvas_ui.SetActiveIfNeeded();
                    }
                    break;
                
                case TitleScreenManagerState.ShowingDeveloperPresents:
                    if (timer.IsDone)
                    {
                        state = TitleScreenManagerState.FadingOutDeveloperPresents;
                        timer.SetNewDuration(1.55f);
                        
                        // The three lines fade over 0.8 s each, starting 0, 0.2 and 0.4 s late, so
                        // they finish at 0.8, 1.0 and 1.2 s, all within the 1.55 s stage.
                        foreach (var t in devTimers)
                            t.SetNewDuration(0.8f);
                        
                        devTimers[1].ExtendDuration(0.2f);
                        devTimers[2].ExtendDuration(0.4f);
                    }
                    break;
                
                case TitleScreenManagerState.FadingOutDeveloperPresents:
                    for (int i = 0; i < 3; ++i)
                    {
                        Timer t = devTimers[i];
                        
                        float percentageDone = t.PercentageDone;
                        // A line whose delay has not yet passed is left unchanged.
                        if (percentageDone > 0)
                        {
                            if (i == 2)
                            {
                                if (!begunScalingDevFlames)
                                {
                                    begunScalingDevFlames = true;
                                    devFlameScaler.BeginScaling();
                                }
                            }
                            
                            RectTransform rt = devRectTransforms[i];
                            float a = devOrigYOffsets[i];
                            float b = a - devYOffset;
                            float c = devCurve.Evaluate(percentageDone);
                            // Moves each line from its resting Y toward Y minus `devYOffset` along
                            // the curve. With a rest position of 100, an offset of 20 and a curve
                            // value of 0.5, the line sits at 90.
                            float yOffset = Mathf.Lerp(a, b, c);
                            Vector2 anchoredPosition = rt.anchoredPosition;
                            anchoredPosition.y = yOffset;
                            rt.anchoredPosition = anchoredPosition;
                            
                            devCanvasGroups[i].alpha = Mathf.Lerp(1, 0, t.PercentageDoneSmoothStep);
                        }
                    }

                    if (timer.IsDone)
                    {
                        state = TitleScreenManagerState.PauseBeforeShowingLetters;
                        timer.SetNewDuration(0.15f);
                    }
                    break;
                
                case TitleScreenManagerState.PauseBeforeShowingLetters:
                    if (timer.IsDone)
                    {
                        SetState_RevealingLetters();
                    }
                    break;
                
                case TitleScreenManagerState.RevealingLetters:
                    // For the static logo there are no letters or ears to show, so the sequence
                    // jumps to `PauseAfterEars` with an almost-zero wait.
                    if (!LogoIsAnimated)
                    {
                        state = TitleScreenManagerState.PauseAfterEars;
                        timer.SetNewDuration(0.01f);
                        return;
                    }
                    
                    for (int i = 0; i < letters.Length; i++)
                    {
                        var letter = letters[i];
                        if (!letter.hasBegunScaling && letter.timer.IsDone)
                        {
                            letter.hasBegunScaling = true;
                            letter.scaler.BeginScaling();

                            // Each later letter bounces at a higher pitch: 1.0 for the first, 1.3
                            // for the fourth.
                            float pitch = 1 + (i * 0.1f);
                            letterBounceSound.PlaySoundEffect(pitch);
                            letter.SetActiveIfNeeded();
                        }
                    }
                    var lastLetter = letters[letters.Length - 1];
                    // Leaves this state only after the last letter has both started and finished
                    // scaling, which also means every earlier letter has.
                    if (lastLetter.timer.IsDone && lastLetter.scaler.timer.IsDone)
                    {
                        state = TitleScreenManagerState.PauseAfterRevealingLetters;
                        timer.SetNewDuration(delayBetweenLetters);
                    }
                    break;
                
                case TitleScreenManagerState.PauseAfterRevealingLetters:
                    if (timer.IsDone)
                    {
                        state = TitleScreenManagerState.RevealingEars;
                        ear0.scaler.BeginScaling();
                        var scaler = ear1.scaler;
                        scaler.BeginScaling();
                        // The second ear's scaling runs 0.15 s longer than the first, and its pop
                        // sound is queued for 0.14 s later.
                        scaler.timer.ExtendDuration(0.15f);
                        ear0.SetActiveIfNeeded();
                        ear1.SetActiveIfNeeded();
                        earPop1Sound.PlaySoundEffect();
                        timer_earPop2.SetNewDuration(0.14f);
                        
                        timer.SetNewDuration(1.0f);
                    }
                    break;
                
                case TitleScreenManagerState.RevealingEars:
                    if (!playedEarPop2Sound && timer_earPop2.IsDone)
                    {
                        playedEarPop2Sound = true;
                        earPop2Sound.PlaySoundEffect(1.2f);
                    }
                    if (timer.IsDone)
                    {
                        state = TitleScreenManagerState.PauseAfterEars;
                        timer.SetNewDuration(0.6f);
                    }
                    break;
                
                case TitleScreenManagerState.PauseAfterEars:
                    if (timer.IsDone)
                    {
                        gongSound.PlaySoundEffect();
                        state = TitleScreenManagerState.EnlargingWhiteCircle;
                        whiteCircleRectTransform.SetActiveIfNeeded();
                        timer.SetNewDuration(0.75f);
                        // Calls Update again so the circle's size is set this same frame instead
                        // of waiting for the next one.
                        Update();
                    }
                    break;
                
                case TitleScreenManagerState.EnlargingWhiteCircle:
                    Vector2 v0 = Vector2.zero;
                    // The circle grows toward 1.5 times the screen width on both axes, so on a
                    // 1920-pixel-wide screen it reaches 2880 × 2880 at a curve value of 1.
                    float sizeMagnitude = Screen.width * 1.5f;
                    Vector2 v1 = new Vector2(sizeMagnitude, sizeMagnitude);
                    whiteCircleRectTransform.sizeDelta = Vector2.Lerp(v0, v1, whiteCircleCurve.Evaluate(timer.PercentageDone));
                    if (timer.IsDone)
                    {
                        state = TitleScreenManagerState.RemovingWhiteOverlay;
                        timer.SetNewDuration(4.85f);
                        // Under the full white circle, the developer card is swapped for the big
                        // title, and the particles and music start.
                        container_developerPresents.SetInactiveIfNeeded();
                        container_bigTitle.SetActiveIfNeeded();
                        canvas_particles.SetActiveIfNeeded();
                        musicTrack.PlayMusicTrack();
                        ScaleLogoAndButtons();
                    }
                    break;
                
                case TitleScreenManagerState.RemovingWhiteOverlay:
                    // The white overlay fades from 1 to 0 over 4.85 s with smoothstep easing; the
                    // buttons count as showing only once this stage ends.
                    whiteCanvasGroup.alpha = Mathf.Lerp(1, 0, timer.PercentageDoneSmoothStep);
                    if (timer.IsDone)
                    {
                        state = TitleScreenManagerState.Showing_Done;
                    }
                    break;
            }
        }
        
        bool UiIsCrystalClear
        {
            get
            {
                return canvas_ui.gameObject.layer == TitleScreenUILayer;
            }
        }
        
        void LateUpdate()
        {
            // While the canvas menu is visible, the UI is kept on the main camera. Otherwise, in
            // the last two stages it is moved back to the title UI camera, and the layer check
            // stops it from switching every frame.
            if (canvasMenu.IsVisibleAtAll)
            {
                if (UiIsCrystalClear)
                    MakeUIFuzzy();
            }
            else if (UiShouldBeCrystalClear && !UiIsCrystalClear)
            {
                MakeUICrystalClear();
            }
            
            // Cleared last so the next frame's first `ProcessInputForPlayer` call is handled
            // again.
            processedInputThisFrame = false;
        }
    }
}
