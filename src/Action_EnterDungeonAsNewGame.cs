/*
 * Starts a new game with a given setup mode and number of human players. It reports itself as a
 * new-game entry, uses the new-game right panel and a play glyph, and refuses with an alert if the
 * storage type has changed this session.
 */
namespace Tallowmere2
{
    public class Action_EnterDungeonAsNewGame : Action
    {
        GameSetupMode gameSetupMode;
        int totalHumanPlayers;

        public Action_EnterDungeonAsNewGame(GameSetupMode newMode, int newTotalHumanPlayers)
        {
            gameSetupMode = newMode;
            totalHumanPlayers = newTotalHumanPlayers;
        }

        public override bool IsForNewGame { get { return true; } }
        public override byte NewGamePlayerCount { get { return (byte)totalHumanPlayers; } }
        /// <summary>
        /// One player uses the singular string. Otherwise "[number]" is replaced with the count;
        /// for example, 3 turns the plural template into its 3-player form.
        /// </summary>
        public override string Title { get { return totalHumanPlayers == 1 ? GetString("HighScore_1Player") : New.StringBuilder(GetString("HighScore_XPlayers")).Replace("[number]", totalHumanPlayers).ToString(); } }
        public override string ConfirmText { get { return GetString("COMMON_Start"); } }

        public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile { get { return db.glyphProfile_touchscreenPlay; } }

        public override void PrepRightPanelForMode() { canvasMenu.PrepRightPanelForMode_NewGame(); }

        public override void ExecuteAction()
        {
            // Checked before EnterDungeonAsNewGame, so no game is started when it fails.
            if (platform.StorageTypeHasChangedThisSession)
            {
                AlertBox.ShowAlert_UnableToStart_StorageTypeHasChangedThisSession();
                return;
            }

            game.gameSetup.EnterDungeonAsNewGame(gameSetupMode, totalHumanPlayers);
        }
    }
}
