/*
 * Plain value record pairing a frame number with that frame's unscaled delta time and a single
 * float position.
 */
namespace Tallowmere2
{
    public struct FrameTimePosition
    {
        public int frame;
        public float unscaledDeltaTime;
        public float position;

        public FrameTimePosition(int newFrame, float newUnscaledDeltaTime, float newPosition)
        {
            frame = newFrame;
            unscaledDeltaTime = newUnscaledDeltaTime;
            position = newPosition;
        }
    }
}
