/*
 * Turns an object to face east or west by lerping its local scale between (1,1,1) and (-1,1,1)
 * over a timer. For a creature controlled by this device in an online game, it also sends the new
 * direction to the server. FlipEast and FlipWest ignore repeated requests, start the timer and
 * enable the behaviour. Update applies the lerp each frame and, when the timer ends, clears the
 * state, disables itself and records the finish time, so IsFlipping is just whether the behaviour
 * is enabled.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Flipper : TallowBehaviour
    {
        [Header("Flipper")]
        public Timer timer = new Timer();
        public CreatureBody creatureBody;
        public FlipperState state;
        public Vector3 scaleA;
        public Vector3 scaleB;

        [Header("Assigned @ Runtime")]
        public float timeFinishedFlipping;

        public const float Duration = 0.15f;

        public void FlipTowardsPositionX(float positionX, float flipperDuration)
        {
            float myPositionX = transform.position.x;

            // Equal X positions fall through both checks and leave the facing unchanged.
            if (positionX > myPositionX)
            {
                FlipEast(flipperDuration);
                return;
            }

            if (positionX < myPositionX)
            {
                FlipWest(flipperDuration);
            }
        }

        public bool IsFlipping
        {
            get
            {
                return enabled;
            }
        }

        public void FlipWest(float duration)
        {
            if (state == FlipperState.FlippingWest) return;

            var newScale = new Vector3(-1, 1, 1);

            // If the object already faces west and no flip is running, nothing happens and nothing
            // is sent.
            if (transform.localScale == newScale) return;

            // Starting from the current scale lets a flip reverse partway through, for example
            // from an X scale of 0.2 in the middle of an eastward flip.
            scaleA = transform.localScale;
            scaleB = newScale;
            state = FlipperState.FlippingWest;
            timer.SetNewDuration(duration);
            SendAcrossNetworkIfNeeded(Direction.West);

            // Update only runs here when the behaviour was idle; a flip that interrupts another
            // one continues on the next frame.
            if (!enabled)
            {
                enabled = true;
                Update();
            }
        }

        public void FlipEast(float duration)
        {
            if (state == FlipperState.FlippingEast) return;

            var newScale = new Vector3(1, 1, 1);

            if (transform.localScale == newScale) return;

            scaleA = transform.localScale;
            scaleB = newScale;
            state = FlipperState.FlippingEast;
            timer.SetNewDuration(duration);
            SendAcrossNetworkIfNeeded(Direction.East);

            if (!enabled)
            {
                enabled = true;
                Update();
            }
        }

        void SendAcrossNetworkIfNeeded(Direction direction)
        {
            if (!device.IsOnline || !creatureBody) return;

            var creature = creatureBody.creature;

            if (!creature.IsControlledByDevice)
            {
                return;
            }

            var message = new NetworkCreatureDirectionStruct(creature.creatureStruct.netID, direction);
            network.message_makeCreatureFaceDirection.SendToServer(message);
        }

        void Update()
        {
            // Y and Z stay at 1 at both ends, so only X moves; halfway from 1 to -1 it passes
            // through 0.
            transform.localScale = Vector3.Lerp(scaleA, scaleB, timer.PercentageDone);

            if (timer.IsDone)
            {
                state = FlipperState.Null;
                enabled = false;
                timeFinishedFlipping = time.time;
            }
        }
    }
}
