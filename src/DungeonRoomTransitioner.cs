/*
 * Runs the screen transition between dungeon rooms as a state machine that Update advances frame
 * by frame. BeginTransitioningToRoom records the origin NetID and destination room, pushes the
 * transitioning game state and calls FadeToBlack, which enables the component. Once the screen is
 * black, Update writes behaviour values back into structs and may show the enemy level-up
 * intermission. It then gets the destination room struct locally or from the server, points player
 * creatures at it, loads the room, optionally saves, and reveals the room behind a growing
 * inverted square. The Can… properties let other code hold back movement, damage and projectiles
 * meanwhile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class DungeonRoomTransitioner : TallowBehaviour
    {
        [Header("Dungeon Room Transitioner")]
        public DungeonRoomTransitionerState _state;

        public DungeonRoomTransitionerState state
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public Canvas canvas;
        public CanvasGroup canvasGroup;
        public Overlay overlay_yourEnemiesGrowStronger;

        /// <summary>
        /// One timer serves both halves of the transition: it is set to timerDuration for the fade
        /// to black and to revealDuration for the reveal.
        /// </summary>
        public Timer timer = new Timer();
        public float timerDuration;
        public SoundEffectProfile roomRevealTransitionSound;

        [Header("Intermission Panel")]
        public IntermissionPanel intermissionPanel;

        [Header("Inverted Overlay")]
        public GameObject invertedOverlayContainer;
        public RectTransform[] invertedSquares = new RectTransform[0];
        public RectTransform rectTransformForManipulation;
        public float revealDuration;

        [Header("Assigned @ Runtime")]
        public SpawnPositionBlob spawnPositionBlob;
        /// <summary>
        /// fromCorridorOrWaypointNetID, toRoomNumber, repositionPlayerCreatures and
        /// saveGameWhenDone are set by BeginTransitioningToRoom and read by later Update states.
        /// </summary>
        public NetID fromCorridorOrWaypointNetID;
        public ushort toRoomNumber;
        public bool repositionPlayerCreatures;
        /// <summary>
        /// Set while a room request to the server is outstanding, so the request is sent once
        /// rather than every frame. It is cleared once the room struct exists.
        /// </summary>
        public bool waitingToReceiveRoomStructFromServer;
        public bool saveGameWhenDone;
        public Timer minorSoundEffectPreventionTimer = new Timer();
        /// <summary>
        /// Souls collected here get their colours applied once the room is revealed, then the list
        /// is emptied.
        /// </summary>
        public List<Gib_Soul> soulsWaitingToApplyColors = new List<Gib_Soul>();

        /// <summary>
        /// The fields are overwritten before the on-stack check. A call made while a transition is
        /// already running therefore does not restart the fade, but it does change the destination
        /// and flags that later states read.
        /// </summary>
        public void BeginTransitioningToRoom(NetID _fromCorridorOrWaypointNetID, ushort _toRoomNumber, LoadingSpeed newLoadingSpeed, bool _repositionPlayerCreatures, bool newSaveGameWhenDone)
        {
            fromCorridorOrWaypointNetID = _fromCorridorOrWaypointNetID;
            toRoomNumber = _toRoomNumber;
            repositionPlayerCreatures = _repositionPlayerCreatures;
            saveGameWhenDone = newSaveGameWhenDone;

            GameState gameState = db.gameState_transitioningToDungeonRoom;

            if (gameState.IsOnStack)
            {
                return;
            }

            gameState.AddToStack();

            // FadeToBlack runs before the music check, so timer.Duration below already holds
            // timerDuration.
            FadeToBlack(newLoadingSpeed);

            bool canFadeMusic = true;

            ushort fromRoomNumber = game.currentGameStruct.CurrentDungeonRoomStruct.RoomNumber;

            if (fromRoomNumber != _toRoomNumber)
            {
                Debug.Log("DungeonRoomTransitioner.BeginTransitioningToRoom: Departing room " + fromRoomNumber + "...");
            }

            int fromRoomNumberRemainder = fromRoomNumber % 10;

            // Music keeps playing on any move into or out of room 0. Between other rooms it fades
            // only when the move crosses between rooms ending in 5 and 6, or in 0 and 1. For
            // example, 15 to 16, 16 to 15, 20 to 21 and 21 to 20 fade, while 12 to 13 or 15 to 14
            // do not.
            if (toRoomNumber == 0)
            {
                canFadeMusic = false;
            }
            else if (fromRoomNumber == 0 && toRoomNumber > 0)
            {
                canFadeMusic = false;
            }
            else
            if (fromRoomNumber != 0 && toRoomNumber != 0)
            {
                // The empty branch leaves canFadeMusic true; every other combination clears it.
                if (
                    (fromRoomNumberRemainder == 5 && toRoomNumber > fromRoomNumber) ||
                    (fromRoomNumberRemainder == 6 && toRoomNumber < fromRoomNumber) ||
                    (fromRoomNumberRemainder == 0 && toRoomNumber > fromRoomNumber) ||
                    (fromRoomNumberRemainder == 1 && toRoomNumber < fromRoomNumber)
                )
                {

                }
                else
                {
                    canFadeMusic = false;
                }
            }

            if (canFadeMusic)
            {
                // The fade-out lasts twice the fade-to-black duration.
                game.musicPlayer.FadeOutMusic(timer.Duration * 2);
            }
        }

        public void FadeToBlack(LoadingSpeed newLoadingSpeed)
        {
            // NOTE: Do not call db.gameState_transitioningToDungeonRoom.BeginUsing() here.
            // This method should be considered as a step in the middle of the transition
            // that begins with BeginTransitioningToRoom()
            db.gameState_transitioningToDungeonRoom.AddToStackIfNeeded();

            // Update reads loadingSpeed; Quick skips waiting on both the fade timer and the reveal
            // timer.
            game.loadingSpeed = newLoadingSpeed;

            state = DungeonRoomTransitionerState.FadingToBlack;

            // The fade timer is set to useUnscaledTime, while the reveal later switches it back to
            // scaled time.
            timer.useUnscaledTime = true;
            timer.SetNewDuration(timerDuration);
            enabled = true;
            canvas.SetActiveIfNeeded();
            canvasGroup.SetActiveIfNeeded();
            // Running Update now applies the first fade alpha in this frame. With Quick loading it
            // also completes the fade step at once and moves on to
            // UpdatingCurrentDungeonRoomStructWithInstantiatedData.
            Update();
        }

        public bool CreaturesCanReceiveDamage
        {
            get
            {
                return ProjectilesCanUpdate;
            }
        }

        /// <summary>
        /// CreaturesCanMove is true during the fade and from 0.1 of the reveal, while
        /// EnemiesCanMove is false during the fade and stays false until 0.5. Between 0.1 and 0.5
        /// of the reveal, only the first is true.
        /// </summary>
        public bool CreaturesCanMove
        {
            get
            {
                if (state == DungeonRoomTransitionerState.Null || state == DungeonRoomTransitionerState.FadingToBlack)
                {
                    return true;
                }
                else if (state == DungeonRoomTransitionerState.RevealingRoom)
                {
                    if (timer.PercentageDone >= 0.1f)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool EnemiesCanMove
        {
            get
            {
                if (state == DungeonRoomTransitionerState.Null)
                {
                    return true;
                }
                else if (state == DungeonRoomTransitionerState.RevealingRoom)
                {
                    if (timer.PercentageDone >= 0.5f)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Projectiles, and through CreaturesCanReceiveDamage also damage, are held throughout the
        /// fade and every loading state, and resume at 0.1 of the reveal.
        /// </summary>
        public bool ProjectilesCanUpdate
        {
            get
            {
                if (state == DungeonRoomTransitionerState.Null)
                {
                    return true;
                }
                else if (state == DungeonRoomTransitionerState.RevealingRoom)
                {
                    if (timer.PercentageDone >= 0.1f)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True for every state other than Null and FadingToBlack, meaning from the moment the
        /// screen is black until the reveal ends.
        /// </summary>
        public bool IsLoadingOrRevealingRoom
        {
            get
            {
                if (state != DungeonRoomTransitionerState.Null && state != DungeonRoomTransitionerState.FadingToBlack)
                    return true;

                return false;
            }
        }

        public bool IsRevealingRoom
        {
            get
            {
                return state == DungeonRoomTransitionerState.RevealingRoom;
            }
        }

        /// <summary>
        /// IsEnabled and IsActiveOrFading both report the component's enabled flag, which stays
        /// true from FadeToBlack until the reveal finishes.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return enabled;
            }
        }

        public bool IsActiveOrFading
        {
            get
            {
                return enabled;
            }
        }

        /// <summary>
        /// Hides the canvas, the overlay, the inverted squares and the intermission panel and stops
        /// Update, but leaves state unchanged.
        /// </summary>
        public void Disable()
        {
            enabled = false;
            canvas.gameObject.SetActive(false);
            overlay_yourEnemiesGrowStronger.SetInactiveIfNeeded();
            invertedOverlayContainer.SetInactiveIfNeeded();
            intermissionPanel.SetInactiveIfNeeded();
        }

        /// <summary>
        /// Each call handles one state. Most states set the next state and then return or break, so
        /// the chain advances one state per frame unless a state must wait on the fade timer, the
        /// intermission panel, a server reply or room loading.
        /// </summary>
        private void Update()
        {
            GameStruct gameStruct = game.currentGameStruct;

            if (gameStruct == null)
            {
                Debug.LogError("ERROR: DungeonRoomTransitioner.Update >> gameStruct is null");
                return;
            }

            NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;

            switch (state)
            {
                // Null does nothing; by the time state is Null, the reveal step has also disabled
                // the component.
                case DungeonRoomTransitionerState.Null:
                    return;
                case DungeonRoomTransitionerState.FadingToBlack:
                {
                    // SmoothStep eases the canvas alpha from 0 to 1 as the timer runs.
                    canvasGroup.alpha = Mathf.SmoothStep(0f, 1f, timer.PercentageDone);

                    // The fade step ends when the timer is done, or at once under Quick loading.
                    // The high score and death screens are reset first.
                    if (timer.IsDone || game.loadingSpeed == LoadingSpeed.Quick)
                    {
                        game.highScoreCanvas.HardResetHighScoreCanvas();
                        game.youHaveDied.HardResetYouHaveDied();

                        // note to self: if we use Quick Loading to start a new game, we can't clear the screen and redownload
                        // the room within the same frame, obviously. so, we wait for the screen to be blackened, and if
                        // just before we instantiate the room, if we're in a QuickRestarted OnlineGame, we assemble the
                        // screen according to the GameStruct we received in our RestartOnlineGameConfirmation.
                        GameState_RestartingOnlineGame restartingOnlineGame = db2.gameState_restartingOnlineGame;

                        // For a quick-restarted online game, the old room is emptied and the game
                        // struct from the restart confirmation is loaded here, once the screen is
                        // black. The restart state is then removed so this runs only once.
                        if (restartingOnlineGame.IsOnStack)
                        {
                            game.dungeonRoom.EmptyDungeonRoom(true);
                            network.message_handshakeWithRelayServer.BeginLoadingGameStructFromConfirmation(restartingOnlineGame.confirmation);
                            restartingOnlineGame.RemoveFromStack();
                        }

                        // Quick restart drops back to Regular loading, so the new room gets the
                        // normal reveal timer and growing square.
                        if (db2.gameState_quickRestart.IsOnStack)
                        {
                            game.loadingSpeed = LoadingSpeed.Regular;
                        }

                        device.isWaitingToBeginTransitioningToRoom = false;
                        device.isWaitingToRestartOnlineGame = false;
                        
                        // freeze our creatures still
                        foreach (KeyValuePair<NetID, PlayerStruct> kvp in netIDDatabase.playerStructs)
                        {
                            CreatureStruct playerCreatureStruct = kvp.Value.CreatureStruct;

                            if (playerCreatureStruct != null)
                            {
                                // Both the struct's and the body's pending direction are cleared,
                                // so no held input carries into the new room.
                                playerCreatureStruct.movementDirection = Direction.None;

                                Creature creature = playerCreatureStruct.creature;

                                if (creature)
                                {
                                    CreatureBody creatureBody = creature.body;

                                    if (creatureBody)
                                    {
                                        creatureBody.pendingMovementDirection = Direction.None;
                                    }
                                }
                            }
                        }

                        game.OnDungeonRoomTransitionerHasMadeScreenGoCompletelyBlack(); // so we can unload any prefab references we haven't already

                        game.ResetParticleSystems(); // cos particle emitters don't seem to get wiped when you move the wrapper onto the next room

                        alertBox.ClearAlertsWithID(AlertID.ConnectingToServer);

                        state = DungeonRoomTransitionerState.UpdatingCurrentDungeonRoomStructWithInstantiatedData;
                        return;
                    }

                }
                break;
                case DungeonRoomTransitionerState.UpdatingCurrentDungeonRoomStructWithInstantiatedData:
                {
                    // The room struct read here is still the room being left, so its stopwatch is
                    // stopped before anything else.
                    DungeonRoomStruct roomStruct = gameStruct.CurrentDungeonRoomStruct;

                    if (roomStruct == null)
                    {
                        Debug.LogError("ERROR: DungeonRoomTransitioner.Update >> case UpdatingCurrentDungeonRoomStructWithInstantiatedData >> roomStruct is null");
                        return;
                    }

                    roomStruct.stopwatch.StopStopwatch();

                    // Quick loading skips both the struct update and the level-up step.
                    if (game.IsQuickLoading)
                    {
                        // the only things of value that we get via UpdateStructsWithBehaviourValues are Statuses,
                        // AFPs, and persistent effects (esp. for Quick Save), and we curently don't have need
                        // for that data in the scenes where Quick Loading is likely to occur.
                        state = DungeonRoomTransitionerState.CreatingNewRoomStructIfNeeded;
                        return;
                    }

                    bool dontUpdateRoomStructs = false;
                    netIDDatabase.UpdateStructsWithBehaviourValues(dontUpdateRoomStructs); // update our player + creature structs using data from the room struct we just destroyed

                    state = DungeonRoomTransitionerState.LevelingUpEnemyCreatures;
                }
                break;
                case DungeonRoomTransitionerState.LevelingUpEnemyCreatures:
                {
                    // The intermission panel drives this state. From Null it either starts the
                    // panel or moves on; the state then repeats each frame until the panel reports
                    // Done, when the panel is reset to Null for the next transition.
                    if (intermissionPanel.state == IntermissionPanelState.Null)
                    {
                        if (gameStruct.NeedsToLevelUpEnemyCreaturesBeforeLoadingRoomNumber(toRoomNumber))
                        {
                            // Offline, the enemies are levelled up locally; online, only the
                            // pending room numbers are cleared.
                            if (device.IsOffline)
                            {
                                gameStruct.LevelUpEnemies(toRoomNumber);
                            }
                            else
                            {
                                gameStruct.ClearRoomNumbersToMakeEnemiesGrowStronger();
                            }

                            intermissionPanel.BeginShowing();
                        }
                        else
                        {
                            state = DungeonRoomTransitionerState.CreatingNewRoomStructIfNeeded;
                        }
                    }
                    else if (intermissionPanel.state == IntermissionPanelState.Done)
                    {
                        intermissionPanel.state = IntermissionPanelState.Null;
                        state = DungeonRoomTransitionerState.CreatingNewRoomStructIfNeeded;
                    }
                }
                break;
                case DungeonRoomTransitionerState.CreatingNewRoomStructIfNeeded:
                {
                    bool ddb_hasRoomStructForDestinationRoomNumber = false;

                    if (device.IsOffline)
                    {
                        #region cheat

                        // Offline only, an enabled force-room cheat replaces the destination once
                        // and then turns itself off.
                        Cheat_ForceRoomNumber cheat_forceRoomNumber = game.cheat_forceRoomNumber;

                        if (cheat_forceRoomNumber.isEnabled)
                        {
                            toRoomNumber = cheat_forceRoomNumber.roomNumber;
                            cheat_forceRoomNumber.isEnabled = false;
                        }

                        #endregion

                        // Offline, the room struct is created here if it is missing, so this state
                        // always advances in the same call.
                        gameStruct.CreateRoomStructIfNeeded(toRoomNumber, out bool didAlreadyHaveRoomStruct, out bool randomiserDidRun);

                        ddb_hasRoomStructForDestinationRoomNumber = true;
                    }
                    else if (device.IsOnline)
                    {
                        // Online with the struct already present, the server is still told about
                        // the move, with handshakeWillBeCompleteAfterMessage false, and loading
                        // continues.
                        if (netIDDatabase.HasDungeonRoomStructWithRoomNumber(toRoomNumber))
                        {
                            #region ready to instantiate room

                            bool handshakeWillBeCompleteAfterMessage = false;
                            network.message_playerWantsToLoadRoom.TellServerWeWantToLoadRoom(fromCorridorOrWaypointNetID, toRoomNumber, handshakeWillBeCompleteAfterMessage);

                            ddb_hasRoomStructForDestinationRoomNumber = true;

                            #endregion

                            // we already have the struct - continue to load the room
                        }
                        else
                        {
                            #region ask server for the room

                            // Without the struct, the request is sent once and this state repeats
                            // each frame until the room struct arrives in netIDDatabase. If the
                            // device is neither offline nor online, the state also stays here.
                            if (!waitingToReceiveRoomStructFromServer)
                            {
                                waitingToReceiveRoomStructFromServer = true;
                                bool handshakeWillBeCompleteAfterMessage = true;
                                network.message_playerWantsToLoadRoom.TellServerWeWantToLoadRoom(fromCorridorOrWaypointNetID, toRoomNumber, handshakeWillBeCompleteAfterMessage);
                            }

                            // we have to receive a roomStruct from the server - do nothing in this frame
                            #endregion
                        }
                    }

                    // Leaving this state clears the request flag so the next transition can ask
                    // the server again.
                    if (ddb_hasRoomStructForDestinationRoomNumber)
                    {
                        waitingToReceiveRoomStructFromServer = false;
                        state = DungeonRoomTransitionerState.UpdatingPlayerCreatureStructs;
                    }
                }
                break;
                case DungeonRoomTransitionerState.UpdatingPlayerCreatureStructs:
                {
                    // The room is looked up by number in netIDDatabase, so this works for rooms
                    // created locally and for rooms sent by the server.
                    DungeonRoomStruct roomStruct = netIDDatabase.GetDungeonRoomStructWithRoomNumber(toRoomNumber);

                    if (roomStruct == null)
                    {
                        Debug.LogError("ERROR: DungeonRoomTransitioner.Update: UpdatingPlayerCreatureStructs: roomStruct is null. toRoomNumber: " + toRoomNumber);
                        return;
                    }

                    NetID spawnPointNetID = NetID.zero;

                    if (repositionPlayerCreatures)
                    {
                        // One spawn point is chosen from the corridor or waypoint the players came
                        // through, and all of them share it.
                        spawnPointNetID = roomStruct.GetAppropriatePlayerSpawnPointNetID(fromCorridorOrWaypointNetID);
                    }

                    foreach (KeyValuePair<NetID, PlayerStruct> kvp in netIDDatabase.playerStructs)
                    {
                        PlayerStruct playerStruct = kvp.Value;

                        if (playerStruct == null)
                        {
                            Debug.LogWarning("WARNING: DungeonRoomTransitioner.Update: UpdatingPlayerCreatureStructs: playerStruct is null");
                            continue;
                        }

                        CreatureStruct playerCreatureStruct = playerStruct.CreatureStruct;

                        if (playerCreatureStruct == null)
                        {
                            Debug.LogWarning("WARNING: DungeonRoomTransitioner.Update >> case UpdatingPlayerCreatureStructs >> playerCreatureStruct is null");
                            continue;
                        }

                        // Each player creature's struct is attached to the destination room before
                        // the room is loaded, and debuffs meant to end on room transition are
                        // removed here.
                        playerCreatureStruct.parentDungeonRoomNetID = roomStruct.netID;

                        if (repositionPlayerCreatures)
                        {
                            playerCreatureStruct.RoomObjectNetIDToWarpToUponLoad = spawnPointNetID;
                        }

                        playerCreatureStruct.RemoveDebuffsThatShouldBeRemovedOnRoomTransition();
                    }

                    state = DungeonRoomTransitionerState.LoadingRoom;
                }
                break;
                case DungeonRoomTransitionerState.LoadingRoom:
                {
                    DungeonRoom dr = game.dungeonRoom;
                    // AI is switched on before loading starts; loading may take several frames and
                    // is polled by WaitingForRoomToLoad.
                    dr.allowAI = true;
                    DungeonRoomStruct destinationDungeonRoomStruct = netIDDatabase.GetDungeonRoomStructWithRoomNumber(toRoomNumber);

                    if (destinationDungeonRoomStruct == null)
                    {
                        Debug.LogError("ERROR: DungeonRoomTransitioner.Update: LoadingRoom: roomStruct is null when trying to call ddb.GetDungeonRoomStructWithRoomNumber with toRoomNumber " + toRoomNumber);
                        return;
                    }

                    dr.BeginLoadingFromDungeonRoomNetID(destinationDungeonRoomStruct.netID);
                    state = DungeonRoomTransitionerState.WaitingForRoomToLoad;
                }
                break;
                case DungeonRoomTransitionerState.WaitingForRoomToLoad:
                {
                    DungeonRoom dungeonRoom = game.dungeonRoom;

                    // IsReady is polled each frame, and the state stays here until the room is
                    // ready.
                    if (dungeonRoom.IsReady)
                    {
                        DungeonRoomStruct s = dungeonRoom.CurrentDungeonRoomStruct;

                        if (s == null)
                        {
                            Debug.LogError("ERROR: DungeonRoomTransitioner.Update: WaitingForRoomToLoad: dungeonRoom.CurrentDungeonRoomStruct is null");
                            return;
                        }

                        ushort roomNumber = s.RoomNumber;

                        // HighestRoomNumberReached only grows. For example, going back from room 9
                        // to room 8 leaves it at 9.
                        if (roomNumber > gameStruct.HighestRoomNumberReached)
                        {
                            gameStruct.HighestRoomNumberReached = roomNumber;
                        }

                        state = DungeonRoomTransitionerState.SavingGame;
                    }
                }
                break;
                case DungeonRoomTransitionerState.SavingGame:
                {
                    // Active cheats cancel the save request for this transition.
                    if (saveGameWhenDone && game.CheatsAreActive)
                    {
                        saveGameWhenDone = false;
                    }

                    if (saveGameWhenDone)
                    {
                        bool cancelAnyRequestToSaveInTheFuture = false;
                        bool respectGameplaySettings = false;
                        GameSaver.SaveGameImmediately(gameStruct, cancelAnyRequestToSaveInTheFuture, respectGameplaySettings);
                    }

                    DungeonRoom dungeonRoom = game.dungeonRoom;
                    DungeonRoomStruct s = dungeonRoom.CurrentDungeonRoomStruct;

                    if (s == null)
                    {
                        Debug.LogError("ERROR: DungeonRoomTransitioner.Update: SavingGame: dungeonRoom.CurrentDungeonRoomStruct is null");
                        return;
                    }

                    // this is where we begin revealing the room. we've created the room, loaded it up, attempted to save the game.
                    Debug.Log("DungeonRoomTransitioner.Update: Revealing room: " + s.GetLocalisedRoomName(gameStruct));

                    platform.richPresenceModule?.SetStatus_RoomStruct(gameStruct.gameSetupMode, s);
                    game.inputDeviceAssigner.SetInactiveIfNeeded();
                    string roomName = s.GetLocalisedRoomName(gameStruct);
                    game.bigRoomName.RevealWithRoomName(roomName, s.BigRoomNameBackgroundColor);
                    // The reveal timer uses scaled time and revealDuration, unlike the fade.
                    timer.useUnscaledTime = false;
                    timer.SetNewDuration(revealDuration);

                    ushort roomNumber = s.RoomNumber;
                    game.OnRoomIsBeingRevealed(roomNumber);

                    DungeonRoomProfile profile = s.RoomProfile;
                    if (profile)
                    {
                        SoundEffectProfile transitionSound = profile.onRoomRevealSound;

                        if (transitionSound)
                        {
                            transitionSound.PlaySoundEffect();
                        }
                    }

                    // Every inverted square is sized to a square of screen width before the
                    // overlay is shown; RevealingRoom then resizes rectTransformForManipulation.
                    int screenWidth = Screen.width;
                    Vector2 squareSize = new Vector2(screenWidth, screenWidth);
                    foreach (RectTransform invertedSquare in invertedSquares)
                    {
                        invertedSquare.sizeDelta = squareSize;
                    }
                    invertedOverlayContainer.SetActiveIfNeeded();

                    // Hiding the black canvas group here lets the inverted overlay take over the
                    // reveal.
                    canvasGroup.SetInactiveIfNeeded();

                    game.SetAndWarpCameraToPlayer1CreatureOrCouchCoopCameraTarget(true);

                    GameState_QuickRestart gameState_quickRestart = db2.gameState_quickRestart;

                    if (gameState_quickRestart.IsOnStack)
                    {
                        gameState_quickRestart.RemoveFromStack();
                        db.gameState_returningToTitleScreen.canvasGroup.SetInactiveIfNeeded(); // hiding this when Quick Restart is called patches a bug on the Returning to Title Screen process where the black background was visible instead of the dungeon room (which is supposed to be visible)
                    }

                    foreach (KeyValuePair<NetID, PlayerStruct> kvp in netIDDatabase.playerStructs)
                    {
                        PlayerStruct playerStruct = kvp.Value;

                        if (playerStruct == null)
                        {
                            Debug.LogWarning("WARNING: DungeonRoomTransitioner.Update: SavingGame: playerStruct is null");
                            continue;
                        }

                        CreatureStruct creatureStruct = playerStruct.CreatureStruct;

                        if (creatureStruct == null)
                        {
                            Debug.LogWarning("WARNING: DungeonRoomTransitioner.Update >> case SavingGame >> creatureStruct is null");
                            continue;
                        }

                        Creature creature = creatureStruct.creature;

                        if (creature)
                        {
                            // NOTE: This is used when Soul Groups are assigned (after room has loaded)
                            creatureStruct.AlterantTracker.OnRoomIsBeingRevealed(creature);
                        }

                        // Clearing the warp target means a later load of this creature does not
                        // warp it to this room's spawn point again.
                        creatureStruct.RoomObjectNetIDToWarpToUponLoad = NetID.zero;

                        if (device.IsOnline && creature && creature.player)
                        {
                            CreatureBody body = creature.body;
                            if (body)
                            {
                                // we don't want to wait for the server to get back to us
                                // to move to this new room - receive our desired position like a "spawn" message,
                                // regardless of anything we do during update.

                                NetID creatureStructNetID = creatureStruct.netID;
                                NetworkStruct_NetID_Vector2 msg = new NetworkStruct_NetID_Vector2(creatureStructNetID, body.transform.position);
                                network.message_setCreaturePosition.SendToServer(msg);
                            }
                        }

                        // Dead player creatures are put back into their fallen pose in the
                        // revealed room, and RevealingRoom repeats this every frame.
                        if (!creatureStruct.IsAlive)
                        {
                            if (creature)
                            {
                                creature._FallOver();
                            }
                        }
                    }

                    // apply colours we DELAYED hooking up until room was revealed (so we would not be affected by Alterants) cos means CreatureStructs + Creature components have both been instantiated
                    foreach (Gib_Soul gib_Soul in soulsWaitingToApplyColors)
                    {
                        if (gib_Soul)
                        {
                            gib_Soul.ApplyColors(-1);
                        }
                    }

                    soulsWaitingToApplyColors.Clear();

                    // Soul group colours are applied only when there is more than one human
                    // player.
                    if (game.TotalHumanPlayers > 1)
                    {
                        foreach (Player player in game.activeHumanPlayers)
                        {
                            Creature creature = player.creature;

                            if (creature)
                            {
                                SoulGroup soulGroup = creature.soulGroup;

                                if (soulGroup)
                                {
                                    soulGroup.ApplyColors();
                                }
                            }
                        }
                    }

                    // Each active human player's journal resets its attack IDs and records
                    // entering this room number.
                    foreach (Player player in game.activeHumanPlayers)
                    {
                        Creature creature = player.creature;

                        if (creature)
                        {
                            CreatureStruct creatureStruct = creature.creatureStruct;
                            if (creatureStruct != null)
                            {
                                Journal journal = creatureStruct.Journal;
                                journal.ResetAttackIDs();
                                journal.RecordEvent_EnteredRoom(roomNumber);
                            }
                        }
                    }

                    // assume we can start the stopwatch for this room now...
                    Stopwatch stopwatch = s.stopwatch;

                    if (s.RoomNumber == 0 && gameStruct.DungeonHasBegun)
                    {
                        stopwatch.IsLocked = false; // i.e., this is for us 'returning' to the title screen - we don't want to lock the timer and have it return Prologue once we get back
                    }

                    // The new room's stopwatch starts as the reveal begins. The next transition
                    // stops it in UpdatingCurrentDungeonRoomStructWithInstantiatedData.
                    stopwatch.StartStopwatch();
                    state = DungeonRoomTransitionerState.RevealingRoom;

                    // Online, the local settings ini file is updated on every reveal once the
                    // dungeon has begun.
                    if (device.IsOnline && gameStruct.DungeonHasBegun)
                    {
                        app.localSettings.UpdateIniFile_OnlineDungeonHasBegun();
                    }

                    game.currentGameStruct.MakePlayerCollidersIgnorePlayerCollisions();
                    minorSoundEffectPreventionTimer.SetNewDuration(0.5f);

                    // Calling Update again runs the first RevealingRoom frame now, so the square
                    // starts growing in the same frame the black canvas is hidden.
                    Update();
                }
                break;
                case DungeonRoomTransitionerState.RevealingRoom:
                {
                    #region moving inverted square

                    // Only Regular loading animates the square. It tracks the first active human
                    // player's creature on screen and grows from 0 to twice the screen width by
                    // PercentageDoneSmoothStepDouble, for example up to 3840 pixels on a 1920-wide
                    // screen.
                    if (game.loadingSpeed == LoadingSpeed.Regular)
                    {
                        List<Player> activeHumanPlayers = game.activeHumanPlayers;
                        if (activeHumanPlayers.Count > 0)
                        {
                            CreatureBody firstHumanPlayerActiveCreatureBody = activeHumanPlayers[0].CreatureBody;
                            if (firstHumanPlayerActiveCreatureBody)
                            {
                                rectTransformForManipulation.anchoredPosition = firstHumanPlayerActiveCreatureBody.centerPoint.GetScreenPixelPosition();
                                float currentSquareSize = Mathf.Lerp(0, Screen.width * 2, timer.PercentageDoneSmoothStepDouble);
                                rectTransformForManipulation.sizeDelta = new Vector2(currentSquareSize, currentSquareSize);
                            }
                        }
                    }
                    
                    #endregion

                    EnsureFallenPlayersAreFallen();

                    float pd = timer.PercentageDone;

                    // While the player is romping through the dungeon, stopping states are dropped
                    // once a third of the reveal has passed instead of at its end.
                    if (pd >= 0.33f && game.PlayerIsRompingThroughDungeon)
                    {
                        RemoveStoppingStates();
                    }

                    // The waypoint state is told the room is ready on every frame from 0.7 of the
                    // reveal onward, for as long as it stays on the stack.
                    if (pd >= 0.7f && db2.gameState_usingWaypoint.IsOnStack)
                    {
                        db2.gameState_usingWaypoint.OnRoomIsReady();
                    }

                    // Quick loading ends the reveal on its first frame.
                    if (timer.IsDone || game.loadingSpeed == LoadingSpeed.Quick)
                    {
                        invertedOverlayContainer.SetInactiveIfNeeded();

                        RemoveStoppingStates();

                        state = DungeonRoomTransitionerState.Null;
                        canvas.SetInactiveIfNeeded();

                        DungeonRoomStruct roomStruct = gameStruct?.CurrentDungeonRoomStruct;

                        if (roomStruct != null)
                        {
                            MusicPlayer musicPlayer = game.musicPlayer;
                            ushort roomNumber = roomStruct.RoomNumber;

                            // so that we only play the music if it's a new room and the music is different OR starting a new game
                            bool appropriateMusicIsAlreadyPlaying = musicPlayer.currentMusicTrack != null && roomNumber == 0;

                            // In room 0, music is left alone whenever any track is playing, and if
                            // nothing is playing the skin's track starts. Any other room calls
                            // PlayMusicTrack with its skin's track each time its reveal ends.
                            if (!appropriateMusicIsAlreadyPlaying)
                            {
                                DungeonRoomSkin roomSkin = roomStruct.GetSkin(gameStruct);

                                if (roomSkin)
                                {
                                    // this is where the new room's music is actually instantiated
                                    MusicTrack correctMusicTrackForRoomNumber = roomSkin.musicTrack;

                                    if (roomNumber != 0 || musicPlayer.currentMusicTrack != correctMusicTrackForRoomNumber)
                                    {
                                        musicPlayer.PlayMusicTrack(correctMusicTrackForRoomNumber);
                                    }
                                }
                            }

                            // NOTE: Added this because sometimes Angels weren't having their resurrection animation play
                            EnsureFallenPlayersAreFallen();
                        }

                        game.chatPanel.ShowKeyCodeChatTextIfNeeded();
                        // Disabling the component stops Update until FadeToBlack enables it again.
                        enabled = false;
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Puts each dead player creature that has a Creature behaviour into its fallen pose. It is
        /// called on every reveal frame and once more when the reveal ends.
        /// </summary>
        private void EnsureFallenPlayersAreFallen()
        {
            foreach (KeyValuePair<NetID, PlayerStruct> kvp in game.currentGameStruct.netIDDatabase.playerStructs)
            {
                CreatureStruct creatureStruct = kvp.Value.CreatureStruct;
                if (creatureStruct != null && !creatureStruct.IsAlive)
                {
                    Creature creature = creatureStruct.creature;
                    if (creature)
                    {
                        creature._FallOver();
                    }
                }
            }
        }

        /// <summary>
        /// The IsOnStack check lets this run both at a third of the reveal and at its end. Under
        /// Quick loading it also removes the quick-loading state.
        /// </summary>
        private void RemoveStoppingStates()
        {
            GameState st = db.gameState_transitioningToDungeonRoom;

            if (st.IsOnStack)
            {
                st.RemoveFromStack();
            }

            if (game.loadingSpeed == LoadingSpeed.Quick)
            {
                db.gameState_quickLoading.RemoveFromStack();
            }
        }
    }
}
