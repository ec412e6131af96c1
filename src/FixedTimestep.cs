using UnityEngine;

namespace Tallowmere2
{
    public class FixedTimestep
    {
        /// <summary>
        /// Upper bound of 10 ms per physics step, i.e. at least 100 steps a second.
        /// </summary>
        const float MaximumFixedTimestep = 0.01f;

        public static void OnVerticalSyncChanged()
        {
            OnTargetFramerateChanged();
        }

        public static void OnTargetFramerateChanged()
        {
            int targetFramerate;

            if (VerticalSync.IsOn)
            {
                // With vertical sync on, frames follow the display refresh rate.
                targetFramerate = Screen.currentResolution.refreshRate;
            }
            else
            {
                targetFramerate = Application.targetFrameRate;

                // A negative target framerate means none is set, so the highest refresh rate the
                // device can reach is used.
                if (targetFramerate < 0)
                {
                    targetFramerate = DeviceScreen.HighestPossibleRefreshRate;
                }
            }

            //The fixed delta time should be equal to 1/target framerate.
            float targetDeltaTime = 1f / targetFramerate;

            //We don't want the fixed time step to be dangerously high.
            if (targetDeltaTime > MaximumFixedTimestep)
            {
                targetDeltaTime = MaximumFixedTimestep;
            }

            Time.fixedDeltaTime = targetDeltaTime;
        }
    }
}
