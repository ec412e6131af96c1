/*
 * Serialisable snapshot of a timer's duration and fraction done; it is worth writing only while a
 * timer has a duration and has not finished.
 */
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public class TimerData
    {
        [Header("Timer Data")]
        public float duration;
        public float percentageDone;

        public TimerData(float newDuration, float newPercentageDone)
        {
            duration = newDuration;
            percentageDone = newPercentageDone;
        }

        public bool IsWorthAddingToWriter { get { return duration > 0 && percentageDone < 1; } }
    }
}
