/*
 * BeginTimer only starts the 2.5-second timer and enables the behaviour when more than one human
 * player is present. Update then deactivates the object once the timer runs out.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class HudModifierUITimer : TallowBehaviour
    {
        public Timer timer = new Timer();

        public void BeginTimer()
        {
            if (game.TotalHumanPlayers > 1)
            {
                timer.SetNewDuration(2.5f);
                enabled = true;
            }
        }

        void Update()
        {
            if (timer.IsDone)
            {
                SetInactiveIfNeeded();
            }
        }
    }
}
