/*
 * Reports the local player's gold to the server at most once per second while the device is
 * online. A value is sent only when it differs from the last one sent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    /// <summary>
    /// Each client needs to submit their player's gold amount to the host. This class does that.
    /// </summary>
    public class PlayerGoldSyncer : TallowBehaviour
    {
        [Header("Player Gold Syncer")]

        public Player player;

        private const float delay = 1.0f;

        [Header ("Assigned @ Runtime")]

        public uint previousValueSent = 0;

        public void OnDeviceBecameOnline()
        {
            // Resetting to 0 forces any nonzero gold to be resent after coming online. A gold of 0
            // matches the reset value and is not sent.
            previousValueSent = 0;
            timer.SetNewDuration(delay);
            this.EnableBehaviourIfNeeded();
        }

        public void OnDeviceBecameOffline()
        {
            this.DisableBehaviourIfNeeded();
        }

        public Timer timer = new Timer();

        void Update()
        {
            // While offline or without a creature, the timer is not restarted, so the first check
            // after that can run immediately.
            if (device.IsOffline || !player.creature)
            {
                return;
            }

            if (timer.IsDone)
            {
                CreatureStruct playerCreatureStruct = player.creature.creatureStruct;

                if (playerCreatureStruct.gold != previousValueSent)
                {
                    previousValueSent = playerCreatureStruct.gold;

                    var data = new NetworkStruct_NetID_UInt(playerCreatureStruct.netID, playerCreatureStruct.gold);
                    network.message_setGoldForCreature.SendToServer(data);
                }

                // The timer restarts after every check, whether or not anything was sent.
                timer.SetNewDuration(delay);
            }
        }
    }
}
