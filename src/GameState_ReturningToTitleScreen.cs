using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Fades the screen to black, clears the running game away there, and fades back in on the
    /// title screen. During a quick restart it starts the new game at the black screen instead,
    /// and the canvas stays black until the room transitioner reveals the new room.
    /// </summary>
    public class GameState_ReturningToTitleScreen : GameState
    {
        [Header("Returning To Title Screen")]
        public CanvasGroup canvasGroup;
        public float fadeDuration = 0.5f;
        public Timer timer = new Timer();

        [Header("Assigned @ Runtime")]
        [SerializeField] bool fadingToBlack;

        private void Awake()
        {
            // Stays disabled until it is on the stack, so Update does not run early.
            enabled = false;
        }

        public override void OnAddedToStack()
        {
            fadingToBlack = true;
            timer.useUnscaledTime = true;
            timer.SetNewDuration(fadeDuration);
            canvasGroup.alpha = 0;
            canvasGroup.SetActiveIfNeeded();
            enabled = true;
        }

        void Update()
        {
            float percentage = timer.PercentageDoneSmoothStep;
            canvasGroup.alpha = fadingToBlack ? percentage : 1 - percentage;
            if (!timer.IsDone) return;

            if (fadingToBlack)
            {
                fadingToBlack = false;
                ClearRunningGame();
                RemoveFromStack();

                GameState_QuickRestart quickRestart = db2.gameState_quickRestart;
                if (quickRestart.IsOnStack)
                {
                    enabled = false;
                    quickRestart.StartNewGame();
                    return;
                }

                if (session)
                {
                    session.LogAction(SessionActionID.ReturnedToTitleScreen);
                }
                db.gameState_showingTitleScreen.AddToStackIfNeeded();
                timer.SetNewDuration(fadeDuration);
            }
            else
            {
                canvasGroup.SetInactiveIfNeeded();
                enabled = false;
            }
        }

        /// <summary>
        /// Takes every in-game state off the stack, puts the room, players and in-game canvases
        /// back to their resting state, and leaves an empty game struct in place.
        /// </summary>
        void ClearRunningGame()
        {
            GameState[] inGameStates =
            {
                db.gameState_playerViewingCreatureInventory, db.gameState_singleplayer_respawning, db.gameState_usingLevelUpCanvas,
                db.gameState_showingCutscene, db.gameState_promptingToSkipCutscene, db.gameState_pausingDueToDisconnectedController,
                db.gameState_waitingForPlayersToLoadDungeonRoom, db.gameState_creatingDungeonRoom, db.gameState_transitioningToDungeonRoom,
                db.gameState_quickLoading, db.gameState_rompingThroughDungeon, db.gameState_disconnected,
                db2.gameState_viewingHighScoreCanvas, db2.gameState_transitioningFromGameOverToHighScores, db2.gameState_gameOverScreen,
                db2.gameState_usingContextMenu, db2.gameState_usingBlacksmithMenu, db2.gameState_usingMerchantMenu,
                db2.gameState_usingQuasiModalCanvas, db2.gameState_performingConversation_restrictive, db2.gameState_waitingToReceiveReward,
                db2.gameState_usingMiniPauseMenu, db2.gameState_usingWaypoint,
            };
            foreach (GameState gameState in inGameStates)
            {
                game.RemoveGameStateFromStack(gameState);
            }
            device.RemoveOnlineBlockingMerchantGameStates();
            canvasMenu.HardReset();
            // The prompt that asked to return stays up until the screen is black.
            alertBox.HardReset();

            game.dungeonRoomTransitioner.Disable();
            if (game.currentGameStruct != null)
            {
                game.dungeonRoom.HardResetDungeonRoom();
            }
            // Input devices stay with their players.
            foreach (Player player in game._humanPlayers_internal)
            {
                player.HardResetPlayer(false);
            }

            game.hud_singleplayer.HardReset();
            game.highScoreCanvas.HardResetHighScoreCanvas();
            game.youHaveDied.HardResetYouHaveDied();
            game.levelUpCanvas.HardReset();
            game.cutscene.HardResetCutscene();
            game.offeringPopup.HardReset();
            game.roomInfoPanel.HardReset();
            game.screenHitFlasher.HardReset();
            game.chatPanel.HardReset();
            game.gameCamera.HardReset();
            device.HardReset();

            game.gameSetupCanvas.HardResetGameSetupCanvas(true);
        }
    }
}
