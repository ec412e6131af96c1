/*
 * Tracks one mouse button's down, held and up states for each frame and spots double clicks with a
 * short timer that uses unscaled time.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class MouseButton : TallowClass
    {
        public Timer doubleClickTimer = new Timer();
        const float doubleClickThreshold = 0.25f;

        public int index;
        public bool isDown;
        public bool isDoubleClick;
        public bool isHeld;
        public bool isUp;

        public MouseButton(int newIndex)
        {
            index = newIndex;
            // Unscaled time keeps the double-click window the same when the game is paused or
            // slowed down.
            doubleClickTimer.useUnscaledTime = true;
        }

        public void OnUpdate()
        {
            // isDoubleClick is only updated on a press, so it stays at its last value until the
            // next press.
            isDown = Input.GetMouseButtonDown(index);
            if (isDown)
            {
                if (!doubleClickTimer.IsDone)
                {
                    isDoubleClick = true;
                    // The window is cut to 0.01 s so a third click starts a new pair: presses at
                    // 0, 0.2 and 0.3 s count as single, double, then single.
                    doubleClickTimer.SetNewDuration(0.01f);
                }
                else
                {
                    isDoubleClick = false;
                    doubleClickTimer.SetNewDuration(doubleClickThreshold);
                }
            }

            isHeld = Input.GetMouseButton(index);
            isUp = Input.GetMouseButtonUp(index);
        }
    }
}
