/*
 * Reads the mouse once per frame into public fields that other components read: button states,
 * position, scroll direction and whether it moved. Update refreshes these and then shows or hides
 * the cursor based on the flag set by UpdateCursorVisibility. LateUpdate saves the position for
 * the next frame's movement test and hides the cursor when the system player presses game buttons.
 * Cursor lock follows visibility and the lock option, but locking only happens while the player is
 * in the dungeon.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Mouse : TallowBehaviour
    {
        [Header("Mouse")]
        public Texture2D arrowTexture;
        public MouseButton leftButton;
        public MouseButton rightButton;
        public MouseButton middleButton;

        [Header("Assigned @ Runtime")]
        public Vector2 position;
        public bool hasMovedThisFrame;
        public Vector2 positionLastFrame;
        public bool isScrollingUp;
        public bool isScrollingDown;
        /// <summary>
        /// Set by UpdateCursorVisibility; Update uses it to choose whether to show or hide the
        /// cursor.
        /// </summary>
        bool okayToShowCursorIfNeeded;

        const string MouseX = "Mouse X";
        const string MouseY = "Mouse Y";

        void Awake()
        {
            Cursor.SetCursor(arrowTexture, Vector2.zero, CursorMode.Auto);
            enabled = true;
            // Indices 0, 1 and 2 are Unity's left, right and middle mouse buttons.
            leftButton = new MouseButton(0);
            rightButton = new MouseButton(1);
            middleButton = new MouseButton(2);
        }

        public bool IsVisible
        {
            get { return Cursor.visible; }
        }

        public bool IsVisibleAndInsideVectors(Vector2 bottomLeft, Vector2 topRight)
        {
            return IsVisible && position.IsInsideVectors(bottomLeft, topRight);
        }

        public void UpdateCursorVisibility(bool gameStateAllowsCursor)
        {
            // With the hide-cursor option off, the cursor is forced visible and allowed, and the
            // game-state flag is ignored.
            if (!game.option_hideMouseCursor.IsEnabled)
            {
                SetCursorVisible(true);
                okayToShowCursorIfNeeded = true;
                return;
            }
            okayToShowCursorIfNeeded = gameStateAllowsCursor;
        }

        void Update()
        {
            // The buttons are updated before anything else so every check below and in other
            // components sees this frame's presses.
            leftButton.OnUpdate();
            rightButton.OnUpdate();
            middleButton.OnUpdate();

            position = Input.mousePosition;
            float mouseScrollYDelta = Input.mouseScrollDelta.y;

            // Scrolling only counts while the pointer is on screen: a delta of 1 at position (-5,
            // 100) leaves both scroll flags false.
            if (mouseScrollYDelta == 0 ||
                position.x < 0 ||
                position.y < 0 ||
                position.x > Screen.width ||
                position.y > Screen.height)
            {
                isScrollingUp = false;
                isScrollingDown = false;
            }
            else
            {
                isScrollingUp = mouseScrollYDelta > 0;
                isScrollingDown = mouseScrollYDelta < 0;
            }

            if (game.option_mouse_lockCursor.IsEnabled)
            {
                // A locked cursor stays in the same place, so raw axis movement also counts as
                // moving the mouse.
                hasMovedThisFrame =
                    position != positionLastFrame ||
                    Input.GetAxisRaw(MouseX) != 0 ||
                    Input.GetAxisRaw(MouseY) != 0;
            }
            else
            {
                hasMovedThisFrame = position != positionLastFrame;
            }

            if (okayToShowCursorIfNeeded)
            {
                if (!Cursor.visible)
                {
                    // A hidden cursor only comes back once the mouse moves or a button is pressed,
                    // not just because showing it became allowed.
                    if (hasMovedThisFrame ||
                        AnyMouseButtonIsDown)
                    {
                        SetCursorVisible(true);
                    }
                }
            }
            else
            {
                if (Cursor.visible)
                {
                    SetCursorVisible(false);
                }
            }
        }

        bool AnyMouseButtonIsDown
        {
            get
            {
                return leftButton.isDown ||
                    rightButton.isDown ||
                    middleButton.isDown;
            }
        }

        /// <summary>
        /// Runs after every Update, so during the frame other scripts still compare the current
        /// position against the previous one.
        /// </summary>
        void LateUpdate()
        {
            positionLastFrame = position;

            if (Cursor.visible &&
                game.option_hideMouseCursor.IsEnabled)
            {
                InputDevice game_systemPlayer_InputDevice = game.systemPlayer.InputDevice;
                if (game_systemPlayer_InputDevice &&
                    game_systemPlayer_InputDevice.AnyMainButtonIsDown)
                {
                    // For a keyboard device, a mouse click may be the main button press, so the
                    // cursor is not hidden for that click.
                    if (game_systemPlayer_InputDevice.usesKeyboardKeys &&
                        AnyMouseButtonIsDown)
                    {
                        return;
                    }
                    SetCursorVisible(false);
                }
            }
        }

        void SetCursorVisible(bool newVisibility)
        {
            Cursor.visible = newVisibility;
            // A visible cursor is always unlocked; a hidden one is locked only when the lock
            // option is on.
            if (Cursor.visible)
            {
                SetCursorLockMode(CursorLockMode.None);
            }
            else if (game.option_mouse_lockCursor.IsEnabled)
            {
                SetCursorLockMode(CursorLockMode.Locked);
            }
            else
            {
                SetCursorLockMode(CursorLockMode.None);
            }
        }

        void SetCursorLockMode(CursorLockMode newMode)
        {
            if (Cursor.lockState != newMode)
            {
                // Requests to lock are ignored outside the dungeon, which leaves the cursor free
                // in menus.
                if (newMode == CursorLockMode.Locked &&
                    !game.PlayerIsRompingThroughDungeon)
                {
                    return;
                }
                Cursor.lockState = newMode;
            }
        }
    }
}
