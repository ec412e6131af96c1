/*
 * Base component for one entry on the game's state stack. Inspector flags describe what the state
 * allows, such as menu access, input, pausing, quick save and the mouse cursor. When a state
 * becomes current, OnBecameCurrentState applies the pause, alert, background and menu flags,
 * notifies the platform, runs the subclass hook and updates cursor visibility.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class GameState : TallowBehaviour
    {
        [Header("Game State")]
        public bool letPlayerOpenMainMenu;
        public bool allowMenuNavigation;
        public bool allowPlayerCreatureInput;
         /// <summary>
         /// Read through the virtual PauseGameIfPlayingOffline, so subclasses can override the
         /// inspector value.
         /// </summary>
         [SerializeField] bool pauseGameIfPlayingOffline;
        public bool showAlertBox;
        public bool startRunningInBackground;
        public bool closeCanvasMenu;
        public bool playerCanOpenCreatureInventory;
        public bool playerIsInvulnerable;
        public bool allowQuickSave;
        public bool allowQuickLoad;
        public bool allowMouseCursor;
        public bool onlyAllowInputFromCanvasMenuPlayer;
        public InputActionID[] prohibitedKeyboardInputActionIDs;

        [Header("Alert")]
        [SerializeField] Alert alert;

        public virtual bool InputIsAllowedFromPlayer(Player newPlayer) => true;
        
        public virtual bool OnlyAllowInputFromQuasiModalCanvas => false;
        public virtual bool AllowCameraMovementDuringPause => false;
        
        public virtual bool PauseGameIfPlayingOffline => pauseGameIfPlayingOffline;

        public Alert Alert => alert;

        // PUBLIC

        public string Name => gameObject.name;

        public void AddToStack()
        {
            game.AddGameStateToStack(this);
        }
        
        /// <summary>
        /// Returns true only when the state was not already on the stack and has now been added.
        /// </summary>
        public bool AddToStackIfNeeded()
        {
            if (IsOnStack == false)
            {
                AddToStack();
                return true;
            }
            
            return false;
        }

        public void OnBecameCurrentState()
        {
            // pause or unpause

            if (game.ShouldBePaused)
            {
                // no slow-mo for now.
                if (Time.timeScale != 0)
                {
                    // timeScale and the room stopwatch change only on a real transition between
                    // paused and running, so repeated calls never stop or restart the stopwatch
                    // twice.
                    Time.timeScale = 0;
                    game.currentGameStruct?.CurrentDungeonRoomStruct?.stopwatch.StopStopwatch();
                }
            }
            else
            {
                // Only a full stop is undone here; a timeScale between 0 and 1 is left as it is
                // when the game should run.
                if (Time.timeScale == 0)
                {
                    Time.timeScale = 1;
                    game.currentGameStruct?.CurrentDungeonRoomStruct?.stopwatch.StartStopwatch();
                }
            }

            // alertbox

            if (showAlertBox)
            {
                Alert.ShowAlert();
            }

            // application

            if (startRunningInBackground)
            {
                Application.runInBackground = true;
            }

            if (closeCanvasMenu)
            {
                if (canvasMenu.IsActive)
                {
                    canvasMenu.SlideDown(true);
                }
            }

            // The platform notification and the subclass hook run after the built-in flags are
            // applied, and cursor visibility is updated last.
            platform.OnGameStateChanged(this);
            _OnBecameCurrentState();
            device.mouse.UpdateCursorVisibility(allowMouseCursor);
        }

        public void RemoveFromStack()
        {
            game.RemoveGameStateFromStack(this);
        }

        /// <summary>
        /// Asked of the game's stack each time it is read, never cached.
        /// </summary>
        public bool IsOnStack => game.GameStateStackContainsGameState(this);

        public void RemoveFromStackIfNeeded()
        {
            if (IsOnStack)
            {
                RemoveFromStack();
            }
        }
        
        // SET

        public void SetAlert(Alert newAlert) => alert = newAlert;

        // HOOKS

        public virtual void OnAddedToStack() { }

        public virtual void OnStoppedBeingCurrentState() { }

        public virtual void _OnBecameCurrentState() { }

        public virtual void OnRemovedFromStack() { }

        /// <summary>
        /// Subclasses return true for states that belong at the bottom of the stack, such as the
        /// disconnected state.
        /// </summary>
        public virtual bool BelongsOnBottomOfStack => false;
    }
}
