/*
 * A TouchArea that holds decay, velocity and direction-reversal fields for vertical scrolling,
 * plus a private list of frame time and position samples; it overrides nothing, so touch handling
 * is the base class's.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class TouchArea_VerticalScroller : TouchArea
    {
        [Header("TouchArea - VerticalScroller")]
        public float decay;
        public float velocityMultiplier;
        public float velocity;
        public bool possiblyAboutFacing;

        private List<FrameTimePosition> frameTimePositions = new List<FrameTimePosition>();
    }
}   // namespace
