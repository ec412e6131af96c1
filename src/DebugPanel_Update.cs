/*
 * Every 0.1 seconds, rebuilds the panel text from each enabled option's DebugPanelString, one per
 * line. When this device runs a game server, it adds the number of connected clients. The result
 * is sent to the tooltip.
 */
using UnityEngine;

namespace Tallowmere2
{
    public partial class DebugPanel : TallowBehaviour
    {
        private void Awake()
        {
            // Unscaled time keeps the refresh running while Time.timeScale is zero.
            timer.useUnscaledTime = true;
        }

        public void Update()
        {
            if (timer.IsDone)
            {
                timer.SetNewDuration(0.1f);
                
                sb = new System.Text.StringBuilder();
                foreach (Option option in options)
                {
                    if (option.IsEnabled)
                    {
                        // The newline goes only before the second and later option strings.
                        if (sb.Length > 0)
                            sb.AddNewLine();

                        sb.Add(option.DebugPanelString);
                    }
                }

                if (device.CurrentGameServerIsRunning)
                    sb.AddNewLine().Add("Network Clients: ").Add(device.currentGameServer.TotalConnectedAllowedClients);
                
                tooltip.SetTooltipText(sb.ToString());
            }
        }
    }
}
