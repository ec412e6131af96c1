/*
 * Turns the game camera's depth of field on when this component starts, then turns it off again
 * two frames later and disables itself so Update stops running.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class BlurFixer : TallowBehaviour
    {
        int finalFrame;

        /* ----------------------------------------------------------------------------------------------------*/

        void Start()
        {
            // If Start runs on frame 100, Update switches the effect off on frame 102 or the first
            // frame after it.
            finalFrame = Time.frameCount + 2;

            game.gameCamera.postProcessingProfile.SetDepthOfFieldEnabled(true);
        }

        /* ----------------------------------------------------------------------------------------------------*/

        void Update()
        {
            if (Time.frameCount >= finalFrame)
            {
                game.gameCamera.postProcessingProfile.SetDepthOfFieldEnabled(false);

                enabled = false;
            }
        }

        /* ----------------------------------------------------------------------------------------------------*/
    }
}
