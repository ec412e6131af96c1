/*
 * Shows a fading panel with one high-score board, in two modes: opened from the menus, or shown at
 * game over. ShowCanvasForBoardID sets up the buttons for the mode, pushes the viewing-high-scores
 * game state, fills the ten rows from the account's board (or shows a no-scores message), and
 * starts a fade-in. Update drives the fade each frame. ProcessInput reacts to back and forward: it
 * closes the panel, asks the server to restart, returns to the title screen or starts a quick
 * restart. Each of these removes the game state that showing the panel pushed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Tallowmere2
{
    public class HighScoreCanvas : TallowBehaviour
    {
        #region Variables
        /// <summary>
        /// Shared by the fade-in and the fade-out. Starting either one resets it to
        /// animationDuration.
        /// </summary>
        public Timer timer = new Timer();
        const float animationDuration = 0.175f;
        /// <summary>
        /// Matches the ten-score cap that HighScoreBoard keeps, so every stored score has a row.
        /// </summary>
        const int totalRows = 10;

        [Header("High Score Canvas")]
        public Canvas canvas;
        public RectTransform rectTransformForGameOverTransitioner;
        public Text text_title;
        public Text text_title_hidden;
        public HighScoreCanvasRow rowPrefab;
        public Color rowColor_odd;
        public Color rowColor_even;
        public Button button_main;
        public Button button_secondary;
        public GameObject backFade;
        public SoundEffectProfile closeSound;
        public Color headerTextColor;
        public Color goldGlowColor;
        public Color silverGlowColor;
        public Color bronzeGlowColor;

        [Header("UI Scale Points")]
        public Transform uiScalePoint_top;
        public Transform uiScalePoint_bottom;

        [Header("Animation")]
        public HighScoreCanvasState state;
        public CanvasGroup canvasGroup;
        public Transform transformForAnimation;

        [Header("Toggleable Stuff")]
        public GameObject verticalLayoutGroup;
        public GameObject innerDropShadow;

        [Header("No Scores Yet")]
        public GameObject noScoresYet_container;
        public Text noScoresYet_text_hidden;
        public Text noScoresYet_text_visible;

        [Header("Assigned @ Runtime")]
        public List<HighScoreCanvasRow> rows = new List<HighScoreCanvasRow>();

        public HighScoreCanvasMode mode;
        #endregion

        #region Initialization
        /// <summary>
        /// Clones ten rows from the prefab under the prefab's own parent. The prefab itself stays
        /// in place and later shows the column headers.
        /// </summary>
        public void OnGameAwake()
        {
            for (int i = 0; i < totalRows; i++)
            {
                var row = Instantiate(rowPrefab, rowPrefab.transform.parent);
                rows.Add(row);
                row.OnInstantiated();
            }

            gameObject.SetInactiveIfNeeded();
        }
        #endregion

        #region State
        /// <summary>
        /// Removes the viewing game state and deactivates at once, with no fade-out.
        /// </summary>
        public void HardResetHighScoreCanvas()
        {
            var hideImmediately = true;
            HideCanvas(hideImmediately);
        }
        /// <summary>
        /// greenRowIndex picks which row is highlighted. A value outside 0 to 9 matches no row, so
        /// no row turns green.
        /// </summary>
        public void ShowCanvasForBoardID(HighScoreBoardID boardID, Player player, HighScoreCanvasMode newMode, int greenRowIndex)
        {
            mode = newMode;

            rectTransformForGameOverTransitioner.anchoredPosition
                = Vector2.zero;

            // Resets the left anchor, because each mode below sets the anchors it needs from this
            // starting point.
            button_main.rectTransform.anchorMin = new Vector2(0, 0);

            if (mode == HighScoreCanvasMode.RegularModeFromMenus)
            {
                backFade.SetActiveIfNeeded();
                button_main.UpdateButton(player, player.menusGoBack, GetString("COMMON_Close"));

                var rt = button_main.rectTransform;
                // Centres the close button across the middle half of its parent.
                rt.anchorMin = new Vector2(0.25f, 0);
                rt.anchorMax = new Vector2(0.75f, 1);

                button_secondary.SetInactiveIfNeeded();
            }
            else if (mode == HighScoreCanvasMode.GameOverMode)
            {
                backFade.SetInactiveIfNeeded();

                if (device.IsOnline)
                {
                    var returnToRoomString = New.StringBuilder(GetString("DungeonRoom_ReturnToRoomName"))
                        .Replace("[room_name]", GetString("DungeonRoom_TallowmeresKeep"));

                    var buttonString = returnToRoomString.ToString();
                    button_main.UpdateButton(player, player.menusGoBack, buttonString);

                    // Online, there is one full-width button back to the room; the quick-restart
                    // button is hidden.
                    button_main.rectTransform.anchorMax = new Vector2(1, 1);
                    button_secondary.SetInactiveIfNeeded();
                }
                else
                {
                    button_main.UpdateButton(player, player.menusGoBack, GetString("GameOver_ReturnToTitle"));
                    // Offline, the main button takes the left half, and the secondary
                    // quick-restart button is shown beside it.
                    button_main.rectTransform.anchorMax = new Vector2(0.5f, 1);
                    button_secondary.UpdateButton(player, player.menusGoForward, GetString("GameOver_QuickRestart"));
                    button_secondary.SetActiveIfNeeded();
                }
            }
            else
            {
                Debug.LogError("ERROR: HighScoreCanvas.mode " + mode + " does not have a case here");
                // An unknown mode returns before the game state is pushed, so the panel stays as
                // it was.
                return;
            }

            // Game State
            {
                // HideCanvas and ProcessInput remove this entry again; each display pushes it
                // once.
                db2.gameState_viewingHighScoreCanvas.AddToStack();
            }

            // The prefab row, which is not among the ten clones, becomes the header line.
            rowPrefab.SetTextAsHeaders();
            {
                var title = boardID.GetTitle(true).ToUpper();
                text_title.text = title;
                text_title_hidden.text = title;
            }

            var highScoreBoard = game.account.GetHighScoreBoard(boardID);
            // The account may have no board for this ID yet. That case, like an empty board, shows
            // the no-scores message.
            if (highScoreBoard != null && highScoreBoard.scores.Count > 0)
            {
                noScoresYet_container.SetInactiveIfNeeded();

                for (int i = 0; i < totalRows; i++)
                {
                    HighScore highScore = null;
                    var scores = highScoreBoard.scores;
                    // Rows past the last score get null. Example: with 3 scores, rows 0 to 2 are
                    // filled and rows 3 to 9 are given null.
                    if (scores.Count - 1 >= i)
                    {
                        highScore = scores[i];
                    }
                    var shouldGreenify = greenRowIndex == i;
                    rows[i].SetTextForHighScore(highScore, shouldGreenify);
                }

                verticalLayoutGroup.SetActiveIfNeeded();
                innerDropShadow.SetActiveIfNeeded();
            }
            else
            {
                verticalLayoutGroup.SetInactiveIfNeeded();
                innerDropShadow.SetInactiveIfNeeded();

                var noScoresYetString = GetString("HighScore_NoScoresHaveBeenRecorded");
                noScoresYet_text_hidden.text = noScoresYetString;
                noScoresYet_text_visible.text = noScoresYetString;
                noScoresYet_container.SetActiveIfNeeded();
            }

            // Calling Update once here sets the alpha to the fade's starting value before the
            // object is activated, so the panel doesn't appear fully visible for one frame.
            state = HighScoreCanvasState.BecomingVisible;
            {
                timer.SetNewDuration(animationDuration);
                Update();
            }
            gameObject.SetActiveIfNeeded();

            var showExtraDownMargin = true;
            rectTransformForGameOverTransitioner.EnsurePanelIsVisible(
                uiScalePoint_top: uiScalePoint_top,
                uiScalePoint_bottom: uiScalePoint_bottom,
                showExtraDownMargin: showExtraDownMargin
            );
        }

        /// <summary>
        /// Alpha follows the timer's smoothed progress: it rises during BecomingVisible and falls
        /// during BecomingHidden. Other states leave the canvas as it is.
        /// </summary>
        private void Update()
        {
            switch (state)
            {
                case HighScoreCanvasState.BecomingVisible:
                    {
                        var canvasGroupAlphaTarget = timer.PercentageDoneSmoothStep;
                        canvasGroup.alpha = canvasGroupAlphaTarget;

                        var finalScale = 1f;
                        var startingScale = 0.98f;
                        var scaleTarget = Mathf.Lerp(startingScale, finalScale, canvasGroupAlphaTarget);

                        if (timer.IsDone)
                        {
                            state = HighScoreCanvasState.Visible;
                        }
                        break;
                    }
                case HighScoreCanvasState.BecomingHidden:
                    {
                        var canvasGroupAlphaTarget = timer.PercentageRemainingSmoothStep;
                        canvasGroup.alpha = canvasGroupAlphaTarget;

                        var finalScale = 1f;
                        var startingScale = 0.98f;
                        var scaleTarget = Mathf.Lerp(startingScale, finalScale, canvasGroupAlphaTarget);

                        if (timer.IsDone)
                        {
                            // Once the fade-out ends, the state returns to Null and the object is
                            // deactivated, which also stops Update from running.
                            state = HighScoreCanvasState.Null;
                            gameObject.SetInactiveIfNeeded();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Removes the viewing game state first, whether the hide is instant or faded.
        /// </summary>
        void HideCanvas(bool hideImmediately)
        {
            // Game State
            {
                db2.gameState_viewingHighScoreCanvas.RemoveFromStack();
            }

            if (hideImmediately)
            {
                SetInactiveIfNeeded();
            }
            else
            {
                state = HighScoreCanvasState.BecomingHidden;
                {
                    timer.SetNewDuration(animationDuration);
                    Update();
                }
            }
        }
        #endregion

        #region Input
        /// <summary>
        /// Does nothing while the input preventer is enabled. Each action here turns the preventer
        /// on, so one press can't fire twice.
        /// </summary>
        public void ProcessInput(Player player)
        {
            var inputPreventer = game.inputPreventer;
            if (inputPreventer.enabled)
            {
                return;
            }

            if (player.menusGoBack.isUp)
            {
                inputPreventer.PreventInput();
                closeSound.PlaySoundEffect();

                if (mode == HighScoreCanvasMode.RegularModeFromMenus)
                {
                    var hideImmediately = false;
                    HideCanvas(hideImmediately);
                }
                else if (mode == HighScoreCanvasMode.GameOverMode)
                {
                    if (device.IsOnline)
                    {
                        // The flag stops a second request while one is pending. Only the host,
                        // judged from the first active human player, sends the restart message;
                        // other players only get the input lock and sound.
                        if (!device.isWaitingToRestartOnlineGame)
                        {
                            var isHost = game.activeHumanPlayers[0].playerStruct.IsHostForGame(game.currentGameStruct);
                            if (isHost)
                            {
                                device.isWaitingToRestartOnlineGame = true;

                                var networkStruct
                                = new NetworkStruct_Bool(restartImmediately: false);

                                network.message_restartGame.SendToServer(networkStruct);
                            }
                        }
                    }
                    else
                    {
                        // Offline, swaps the viewing state for the return-to-title state.
                        db2.gameState_viewingHighScoreCanvas.RemoveFromStack();

                        db.gameState_returningToTitleScreen.AddToStack();
                    }
                }
                else
                {
                    Debug.LogError("ERROR: HighScoreCanvas.ProcessInput: No case here for mode " + mode);
                }
            }
            else if (player.menusGoForward.isUp)
            {
                // The secondary button is active only in offline game-over mode, so quick restart
                // can't be started from the menus or online.
                if (button_secondary.gameObject.activeSelf)
                {
                    inputPreventer.PreventInput();

                    db2.gameState_viewingHighScoreCanvas.RemoveFromStack();

                    db2.gameState_quickRestart.AddToStack();
                }
            }
        }
        #endregion
    }
}
