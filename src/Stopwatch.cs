/*
 * Accumulates time since level load across start and stop pairs, and can be locked to block new
 * starts. Elapsed time is banked whenever the watch stops or CurrentTick is read while running.
 * Only the banked total and the lock flag cross the network, as header-prefixed fields ending in
 * the stop byte.
 */
using UnityEngine;
using System;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    [System.Serializable]
    public class Stopwatch : TallowClass
    {
        [Header("Assigned @ Runtime")]
        [SerializeField]
        bool isRunning;
        [SerializeField]
        float realtime_elapsed;
        [SerializeField]
        float realtime_latestTimeStarted;
        [SerializeField]
        bool isLocked;
        public bool IsLocked { get { return isLocked; } set { isLocked = value; } }

        public Stopwatch()
        {
        }

        /// <summary>
        /// Nothing needs writing for a fresh, unlocked watch.
        /// </summary>
        public bool IsWorthAddingToWriter { get { return realtime_elapsed > 0 || isLocked; } }

        public void StartStopwatch()
        {
            // Locking only blocks starting; a watch already running keeps counting until stopped.
            if(!isLocked)
            {
                if(!isRunning)
                {
                    isRunning = true;
                    realtime_latestTimeStarted = TimeToUse;
                }
            }
        }

        public void StopStopwatch()
        {
            if(isRunning)
            {
                isRunning = false;
                realtime_elapsed += TimeToUse - realtime_latestTimeStarted;
            }
        }

        public float CurrentTick
        {
            get
            {
                if(isRunning)
                {
                    float timeToUse = TimeToUse;
                    // Reading folds the running span into the total and restarts the span, so
                    // repeated reads never count time twice. Example: started at 10, a read at 12
                    // gives 2 and a read at 15 gives 5.
                    realtime_elapsed += timeToUse - realtime_latestTimeStarted;
                    realtime_latestTimeStarted = timeToUse;
                }

                return realtime_elapsed;
            }
        }

        float TimeToUse { get { return Time.timeSinceLevelLoad; } }

        private const byte HeaderByte_RealtimeElapsed = 1;
        private const byte HeaderByte_IsLocked = 2;
        /// <summary>
        /// A watch read from the stream is never running; the lock header carries no payload, and
        /// its presence alone sets IsLocked.
        /// </summary>
        public Stopwatch(NetDataReader reader)
        {
            while(reader.AvailableBytes > 0)
            {
                byte headerByte = reader.GetByte();
                switch(headerByte)
                {
                    case HeaderByte_RealtimeElapsed : realtime_elapsed = reader.GetFloat(); break;
                    case HeaderByte_IsLocked        : IsLocked         = true; break;
                    case HeaderByte_Stop            : return;
                }
            }
        }

        public void AddBytesToWriter(NetDataWriter writer)
        {
            if(realtime_elapsed > 0)
            {
                writer.Put(HeaderByte_RealtimeElapsed);
                writer.Put(realtime_elapsed);
            }

            if(isLocked)
            {
                writer.Put(HeaderByte_IsLocked);
            }

            writer.Put(HeaderByte_Stop);
        }
    }
}
