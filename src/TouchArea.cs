/*
 * Turns touches, or a visible mouse's left button, into held and pressed states for a screen
 * rectangle marked by two points. Each Update clears isDown, checks the game-state filter, works
 * out the rectangle in pixels and handles the first touch inside it, mapping the mouse onto touch
 * phases. Began and Moved call virtual hooks that subclasses override, and ending or having no
 * input releases the area unless it is tap-to-toggle. SnapToPivot fits the rect to the parent's
 * pivot, and Reset clears the state on release, on disable or when another area is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Tallowmere2
{
    public class TouchArea : TallowBehaviour
    {
        [Header("Touch Area")]
        public GameState requiredGameState;
        /// <summary>
        /// An empty list lets the area work in every game state; otherwise only the listed states
        /// are allowed.
        /// </summary>
        public List<GameState> allowedGameStates = new List<GameState>();
        public List<GameObject> toggleableGameObjects = new List<GameObject>();
        public bool supportsClicking;
        public Transform bottomLeftPoint;
        public Transform topRightPoint;
        public Text textComponent;
        public Text textComponent_hidden;

        [Header("Parent Canvas - for Screen Space Overlay Checking")]
        public Canvas parentCanvas;

        [Header("Pivot")]
        public TouchAreaPivotStyle pivotStyle;
        public RectTransform parentPivotTransform;
        public RectTransform thisRectTransform;

        [Header("Canvas Button")]
        public Button canvasButton;

        [Header("Game State Restrictions")]
        public bool onlyShowForTouchscreen;

        [Header("Tap to Toggle")]
        public bool tapToToggle;
        [SerializeField] private bool _isHeld;
        /// <summary>
        /// For tap-to-toggle areas, writes are ignored during the room transition so the toggle
        /// keeps its value, and a Reset then does not clear it.
        /// </summary>
        public bool IsHeld
        {
            get
            {
                return _isHeld;
            }
            set
            {
                if (tapToToggle && game.GameState == db.gameState_transitioningToDungeonRoom)
                {
                    return;
                }
                _isHeld = value;
            }
        }

        [Header("On Down")]
        public List<TouchArea> touchAreasToResetUponOnDown = new List<TouchArea>();

        [Header("Dragging OR Scrolling")]
        public Vector2 touchDownPixelPoint;
        /// <summary>
        /// Fraction of the screen width used for PixelThreshold.
        /// </summary>
        public float dragThresholdPercentage;
        public bool hasBrokenThreshold;

        [Header("Scrolls Vertically")]
        public Scrollbar scrollbar;
        public bool scrollsVertically;
        public Direction scrollingDirection;
        public float aboutFaceYTouchPosition;
        public float lastYTouchPosition;

        [Header("Pixel Points")]
        public Vector3 bottomLeftPoint_lastPosition;
        public Vector3 topRightPoint_lastPosition;

        public Vector2 areaPixelPoint_bottomLeft;
        public Vector2 areaPixelPoint_topRight;
        [Header("Bools")]
        public bool isDown;

        private void Update()
        {
            // isDown is true only in a frame where a press began, so it is cleared before anything
            // else is checked.
            isDown = false;
            if (allowedGameStates.Count > 0 && !allowedGameStates.Contains(game.GameState))
            {
                return;
            }

            int touchCount = Input.touchCount;
            bool mousePresent = Input.mousePresent;
            bool mb_down, mb_held, mb_up;
            bool mouseButtonIsActive;
            if (mousePresent)
            {
                Mouse mouse = device.mouse;
                // A hidden cursor's clicks are ignored so that a locked or hidden mouse cannot
                // press on-screen areas.
                if (mouse.IsVisible)
                {
                    MouseButton mouseButton = mouse.leftButton;
                    mb_down = mouseButton.isDown;
                    mb_held = mouseButton.isHeld;
                    mb_up = mouseButton.isUp;
                    mouseButtonIsActive = mb_down || mb_held || mb_up;
                }
                else
                {
                    mb_down = false;
                    mb_held = false;
                    mb_up = false;
                    mouseButtonIsActive = false;
                }
            }
            else
            {
                mb_down = false;
                mb_held = false;
                mb_up = false;
                mouseButtonIsActive = false;
            }

            if (touchCount > 0 || mouseButtonIsActive)
            {
                // Mouse input counts as one touch, and while a mouse button is active every loop
                // pass reads the mouse rather than the touches.
                if (touchCount == 0)
                {
                    touchCount = 1;
                }

                // An overlay canvas already places the corner transforms in pixel coordinates;
                // other canvases are projected through the HUD camera.
                if (parentCanvas &&
                    parentCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    areaPixelPoint_bottomLeft = bottomLeftPoint.position;
                    areaPixelPoint_topRight = topRightPoint.position;
                }
                else
                {
                    Camera hudCam = game.hudCamera;
                    areaPixelPoint_bottomLeft = hudCam.WorldToScreenPoint(bottomLeftPoint.position);
                    areaPixelPoint_topRight = hudCam.WorldToScreenPoint(topRightPoint.position);
                }

                for (int touchIndex = 0; touchIndex < touchCount; touchIndex++)
                {
                    Vector2 touchPosition;
                    if (mouseButtonIsActive)
                    {
                        touchPosition = device.mouse.position;
                    }
                    else
                    {
                        touchPosition = Input.GetTouch(touchIndex).position;
                    }

                    TouchPhase phase;
                    if (mouseButtonIsActive)
                    {
                        // Mouse states map to touch phases: a press is Began, holding is Moved or
                        // Stationary depending on movement, and release is Ended.
                        if (mb_down)
                        {
                            phase = TouchPhase.Began;
                        }
                        else if (mb_held)
                        {
                            if (device.mouse.hasMovedThisFrame)
                            {
                                phase = TouchPhase.Moved;
                            }
                            else
                            {
                                phase = TouchPhase.Stationary;
                            }
                        }
                        else
                        {
                            phase = TouchPhase.Ended;
                        }
                    }
                    else
                    {
                        phase = Input.GetTouch(touchIndex).phase;
                    }

                    // Touches outside the rectangle are skipped, but the first one inside ends the
                    // whole Update, so only one touch is handled per frame.
                    if ((!TouchNeedsToBeInsideArea || touchPosition.IsInsideVectors(areaPixelPoint_bottomLeft, areaPixelPoint_topRight)))
                    {
                        switch (phase)
                        {
                            case TouchPhase.Began:
                                OnTouchPhaseBegan(touchPosition);
                                return;

                            case TouchPhase.Moved:
                                OnTouchPhaseMoved(touchPosition);
                                return;

                            case TouchPhase.Stationary:
                                return;

                            default:
                                // Ended and cancelled touches release a normal area, while a
                                // tap-to-toggle area keeps its state.
                                if (!tapToToggle)
                                {
                                    Reset();
                                }
                                return;
                        }
                    }
                }
            }
            else
            {
                // With no touch and no mouse button, a held area is released, so holding lasts
                // only while a finger or button is down.
                if (!tapToToggle)
                {
                    Reset();
                }
            }
        }

        protected virtual bool UsesDragging
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsDraggingWest
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsDraggingEast
        {
            get
            {
                return false;
            }
        }

        void Awake()
        {
            enabled = true;
        }

        public void SetToggleableGameObjectsActive(bool setActive)
        {
            foreach (GameObject go in toggleableGameObjects)
            {
                go.SetActiveAsNeeded(setActive);
            }
        }

        /// <summary>
        /// Fits the rect to the parent's pivot point; any other style leaves the rect as it is.
        /// </summary>
        public void SnapToPivot()
        {
            switch (pivotStyle)
            {
                case TouchAreaPivotStyle.Top:
                    {
                        // Top anchors the rect's lower edge at the height of the parent's pivot
                        // and leaves its other anchors and offsets unchanged.
                        thisRectTransform.anchorMin = new Vector2(0, parentPivotTransform.pivot.y);
                        break;
                    }

                case TouchAreaPivotStyle.BottomLeft:
                    {
                        // BottomLeft fills the rect from its anchorMin to the pivot, because the
                        // offsets are set to zero.
                        thisRectTransform.anchorMax = parentPivotTransform.pivot;
                        thisRectTransform.anchoredPosition = Vector2.zero;
                        thisRectTransform.sizeDelta = Vector2.zero;
                        break;
                    }

                case TouchAreaPivotStyle.BottomRight:
                    {
                        // BottomRight covers the area right of and below the pivot: from (pivot.x,
                        // 0) to (1, pivot.y).
                        thisRectTransform.anchorMin = new Vector2(parentPivotTransform.pivot.x, 0.0f);
                        thisRectTransform.anchorMax = new Vector2(1.0f, parentPivotTransform.pivot.y);
                        thisRectTransform.anchoredPosition = Vector2.zero;
                        thisRectTransform.sizeDelta = Vector2.zero;
                        break;
                    }
            }
        }

        protected virtual void RecordFrameTimePosition(float yPosition)
        {

        }

        protected virtual void OnTouchPhaseBegan(Vector2 touchPosition)
        {
            isDown = true;
            // Tap-to-toggle flips the held state on each press; otherwise the press holds this
            // area and releases the listed ones.
            if (tapToToggle)
            {
                IsHeld = !IsHeld;
            }
            else
            {
                IsHeld = true;
                foreach (TouchArea ta in touchAreasToResetUponOnDown)
                {
                    ta.Reset();
                }
            }
        }

        protected virtual void OnTouchPhaseMoved(Vector2 touchPosition)
        {
        }

        protected virtual bool TouchNeedsToBeInsideArea
        {
            get
            {
                return true;
            }
        }

        protected virtual void OnFingerWasHeldThisFrame()
        {
        }

        protected float PixelThreshold
        {
            get
            {
                // A 1920-pixel-wide screen with a fraction of 0.05 gives a threshold of 96 pixels.
                return Screen.width * dragThresholdPercentage;
            }
        }

        void OnDisable()
        {
            // Releases the area when disabled so it cannot stay held while it gets no input.
            Reset();
        }

        public virtual void Reset()
        {
            isDown = false;
            IsHeld = false;
        }

        public void ResetAndSetCursorIsOverButtonFalse()
        {
            Reset();
            // Needs canvasButton to be assigned.
            canvasButton.SetCursorIsOverButton(false);
        }

        void OnEnable()
        {
            this.EnableBehaviourIfNeeded();
        }
    }
}   // namespace
