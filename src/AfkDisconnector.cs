/*
 * Disconnects an online session after the first human player stays idle. Each frame, a main button
 * press on that player's input device resets a 240-second unscaled timer and the warning count.
 * Each expiry posts a chat warning and restarts the timer, and the expiry after two warnings runs
 * a disconnect. OnDeviceBecameOnline sets the player and enables the component; HardReset disables
 * it.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public class AfkDisconnector : TallowBehaviour
    {
        [Header("Assigned @ Runtime")]
        private Timer timer = new Timer();

        private byte warningCount;

        private Player humanPlayer0;

        private const float IntervalDuration = 240f;

        public void HardReset()
        {
            enabled = false;
        }

        public void OnDeviceBecameOnline()
        {
            humanPlayer0 = game._humanPlayers_internal[0];
            timer.useUnscaledTime = true;
            ResetTimerAndWarnings();
            enabled = true;
        }

        private void ResetTimerAndWarnings()
        {
            warningCount = 0;
            timer.SetNewDuration(IntervalDuration);
        }

        void Update()
        {
            InputDevice inputDevice = humanPlayer0.InputDevice;
            if ((bool)inputDevice && inputDevice.AnyMainButtonIsDown)
            {
                ResetTimerAndWarnings();
            }
            else if (timer.IsDone)
            {
                // Counts 0 and 1 get warnings. With no input the player is warned at 240 s and at
                // 480 s, and disconnected at 720 s.
                if (warningCount <= 1)
                {
                    DisplayWarning();
                    timer.SetNewDuration(IntervalDuration);
                }
                else
                {
                    new Action_Disconnect(DisconnectReason.INTERNAL_Afk).ExecuteAction();
                }
            }
        }

        private void DisplayWarning()
        {
            // Minutes = round(240 × (count + 1) / 60), which gives 4 for the first warning and 8
            // for the second.
            string minutesString = Mathf.RoundToInt(IntervalDuration * (warningCount + 1) / 60f).ToString();
            StringBuilder message = New.StringBuilder(GetString("Afk_YouHaveBeenIdleForXMinutes")).Replace("[x]", minutesString).Add(game.CurrentLanguage.singleSpace).Add(GetString("Afk_YouWillBeDisconnectedIfInactivityContinues"));
            game.chatPanel.CreateSystemMessage(message.ToString());
            warningCount++;
        }
    }
}
