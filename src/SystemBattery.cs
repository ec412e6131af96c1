/*
 * Keeps the battery display fresh without redrawing it every frame. On devices with no battery
 * reading it switches itself off. Otherwise it asks the system info panel to redraw the battery on
 * an unscaled 60-second timer, and also at once whenever the charging status changes.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class SystemBattery : TallowBehaviour
    {
        private const    float         duration = 60.0f;
        private          Timer         timer;
        private          BatteryStatus batteryStatusLastFrame = default(BatteryStatus);

        private void Start()
        {
            // A negative level means no battery reading is available, so the component disables
            // itself and Update never runs.
            if( SystemInfo.batteryLevel < 0.0f )
            { 
                this.enabled = false;
                return;
            }

            this.batteryStatusLastFrame = SystemInfo.batteryStatus;
            this.timer = new Timer();
            // Unscaled time keeps the 60-second refresh going while the game's time scale is
            // slowed or zero.
            this.timer.useUnscaledTime = true;
            this.timer.SetNewDuration( duration );
        }

        private void Update()
        {
            var status = SystemInfo.batteryStatus;
            // Either trigger redraws the battery and restarts the timer. For example, plugging in
            // a charger redraws it in that frame, and the next timed redraw comes 60 seconds
            // later.
            if( this.timer.IsDone || this.batteryStatusLastFrame != status )
            { 
                this.batteryStatusLastFrame = status;
                this.game.systemInfoPanel.UpdateBatteryJuice();
                this.timer.SetNewDuration( duration );
            }
        }
    }
}
