/*
 * Scales the couch co-op HUDs once, in the first LateUpdate after each enable, then disables
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class HudCanvas : TallowBehaviour
    {
        private void OnEnable()
        {
            enabled = true;
        }

        private void LateUpdate()
        {
            game.ScaleCouchCoopHuds();
            enabled = false;
        }
    }
}
