/*
 * Once held, this area keeps following the touch even outside its rectangle and records the latest
 * touch position for other code to read.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class TouchArea_GenericArea : TouchArea
    {
        [Header("TouchArea - Generic Area")]
        public Vector2 touchPositionThisFrame;

        /// <summary>
        /// Only a new press has to start inside the area; after that, dragging outside still
        /// reaches the Moved hook.
        /// </summary>
        protected override bool TouchNeedsToBeInsideArea
        {
            get
            {
                if (!IsHeld)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Unlike the base class, this does not set isDown or release other areas; it only marks
        /// the area held and stores the position.
        /// </summary>
        protected override void OnTouchPhaseBegan(Vector2 touchPosition)
        {
            IsHeld = true;

            touchPositionThisFrame = touchPosition;
        }

        protected override void OnTouchPhaseMoved(Vector2 touchPosition)
        {
            touchPositionThisFrame = touchPosition;
        }
    }
}   // namespace
