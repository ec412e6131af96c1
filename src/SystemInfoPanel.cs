/*
 * Lays out and updates a small corner HUD with three optional pieces: a ping bar, a battery icon
 * and FPS text. SetCornerPosition picks the corner. ToggleSegments shows or hides each piece based
 * on online state, battery level and the player's options, and shifts the battery and FPS text
 * left by a running offset so visible pieces do not overlap. UpdatePingColor and
 * UpdateBatteryJuice recolour the ping bar and the battery fill. The panel's own object stays
 * active only while at least one piece is visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class SystemInfoPanel : TallowBehaviour
    {
               [HeaderAttribute( "Panel" )]
        public RectTransform    panel;

        [HeaderAttribute( "Ping Bar" )]
        [SerializeField] private Color pingColor_green;
        [SerializeField] private Color pingColor_yellow;
        [SerializeField] private Color pingColor_red;
        [SerializeField] private Color pingColor_grey;
        [SerializeField] private Image pingBar;

        [HeaderAttribute( "Battery" )]
        [SerializeField] private RectTransform batteryRectTransform;
        [SerializeField] private Image battery;
        [SerializeField] private Image batteryJuice;
        [SerializeField] private Image batteryLightning;
        [SerializeField] private Color juiceColor_regular;
        [SerializeField] private Color juiceColor_red;

        [HeaderAttribute( "FPS" )]

        public Text     text_fps;
        public RectTransform    text_rectTransform;

        /// <summary>
        /// Both anchors are set to the same point, so the panel is pinned to a corner. In a dungeon
        /// or online it sits bottom-right with offset (-10, +10). Otherwise it sits top-right with
        /// offset (-10, -20).
        /// </summary>
        public void SetCornerPosition()
        {
            var edge                = 10.0f;
            Vector2 anchor_Normal,
                    anchor_atMainMenu;
            if( this.game.PlayerIsRompingThroughDungeon ||
                this.device.IsOnline )
            {
                anchor_Normal =         new Vector2( +1.0f, 0.0f );
                anchor_atMainMenu =     new Vector2( -edge, +edge + 0.0f );
            }
            else
            {
                anchor_Normal =         new Vector2( +1.0f, 1.0f );
                anchor_atMainMenu =     new Vector2( -edge, -edge - 10.0f );
            }
            this.panel.anchorMin       = anchor_Normal;
            this.panel.anchorMax       = anchor_Normal;
            this.panel.anchoredPosition = anchor_atMainMenu;
        }

        public void ToggleSegments()
        {
            // This is a running leftward shift for the FPS text: -20 for the ping bar and -28 for
            // the battery. With both shown the text sits at x = -48; with only the battery, at
            // -28.
            var xOffset = 0.0f;

            //_____ Ping Bar _____
            if( this.device.IsOnline &&
                this.game.option_showPingBar.IsEnabled )
            { 
                xOffset -= 20.0f;
                this.UpdatePingColor( this.device.currentGameClient.Ping );
                this.pingBar.SetActiveIfNeeded();
            }
            else
            { 
                this.pingBar.SetInactiveIfNeeded();
            }

            //_____ Battery _____
            if( SystemInfo.batteryLevel > 0.0f &&
                this.game.option_showBattery.IsEnabled )
            { 
                this.battery.SetActiveIfNeeded();
                this.UpdateBatteryJuice();

                xOffset -= 28.0f;

                var newPos = this.batteryRectTransform.anchoredPosition;
                // This reads the ping bar's active state, which the block above has just set, so
                // the ping section must run first. The battery sits at -17 next to a ping bar and
                // at +3 without one.
                newPos.x = this.pingBar.gameObject.activeSelf ? -17.0f : +3.0f;
                this.batteryRectTransform.anchoredPosition = newPos;
            }
            else
            { 
                this.battery.SetInactiveIfNeeded();
            }

            //_____ FPS _____
            if( this.game.option_showFPS.IsEnabled )
            {
                var textPos = this.text_rectTransform.anchoredPosition;
                textPos.x =  xOffset;
                this.text_rectTransform.anchoredPosition = textPos;
                this.text_fps.SetActiveIfNeeded();
            }
            else
            {
                this.text_fps.SetInactiveIfNeeded();
            }

            //_____ Panel container _____
            if( this.text_fps.gameObject.activeSelf ||
                this.battery.gameObject.activeSelf ||
                this.pingBar.gameObject.activeSelf )
            {
                this.SetActiveIfNeeded(); 
            }
            else                                  
            {
                this.SetInactiveIfNeeded(); 
            }
        }

        /// <summary>
        /// A negative ping means none is known and shows grey. 0 to 100 is green, 101 to 200 is
        /// yellow and anything above is red. For example, 150 gives yellow.
        /// </summary>
        public void UpdatePingColor( int ping )
        {
            if( ping < 0 )
            { 
                this.pingBar.color = this.pingColor_grey;
                return;
            }

            if( ping <= 100 )
            { 
                this.pingBar.color = this.pingColor_green;
            }
            else if( ping <= 200 )
            { 
                this.pingBar.color = this.pingColor_yellow;
            }
            else
            { 
                this.pingBar.color = this.pingColor_red;
            }
        }

        public void UpdateBatteryJuice()
        {
            var batteryStatus = SystemInfo.batteryStatus;
            // The lightning bolt shows for Charging, Full and NotCharging, so it hides only for
            // Discharging or Unknown.
            if( batteryStatus == BatteryStatus.Charging   ||
                batteryStatus == BatteryStatus.Full       ||
                batteryStatus == BatteryStatus.NotCharging )
            { 
                this.batteryLightning.SetActiveIfNeeded();
            }
            else
            { 
                this.batteryLightning.SetInactiveIfNeeded();
            }

            var batteryLevel = SystemInfo.batteryLevel;
            this.batteryJuice.fillAmount = batteryLevel;
            // The fill takes the 0 to 1 level as is. It turns red only at 20% or less while the
            // lightning is hidden: at 0.15 and discharging it is red, at 0.15 and charging it
            // stays regular. The lightning must be set above before this check reads it.
            this.batteryJuice.color = batteryLevel <= 0.2f && !this.batteryLightning.gameObject.activeSelf ? this.juiceColor_red : this.juiceColor_regular;
        }
    }
}
