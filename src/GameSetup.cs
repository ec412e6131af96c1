using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Holds the choices made while setting up a new game, for up to four player slots.
    /// </summary>
    public class GameSetup : TallowBehaviour
    {
        public Player[] players = new Player[4];

        [Header("Game Setup")]
        public byte totalPlayersBeingSetUp;
        public Player playerBeingSetUp; // so we can show name in the headers
        public CustomString customString_seed;

        [Header("New Character - possibly old")]
        public CustomString newCharacter_customName;
        public CharacterClass newCharacter_characterClass;
        public CreatureBody newCharacter_creatureBody;
        public CustomString newCharacter_customSeedString;

        /// <summary>
        /// These must be assigned before entering the character setup categories, because those
        /// read playerBeingSetUp and the custom parent category.
        /// </summary>
        public void SetPlayerBeingSetUpAndParentCharacterCategory(Player player, Category newParentCustomCategory)
        {
            // need these things properly first before we enter the "Category Character..." etc categories.
            playerBeingSetUp = player;
            // The player being set up always gets the regular keyboard profile here.
            playerBeingSetUp.keyboardProfile = game.keyboardProfile_regularPlayer;

            var tempCategory_GameSetup_Character = (Category_GameSetup_Character)game.GetCategory(CategoryID.GameSetup_Character);
            tempCategory_GameSetup_Character.customParentCategory = newParentCustomCategory;
        }

        /// <summary>
        /// Builds a fresh game struct, creates the human players and the saved game file, then
        /// loads into the dungeon. Only singleplayer and couch co-op are handled here. A quick
        /// restart skips the home room and loads quickly, since its screen is already black.
        /// </summary>
        public void EnterDungeonAsNewGame(GameSetupMode gameSetupMode, int totalHumanPlayers, bool quickRestart = false)
        {
            // now we import the game file and enter the dungeon

            if (gameSetupMode == GameSetupMode.Singleplayer || gameSetupMode == GameSetupMode.CouchCoop)
            { // creates game file
                game.gameSetupCanvas.gameSetupMode = gameSetupMode;

                // The current game struct is replaced before the players are created, because each
                // player is added to it.
                game.currentGameStruct = new GameStruct();
                game.currentGameStruct.OnEmptyGameStructCreated(gameSetupMode);

                // create player structs for all players.
                for (int tempPlayerNumber = 0; tempPlayerNumber < totalHumanPlayers; tempPlayerNumber++)
                {
                    Player.InitHumanPlayerAndPlayerStructForBrandNewGameStruct(
                        tempPlayerNumber,
                        game.currentGameStruct,
                        totalHumanPlayers
                    );
                }
                
                if (game.currentGameStruct.CreateSavedGameFileForNewGame(out var outNewSavedGameFile, quickRestart))
                {
                    // The setup canvas state leaves the stack before the load action runs. If
                    // creating the save fails, the state stays on the stack.
                    db.gameState_usingGameSetupCanvas.RemoveFromStack();

                    var newAction = new Action_GameSetup_SetGameStructAsCurrentGameStructAndLoadGame(outNewSavedGameFile, game.currentGameStruct, quickRestart ? LoadingSpeed.Quick : LoadingSpeed.Regular);
                    newAction.ExecuteAction();
                }
                else
                {
                    Debug.LogError("ERROR: Failed to create SavedGame");
                }
            }
            else if (gameSetupMode == GameSetupMode.NetworkCoop)
            {
                Debug.LogError("ERROR: Network co-op game setup code should not reach here anymore.");
            }
            else
            {
                Debug.LogError("ERROR: Case has not been set for GameSetupMode " + gameSetupMode);
            }
        }
    }
}
