/*
 * Defines the items of the canvas menu. Each Action subclass supplies what the menu reads to draw
 * an item and its right panel: title, description, radio-button or checkbox state, confirm-button
 * labels, dimming and touchscreen glyphs. Each also supplies an ExecuteAction, and for two-button
 * steppers an ExecuteAction_Secondary, that runs when the player confirms. The actions read and
 * change shared state through members such as game, canvasMenu, db, platform and alertBox, and
 * through Option objects whose int, byte or bool values they set, step or toggle. Navigation
 * actions set a category on canvasMenu with SetCategoryAndUpdateAppearance before calling SlideUp,
 * so the category is in place when the menu appears.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Radio-button item for one screen resolution; the item whose stored values match the current
    /// screen is the one drawn as selected.
    /// </summary>
    [System.Serializable]
    public class Action_SetScreenResolution : Action
    {
        /// <summary>
        /// Resolution is a struct, so this holds its own copy of the values passed to the
        /// constructor, and later screen changes do not alter it.
        /// </summary>
        public Resolution resolution;

        public Action_SetScreenResolution(Resolution newResolution)
        {
            resolution = newResolution;
        }

        public override bool ShowRadioButton
        {
            get
            {
                return true;
            }
        }

        public override bool IsSelectedForRadioButton
        {
            get
            {
                // Width and height are compared with the current window size from Screen.width and
                // Screen.height, but the refresh rate is compared with the display's current mode;
                // for example, 1920 × 1080 at 60 matches a 1920 × 1080 window only while the
                // display runs at 60 Hz.
                if (resolution.width == Screen.width && resolution.height == Screen.height)
                {
                    if (resolution.refreshRate == Screen.currentResolution.refreshRate)
                        return true;
                }

                return false;
            }
        }

        public override string Title
        {
            get
            {
                // Builds "width × height", then two spaces and, inside a semi-transparent white
                // colour tag, the aspect-ratio text, the refresh rate and the localized Hz unit.
                StringBuilder builder =
                    new StringBuilder(resolution.width.ToString())
                    .Add(" × ")
                    .Add(resolution.height.ToString());

                builder
                    .Add("  <color=#FFFFFF80>")
                    .Add(resolution.AspectRatio())
                    .Add(", ")
                    .Add(resolution.refreshRate)
                    .Add(" ")
                    .Add(GetString("ScreenResolution_Hz"))
                    .AddClosingColorTag();

                return builder.ToString();
            }
        }

        public override string RightPanelTitle
        {
            get
            {
                return GetString("ScreenResolution_SetScreenResolutionTitle");
            }
        }

        public override string Description
        {
            get
            {
                // The description starts with a newline and gives three indented lines separated
                // by blank lines: resolution, aspect ratio and refresh rate. Each label is
                // localized and each value is wrapped in yellow.
                StringBuilder resolutionWidthBuilder =
                    new StringBuilder(resolution.width.ToString())
                    .Add(" × ")
                    .Add(resolution.height.ToString());

                string aspectRatio = resolution.AspectRatio();

                return "\n"
                    .Add("    ")
                    .Add(GetString("ScreenResolution_Resolution"))
                    .AddColonAndSpace()
                    .Add(resolutionWidthBuilder.ToString().WrapAsYellow())
                    .AddDoubleNewLine()
                    .Add("    ")
                    .Add(GetString("ScreenResolution_AspectRatio"))
                    .AddColonAndSpace()
                    .Add(aspectRatio.WrapAsYellow())
                    .AddDoubleNewLine()
                    .Add("    ")
                    .Add(GetString("ScreenResolution_RefreshRate"))
                    .AddColonAndSpace()
                    .Add(resolution.refreshRate.ToString().WrapAsYellow())
                    .Add(" ")
                    .Add(GetString("ScreenResolution_Hz").WrapAsYellow())
                    .ToString();
            }
        }

        public override string ConfirmText
        {
            get
            {
                return game.CurrentLanguage.nativeString_apply;
            }
        }

        public override void ExecuteAction()
        {
            // Screen.fullScreen is passed unchanged, so picking a resolution keeps the current
            // windowed or fullscreen mode. forceChange is true, and the context string names this
            // caller.
            bool forceChange = true;
            string context = "calling from Action_SetScreenResolution";
            app.SetScreenResolution(resolution.width, resolution.height, resolution.refreshRate, Screen.fullScreen, forceChange, context);
        }
    }

    /// <summary>
    /// Radio-button item for one target frame rate; it shows as selected, and its apply button is
    /// dimmed, while Application.targetFrameRate already equals its value.
    /// </summary>
    public class Action_SetTargetFramerate : Action
    {
        public int targetFramerate;

        public Action_SetTargetFramerate(int newTargetFramerate)
        {
            targetFramerate = newTargetFramerate;
        }

        public override bool ShowRadioButton
        {
            get
            {
                return true;
            }
        }

        public override bool IsSelectedForRadioButton
        {
            get
            {
                return Application.targetFrameRate == targetFramerate;
            }
        }

        public override string Title
        {
            get
            {
                // Formatted with the same helper that DefaultInfo uses, so the item and the
                // default read alike.
                return ExtensionMethods.ToTargetFrameRateAmountString(targetFramerate);
            }
        }

        public override string RightPanelTitle
        {
            get
            {
                // Localized option label, then ": ", then this item's Title in white.
                return GetString("Option_TargetFramerate").AddColonAndSpace().Add(Title.WrapAsWhite()).ToString();
            }
        }

        public override string Description
        {
            get
            {
                // When the game's VerticalSync option is on, a warning in its own colour tag is
                // appended after a blank line; otherwise only the base description is shown.
                if (game.GetOption(OptionID.VerticalSync).IsEnabled)
                {
                    return GetString("Option_TargetFramerate_Description_Set")
                        .AddDoubleNewLine()
                        .Add("<color=#cc5600>")
                        .Add(GetString("Option_TargetFramerate_VsyncWarning"))
                        .AddClosingColorTag()
                        .ToString();
                }
                else
                {
                    return GetString("Option_TargetFramerate_Description_Set");
                }
            }
        }

        public override string DefaultInfo
        {
            get
            {
                // Formats the option's default int amount the same way as Title.
                return (game.GetOption(OptionID.TargetFramerate)._DefaultIntAmount).ToTargetFrameRateAmountString();
            }
        }

        public override string ConfirmText
        {
            get
            {
                return game.CurrentLanguage.nativeString_apply;
            }
        }

        public override bool DimConfirmButton
        {
            get
            {
                // Dimmed when applying would leave Application.targetFrameRate unchanged.
                return Application.targetFrameRate == targetFramerate;
            }
        }

        public override void ExecuteAction()
        {
            // Stores the value through the TargetFramerate option's SetInt with true.
            // IsSelectedForRadioButton and DimConfirmButton read Application.targetFrameRate, not
            // this option.
            game.GetOption(OptionID.TargetFramerate).SetInt(targetFramerate, true);
        }
    }

    /// <summary>
    /// Two-button stepper for the UI scale option, kept as a byte percentage between 100 and 150 in
    /// steps of 10. The primary button decreases the value and the secondary button increases it.
    /// </summary>
    [System.Serializable]
    public class Action_SetUIScale : Action
    {
        /// <summary>
        /// Looked up once in the constructor; every getter and both actions read and write this
        /// same Option.
        /// </summary>
        Option option;

        public Action_SetUIScale()
        {
            option = game.GetOption(OptionID.UIScale);
        }

        public override string Title
        {
            get
            {
                // For a ByteAmount of 120, this gives the localized label, ": " and "120%" in
                // yellow.
                return GetString("Option_UIScale").AddColonAndSpace().Add(CanvasMenu.WrapStringAsYellow((option.ByteAmount).ToString().Add("%").ToString())).ToString();
            }
        }

        public override string RightPanelTitle
        {
            get
            {
                return GetString("Option_UIScale").AddColonAndSpace().Add((option.ByteAmount).ToString().Add("%").ToString().WrapAsWhite()).ToString();
            }
        }

        public override string Description
        {
            get
            {
                return GetString("Option_UIScale_Description");
            }
        }

        public override string DefaultInfo
        {
            get
            {
                return option._DefaultByteAmount.ToString().Add("%").ToString();
            }
        }

        /// <summary>
        /// With two buttons, the primary one uses ConfirmText, DimConfirmButton, its glyph and
        /// ExecuteAction, and the secondary one uses the _Secondary members.
        /// </summary>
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
                return GetString("COMMON_Decrease");
            }
        }

        public override string ConfirmText_Secondary
        {
            get
            {
                return GetString("COMMON_Increase");
            }
        }

        public override bool DimConfirmButton
        {
            get
            {
                // Decrease is dimmed at 100 or below, the same bound that ExecuteAction checks.
                return option.ByteAmount <= 100;
            }
        }

        public override bool DimConfirmButton_Secondary
        {
            get
            {
                // Increase is dimmed at 150 or above, the same bound that ExecuteAction_Secondary
                // checks.
                return option.ByteAmount >= 150;
            }
        }
        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
        {
            get
            {
                return db.glyphProfile_touchscreenMinus;
            }
        }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile_Secondary
        {
            get
            {
                return db.glyphProfile_touchscreenPlus;
            }
        }

        public override void ExecuteAction()
        {
            byte byteAmount = option.ByteAmount;

            // Steps down by 10 only while above 100; for example, 110 becomes 100, after which
            // both this guard and DimConfirmButton stop further decreases. Checking before
            // subtracting also keeps the byte from wrapping past zero.
            if (byteAmount > 100)
            {
                byteAmount -= 10;
                option.SetByte(byteAmount, true);
            }
        }

        public override void ExecuteAction_Secondary()
        {
            byte byteAmount = option.ByteAmount;

            // Steps up by 10 only while below 150; for example, 140 becomes 150, and increase is
            // then dimmed and ignored.
            if (byteAmount < 150)
            {
                byteAmount += 10;
                option.SetByte(byteAmount, true);
            }
        }
    }

    /// <summary>
    /// Two-button stepper for the volume option chosen by the OptionID passed in. The value is
    /// stored as a byte from 0 to 10 and shown as a percentage.
    /// </summary>
    [System.Serializable]
    public class Action_SetVolume : Action
    {
        public Option option;

        public Action_SetVolume(OptionID optionID)
        {
            // The option is resolved once here from the ID and shared by every member below.
            option = game.GetOption(optionID);
        }

        public override string Title
        {
            get
            {
                // The title carries only the option name and ": "; the value is shown separately
                // as right-aligned yellow text.
                return option.Title.AddColonAndSpace().ToString();
            }
        }

        public override bool UsesRightAlignedText
        {
            get
            {
                return true;
            }
        }

        public override string RightAlignedText
        {
            get
            {
                return CanvasMenu.WrapStringAsYellow(PercentageString);
            }
        }

        string PercentageString
        {
            get
            {
                // Multiplies the stored step by 10, so 7 shows as "70%" and 10 as "100%". The
                // product is an int, so no byte overflow occurs.
                return (option.ByteAmount * 10).ToString().Add("%").ToString();
            }
        }

        public override string RightPanelTitle
        {
            get
            {
                return option.Title.AddColonAndSpace().Add(PercentageString.WrapAsWhite()).ToString();
            }
        }

        public override string Description
        {
            get
            {
                return option.Description;
            }
        }

        public override string DefaultInfo
        {
            get
            {
                // Scales the default in the same way, so a default of 8 reads "80%".
                return (option._DefaultByteAmount * 10).ToString().Add("%").ToString();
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
                return GetString("COMMON_Decrease");
            }
        }

        public override string ConfirmText_Secondary
        {
            get
            {
                return GetString("COMMON_Increase");
            }
        }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
        {
            get
            {
                return db.glyphProfile_touchscreenMinus;
            }
        }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile_Secondary
        {
            get
            {
                return db.glyphProfile_touchscreenPlus;
            }
        }

        public override bool DimConfirmButton
        {
            get
            {
                // ByteAmount is a byte, so this is true only at exactly 0.
                return option.ByteAmount <= 0;
            }
        }

        public override bool DimConfirmButton_Secondary
        {
            get
            {
                return option.ByteAmount >= 10;
            }
        }

        public override void ExecuteAction()
        {
            byte byteAmount = option.ByteAmount;

            // Lowers the value by one step of 10 percent while above 0; the guard keeps the byte
            // from wrapping from 0 to 255.
            if (byteAmount > 0)
            {
                byteAmount -= 1;
                option.SetByte(byteAmount, true);
            }
        }

        public override void ExecuteAction_Secondary()
        {
            byte byteAmount = option.ByteAmount;

            // Raises the value by one step while below 10; for example, 9 becomes 10, shows as
            // 100%, and the increase button is then dimmed.
            if (byteAmount < 10)
            {
                byteAmount += 1;
                option.SetByte(byteAmount, true);
            }
        }
    }

    /// <summary>
    /// Opens the blacksmith category for the player given to the constructor.
    /// </summary>
    public class Action_ShowBlacksmithMenu : Action
    {
        public Player playerForBlacksmithMenu;

        public Action_ShowBlacksmithMenu(Player newPlayer)
        {
            playerForBlacksmithMenu = newPlayer;
        }

        public override void ExecuteAction()
        {
            // The current category is cleared first and the blacksmith category is set with a
            // forced rebuild. Only then does the menu slide up for that player, in the blacksmith
            // game state.
            canvasMenu.NullifyCurrentCategory();
            canvasMenu.SetCategoryAndUpdateAppearance(game.category_blacksmith, true);
            canvasMenu.SlideUp(false, playerForBlacksmithMenu, db2.gameState_usingBlacksmithMenu);
        }
    }

    /// <summary>
    /// Opens the main canvas menu on a category: either a fixed Category, or one resolved when
    /// executed from a ForceCategoryType.
    /// </summary>
    public class Action_ShowCanvasMenuWithCategory : Action
    {
        /// <summary>
        /// Set only by the Category constructor; the other constructor leaves it null.
        /// </summary>
        Category category;
        /// <summary>
        /// Set only by the ForceCategoryType constructor; the Category constructor leaves it at the
        /// enum's default value.
        /// </summary>
        ForceCategoryType forceCategoryType;

        public Action_ShowCanvasMenuWithCategory(Category newCategory)
        {
            category = newCategory;
        }

        public Action_ShowCanvasMenuWithCategory(ForceCategoryType newForceCategoryType)
        {
            forceCategoryType = newForceCategoryType;
        }

        public override void ExecuteAction()
        {
            // The internet-games category is marked dirty on every open, whichever category is
            // launched.
            game.category_internetGames.MakeDirty();

            if (forceCategoryType == ForceCategoryType.Options)
            {
                // The null-conditional call updates rich presence only when the platform has such
                // a module.
                platform.richPresenceModule?.SetBasicPresence(BasicPresence.ConfiguringOptions);
            }

            if (forceCategoryType == ForceCategoryType.Play)
            {
                // For Play, the click is logged and the platform is notified before any category
                // is resolved or built.
                session.LogAction(SessionActionID.ClickedPlayButton);
                platform.OnAboutToShowPlayCategory();
            }

            // Captured before the saved-game rebuild below, which can change
            // game.lastPlayCategoryOpened.
            Category categoryToLaunch = CategoryToLaunch;

            // Saved games are rebuilt only when the load category is the target, is dirty and is
            // also the last play category opened; a dirty load category that is not the last one
            // opened is left for later.
            if (categoryToLaunch == game.category_play_load && game.category_play_load.isDirty)
            {
                if (game.lastPlayCategoryOpened == game.category_play_load)
                {
                    game.category_play_load.RebuildCategoryItemsForSavedGames();

                    // If no saved games remain after the rebuild, the last play category becomes
                    // the New Game category.
                    if (game.category_play_load.TotalItems == 0)
                    {
                        Category newGameCategory = game.GetCategory(CategoryID.Play_New);
                        game.lastPlayCategoryOpened = newGameCategory;
                    }
                }
            }

            bool forceRebuild = true;
            // CategoryToLaunch is read again here rather than reused from the local. For example,
            // with Play forced, Load last opened and every save gone, lastPlayCategoryOpened was
            // just set to Play_New, so the menu opens New Game; a LoadGame launch still resolves
            // to the load category.
            canvasMenu.SetCategoryAndUpdateAppearance(CategoryToLaunch, forceRebuild);
            canvasMenu.hasBeenToggledThisFrame = false;
            // Slides up for the system player in the main-menu game state, not for a particular
            // player.
            canvasMenu.SlideUp(false, game.systemPlayer, db.gameState_usingMainMenu);
        }

        /// <summary>
        /// Options, Play, Progress and Notes reopen the last category used in that section; LoadGame
        /// and Credits open their own. Any other value uses the category passed to the constructor.
        /// </summary>
        Category CategoryToLaunch
        {
            get
            {
                switch (forceCategoryType)
                {
                    case ForceCategoryType.Options: return game.lastOptionCategoryOpened;
                    case ForceCategoryType.Play: return game.lastPlayCategoryOpened;
                    case ForceCategoryType.Progress: return game.lastProgressCategoryOpened;
                    case ForceCategoryType.Notes: return game.lastNotesCategoryOpened;
                    case ForceCategoryType.LoadGame: return game.category_play_load;
                    case ForceCategoryType.Credits: return game.GetCategory(CategoryID.Credits);
                    default: return this.category;
                }
            }
        }

        public override string Title
        {
            get
            {
                // Uses the tab group name of whichever category resolves now, so for forced types
                // the title follows the last category opened in that section.
                return CategoryToLaunch.ParentTabGroup.TabGroupName;
            }
        }
    }

    /// <summary>
    /// Confirm button that opens the shared context-menu category for one filter group.
    /// </summary>
    public class Action_ShowContextMenuForFilterGroup : Action
    {
        CanvasMenuFilter menuFilter;

        public Action_ShowContextMenuForFilterGroup(CanvasMenuFilter newMenuFilter)
        {
            menuFilter = newMenuFilter;
        }

        public override bool DimConfirmButton
        {
            get
            {
                // Dimmed only for leaderboard filter groups while leaderboard entries are being
                // fetched; other group types never dim.
                if (menuFilter.filterGroup.groupType == FilterGroupType.Leaderboards)
                {
                    if (platform.leaderboardEntryFetcher.IsFetching)
                        return true;
                }

                return false;
            }
        }

        public override string ConfirmText
        {
            get
            {
                return GetString("Leaderboards_AdjustFilter").AddThreeDots().ToString();
            }
        }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
        {
            get
            {
                return db.glyphProfile_touchscreenCog;
            }
        }

        public override void ExecuteAction()
        {
            // The context-menu category is a single shared instance, so the filter is set on it
            // before it becomes current. It is then shown without a forced rebuild.
            Category_ContextMenuForFilterGroup category = game.category_contextMenuForFilterGroup;
            category.SetFilterGroup(menuFilter);
            canvasMenu.SetCategoryAndUpdateAppearance(category, false);
        }
    }

    public class Action_ShowDebugLog : Action
    {
        public Action_ShowDebugLog()
        {
        }

        public override string Title
        {
            get
            {
                return GetString("InputAction_DebugLog");
            }
        }

        public override string Description
        {
            get
            {
                return GetString("InputAction_DebugLog_DescriptionAdvanced");
            }
        }

        public override string ConfirmText
        {
            get
            {
                return GetString("COMMON_View");
            }
        }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
        {
            get
            {
                return db.glyphProfile_touchscreenForward;
            }
        }

        public override void ExecuteAction()
        {
            // The developer console is toggled first, and the input preventer is called
            // afterwards.
            game.devConsole.Toggle();
            game.inputPreventer.PreventInput();
        }
    }

    public class Action_ShowHighScoreBoard : Action
    {
        public HighScoreBoardID boardID;

        public Action_ShowHighScoreBoard(HighScoreBoardID newBoardID)
        {
            boardID = newBoardID;
        }

        public override string Title
        {
            get
            {
                return boardID.GetTitle(false);
            }
        }

        public override string Description
        {
            get
            {
                return GetString("HighScore_ViewYourBestLocalScores");
            }
        }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
        {
            get
            {
                return db.glyphProfile_touchscreenForward;
            }
        }

        public override string ConfirmText
        {
            get
            {
                return GetString("HighScore_ViewScores");
            }
        }

        public override void ExecuteAction()
        {
            // Opens the board for the player currently using the canvas menu, in the mode used
            // when arriving from menus, with -1 passed as the last argument.
            game.highScoreCanvas.ShowCanvasForBoardID(boardID, canvasMenu.CurrentPlayer, HighScoreCanvasMode.RegularModeFromMenus, -1);
        }
    }
    
    /// <summary>
    /// Puts the input-device assignment flow in front of another action. It gathers devices for a
    /// number of players, then passes finalAction on to the assigner. Most presentation is
    /// delegated to finalAction when one exists, while the mid-game reassign intention uses its own
    /// texts.
    /// </summary>
    public class Action_ShowInputDeviceAssigner : Action
    {
        public int totalPlayers;
        public InputDeviceAssignerIntention intention;
        /// <summary>
        /// The action handed to the assigner in BeginFlow; it may be null, in which case this class
        /// supplies its own fallback texts and layout.
        /// </summary>
        public Action finalAction;
        /// <summary>
        /// Delete-prompt action created on first use by RefreshButtonAction and kept afterwards.
        /// </summary>
        private Action refreshButtonAction;

        public Action_ShowInputDeviceAssigner(int newTotalPlayers, InputDeviceAssignerIntention newIntention, Action newFinalAction)
        {
            totalPlayers = newTotalPlayers;
            intention = newIntention;
            finalAction = newFinalAction;
        }

        public override void PrepRightPanelForMode()
        {
            // Mid-game reassignment uses the generic layout; otherwise the final action's layout
            // is used, or the new-game layout when there is none.
            if (intention == InputDeviceAssignerIntention.ReassignDevicesMidRomp)
            {
                canvasMenu.PrepRightPanelForMode_Generic();
            }
            else
            {
                if (finalAction != null)
                {
                    finalAction.PrepRightPanelForMode();
                }
                else
                {
                    canvasMenu.PrepRightPanelForMode_NewGame();
                }
            }
        }

        public override float MenuItemHeight
        {
            get
            {
                if (finalAction != null)
                    return finalAction.MenuItemHeight;

                // 37 is the item height used when there is no final action to ask.
                return 37f;
            }
        }

        public override bool ShowSavedGame
        {
            get
            {
                if (finalAction != null)
                    return finalAction.ShowSavedGame;

                return false;
            }
        }

        public override bool IsForNewGame
        {
            get
            {
                // Counts as a new game unless devices are being reassigned mid-game or the final
                // action shows a saved game. With no final action, ShowSavedGame is false, so the
                // item counts as a new game.
                if (intention == InputDeviceAssignerIntention.ReassignDevicesMidRomp)
                    return false;

                if (ShowSavedGame)
                    return false;

                return true;
            }
        }

        public override byte NewGamePlayerCount
        {
            get
            {
                // For example, 3 players for a new game gives 3, and reassigning mid-game gives 0.
                // The count is cast to byte.
                if (IsForNewGame == false)
                    return 0;

                return (byte)totalPlayers;
            }
        }

        public override GameStruct GameStruct
        {
            get
            {
                if (finalAction != null)
                    return finalAction.GameStruct;

                return null;
            }
        }

        public override string Title
        {
            get
            {
                if (intention == InputDeviceAssignerIntention.ReassignDevicesMidRomp)
                    return GetString("Option_ReassignDevices").AddThreeDots();

                // Without a final action, the title is the localized player-count string with
                // [number] replaced, such as the text for 2 players.
                if (finalAction == null)
                    return new StringBuilder(GetString("HighScore_XPlayers")).Replace("[number]", totalPlayers).ToString();

                return finalAction.Title;
            }
        }

        public override string RightPanelTitle
        {
            get
            {
                if (intention == InputDeviceAssignerIntention.ReassignDevicesMidRomp)
                    return GetString("Option_ReassignDevices");

                if (finalAction == null)
                    return "<Action_ShowInputDeviceAssigner.RightPanelTitle>";

                return finalAction.RightPanelTitle;
            }
        }

        public override string Description
        {
            get
            {
                if (intention == InputDeviceAssignerIntention.ReassignDevicesMidRomp)
                    return GetString("Option_ChangeInputDevices_Description");

                if (finalAction == null)
                    return "<Action_ShowInputDeviceAssigner.Description>";

                return finalAction.Description;
            }
        }

        bool GoingToLoadSavedGame
        {
            get
            {
                // True only for the ExecuteAction intention when the final action is the
                // load-saved-game setup action. This drives the refresh button, which is
                // relabelled as Delete.
                return (intention == InputDeviceAssignerIntention.ExecuteAction && finalAction != null && finalAction is Action_GameSetup_SetGameStructAsCurrentGameStructAndLoadGame);
            }
        }

        public override bool ShowRefreshButton
        {
            get
            {
                return GoingToLoadSavedGame;
            }
        }

        public override string RefreshButtonText
        {
            get
            {
                return GetString("COMMON_Delete").AddThreeDots();
            }
        }

        public override Action RefreshButtonAction
        {
            get
            {
                // The prompt is built for the final action's saved-game file the first time this
                // is read while loading a saved game. Later reads return that same instance;
                // otherwise the property returns whatever is stored, which is null if it was never
                // built.
                if (GoingToLoadSavedGame)
                {
                    if (refreshButtonAction == null)
                    {
                        refreshButtonAction = new Action_PromptToDeleteSingleSavedGame(finalAction.SavedGameFile);
                    }
                }

                return refreshButtonAction;
            }
        }

        public override string ConfirmText
        {
            get
            {
                // For mid-game reassignment, the confirm label repeats the Title.
                if (intention == InputDeviceAssignerIntention.ReassignDevicesMidRomp)
                    return Title;

                if (finalAction == null)
                    return GetString("InputDeviceAssigner_AssignDevices").AddThreeDots();

                return finalAction.ConfirmText;
            }
        }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
        {
            get
            {
                return db.glyphProfile_touchscreenDPad;
            }
        }

        public override void ExecuteAction()
        {
            // Only the default and ExecuteAction intentions check storage and controller counts;
            // every other intention goes straight to BeginFlow.
            if (intention == default(InputDeviceAssignerIntention) || intention == InputDeviceAssignerIntention.ExecuteAction)
            {

                // If the storage type changed this session, an alert is shown and the flow does
                // not start.
                if (platform.StorageTypeHasChangedThisSession)
                {
                    AlertBox.ShowAlert_UnableToStart_StorageTypeHasChangedThisSession();
                    return;
                }

                // The required controller count is one fewer than totalPlayers; for example, 4
                // players require 3 connected controllers.
                int totalPlayersOrMax = totalPlayers - 1;

            
                    int totalConnected = game.TotalControllersConnected;

                    // Any shortfall shows an alert, built from two sentences, and returns without
                    // starting the flow.
                    if (totalConnected < totalPlayersOrMax)
                    {
                        string header = GetString("Controller_InsufficientControllers");
                        StringBuilder builder;

                        // The first sentence picks singular, none, or a count inserted for [x],
                        // based on how many controllers are connected.
                        if (totalConnected == 1)
                        {
                            builder = new StringBuilder(GetString("Controller_Only1ControllerIsCurrentlyConnected"));
                        }
                        else if (totalConnected == 0)
                        {
                            builder = new StringBuilder(GetString("Controller_NoControllersAreConnected"));
                        }
                        else
                        {
                            builder = new StringBuilder(GetString("Controller_OnlyXControllersAreCurrentlyConnected")).Replace("[x]", totalConnected);
                        }

                        builder.AddDoubleNewLine();

                        // For 4 players with 1 connected, 3 are required, so extraNeeded is 2 and
                        // the "at least X more" text is used with [x] set to 2. For 2 players with
                        // none connected, extraNeeded is 1 and the "at least 1 controller" text is
                        // used.
                        int extraNeeded = totalPlayersOrMax - totalConnected;
                        string moreControllersStatement;

                        if (extraNeeded == 1)
                        {
                            if (totalConnected == 0)
                                moreControllersStatement = GetString("Controller_PleaseConnectAtLeast1Controller");
                            else
                                moreControllersStatement = GetString("Controller_PleaseConnectAtLeast1MoreController");
                        }
                        else
                        {
                            if (totalConnected == 0)
                                moreControllersStatement = new StringBuilder(GetString("Controller_PleaseConnectAtLeastXControllers")).Replace("[x]", extraNeeded).ToString();
                            else
                                moreControllersStatement = new StringBuilder(GetString("Controller_PleaseConnectAtLeastXMoreControllers")).Replace("[x]", extraNeeded).ToString();
                        }

                        builder.Add(moreControllersStatement);

                        Alert.ShowSimpleAlert(header, builder.ToString());
                        return;
                    }
                
            }

            // Starts the assigner with the player count, intention and final action, then clears
            // any pending controller-disconnected alerts.
            game.inputDeviceAssigner.BeginFlow(totalPlayers, intention, finalAction);
            alertBox.ClearAlertsWithID(AlertID.ControllerDisconnected);
        }
    }

    /// <summary>
    /// Opens the merchant's buy menu for the creature that interacted with the merchant.
    /// </summary>
    public class Action_ShowMerchantMenu : Action
    {
        Creature creatureUsingMenu;
        Creature merchant;

        public Action_ShowMerchantMenu(Creature newCreatureUsingMenu, Creature newMerchant)
        {
            creatureUsingMenu = newCreatureUsingMenu;
            merchant = newMerchant;
        }

        public override void ExecuteAction()
        {
            ShowMenu(creatureUsingMenu, merchant);
        }

        /// <summary>
        /// Static, so it can be called without an instance; it therefore reaches shared state
        /// through Game.Global and Database.Global instead of instance members.
        /// </summary>
        public static void ShowMenu(Creature creatureUsingMenu, Creature merchant)
        {
            Game game = Game.Global;
            // The merchant is stored and the merchant categories are dirtied before the buy
            // category is set with a forced rebuild, so the items built belong to this merchant.
            game.category_merchant.merchant = merchant;
            game.DirtyMerchantCategories();
            game._canvasMenu.NullifyCurrentCategory();
            game._canvasMenu.SetCategoryAndUpdateAppearance(game.category_merchant_buyFromMerchant, true);
            // Slides up for the player behind the creature using the menu, in the merchant game
            // state.
            game._canvasMenu.SlideUp(false, creatureUsingMenu.player, Database.Global.database2.gameState_usingMerchantMenu);
        }
    }

    public class Action_SkipCutscene : Action
    {
        public override string ConfirmText
        {
            get
            {
                return GetString("Cutscene_Skip");
            }
        }

        public override void ExecuteAction()
        {
            // Starts the fade to black with the Skip finish type, then removes the skip-prompt
            // alert.
            game.cutscene.BeginFadingToBlack(CutsceneFinishType.Skip);
            alertBox.ClearAlertsWithID(AlertID.PromptToSkipCutscene);
        }

    }

    /// <summary>
    /// Checkbox item for the vibration flag of one controller profile.
    /// </summary>
    public class Action_ToggleControllerProfileVibration : Action
    {
        ControllerProfile controllerProfile;

        public Action_ToggleControllerProfileVibration(ControllerProfile newControllerProfile)
        {
            controllerProfile = newControllerProfile;
        }

        public override bool ShowCheckbox
        {
            get
            {
                return true;
            }
        }

        public override bool IsChecked
        {
            get
            {
                // Reads the profile flag directly, so the checkbox, right panel title and confirm
                // label follow it as soon as ExecuteAction flips it.
                return controllerProfile.vibrate;
            }
        }

        public override string Title
        {
            get
            {
                return GetString("Controller_Rumble");
            }
        }

        public override string RightPanelTitle
        {
            get
            {
                return Option.GetRightPanelTitleWithEnabledOrDisabled(Title, IsChecked);
            }
        }

        public override string Description
        {
            get
            {
                return GetString("Option_Vibration_Description");
            }
        }

        public override string ConfirmText
        {
            get
            {
                // The confirm label offers the opposite of the current state.
                return GetString(IsChecked ? "COMMON_Disable" : "COMMON_Enable");
            }
        }

        public override void ExecuteAction()
        {
            // Flips the flag, marks the profile as edited and writes the options file straight
            // away.
            controllerProfile.vibrate = !controllerProfile.vibrate;
            controllerProfile.HasBeenEdited = true;
            Options.CommitOptionsFileToDisk();

            // Both panels are refreshed so the checkbox and confirm label show the new state
            // without reopening the menu.
            canvasMenu.leftPanel.UpdateMenuItemAppearances();
            canvasMenu.UpdateRightPanelAndButtons();

            // IsChecked now returns the new value, so a level-up vibration plays through that
            // profile's player only when vibration was just turned on.
            if (IsChecked)
                controllerProfile.Player.AddVibration_LevelUp();
        }
    }

    /// <summary>
    /// Checkbox item bound to a boolean Option, delegating its texts and state to that option.
    /// </summary>
    public class Action_ToggleOption : Action
    {
        public Option option;

        public Action_ToggleOption(Option newOption)
        {
            option = newOption;
        }

        public override Sprite SpriteForLogoAfterRightDescription
        {
            get
            {
                return option.spriteForLogoAfterRightDescription;
            }
        }

        public override string DefaultInfo
        {
            get
            {
                // The default is reported from DefaultBoolState as the localized Disabled or
                // Enabled text.
                if (option.DefaultBoolState == false)
                    return GetString("COMMON_Disabled");

                return GetString("COMMON_Enabled");
            }
        }

        public override bool ShowCheckbox
        {
            get
            {
                // The checkbox is hidden for options that cannot be enabled.
                return option.CanBeEnabled;
            }
        }

        public override bool IsChecked
        {
            get
            {
                return option.IsEnabled;
            }
        }

        public override string Title
        {
            get
            {
                return option.Title;
            }
        }

        public override string RightPanelTitle
        {
            get
            {
                return option.RightPanelTitle;
            }
        }

        public override string Description
        {
            get
            {
                return option.Description;
            }
        }

        public override string ConfirmText
        {
            get
            {
                return GetString(option.IsEnabled ? "COMMON_Disable": "COMMON_Enable");
            }
        }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
        {
            get
            {
                // The glyph matches the outcome: a close glyph when confirming would disable the
                // option, and a confirm glyph when it would enable it.
                if (option.IsEnabled)
                    return db.glyphProfile_touchscreenClose;

                return db.glyphProfile_touchscreenConfirm;
            }
        }

        public override void ExecuteAction()
        {
            option.ToggleOption();
        }
    }

    /// <summary>
    /// Shows the About panel; it has no confirm buttons, allows scrolling, and does nothing when
    /// executed.
    /// </summary>
    public class Action_ViewAboutGame : Action
    {
        public override void PrepRightPanelForMode()
        {
            canvasMenu.PrepRightPanelForMode_About();
        }

        public override string Title
        {
            get
            {
                return GetString("COMMON_About");
            }
        }

        public override string Description
        {
            get
            {
                return "<Action_ViewAboutGame.Description>";
            }
        }

        public override byte TotalConfirmButtonsToShow
        {
            get
            {
                return 0;
            }
        }

        public override bool ShowScrollbarIfNeeded
        {
            get
            {
                return true;
            }
        }

        public override void ExecuteAction()
        {
        }

        /// <summary>
        /// Rich-text tags for each heading; closingTags closes them in reverse order.
        /// </summary>
        const string smallFancyTags = "<color=#909090><size=13>";
        const string closingTags = "</size></color>";
        /// <summary>
        /// A newline at size 8, used as a small gap before each later heading.
        /// </summary>
        const string miniPadding = "<size=8>\n</size>";

        /// <summary>
        /// Static text for the About panel: the version line first, then heading and value pairs.
        /// Each heading is localized, upper-cased and wrapped in the small tags, with its value on
        /// the next line. The build date comes from the version object and two library versions
        /// come from App; the rest are fixed strings.
        /// </summary>
        public static string RightPanelAboutText
        {
            get
            {
                Version v = App.Global.version;
                Database d = Database.Global;

                return new StringBuilder(v.GetString_VersionXXXAndExtras(true))
                    .AddDoubleNewLine()
                    .AddNewLine()
                    .Add(smallFancyTags)
                    .Add(d._GetString("About_BuildDate").ToUpper())
                    .Add(closingTags)
                    .AddNewLine()
                    .Add(v.date)
                    .AddDoubleNewLine()
                    .Add(miniPadding)
                    .Add(smallFancyTags)
                    .Add(d._GetString("About_Developer").ToUpper())
                    .Add(closingTags)
                    .AddNewLine()
                    .Add("Alex Morrow")
                    .AddDoubleNewLine()
                    .AddDoubleNewLine()
                    .Add(miniPadding)
                    .Add(smallFancyTags)
                    .Add(d._GetString("About_TitleIllustrator").ToUpper())
                    .Add(closingTags)
                    .AddNewLine()
                    .Add("Sam Holloway")
                    .AddDoubleNewLine()
                    .Add(miniPadding)
                    .Add(smallFancyTags)
                    .Add(d._GetString("About_Engine").ToUpper())
                    .Add(closingTags)
                    .AddNewLine()
                    .Add("Unity ")
                    .Add(App.UnityVersion)
                    .AddDoubleNewLine()
                    .Add(miniPadding)
                    .Add(smallFancyTags)
                    .Add(d._GetString("About_NetworkingAndSavefiles").ToUpper())
                    .Add(closingTags)
                    .AddNewLine()
                    .Add("LiteNetLib ")
                    .Add("0.7.7.2")
                    .AddDoubleNewLine()
                    .Add(miniPadding)
                    .Add(smallFancyTags)
                    .Add(d._GetString("About_SteamIntegration").ToUpper())
                    .Add(closingTags)
                    .AddNewLine()
                    .Add("Steamworks.NET ")
                    .Add("1.48")
                    .AddDoubleNewLine()
                    .Add(miniPadding)
                    .Add(smallFancyTags)
                    .Add(d._GetString("About_ControllerIntegration").ToUpper())
                    .Add(closingTags)
                    .AddNewLine()
                    .Add("InControl ")
                    .Add(App.InControlVersion)
                    .AddDoubleNewLine()
                    .Add(miniPadding)
                    .Add(smallFancyTags)
                    .Add(d._GetString("About_DiscordIntegration").ToUpper())
                    .Add(closingTags)
                    .AddNewLine()
                    .Add("Discord RPC ")
                    .Add("3.3.0")
                    .AddNewLine()
                    .ToString();
            }
        }
    }

    /// <summary>
    /// Shows a read-only note, with no confirm buttons and scrolling when needed.
    /// </summary>
    public class Action_ViewBasicNote : Action
    {
        public BasicNote basicNote;

        public Action_ViewBasicNote(BasicNote newNote)
        {
            basicNote = newNote;
        }

        public override byte TotalConfirmButtonsToShow
        {
            get
            {
                return 0;
            }
        }

        public override string Title
        {
            get
            {
                return basicNote.title;
            }
        }

        public override string Description
        {
            get
            {
                return new StringBuilder(basicNote.Description).Replace("[copyright]", "<color=#868686>").Replace("[/copyright]", "</color>").ToString();
            }
        }

        public override bool ShowScrollbarIfNeeded
        {
            get
            {
                return true;
            }
        }

        public override Sprite SpriteForLogoAfterRightDescription
        {
            get
            {
                return basicNote.spriteAfterDescription;
            }
        }

        public override bool UsesRightAlignedText
        {
            get
            {
                // Right-aligned text is used only when the note's version string is not empty, and
                // is then drawn in grey.
                return Has.Length(basicNote.RightAlignedVersionNumber);
            }
        }

        public override string RightAlignedText
        {
            get
            {
                return CanvasMenu.WrapStringAsGrey(basicNote.RightAlignedVersionNumber);
            }
        }
    }
}
