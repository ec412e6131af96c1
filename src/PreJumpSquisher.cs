/*
 * Starts a half-second squish before a jump by restarting its timer and enabling the component.
 * The enabled flag also serves as the squishing state, so calls made during a squish are ignored.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class PreJumpSquisher : TallowBehaviour
    {
        [Header ("Pre-jump Squisher")]

        public CreatureBody creatureBody;
        public Vector3 scaleA;
        public Vector3 scaleB;

        private const float duration = 0.5f;

        public Timer timer = new Timer();

        public void BeginPreJumpSquish()
        {
            if (this.IsSquishing) { return; }

            timer.SetNewDuration(duration);
            enabled = true;
            this.Update();
        }

        public bool IsSquishing
        {
            get { return enabled; }
        }

        private void Update()
        {

        }
    }
}
