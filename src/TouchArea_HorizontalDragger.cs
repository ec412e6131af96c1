/*
 * A TouchArea with an added reference to a movement-arrows touch area; its touch handling is the
 * base class's.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class TouchArea_HorizontalDragger : TouchArea
    {
        [Header("Dragging")]
        public CreatureTouchArea_MovementArrows creatureTouchArea_movementArrows;
    }
}   // namespace
