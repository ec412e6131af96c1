/*
 * Drives a flail's chain each frame: extension and retraction change chainLength at fixed rates
 * scaled by frame time, clamp it to 0..maxChainLength, set the flail state and move the ball.
 * ApplyValuesToWeapon must run first, since it stores the Flail that UpdateBallPosition moves and
 * links that flail back to this struct. Timer, chain length and state sync as optional tagged
 * fields closed by 255.
 */
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    [System.Serializable]
    public class WeaponStruct_Flail : WeaponStruct
    {

        /// <summary>
        /// Units per second; at a 0.1 s frame the chain grows 0.35 per call, so from zero it hits
        /// the 4.25 cap on the 13th call (12 calls give 4.2, the 13th clamps 4.55), and retraction
        /// at 0.45 per call empties it in 10 calls.
        /// </summary>
        private const float chainExtensionRate = 3.5f;
        private const float chainRetractionRate = 4.5f;
        public const float maxChainLength = 4.25f;


        #region Net Support

        private const byte HeaderByte_TimerData = 1;
        private const byte HeaderByte_ChainLength = 2;
        private const byte HeaderByte_FlailState = 3;

        [Header("WeaponStruct: Flail")]
        public Timer timer = new Timer();
        public float chainLength;

        [Header("Assigned @ Runtime")]
        public Flail flail;

        public FlailState _state;

        public FlailState state { get { return _state; } set { _state = value; } }

        #endregion


        public override void ApplyValuesToWeapon ( Weapon weapon )
        {
            // The cast throws if the weapon passed in is not a Flail.
            flail = (Flail)weapon;
            flail.flailStruct = this; // I know this doesn't really fit in like the others, but it's still necessary
        }


        public float ChainLengthPercentage
        {
            get
            {
                // Clamped to 0..1; for example a length of 2.125 gives 0.5.
                return Mathf.InverseLerp(0f, maxChainLength, this.chainLength);
            }
        }

        public bool IsFullyExtended
        {
            get
            {
                // Exact equality holds at the cap because extension clamps to the maximum and
                // InverseLerp clamps anything at or above it to 1.
                return ChainLengthPercentage == 1f;
            }
        }

        public void ExtendChainLength()
        {
            // The state is set to Extending on every call, even after the cap is reached.
            state = FlailState.Extending;
            chainLength += ( chainExtensionRate * time.deltaTime );
            if ( chainLength > maxChainLength )
            {
                this.chainLength = maxChainLength;
            }
            UpdateBallPosition();
        }

        public void DecreaseChainLength()
        {            
            chainLength -= ( chainRetractionRate * time.deltaTime );
            // Reaching zero ends the cycle by returning the state to Null; any positive remainder
            // keeps it Retracting.
            if ( chainLength <= 0f )
            {
                chainLength = 0f;
                state = FlailState.Null;
            }
            else
            {
                state = FlailState.Retracting;
            }
            UpdateBallPosition();
        }

        public void UpdateBallPosition()
        {
            // Only local y changes; the round trip through Vector2 keeps x but sets local z to 0.
            Transform flailBall = flail.ball;
            Vector2 localPosition = flailBall.localPosition;
            localPosition.y = chainLength;
            flailBall.localPosition = localPosition;
        }


        #region Net Support

        /// <summary>
        /// Reads this flail's tagged fields until 255; absent fields keep their current values.
        /// </summary>
        protected override void __ImportValuesFromReader ( NetDataReader reader )
        {
            while ( reader.AvailableBytes > 0 )
            {
                byte b = reader.GetByte();
                switch ( b )
                {
                    case HeaderByte_TimerData:
                        TimerData timerData = reader.GetTimerData();
                        timer.ImportTimerData(timerData);
                        break;

                    case HeaderByte_ChainLength:
                        this.chainLength = reader.GetFloat();
                        break;

                    case HeaderByte_FlailState:
                        this.state = (FlailState)reader.GetByte();
                        break;

                    case 255:
                        return;

                    case 0:
                        break;

                    default:
                        Debug.LogError(new System.Text.StringBuilder("ERROR: WeaponStruct_Flail does not have case for byte ").Add(b));
                        break;
                }
            }
        }

        protected override void __AddBytesToWriter ( NetDataWriter writer )
        {
            // Each field is sent only when off its rest value: a running timer, a positive length,
            // a non-Null state.
            if ( !timer.IsDone )
            {
                writer.Put(HeaderByte_TimerData);
                writer.Put(timer.TimerData);
            }
            if ( chainLength > 0 )
            {
                writer.Put(HeaderByte_ChainLength);
                writer.Put(chainLength);
            }
            if ( state != FlailState.Null )
            {
                writer.Put(HeaderByte_FlailState);
                writer.Put((byte)state);
            }

            writer.Put((byte)255);
        }

        #endregion
    }
}
