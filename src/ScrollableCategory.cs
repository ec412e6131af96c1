/*
 * Stores the scrollbar Y position passed to RememberScrollbarYPosition and returns it from
 * ScrollbarLastYPosition.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class ScrollableCategory : Category
    {
        protected float scrollbarLastYPosition;

        public override void RememberScrollbarYPosition(float newYPosition)
        {
            scrollbarLastYPosition = newYPosition;
        }
        public override float ScrollbarLastYPosition { get { return scrollbarLastYPosition; } }
    }
}
